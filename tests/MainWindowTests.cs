/*
 * Exercises the main form end to end through OctaApp. It covers login, the app button panel and
 * the TabControl2 tabs it builds, the Easy/Expert box, menu width and layout, translations from
 * the database, the status bar and device thread, closing, and the database upgrade run at start.
 * Helpers read controls on the UI thread through app.Do and private fields through app.Field. Sql
 * and Version query the SQLite project database through DALUtility. Tests that change app settings
 * or GlobalVar values restore them in finally blocks, because those values outlive a single app
 * instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DataAccessLayer;
using MainSolution;
using Xunit;

/// <summary>
/// The main window: app buttons and tabs, menu, Easy/Expert, translations, status bar,
/// close and the database upgrade at start.
/// </summary>
public class MainWindowTests
{
    /// <summary>
    /// Exactly one octadb*.db file is expected in the folder; Single throws otherwise.
    /// </summary>
    private static string ProjectDb(string folder) => Directory.GetFiles(folder, "octadb*.db").Single();

    private static string Version(string db) => Sql(db, "SELECT Valore FROM tblSysConfigurazioni WHERE Proprieta = 'VersioneDB'");

    /// <summary>
    /// SELECT statements return their scalar as a string. Any other statement is executed and its
    /// return value is turned into a string.
    /// </summary>
    private static string Sql(string db, string sql)
    {
        using (var dal = new DALUtility())
            return sql.StartsWith("SELECT") ? (string)dal.GetScalarFromDbSQLite(db, sql, DALUtility.eTipoParam.String_) : dal.SaveDataToDbSQLite(db, sql).ToString();
    }

    private static string[] Tabs(OctaApp app) => app.Do(() => app.Field<TabControl>("TabControl2").TabPages.Cast<TabPage>().Select(t => t.Name).ToArray());

    /// <summary>
    /// Lists each button as its name plus "+" when enabled or "-" when disabled, in control order,
    /// so a whole panel state compares as one array.
    /// </summary>
    private static string[] Buttons(OctaApp app) => app.Do(() =>
        app.Find("panelMnu").Controls.OfType<Button>().Select(c => c.Name + (c.Enabled ? "+" : "-")).ToArray());

    private static ToolStripItem Status(OctaApp app, string name) => app.Do(() => ((StatusStrip)app.Find("statusStrip")).Items[name]);

    /// <summary>Opens project 1 as the project screen does: its id, then the app buttons.</summary>
    private static void OpenProject(OctaApp app) => app.Do(() => { GlobalVar.IDloadProject = 1; app.Main.EnableAllAppButton(); });

    private static void SelectTab(OctaApp app, string name) =>
        app.Do(() => { var tc = app.Field<TabControl>("TabControl2"); tc.SelectedTab = tc.TabPages[name]; });

    [Fact]
    public void AppButtons_SwitchToIhc_BuildsItsTabs_TabStartsRun_ExpertBoxReloads_DbChangeRebuilds()
    {
        using (var app = new OctaApp().Login())
        {
            // A loaded project id is set before EnableAllAppButton, because without it only PRJ
            // stays enabled, as checked further down.
            OpenProject(app);
            app.Click("btn_IHC");
            Assert.Equal("IHC", GlobalVar.refApp);
            // IHC builds these five tabs in this order and creates the uc_Mp control.
            Assert.Equal(new[] { "Project", "Mappa", "Grid", "Setup", "Report" }, Tabs(app));
            Assert.NotNull(app.Field<object>("uc_Mp"));

            // the map tab's start: its help line in the status bar, written by the device thread
            SelectTab(app, "Mappa");
            // Selecting Mappa sets refCtl. Its help text reaches the status bar asynchronously, so
            // the test waits for it, and leaving the tab clears it.
            Assert.Equal("Mappa", GlobalVar.refCtl);
            Assert.True(app.WaitFor(() => Status(app, "tStatusScan").Text.StartsWith("HELP:")));
            SelectTab(app, "Grid");
            Assert.True(app.WaitFor(() => Status(app, "tStatusScan").Text == ""));

            // Ticking Expert returns to the Project tab and keeps the five tabs.
            app.Do(() => ((CheckBox)app.Find("enEasyExp")).Checked = true);
            Assert.True(GlobalVar.PanExpertActive);
            Assert.Equal("Project", GlobalVar.refCtl);
            Assert.Equal(5, Tabs(app).Length);

            // the project screen's database change runs StartControls2 again
            app.Do(() => { GlobalVar.IDloadProject = -1; app.Main.StartControls2(); });
            // With project id -1, StartControls2 leaves only PRJ enabled. Reopening project 1 and
            // IHC must give five tabs again, not extra ones.
            Assert.Equal(new[] { "btn_PRJ+", "btn_IHC-", "btn_FM-", "btn_PM-", "btn_SV-" }, Buttons(app));
            OpenProject(app);
            app.Click("btn_IHC");
            Assert.Equal(5, Tabs(app).Length);
        }
    }

    [Fact]
    public void MenuButton_TogglesWidthAndCaptions()
    {
        using (var app = new OctaApp().Login())
        {
            Func<string> ihc = () => app.Do(() => app.Find("btn_IHC").Text);
            Assert.Equal("IHC", ihc());
            // The menu button widens the panel from 50 to 148 and swaps short captions for long
            // ones. Rebuilding with StartControls2 must keep the long captions.
            app.Click("btn_Mnu");
            Assert.Equal(148, app.Do(() => app.Find("panelMnu").Width));
            Assert.Equal("In-House Coverage", ihc());
            Assert.Equal("Expert mode", app.Do(() => app.Find("enEasyExp").Text));
            // a database change rebuilds the buttons: they keep the wide captions
            app.Do(() => app.Main.StartControls2());
            Assert.Equal("In-House Coverage", ihc());
            app.Click("btn_Mnu");
            Assert.Equal(50, app.Do(() => app.Find("panelMnu").Width));
            Assert.Equal("IHC", ihc());
        }
    }

    /// <summary>
    /// Every control of the window, shown or not yet, at both menu widths: none lies over the click area or
    /// text of a control behind it (pictures and the empty top panel have none); the project label holds
    /// its two lines and the sweep button its text from the start.
    /// </summary>
    [Fact]
    public void Layout_NoControlCoversAnother_ProjectLabelAndSweepButtonShowTheirText()
    {
        // The finally block resets the project and session names, which are GlobalVar values seen
        // by later tests.
        try
        {
            using (var app = new OctaApp().Login())
            {
                // Names are set before InitControls2 so the project label holds its two lines for
                // the text-fit check.
                app.Do(() => { GlobalVar.prj_name = "Site A"; GlobalVar.session_name = "Floor 1"; app.Main.InitControls2(); });
                // The click in the loop's step runs after each pass, so the second pass sees the
                // wide menu and the form ends narrow again.
                for (int width = 0; width < 2; width++, app.Click("btn_Mnu"))
                    app.Do(() =>
                    {
                        var all = app.Main.Controls.Cast<Control>().ToList();   // front first
                        // Pictures and the flow panel contribute no area. panelMnu contributes its
                        // buttons' rectangles moved into form coordinates, so its empty space may
                        // be overlapped. Every other control contributes its bounds.
                        Func<Control, Rectangle[]> areas = c => c is PictureBox || c is FlowLayoutPanel ? new Rectangle[0]
                            : c.Name == "panelMnu" ? c.Controls.Cast<Control>().Select(b => new Rectangle(b.Left + c.Left, b.Top + c.Top, b.Width, b.Height)).ToArray()
                            : new[] { c.Bounds };
                        // For each pair, with i in front of j, the front control's bounds must
                        // miss every area of the control behind it.
                        for (int i = 0; i < all.Count; i++)
                            for (int j = i + 1; j < all.Count; j++)
                                Assert.False(areas(all[j]).Any(r => r.IntersectsWith(all[i].Bounds)), all[i].Name + " over " + all[j].Name);
                        Assert.Equal("SWEEP OFF", app.Find("btn_startScan").Text);
                        foreach (Control c in new[] { app.Find("lbPrjName"), app.Find("btn_startScan") })
                        {
                            // Text is measured with word wrap at the control's width and must fit
                            // both its width and its height.
                            Size text = TextRenderer.MeasureText(c.Text, c.Font, new Size(c.Width, 0), TextFormatFlags.WordBreak);
                            Assert.True(text.Width <= c.Width && text.Height <= c.Height, c.Name + ": " + text);
                        }
                    });
            }
        }
        finally { GlobalVar.prj_name = ""; GlobalVar.session_name = ""; }
    }

    [Fact]
    public void Translation_ForChosenLanguage_ReplacesCaption_MissingKeepsDefault()
    {
        // Language 1 is set before the app starts, and the finally block resets it to 3.
        GlobalVar.SetAppValue("Language", "1");
        try
        {
            // The database is seeded before login. IHC's entry has a translation that applies to
            // language 1, while the Grid string row does not apply, so Grid keeps its caption. FM
            // has no entry, so it keeps "Floor Map".
            using (var app = new OctaApp(prepareDb: f =>
            {
                Sql(f + "/octadb.db", "INSERT INTO tblTrad_Dizionario VALUES (1, 'IHC', 'In-House Coverage'), (2, 'Grid', 'Grid')");
                Sql(f + "/octadb.db", "INSERT INTO tblTrad_StringheTradotte VALUES (1, 1, 1, 'Copertura interna'), (2, 3, 2, 'Grid EN')");
            }).Login())
            {
                app.Click("btn_Mnu");
                Assert.Equal("Copertura interna", app.Do(() => app.Find("btn_IHC").Text));
                Assert.Equal("Floor Map", app.Do(() => app.Find("btn_FM").Text));
                OpenProject(app);
                app.Click("btn_IHC");
                Assert.Equal("Grid", app.Do(() => app.Field<TabControl>("TabControl2").TabPages["Grid"].Text));
                app.Click("btn_Mnu");
            }
        }
        finally { GlobalVar.SetAppValue("Language", "3"); GlobalVar.IDloadProject = -1; }
    }

    [Fact]
    public void StatusBar_CpuLoad_ThreadLabelClickStopsAndRestarts()
    {
        using (var app = new OctaApp().Login())
        {
            // CPU text appears only when performance counters were set up; otherwise the label
            // stays empty.
            bool counters = app.Field<bool>("PerfCounterOk");
            Assert.True(app.WaitFor(() => counters ? Status(app, "tStripCPU").Text.StartsWith("CPU: ") : Status(app, "tStripCPU").Text == ""));
            Assert.Equal("THREAD STARTED", Status(app, "StatusLabelThread").Text);
            // Clicking the label stops the device thread, which must end within 5 s. A second
            // click starts a thread again, and the field is read afresh to check it.
            app.Do(() => Status(app, "StatusLabelThread").PerformClick());
            Assert.Equal("THREAD STOPPED", Status(app, "StatusLabelThread").Text);
            Assert.True(app.Field<Thread>("VnaThread").Join(5000));
            app.Do(() => Status(app, "StatusLabelThread").PerformClick());
            Assert.Equal("THREAD STARTED", Status(app, "StatusLabelThread").Text);
            Assert.True(app.Field<Thread>("VnaThread").IsAlive);
        }
    }

    [Fact]
    public void Close_SavesWidthToConfig_PresetIndexToDb_StopsThread_RestartKeepsWidth()
    {
        // The finally block restores the saved menu width, project id and preset index for later
        // tests.
        try
        {
            using (var app = new OctaApp().Login())
            {
                OpenProject(app);
                app.Click("btn_Mnu");
                GlobalVar.__indexPreset = 2;
                // The thread is taken before Close so it can be joined afterwards.
                Thread thread = app.Field<Thread>("VnaThread");
                app.Do(() => app.Main.Close());
                // Closing writes width 148 to the app config and preset index 2 to the project
                // database's PRESET/Index row. A second app instance then opens with the menu
                // already wide.
                Assert.Equal("148", GlobalVar.GetAppValue("panelMnuSize"));
                Assert.Equal("2", Sql(ProjectDb(app.DbFolder), "SELECT Valore FROM tblSysConfigurazioni WHERE TipoOggetto = 'PRESET' AND Proprieta = 'Index'"));
                Assert.True(thread.Join(5000));
            }
            using (var app = new OctaApp().Login())
                Assert.Equal(148, app.Do(() => app.Find("panelMnu").Width));
        }
        finally { GlobalVar.SetAppValue("panelMnuSize", "50"); GlobalVar.IDloadProject = -1; GlobalVar.__indexPreset = 0; }
    }

    /// <summary>
    /// Upgrade scripts are read from the Script folder in the app's output directory.
    /// </summary>
    private static string Script => Path.Combine(OctaApp.OutDir, "Script");

    /// <summary>
    /// Creates the folder, optionally writes one script, runs the test and removes the folder even
    /// when the test fails.
    /// </summary>
    private static void WithScript(string sql, Action run)
    {
        Directory.CreateDirectory(Script);
        try
        {
            if (sql != null) File.WriteAllText(Path.Combine(Script, "001022_test.sql"), sql);
            run();
        }
        finally { Directory.Delete(Script, true); }
    }

    /// <summary>
    /// A GO line splits the script into two statements. When both succeed, the database moves to
    /// 1.22 with the inserted row. When the second statement hits a missing table, the version
    /// stays 1.21 and the first insert is undone as well (0 rows). Either way exactly one backup
    /// file is made.
    /// </summary>
    [Theory]
    [InlineData("UPDATE tblTrad_Dizionario SET dsc = 'y' WHERE ctlRef = 'upg';", "1.22", "1")]
    [InlineData("INSERT INTO tblMissing VALUES (1);", "1.21", "0")]
    public void Upgrade_ScriptRunsOnceInOneTransaction_AfterOneBackup(string second, string version, string rows) =>
        WithScript("INSERT INTO tblTrad_Dizionario (ctlRef, dsc) VALUES ('upg', 'x');\nGO\n" + second, () =>
        {
            // Without Login the app stops at uc_L. A further UpdateDB call must return true and
            // leave the version, row count and single backup as checked below.
            using (var app = new OctaApp())
            {
                Assert.NotNull(app.Find("uc_L"));
                Assert.True((bool)app.Call("UpdateDB"));
                string db = ProjectDb(app.DbFolder);
                Assert.Equal(version, Version(db));
                Assert.Equal(version, GlobalVar.dbVersion);
                Assert.Equal(rows, Sql(db, "SELECT COUNT(*) FROM tblTrad_Dizionario WHERE ctlRef = 'upg'"));
                Assert.Single(Directory.GetFiles(Path.Combine(app.DbFolder, "Backup"), "bk_*_" + Path.GetFileName(db)));
            }
        });

    [Fact]
    public void Upgrade_NewerDb_StopsTheStartWithItsMessage() =>
        WithScript(null, () =>
        {
            // The database is marked 1.24 before start and no script is present. The app must show
            // its newer-version message, never reach the login control, and leave the version
            // untouched.
            using (var app = new OctaApp(prepareDb: f => Sql(f + "/octadb.db", "UPDATE tblSysConfigurazioni SET Valore = '1.24' WHERE Proprieta = 'VersioneDB'")))
            {
                Assert.True(app.WaitFor(() => app.Dialogs.Any(d => d.Contains("CHECK -> DB Version") && d.Contains("is newer"))));
                Assert.Null(app.Find("uc_L"));
                Assert.Equal("1.24", Version(ProjectDb(app.DbFolder)));
            }
        });
}
