using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DralaDex;
using MainSolution;
using Xunit;

/// <summary>
/// The Tetra and Analyze screens against the shipped scenario: manual decode by receiver, VER history,
/// the arrow keys on Analyze and the clearing of the decode texts where no cell answers.
/// </summary>
public class TetraTests
{
    private static string Info(int rx) => GlobalVar.TetraInfoStr[rx] ?? "";

    /// <summary>A key as the window receives it (ProcessCmdKey); true when it was handled.</summary>
    private static bool Key(OctaApp app, Keys k) => app.Do(() => (bool)typeof(fMain).GetMethod("ProcessCmdKey", BindingFlags.Instance | BindingFlags.NonPublic)
        .Invoke(app.Main, new object[] { new Message(), k }));

    [Fact]
    public void Analyze_HistoryPerStatisticsRead_NoCellClearsTexts_RightArrowDecodesNextChannel()
    {
        using (var app = SpectrumTests.StartSV("Analyze"))
        {
            // entering Analyze tunes receiver 0 to the centre channel 3700 (cell LA 1102)
            ctlAnalyze a = app.Field<ctlAnalyze>("uc_A");
            FieldInfo count = typeof(ctlAnalyze).GetField("historyCount", BindingFlags.Instance | BindingFlags.NonPublic);
            var pic = (Control)typeof(ctlAnalyze).GetField("picInfo", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(a);
            // history entries and statistics reads at each refresh of the thread (it waits there)
            var seen = new List<double[]>();
            InvalidateEventHandler snap = (s, e) => seen.Add(new[] { (int)count.GetValue(a), GlobalVar.Tetra_statistic[0].Counter });
            app.Do(() => pic.Invalidated += snap);
            Assert.True(app.WaitFor(() => seen.Count > 0 && seen.Last()[0] == 10));
            app.Do(() => pic.Invalidated -= snap);
            var steps = seen.Zip(seen.Skip(1), (p, q) => new[] { q[0] - p[0], q[1] - p[1] }).Where((d, k) => seen[k + 1][0] < 10).ToList();
            Assert.True(steps.Count >= 3 && steps.All(d => d[0] == d[1]) && steps.Any(d => d[0] > 0), string.Join(" ", seen.Select(x => x[0] + "/" + x[1])));
            Assert.Contains("392512500", Info(0));
            // the constellation holds every point of the reply, the last one's Q included
            var iq = typeof(ctlAnalyze).GetField("iq", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True(app.WaitFor(() => iq.GetValue(a) is float[] p && p.Length == 802 && p[801] != 0));

            // the receiver table moves receiver 0 to channel 3699, where the scenario has no cell
            app.Do(() => GlobalVar.tetraFormInfoUi.tuningFreq[0] = GlobalVar.ConvertCHtoFreqHz(3699));
            Assert.True(app.WaitFor(() => GlobalVar.TetraInfoStr[0] == null && GlobalVar.TetraInfoStr2[0] == null && GlobalVar.TetraNeig[0] == "" && GlobalVar.VerAnalyzePlot == -1));

            // right arrow: the next channel, 3700, whose cell's decode reaches TetraInfoStr
            Assert.True(Key(app, Keys.Right));
            Assert.Equal(GlobalVar.ConvertCHtoFreqHz(3700), GlobalVar.tetraFormInfoUi.tuningFreq[0]);
            Assert.True(app.WaitFor(() => Info(0).Contains("392512500") && (GlobalVar.TetraInfoStr2[0] ?? "").EndsWith("1102")));
        }
    }

    [Fact]
    public void Demo_AnalyzeRightArrow_TunesReceiverWithoutTheThread()
    {
        try
        {
            using (var app = SpectrumTests.StartSV("Analyze", demo: true))
            {
                Assert.True(Key(app, Keys.Right));
                Assert.Equal(GlobalVar.ConvertCHtoFreqHz(3701), GlobalVar.tetraFormInfoUi.tuningFreq[0]);
                Assert.Equal(1, GlobalVar.tetraFormInfoUi.isActive[0]);
            }
        }
        finally { GlobalVar.UseHW = true; }
    }

    /// <summary>
    /// PM decodes into the scan buffer: a later decode of a known cell merges its neighbours into the
    /// receiver's list, and the buffer's entry takes the merged list.
    /// </summary>
    [Fact]
    public void ScanBuffer_SameCellDecodedAgain_KeepsTheMergedNeighbours()
    {
        using (var app = new OctaApp("none"))
            try
            {
                Func<uint[], TetraInfo> decode = nb =>
                {
                    var t = new TetraInfo { LEV = -52, FreqScan = 390012500 };
                    t.main._main_carrier = 3600; t.main._dl_freq = 390012500; t.main._ul_freq = 380012500; t.main._nadjCells = nb.Length;
                    Array.Copy(nb, t.neighbours._main_carrier, nb.Length);
                    return t;
                };
                GlobalVar.BufferTetraScan.Clear();
                Assert.Equal(1, app.Call("DataTetraRead", 0, decode(new uint[] { 3700 }), 390012500u));
                Assert.Equal(1, app.Call("DataTetraRead", 0, decode(new uint[] { 3700, 3750 }), 390012500u));
                TetraInfo stored = GlobalVar.BufferTetraScan.Single();
                Assert.Equal(2, stored.main._nadjCells);
                Assert.Equal(new uint[] { 3700, 3750 }, stored.neighbours._main_carrier.Take(2));
            }
            finally { GlobalVar.BufferTetraScan.Clear(); }
    }

    [Fact]
    public void Tetra_ScanBox_DecodesTheListedCellsByReceiver_UncheckStopsThem()
    {
        using (var app = SpectrumTests.StartSV("Tetra"))
        {
            var box = (CheckBox)app.Find("enTetraScan");
            app.Do(() =>
            {
                GlobalVar.ListaSweepCH = "3600 3750 3785";
                app.Main.DecodeListSweep(GlobalVar.ListaSweepCH);
                box.Checked = true;
            });
            Assert.True(app.WaitFor(() => (GlobalVar.TetraInfoStr2[0] ?? "").EndsWith("1101") && (GlobalVar.TetraInfoStr2[1] ?? "").EndsWith("1102")));
            Assert.Contains("393762500", Info(1));
            Assert.Null(GlobalVar.TetraInfoStr[2]);   // -113 dBm: too weak to decode
            // every neighbour of the decoded cells is listed, also a cell's only one
            Func<int, string> neighbours = rx => string.Join(" ", GlobalVar.TetraNeig[rx].Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.True(app.WaitFor(() => neighbours(0) == "3700 3750" && neighbours(1) == "3700"), neighbours(0) + " / " + neighbours(1));
            app.Do(() => box.Checked = false);
            Assert.All(GlobalVar.tetraFormInfoUi.isActive, x => Assert.Equal(0, x));
        }
    }
}
