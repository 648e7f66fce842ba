using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DralaDex;
using MainSolution;
using Xunit;

/// <summary>The Map screen (ctlMappa, IHC): a measurement clicked on the floor plan, its row and colour.</summary>
public class MapTests
{
    internal static void ClickMap(OctaApp app, params int[] xy)
    {
        Screens.Ready(app);
        app.Do(() => Click(app, xy));
    }

    private static void Click(OctaApp app, int[] xy)
    {
        Control map = app.Find("uc_I"), pic = map.Controls.Find("picMap", true)[0];
        MethodInfo click = typeof(ctlMappa).GetMethod("picMap_MouseClick", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int i = 0; i < xy.Length; i += 2) click.Invoke(map, new object[] { pic, new MouseEventArgs(MouseButtons.Left, 1, xy[i], xy[i + 1], 0) });
    }

    /// <summary>A click while the scan is open waits; a second point after it; both listed and drawn in the colour of their level.</summary>
    [Fact]
    public void ClickOnPlan_StoresEventAndMeasurements_ListsThePointsColouredByLevel_ClickDuringScanWaits()
    {
        using (var app = Screens.Open("IHC", "Mappa", plan: true))
        {
            ClickMap(app, 120, 80, 300, 200);   // the second while the first scan is open
            long id = GlobalVar.IDlastEvento;
            Assert.True(id > 0);
            Assert.Contains(app.Dialogs, d => d.Contains("Last Scan not finished"));
            Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0, 120000), "scan did not end");
            Assert.Equal("1|120|80|1", Screens.Sql("SELECT COUNT(*) || '|' || PointLoc_X || '|' || PointLoc_Y || '|' || idTipoEvento FROM tblEventi").Rows[0][0]);
            Assert.True(Convert.ToInt32(Screens.Sql("SELECT COUNT(*) FROM tblMisurazioni WHERE idEvento = @p0 AND lac > 0", id).Rows[0][0]) > 0);

            ClickMap(app, 300, 200);
            Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0 && ((DataGridView)app.Find("gridPoints")).Rows.Count == 2, 120000), "second point");
            app.Do(() =>
            {
                foreach (DataGridViewRow row in ((DataGridView)app.Find("gridPoints")).Rows)
                {
                    int x = Convert.ToInt32(row.Cells["PointLoc_X"].Value), y = Convert.ToInt32(row.Cells["PointLoc_Y"].Value);
                    Color c = GlobalVar.FindColorPoint(Convert.ToDouble(row.Cells["CP"].Value));
                    Assert.NotEqual(Color.Black.ToArgb(), c.ToArgb());
                    Assert.Equal(c.ToArgb(), ((Bitmap)((PictureBox)app.Find("picMap")).Image).GetPixel(x, y).ToArgb());
                }
            });
            Assert.Equal("120,80;300,200", Screens.Sql("SELECT group_concat(PointLoc_X || ',' || PointLoc_Y, ';') FROM tblEventi ORDER BY idEvento").Rows[0][0]);
        }
    }

    /// <summary>A plain CP as the first measurement ends and stores its channels; a CP after two sub-receivers stores the same channels.</summary>
    [Fact]
    public void FirstPlainCp_EndsAndStores_CpAfterSubReceiversStoresOnlyTheMainReceiverChannels()
    {
        try
        {
            using (var app = Screens.Open("IHC", "Mappa", plan: true))
            {
                GlobalVar.SubReciverUi.tuningFreq[0] = 390.0125;
                GlobalVar.SubReciverUi.tuningFreq[1] = 391.5;
                GlobalVar.SubReciverUi.isActive[0] = GlobalVar.SubReciverUi.isActive[1] = true;
                app.Do(() => ((ComboBox)app.Find("comboEvent")).SelectedItem = "CP");
                foreach (int x in new[] { 120, 300 })
                {
                    ClickMap(app, x, 80);
                    Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0, 60000), "CP did not end");
                }
                string strong = "SELECT group_concat(frequency) FROM (SELECT frequency FROM tblMisurazioni WHERE idEvento = @p0 AND cp > -100 ORDER BY frequency)";
                long[] cps = Screens.Sql("SELECT idEvento FROM tblEventi WHERE idTipoEvento = 2 ORDER BY idEvento").Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])).ToArray();
                Assert.Equal(2, cps.Length);
                Assert.Contains("392512500", Screens.Sql(strong, cps[0]).Rows[0][0].ToString());
                Assert.Equal(Screens.Sql(strong, cps[0]).Rows[0][0], Screens.Sql(strong, cps[1]).Rows[0][0]);
            }
        }
        finally { GlobalVar.SubReciverUi.isActive[0] = GlobalVar.SubReciverUi.isActive[1] = false; }
    }

    /// <summary>
    /// Under a comma-decimal culture, which the measurement thread takes from the system, a scan with two
    /// sub-receivers stores its decoded cells, the channel powers of the sweep and the sub-receivers' CP.
    /// </summary>
    [Fact]
    public void CommaCulture_ScanWithSubReceivers_StoresCellsChannelPowersAndSubReceiverCp()
    {
        CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
        try
        {
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("it-IT");
            using (var app = Screens.Open("IHC", "Mappa", plan: true))
            {
                GlobalVar.SubReciverUi.tuningFreq[0] = 390.0125;
                GlobalVar.SubReciverUi.tuningFreq[1] = 391.5;
                GlobalVar.SubReciverUi.isActive[0] = GlobalVar.SubReciverUi.isActive[1] = true;
                ClickMap(app, 120, 80);
                long id = GlobalVar.IDlastEvento;
                Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0, 120000), "scan did not end");
                Func<string, long> count = where => (long)Screens.Sql("SELECT COUNT(*) FROM " + where, id).Rows[0][0];
                Assert.True(count("tblMisurazioni WHERE idEvento = @p0 AND lac > 0") > 0, "decoded cells");
                Assert.True(count("tblMisurazioni WHERE idEvento = @p0 AND lac = 0") > 0, "channel powers");
                Assert.Equal(2L, count("tblMisurazioniSub WHERE idEvento = @p0"));
            }
        }
        finally
        {
            CultureInfo.DefaultThreadCurrentCulture = culture;
            GlobalVar.SubReciverUi.isActive[0] = GlobalVar.SubReciverUi.isActive[1] = false;
        }
    }

    /// <summary>SV: after a measurement the channel counts include a cell stored earlier with a location area above 32767 (a 16-bit code).</summary>
    [Fact]
    public void SvMeasure_AfterACellWithAHighLocationArea_CountsItsChannelToo()
    {
        using (var app = Screens.Open("SV", "Main"))
        {
            long old = Convert.ToInt64(Screens.Sql("INSERT INTO tblEventi(idTipoEvento, counter, idCPBandwidth, idSessione, idAntenna, guidAntenna, refPuntiAntenna, Span, CenterFrequency, angle, posHAntenna, PointLoc_X, PointLoc_Y, PointDim, PointColor, Setup)"
                + " VALUES (1, 1, 6, @p0, 1, '', -1, 1000000, 394637500, -1, 0, 0, 0, 0, 'Red', ''); SELECT last_insert_rowid()", GlobalVar.IDloadSessione).Rows[0][0]);
            Screens.Sql("INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,dlFreq,ulFreq,mnc,mainch,mcc,lac) VALUES (@p0, 1, 394637500, -90, 394637500, 384637500, 10, 3785, 222, 40000)", old);
            GlobalVar.tchCount = GlobalVar.mcchCount = 0;
            Screens.Ready(app);
            app.Click("btnMeas");
            long ev = GlobalVar.IDlastEvento;
            Assert.True(ev > old);
            Assert.True(app.WaitFor(() => GlobalVar.IDlastEvento < 0, 60000), "the scan did not end");
            long cells = (long)Screens.Sql("SELECT COUNT(DISTINCT frequency) FROM tblMisurazioni WHERE idEvento = @p0 AND lac > 0", ev).Rows[0][0];
            Assert.True(cells > 0);
            Assert.True(app.WaitFor(() => app.Find("lblTchMcch").Text == "TCH+MCCH: " + (cells + 1)), app.Do(() => app.Find("lblTchMcch").Text));
        }
    }

    /// <summary>Points stored with no number yet (counter 0, as by earlier versions) are numbered and listed once each.</summary>
    [Fact]
    public void UnnumberedPoints_AreNumberedAndListedOnce()
    {
        using (var app = Screens.Open("IHC", "Mappa", plan: true))
        {
            foreach (int x in new[] { 120, 300 })
            {
                long ev = Convert.ToInt64(Screens.Sql("INSERT INTO tblEventi(idTipoEvento, counter, idCPBandwidth, idSessione, idAntenna, guidAntenna, refPuntiAntenna, Span, CenterFrequency, angle, posHAntenna, PointLoc_X, PointLoc_Y, PointDim, PointColor, Setup)"
                    + " VALUES (1, 0, 6, @p0, 1, '', -1, 1000000, 392512500, -1, 0, @p1, 80, 8, 'Red', ''); SELECT last_insert_rowid()", GlobalVar.IDloadSessione, x).Rows[0][0]);
                Screens.Sql("INSERT INTO tblMisurazioni(idEvento,idPosizione,frequency,cp,BER) VALUES (@p0, 1, 392512500, -70, 0)", ev);
            }
            app.Do(() => ((ctlMappa)app.Find("uc_I")).UpdateTabellaMap());
            Assert.Equal("2|300,1|120", app.Do(() => string.Join(",", ((DataGridView)app.Find("gridPoints")).Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells["ID"].Value + "|" + r.Cells["PointLoc_X"].Value))));
        }
    }

    /// <summary>Demo has no device to end a measurement: a click on the plan stores no event and the next click does not wait.</summary>
    [Fact]
    public void Demo_ClickOnPlan_StartsNoMeasurement()
    {
        using (var app = Screens.Open("IHC", "Mappa", plan: true, demo: true))
        {
            app.Do(() => Click(app, new[] { 120, 80, 300, 200 }));
            Assert.True(GlobalVar.IDlastEvento < 0);
            Assert.DoesNotContain(app.Dialogs, d => d.Contains("Last Scan not finished"));
            Assert.Equal(0L, Screens.Sql("SELECT COUNT(*) FROM tblEventi").Rows[0][0]);
        }
    }

    /// <summary>The zoomed plan dragged with the left button scrolls the map panel; the release starts no measurement.</summary>
    [Fact]
    public void DragOnZoomedPlan_ScrollsThePanel_ReleaseMeasuresNothing()
    {
        using (var app = Screens.Open("IHC", "Mappa", plan: true))
        {
            Control pic = app.Find("picMap");
            Action<string, MouseButtons, int, int> mouse = (ev, b, x, y) =>
                typeof(Control).GetMethod(ev, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pic, new object[] { new MouseEventArgs(b, 1, x, y, 0) });
            app.Do(() =>
            {
                for (int i = 0; i < 3; i++) mouse("OnMouseClick", MouseButtons.Right, 10, 10);   // zoom 400%: 1600 x 1200
                mouse("OnMouseDown", MouseButtons.Left, 300, 200);
                mouse("OnMouseMove", MouseButtons.Left, 200, 150);
                mouse("OnMouseClick", MouseButtons.Left, 200, 150);
            });
            Assert.Equal(new Point(-100, -50), app.Do(() => ((Panel)app.Find("panelMap")).AutoScrollPosition));
            Assert.Equal(-1, GlobalVar.IDlastEvento);
            Assert.Equal(0L, Screens.Sql("SELECT COUNT(*) FROM tblEventi").Rows[0][0]);
        }
    }
}

/// <summary>
/// Shared by the Map, Grid and Polar tests: a new project and session made on the Project screen, then a tab.
/// </summary>
internal static class Screens
{
    public static OctaApp Open(string appCode, string tab, bool plan = false, bool demo = false)
    {
        GlobalVar.PanExpertActive = GlobalVar.ModeGridIdx = false;    // Easy view, as enEasyExp at start
        // GlobalVar outlives fMain: no sweep or CP left open
        GlobalVar.isSweepMode.UiVal = GlobalVar.isSweepMode.HwVal = 0;
        GlobalVar.isSweepEnd = GlobalVar.PanCPstart = false;
        GlobalVar.IDlastEvento = -1;
        var app = new OctaApp(demo ? "none" : null).Login(demo);
        try { Prepare(app, appCode, tab, plan); }
        catch (Exception) { app.Dispose(); throw; }
        return app;
    }

    private static void Prepare(OctaApp app, string appCode, string tab, bool plan)
    {
        app.Do(() => app.Find("txtPrjName").Text = "Site");
        app.Click("btnNewPrj");
        app.Click("btn_" + appCode);
        string img = Path.Combine(app.DbFolder, "plan.png");
        using (var bmp = new Bitmap(400, 300)) bmp.Save(img);
        app.Do(() => { app.Find("txtSessName").Text = "S1"; app.Find("txtImage").Text = plan ? img : ""; });
        app.Click("btnNewSess");
        // Setup: sweep of the channels over -100 dBm, 2 s to decode
        GlobalVar.ModeSweepSearch = Sweep_Mode.Thr;
        GlobalVar.SogliaSweepMode.UiVal = -100;
        GlobalVar.TimeoutSweepMode.UiVal = 2000;
        GlobalVar.cfgNewMeasConfirm = false;
        Tab(app, tab);
    }

    /// <summary>
    /// The sweep picks its channels from the channel powers already read: measure once they are in.
    /// </summary>
    public static void Ready(OctaApp app) =>
        Assert.True(app.WaitFor(() => (app.Main.GetIHCValue() ?? new float[0]).Count(v => v > -100) >= 3), "no channel powers");

    public static void Tab(OctaApp app, string tag) => app.Do(() =>
    {
        TabControl tc = app.Field<TabControl>("TabControl2");
        tc.SelectedIndex = tc.TabPages.Cast<TabPage>().ToList().FindIndex(t => (string)t.Tag == tag);
    });

    public static DataTable Sql(string sql, params object[] args) => SqlIn(GlobalVar.DBlist[GlobalVar._idxDBlist]._path, sql, args);

    /// <summary>Runs sql on the database file db with the values args as @p0, @p1, ….</summary>
    public static DataTable SqlIn(string db, string sql, params object[] args)
    {
        var dt = new DataTable();
        using (var conn = new SQLiteConnection("Data Source =" + db))
        using (var cmd = new SQLiteCommand(sql, conn))
        {
            for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
            using (var da = new SQLiteDataAdapter(cmd)) da.Fill(dt);
        }
        return dt;
    }

    /// <summary>Clicks an export button and answers its save dialog with the file.</summary>
    public static void Export(OctaApp app, string button, string file)
    {
        app.Answer = f =>
        {
            Func<Control, IEnumerable<Control>> all = null;
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            Control name = all(f).FirstOrDefault(c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown);
            Button save = all(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "Save");
            if (name == null || save == null) return false;
            app.Answer = null;
            name.Text = file;
            save.PerformClick();
            return true;
        };
        app.Click(button);
        app.WaitFor(() => app.Answer == null, 5000);
    }
}
