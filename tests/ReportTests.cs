using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DralaDex;
using MainSolution;
using Xunit;

/// <summary>
/// Report tab (ctlReport): Generate on sessions with stored measurements. Projects and
/// sessions are opened through fMain's own methods as the project screen does; the measurement
/// thread is stopped so that only the stored rows count.
/// </summary>
public class ReportTests
{
    #region Helpers
    /// <summary>Login; a project and a session (with a plan) created and opened with the fMain calls ctlEditPrj makes; app chosen.</summary>
    private static OctaApp Session(string appCode, Action<string> prepareDb = null)
    {
        var app = new OctaApp(prepareDb: prepareDb).Login();
        app.Do(() => app.Main.StopVnaThread());
        string png = Path.Combine(app.DbFolder, "plan.png");
        using (var b = new Bitmap(400, 300)) b.Save(png, System.Drawing.Imaging.ImageFormat.Png);
        app.Do(() =>
        {
            long prj = -1;
            GlobalVar.prj_name = "Tower"; GlobalVar.prj_company = "ACME";
            app.Main.Edit_Project(EditType.New, ref prj);
            GlobalVar.IDloadProject = prj;
            GlobalVar.IDloadSessione = -1;
            GlobalVar.session_name = "";
            app.Main.LoadDBIndexPresetGlobal();
            app.Main.LoadDBSettingsGlobalPreset(GlobalVar.GlobalPreset);
            app.Main.EnableAllAppButton();
        });
        app.Click("btn_" + appCode);
        if (appCode == "SV") return app;
        app.Do(() =>
        {
            long sess = -1, map = -1;
            GlobalVar.session_name = "Floor 1"; GlobalVar.session_level = "1"; GlobalVar.prj_imageName = png;
            app.Main.EditMapImage(EditType.New, ref sess, ref map);
            GlobalVar.IDloadSessione = sess;
            app.Main.LoadDBsessionvar();
            app.Main.ClearInterfaceProject();
            app.Main.InitControls2();
        });
        GlobalVar.SelectedReceiver = 0;
        return app;
    }

    /// <summary>A measured point: its event, then the rows save(…) writes for it, as the engine does at the end of the measure.</summary>
    private static void Point(OctaApp app, string ev, int pos, int angle, Action save)
    {
        app.Do(() =>
        {
            GlobalVar.IDlastPosizione = pos;
            GlobalVar.IDlastEvento = app.Main.StartScanEvent(GlobalVar.IDloadSessione, ev, pos, angle, 0, 40 * pos, 30 * pos, 10, Color.Red, "", "");
            save();
            GlobalVar.IDlastEvento = -1;
            GlobalVar.PanCPstart = false;
        });
    }

    /// <summary>Decoded cells of a TETRA scan (frequency MHz, CP, LAC, …) written by SaveOnTblMisurazioni.</summary>
    private static Action Cells(OctaApp app, params double[] freqCpLac) => () =>
    {
        for (int i = 0; i < freqCpLac.Length; i += 3)
        {
            var t = new TetraInfo { LEV = freqCpLac[i + 1] };
            t.main._dl_freq = (uint)Math.Round(freqCpLac[i] * 1e6);
            t.main._la = (uint)freqCpLac[i + 2]; t.main._mcc = 222; t.main._mnc = 10;
            t.main._main_carrier = (uint)GlobalVar.CalculateChannel(freqCpLac[i]);
            app.Call("SaveOnTblMisurazioni", t, t.main._dl_freq, 0.0);
        }
    };

    /// <summary>Report tab chosen, Generate pressed: the tables of the report in the viewer (name, data source).</summary>
    private static Tuple<string, object>[] Generate(OctaApp app)
    {
        var tabs = app.Field<TabControl>("TabControl2");
        app.Do(() => tabs.SelectedIndex = tabs.TabPages.Cast<TabPage>().ToList().FindIndex(t => t.Name == "Report"));
        app.Click("btnEsegui");
        return app.Do(() =>
        {
            Control page = app.Find("crystalReportV").Controls[0];
            return page.Controls.OfType<DataGridView>().Select(g => Tuple.Create(page.Controls[page.Controls.IndexOf(g) - 1].Text, g.DataSource)).ToArray();
        });
    }

    private static T[] Rows<T>(Tuple<string, object>[] report) => report.Select(t => t.Item2).OfType<IList>().SelectMany(l => l.OfType<T>()).ToArray();
    #endregion

    [Fact]
    public void IhcEasy_OneRowPerMeasuredPointWithItsLevel_HeaderAndPlanFromTheSession()
    {
        Sweep_Mode mode = GlobalVar.ModeSweepSearch;
        try
        {
            using (var app = Session("IHC"))
            {
                GlobalVar.ModeGridIdx = false;
                GlobalVar.ModeSweepSearch = Sweep_Mode.Standard;   // every frequency of the table is saved
                foreach (var p in new[] { Tuple.Create(1, -61.5f), Tuple.Create(2, -80.25f) })
                    Point(app, "CP", p.Item1, -1, () =>
                    {
                        int n = GlobalVar.FreqTable.Length;
                        float[] cp = Enumerable.Repeat(-120f, n).ToArray();
                        cp[n / 2] = p.Item2;
                        app.Call("SaveOnTbAlllMisurazioni", cp, new float[n]);
                    });

                int dialogs = app.Dialogs.Count;
                var report = Generate(app);
                Assert.Equal(dialogs, app.Dialogs.Count);
                var points = ((DataTable)report[0].Item2).Rows.Cast<DataRow>().Select(r => r["ID"] + ":" + r["CP"]);
                Assert.Equal(new[] { "2:-80.25", "1:-61.5" }, points);
                clsIHCTstLAC head = Rows<clsIHCTstLAC>(report).Single();
                Assert.Equal(new[] { "ACME", "Tower", "Floor 1", "plan.png" }, new[] { head.azienda, head.progetto, head.sessione, head.dscMappa });
                Assert.True(File.Exists(head.pathImg + head.dscMappa));
            }
        }
        finally { GlobalVar.ModeSweepSearch = mode; }
    }

    [Fact]
    public void IhcExpert_LacListInTheOrderOfTheBestServerMode()
    {
        try
        {
            using (var app = Session("IHC"))
            {
                GlobalVar.ModeGridIdx = true;
                // LAC 1101: strong at one point only (better mean); LAC 1102: covers both points above -90 dBm
                Point(app, "Scan", 1, -1, Cells(app, 390.0125, -40, 1101, 392.5125, -75, 1102));
                Point(app, "Scan", 2, -1, Cells(app, 390.0125, -100, 1101, 392.5125, -80, 1102));

                GlobalVar.IHCbestServerMode = 0;
                clsIHCLAC[] mean = Rows<clsIHCLAC>(Generate(app));
                Assert.Equal(2, mean.Length);
                Assert.StartsWith("1101;1102;", mean[0].top);
                Assert.Equal(mean[0].top, mean[1].top);     // one header for every point

                GlobalVar.IHCbestServerMode = 1;
                GlobalVar.IHCcoveragedB = -90;
                Assert.StartsWith("1102;1101;", Rows<clsIHCLAC>(Generate(app))[0].top);

                // LAC 40103, above 32767: an area code is 16-bit unsigned
                Point(app, "Scan", 3, -1, Cells(app, 393.7625, -70, 40103));
                clsIHCLAC[] three = Rows<clsIHCLAC>(Generate(app));
                Assert.Equal(3, three.Length);
                Assert.Contains(";40103;", ";" + three[0].top);
            }
        }
        finally { GlobalVar.IHCbestServerMode = 0; GlobalVar.IHCcoveragedB = -200; GlobalVar.ModeGridIdx = false; }
    }

    [Fact]
    public void Pm_OneRowPerChannel_LayoutByStep_WithThePolarPicture()
    {
        try
        {
            using (var app = Session("PM"))
            {
                GlobalVar.PanExpertActive = GlobalVar.ModePanAllview = false;   // only the channels decoded in the session
                Point(app, "Scan+CP", 1, 0, Cells(app, 390.0125, -52, 1101, 392.5125, -70, 1102));
                Point(app, "Scan+CP", 2, 30, Cells(app, 390.0125, -60, 1101, 392.5125, -65, 1102));
                Point(app, "Scan+CP", 3, -1, Cells(app, 390.0125, -50, 1101, 392.5125, -66, 1102));   // omni

                GlobalVar.CP_StepDeg.UiVal = 15;
                int dialogs = app.Dialogs.Count;
                var pan15 = Generate(app);
                Assert.Equal(new[] { "clsPANO", "clsIHCTstLAC", "clsPOLreport", "clsANTreport" }, pan15.Select(t => t.Item1));
                Assert.Equal(new[] { "3600 -52,;,;-60,;", "3700 -70,;,;-65,;" }, Rows<clsPANO>(pan15).Select(p => p.ch + " " + p.values.Substring(0, 12)));
                clsIHCTstLAC head = Rows<clsIHCTstLAC>(pan15).Single();
                Assert.True(File.Exists(head.pathImg + head.dscMappa));
                Assert.StartsWith("1101;1102;;", Rows<clsPOLreport>(pan15).Single().lacs);   // the picture's lines, strongest omni first

                GlobalVar.CP_StepDeg.UiVal = 30;
                var pan30 = Generate(app);
                Assert.Equal(new[] { "clsPANO", "clsIHCTstLAC", "clsPOLreport" }, pan30.Select(t => t.Item1));
                Assert.Equal(new[] { "3600 -52,;-60,;", "3700 -70,;-65,;" }, Rows<clsPANO>(pan30).Select(p => p.ch + " " + p.values.Substring(0, 10)));
                Assert.Equal(dialogs, app.Dialogs.Count);

                // an omni cell of LAC 40103 (above 32767, an area code is 16-bit unsigned); 394.6375 decoded
                // only in an eliminated event and measured without LAC in another: left out
                Point(app, "Scan+CP", 4, -1, Cells(app, 393.7625, -58, 40103));
                Point(app, "Scan+CP", 5, 0, Cells(app, 394.6375, -90, 1103));
                Screens.Sql("UPDATE tblEventi SET eliminated = 1 WHERE idEvento = (SELECT MAX(idEvento) FROM tblEventi)");
                Point(app, "CP", 6, 0, Cells(app, 394.6375, -91, 0));
                var pan = Generate(app);
                Assert.Equal(new[] { "3600:1101", "3700:1102", "3750:40103" }, Rows<clsPANO>(pan).Select(p => p.ch + ":" + p.lac));
                Assert.StartsWith("1101;40103;1102;;", Rows<clsPOLreport>(pan).Single().lacs);

                // the report of sub-receiver 1, tuned above 2147 MHz: its Hz are past the int range
                GlobalVar.SelectedReceiver = 1;
                GlobalVar.SubReciverUi.isActive[0] = true;
                GlobalVar.SubReciverUi.tuningFreq[0] = 2200;
                Assert.Equal(new[] { "2200000000" }, Rows<clsPANO>(Generate(app)).Select(p => p.frequency));
            }
        }
        finally { GlobalVar.CP_StepDeg.UiVal = 15; GlobalVar.SelectedReceiver = 0; GlobalVar.SubReciverUi.isActive[0] = false; }
    }

    [Fact]
    public void NoSessionOpen_ShowsItsMessage_AnotherApp_ComingSoon()
    {
        // the Report tab is offered to SV as well
        using (var app = Session("SV", f => { using (var dal = new DataAccessLayer.DALUtility()) dal.SaveDataToDbSQLite(f + "/octadb.db", "INSERT INTO tblSysAppXControlli VALUES (5, 9, 7, 1)"); }))
        {
            Generate(app);
            Assert.Contains(app.Dialogs, d => d.EndsWith("No report available.. coming soon"));
            app.Click("btn_IHC");
            Generate(app);
            Assert.Contains(app.Dialogs, d => d.EndsWith("Please Select a session"));
        }
    }
}
