using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DralaDex;
using MainSolution;
using Xunit;

/// <summary>
/// The live measurement on the spectrum screen (ctlMain) against the shipped scenario: trace, channel
/// powers, marker, and the TETRA sweep of a "Measure" event into tblMisurazioni.
/// </summary>
public class SpectrumTests
{
    /// <summary>Connect (or Demo), project 1 opened as the Project screen does (preset, span, centre), SV app, one tab.</summary>
    internal static OctaApp StartSV(string tab, bool demo = false)
    {
        // as at program start: a test before may leave an unfinished measurement behind
        GlobalVar.isSweepMode.UiVal = GlobalVar.isSweepMode.HwVal = 0;
        GlobalVar.PanCPstart = GlobalVar.EnableManualTetraDecoder = false;
        GlobalVar.IDlastEvento = -1;
        var app = new OctaApp(demo ? "none" : null).Login(demo);
        // as a user who waits for the start tuning to end: a centre or span set while the thread's first pass
        // runs is taken as sent at the pass's end (UpdateHwVariables) and never reaches the device
        if (!demo) Assert.True(app.WaitFor(() => GlobalVar.CenterFreqManual.HwVal == GlobalVar.CenterFreqManual.UiVal), "no start tuning");
        app.Do(() =>
        {
            GlobalVar.IDloadProject = 1;
            app.Main.LoadGuidProject();
            app.Main.LoadDBIndexPresetGlobal();
            app.Main.LoadDBSettingsGlobalPreset(GlobalVar.GlobalPreset);
            app.Main.ChangeSpanForm(GlobalVar.GloabalSpan.UiVal.ToString());
            string cf = GlobalVar.FormatCenterFreq(GlobalVar.CenterFreqManual.UiVal);
            app.Main.ChangeCenterFreqForm(ref cf);
            app.Main.EnableAllAppButton();
        });
        app.Click("btn_SV");
        app.Do(() => { var tc = app.Field<TabControl>("TabControl2"); tc.SelectedTab = tc.TabPages.Cast<TabPage>().First(t => t.Name == tab); });
        return app;
    }

    internal static void Retune(OctaApp app, string mhz) => app.Do(() => app.Main.ChangeCenterFreqForm(ref mhz));

    [Fact]
    public void Connect_TraceChannelPowerAndMarker_ShowTheScenarioCarrier()
    {
        using (var app = StartSV("Main"))
        {
            Retune(app, "390.0125");   // cell LA 1101, -52 dBm: the strongest carrier of this span
            FastPlotter plot = app.Do(() => app.Field<ctlMain>("uc_M").plotter_scan);
            double span = 0, peakF = 0, peakLev = 0, cpF = 0;
            Assert.True(app.WaitFor(() =>
            {
                double[] y = plot.Ydata;
                int i = Array.IndexOf(y, y.Max());
                span = GlobalVar.StopFrequency.UiVal - GlobalVar.StartFrequency.UiVal;
                peakF = GlobalVar.StartFrequency.UiVal + i * span / y.Length;
                peakLev = y[i];
                float[] cp = plot.PowerValues;
                cpF = cp == null || cp.Length != GlobalVar.FreqTable.Length ? 0 : GlobalVar.FreqTable[Array.IndexOf(cp, cp.Max())] * 1e-6;
                return Math.Abs(peakF - 390.0125) < 0.006 && Math.Abs(cpF - 390.0125) < 1e-6;
            }), "trace peak " + peakF + " MHz, highest channel power " + cpF + " MHz");
            Assert.InRange(peakLev, -53.5, -50.5);

            // a click on the carrier places the chosen marker there; the timer reads its level
            app.Do(() => typeof(Control).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plot,
                new object[] { new MouseEventArgs(MouseButtons.Left, 1, app.Field<ctlMain>("uc_M").CalcCoordXFromFreq(390.0125), plot.Height / 2, 0) }));
            Marker mk = GlobalVar.markers[GlobalVar.SelectedMarker];
            Assert.True(mk.Enabled);
            Assert.InRange(mk.AbscissaValue, 390.0125 - span / plot.Width, 390.0125 + span / plot.Width);
            Assert.True(app.WaitFor(() => (mk.DisplayString ?? "").Contains("(ch:3600)") && Math.Abs(mk.OrdinateValue.Real + 52) < 1.5), mk.DisplayString);
        }
    }

    [Fact]
    public void Sweep_RefusesNonTetraBandwidth_MeasureStoresOneRowPerDecodedCell()
    {
        using (var app = StartSV("Main"))
        {
            // the channel list holds every cell of the scenario (3785 is too weak to decode), all inside the span
            Retune(app, "392.3125");
            app.Do(() =>
            {
                GlobalVar.ModeSweepSearch = Sweep_Mode.Mean;   // channel-list mode, not the shipped preset's threshold mode
                GlobalVar.ListaSweepCH = "3600 3700 3750 3785";
                app.Main.DecodeListSweep(GlobalVar.ListaSweepCH);
                GlobalVar.session_name = "Sweep";
                long s = -1, m = -1;
                app.Main.EditMapImage(EditType.New, ref s, ref m);
                GlobalVar.IDloadSessione = s;
            });
            Func<string> sweepButton = () => app.Do(() => app.Find("btn_startScan").Text);
            app.Do(() => GlobalVar.BwFilterIdx.UiVal = 5);   // 20 kHz step
            app.Click("btn_startScan");
            Assert.Contains(app.Dialogs, d => d.Contains("Please, Select Tetra Bw"));
            Assert.Equal(0, GlobalVar.isSweepMode.UiVal);
            app.Do(() => GlobalVar.BwFilterIdx.UiVal = 6);   // 25 kHz: the button toggles the sweep
            app.Click("btn_startScan");
            Assert.Equal("SWEEP ON", sweepButton());
            app.Click("btn_startScan");
            Assert.Equal("SWEEP OFF", sweepButton());
            Assert.True(app.WaitFor(() => GlobalVar.isSweepMode.HwVal == 0));

            // the "Measure" event sweeps the list and stores the decoded cells
            app.Click("btnMeas");
            long ev = GlobalVar.IDlastEvento;
            Assert.True(ev > 0);
            Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento == -1 && sweepButton() == "SWEEP OFF", 60000), "the scan did not end");

            var rows = Screens.Sql("SELECT frequency, mcc, mnc, lac FROM tblMisurazioni WHERE lac > 0 AND idEvento = @p0 ORDER BY frequency", ev).Rows
                .Cast<System.Data.DataRow>().Select(r => string.Join(" ", r.ItemArray));
            Assert.Equal(new[] { "390012500 222 10 1101", "392512500 222 10 1102", "393762500 222 10 1102" }, rows);
            // and the channel power of every listed channel, the first one included
            Assert.Equal("390012500,392512500,393762500,394637500",
                Screens.Sql("SELECT group_concat(frequency) FROM (SELECT frequency FROM tblMisurazioni WHERE lac = 0 AND idEvento = @p0 ORDER BY frequency)", ev).Rows[0][0]);
            Assert.True(app.WaitFor(() => app.Find("lblLac").Text == "LAC: 2"));
        }
    }

    [Fact]
    public void ChannelPowerBars_SitOnTheChannels_WhenTheScreenOpensAndAfterASpanChange()
    {
        using (var app = StartSV("Main"))
        {
            ctlMain m = app.Field<ctlMain>("uc_M");
            // the edges of the centre channel (TETRA, 25 kHz) as the thread lays them out on the plot
            Func<bool> placed = () =>
            {
                double[] x = m.plotter_scan.CoordXPowerVal;
                double c = GlobalVar.CenterFreqManual.UiVal;
                return x != null && x[x.Length / 2 - 1] == m.CalcCoordXFromFreq(c - 0.0125) && x[x.Length / 2] == m.CalcCoordXFromFreq(c + 0.0125);
            };
            Assert.True(app.WaitFor(placed), "no bars when the screen opens");
            // centre and span changed one after the other, as in Setup: the span while the thread's pass for the centre still reads the old span
            Retune(app, "392.5375");
            Assert.True(System.Threading.SpinWait.SpinUntil(() => GlobalVar.CenterFreqManual.HwVal == GlobalVar.CenterFreqManual.UiVal, 20000));
            app.Do(() => app.Main.ChangeSpanForm("1000000"));
            Assert.True(app.WaitFor(placed), "bars of the old span");
            // the channel numbers at the plot's edges: 1 MHz holds 39 channels, 19 on each side of 392.5375 MHz (3701)
            Assert.True(app.WaitFor(() => m.lblCHstart.Text == "3682" && m.lblCHstop.Text == "3720"), m.lblCHstart.Text + " .. " + m.lblCHstop.Text + " for the old span");
        }
    }

    [Fact]
    public void Marker_AfterACentreOrSpanChange_ReadsTheFrequencyOfItsPoint()
    {
        using (var app = StartSV("Main", demo: true))
        {
            Marker mk = GlobalVar.markers[2];
            int oldIdx = mk.FreqOCTAIdx.UiVal;
            double oldF = mk.AbscissaValue;
            Func<double> atPoint = () => GlobalVar.StartFrequency.UiVal + mk.FreqOCTAIdx.UiVal * (GlobalVar.StopFrequency.UiVal - GlobalVar.StartFrequency.UiVal) / GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal];
            try
            {
                mk.FreqOCTAIdx.UiVal = GlobalVar.PointDiv[GlobalVar.SpectrumPoint.UiVal] / 4;
                mk.AbscissaValue = atPoint();
                Retune(app, "390.0125");
                Assert.Equal(atPoint(), mk.AbscissaValue, 6);
                app.Do(() => app.Main.ChangeSpanForm("1000000"));
                Assert.Equal(atPoint(), mk.AbscissaValue, 6);
            }
            finally { mk.FreqOCTAIdx.UiVal = oldIdx; mk.AbscissaValue = oldF; }
        }
    }

    /// <summary>
    /// Max and min hold on, in dBµV (the noise below 0, the carriers above): after another app and
    /// back the spectrum screen is built again, with new hold traces that follow the levels.
    /// </summary>
    [Fact]
    public void Holds_AfterTheScreenIsBuiltAgain_FollowTheLevels()
    {
        bool units = GlobalVar.Units_dBm;
        try
        {
            using (var app = StartSV("Main"))
            {
                app.Do(() => { GlobalVar.Units_dBm = false; app.Main.SetMaxMinHold(true, true); });
                Assert.True(app.WaitFor(() => app.Field<ctlMain>("uc_M").plotter_scan.YdataMaxH != null && !app.Main.ResetMaxHoldFlag_Demod && !app.Main.ResetMinHoldFlag_Demod));
                app.Click("btn_PRJ");
                app.Click("btn_SV");
                app.Do(() => { var tc = app.Field<TabControl>("TabControl2"); tc.SelectedTab = tc.TabPages.Cast<TabPage>().First(t => t.Name == "Main"); });
                FastPlotter plot = app.Do(() => app.Field<ctlMain>("uc_M").plotter_scan);
                Func<string> holds = () => plot.YdataMaxH == null || plot.YdataMinH == null ? "none" : plot.YdataMaxH.Min() + " / " + plot.YdataMinH.Max();
                Assert.True(app.WaitFor(() => plot.YdataMaxH != null && plot.YdataMaxH.Min() < 0 && plot.YdataMinH.Max() > 0), holds());
            }
        }
        finally { GlobalVar.Units_dBm = units; GlobalVar.EnMaxHold = GlobalVar.EnMinHold = false; }
    }

    /// <summary>The measurement thread decodes the GPS sentence in the system's culture, here a comma-decimal one.</summary>
    [Fact]
    public void GpsOn_LabelShowsTheDecodedPosition()
    {
        CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
        try
        {
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
            using (var app = StartSV("Main"))
            {
                Control lbl = app.Find("lblGPS");
                app.Do(() => GlobalVar.EnableGpsPowerOn = true);
                try
                {
                    // shown by the window's thread: a label made visible from the measurement thread is never painted
                    Assert.True(app.WaitFor(() => lbl.Visible && !lbl.InvokeRequired && lbl.Text.StartsWith("Decode GPS.Longitude: 9°11'24''E")), lbl.Text);
                    // a measurement stores the position, latitude and longitude each in its own columns
                    app.Do(() => { GlobalVar.session_name = "GPS"; long s = -1, m = -1; app.Main.EditMapImage(EditType.New, ref s, ref m); GlobalVar.IDloadSessione = s; });
                    app.Click("btnMeas");
                    Assert.Equal("45 27 N 9 11 E", Screens.Sql("SELECT latitudineDEG || ' ' || latitudineMIN || ' ' || latitudineDIR || ' ' || longitudineDEG || ' ' || longitudineMIN || ' ' || longitudineDIR"
                        + " FROM tblEventi WHERE idEvento = @p0", GlobalVar.IDlastEvento).Rows[0][0]);
                    Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento == -1, 60000), "the scan did not end");
                }
                finally { GlobalVar.EnableGpsPowerOn = false; }
            }
        }
        finally { CultureInfo.DefaultThreadCurrentCulture = culture; }
    }

    [Fact]
    public void SpectrumOnly_PlotEndsAtTheFrequencyStrip()
    {
        using (var app = StartSV("Main", demo: true))
        {
            int old = GlobalVar.PlotPercentuale.UiVal;
            try
            {
                app.Do(() => { app.Main.SetSPC_WTF(0); app.Field<ctlMain>("uc_M").InitPlot(true); });   // "Spectrum %" 100/0
                Assert.Equal(app.Do(() => app.Find("panelFreq").Top), app.Do(() => app.Find("plotter_scan").Bottom));
            }
            finally { GlobalVar.PlotPercentuale.UiVal = old; }
        }
    }

    [Fact]
    public void Recording_IsPlayedAtTheNextConnect()
    {
        try
        {
            using (var app = StartSV("Main"))
            {
                Retune(app, "390.0125");
                // recorded once the device is there: the cell's carrier is the trace's peak at the centre
                double[] y = null;
                Assert.True(app.WaitFor(() => (y = app.Field<ctlMain>("uc_M").plotter_scan.Ydata).Length > 0 && Math.Abs(Array.IndexOf(y, y.Max()) - y.Length / 2) < y.Length / 50));
                app.Click("btnRec");
                Assert.Equal(2, GlobalVar.dllAcquisitionMode.UiVal);
                Assert.True(app.WaitFor(() => GlobalVar.dllAcquisitionMode.UiVal == 0, 25000), "the recording did not end");
                Retune(app, "392.5125");
            }
            using (var app = new OctaApp().Login())
            {
                Assert.Equal(1, GlobalVar.dllAcquisitionMode.UiVal);
                Assert.True(app.WaitFor(() => GlobalVar.dllAcquisitionMode.HwVal == 1 && Math.Abs(GlobalVar.CenterFreqManual.UiVal - 390.0125) < 1e-6));
            }
        }
        finally
        {
            // the device stand-in keeps its recording for the next program start
            File.Delete(Path.Combine(Path.GetTempPath(), "OctaStandInRecording.bin"));
            GlobalVar.dllAcquisitionMode.UiVal = GlobalVar.dllAcquisitionMode.HwVal = 0;
        }
    }
}
