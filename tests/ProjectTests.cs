/*
 * Tests of the Project screen: they act on fMain through OctaApp as a user would, then check the
 * screen and the SQLite project database. A prepareDb callback edits the freshly installed
 * database before the window starts, so the app opens on the prepared rows. The Type and Choose
 * helpers change controls on the window's thread. DisabledApps, Label and Sessions read the screen
 * back, and Sql and Db reach the stored data.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataAccessLayer;
using MainSolution;
using Xunit;

/// <summary>The Project screen (ctlEditPrj): projects and sessions stored and opened through fMain.</summary>
public class ProjectTests
{
    /// <summary>
    /// Opens a DALUtility for this one query, disposes it afterwards and returns the rows. It works
    /// on any file path, so prepareDb can call it before fMain exists.
    /// </summary>
    internal static DataTable Sql(string db, string sql)
    {
        using (var dal = new DALUtility()) return dal.GetTbl_From_StringSQLite(db, sql);
    }

    /// <summary>
    /// The path of the database the screen currently works on: the DBlist entry at _idxDBlist.
    /// </summary>
    internal static string Db => GlobalVar.DBlist[GlobalVar._idxDBlist]._path;

    /// <summary>
    /// Sets Text on the window's thread; no key events are sent.
    /// </summary>
    internal static void Type(OctaApp app, string box, string text) => app.Do(() => app.Find(box).Text = text);

    /// <summary>A choice from a drop-down list as the user makes it: the index, then SelectionChangeCommitted.</summary>
    internal static void Choose(OctaApp app, string combo, string item) => app.Do(() =>
    {
        ComboBox c = (ComboBox)app.Find(combo);
        // The item is matched by its displayed text; IndexOf gives -1 when it is absent, and the
        // assert below then reports the item's name.
        c.SelectedIndex = c.Items.Cast<object>().Select(o => c.GetItemText(o)).ToList().IndexOf(item);
        Assert.True(c.SelectedIndex >= 0, item);
        // WinForms raises SelectionChangeCommitted only for user changes, not for SelectedIndex
        // set in code, so the protected raiser is invoked by reflection to run the screen's
        // handler.
        typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty });
    });

    /// <summary>
    /// The app buttons are the siblings of btn_PRJ whose names start with "btn_" and that carry a
    /// Tag; an empty result means every one is enabled.
    /// </summary>
    private static string[] DisabledApps(OctaApp app) => app.Do(() =>
        app.Find("btn_PRJ").Parent.Controls.OfType<Button>().Where(b => b.Name.StartsWith("btn_") && b.Tag != null && !b.Enabled).Select(b => b.Name).ToArray());

    private static string Label(OctaApp app) => app.Do(() => app.Find("lbPrjName").Text);

    private static int Sessions(OctaApp app) => app.Do(() => ((DataGridView)app.Find("gridSess")).Rows.Count);

    /// <summary>New project typed on the screen: stored, open, app buttons enabled.</summary>
    internal static long NewProject(OctaApp app, string name)
    {
        Type(app, "txtPrjName", name);
        Type(app, "txtPlace", "Roma");
        app.Click("btnNewPrj");
        // fMain sets IDloadProject once the project is stored and opened.
        return GlobalVar.IDloadProject;
    }

    [Fact]
    public void NewProjectAndIhcSession_AreStoredAndOpen_WithFloorPlan_DeletedSessionGone()
    {
        using (var app = new OctaApp().Login())
        {
            long prj = NewProject(app, "Site A");
            Assert.True(prj > 0);
            Assert.Equal("Site A|Roma", Screens.Sql("SELECT dscProgetto || '|' || luogo FROM tblProgetti WHERE idProgetti = @p0", prj).Rows[0][0]);
            Assert.Equal(new string[0], DisabledApps(app));
            Assert.StartsWith("Project: Site A", Label(app));

            app.Click("btn_IHC");
            string img = Path.Combine(app.DbFolder, "plan.png");
            // The plan is written into the test's DB folder, which Dispose deletes; its bytes are
            // later compared with the stored blob.
            using (var bmp = new Bitmap(16, 8)) bmp.Save(img, ImageFormat.Png);
            Type(app, "txtSessName", "Floor 1");
            // The apostrophe must come back unchanged from the database.
            Type(app, "txtLevel", "Sotto l'attico");
            Type(app, "txtImage", img);
            app.Click("btnNewSess");
            long sess = GlobalVar.IDloadSessione;
            Assert.True(sess > 0);
            Assert.Equal(prj, GlobalVar.IDloadProject);
            DataRow r = Screens.Sql("SELECT s.dscSessione || '|' || s.level, a.Codice, m.mappa, m.dscMappa FROM tblSessioni s JOIN tblSysApplicazioni a ON a.idSysApplicazione = s.idSysApplicazione"
                + " JOIN tblMappeXSessioni x ON x.idSessione = s.idSessione JOIN tblMappe m ON m.IDMappe = x.idMappe WHERE s.idSessione = @p0", sess).Rows[0];
            // Column 2 is the image blob, checked byte by byte on the next line; dscMappa keeps
            // only the file name.
            Assert.Equal(new object[] { "Floor 1|Sotto l'attico", "IHC", "plan.png" }, new[] { r[0], r[1], r[3] });
            Assert.Equal(File.ReadAllBytes(img), (byte[])r[2]);
            Assert.StartsWith("Project: Site A \\ Session:Floor 1", Label(app));
            Assert.Equal(1, Sessions(app));

            // Deleting marks the session eliminated instead of removing its row: the grid drops
            // it, no session stays open, and SQLite's integer comes back as a long.
            app.Click("btnDelSess");
            Assert.Equal(0, Sessions(app));
            Assert.Equal(-1, GlobalVar.IDloadSessione);
            Assert.Equal(1L, Screens.Sql("SELECT eliminated FROM tblSessioni WHERE idSessione = @p0", sess).Rows[0][0]);
        }
    }

    [Fact]
    public void OpenProject_EnablesAppButtons_ButWaitsWhileAScanIsOpen()
    {
        // The project exists in octadb.db before the window starts, so the project grid has a row
        // to open.
        using (var app = new OctaApp(prepareDb: f => Sql(Path.Combine(f, "octadb.db"), "INSERT INTO tblProgetti(dscProgetto) VALUES ('Old site')")).Login())
        {
            try
            {
                // A non-negative IDlastEvento counts as an open scan. The finally resets it, so
                // the second click and later tests see none.
                GlobalVar.IDlastEvento = 7;
                app.Click("btnOpenPrj");
                Assert.Contains(app.Dialogs, d => d.Contains("Last Scan not finished"));
                Assert.Contains("btn_IHC", DisabledApps(app));
            }
            finally { GlobalVar.IDlastEvento = -1; }

            app.Click("btnOpenPrj");
            Assert.Equal(new string[0], DisabledApps(app));
            Assert.StartsWith("Project: Old site", Label(app));
            Assert.Equal("Old site", GlobalVar.prj_name);
            Assert.NotEqual("", GlobalVar.guidProject);
        }
    }

    /// <summary>An antenna edited in the project after the settings copy: opening the project replaces the settings' points with the project's, under the settings antenna's id.</summary>
    [Fact]
    public void OpenProject_WithAntennaNewerThanSettings_CopiesItsPointsToTheSettingsAntenna()
    {
        using (var app = new OctaApp(prepareDb: f =>
        {
            string prj = Path.Combine(f, "octadb.db");
            Sql(prj, "INSERT INTO tblProgetti(dscProgetto) VALUES ('Old site')");
            Sql(prj, "UPDATE tblAntenne SET dscAntenna = 'Omni, edited' WHERE codAntenna = 'Omni0dB'");
            // One enabled point at 390 MHz with offset 1.25, added to the project's copy of the
            // Omni0dB antenna.
            Sql(prj, "INSERT INTO tblPuntiAntenne(idAntenna,guidAntenna,Frequency,Offset,refPuntiAntenna,enable) SELECT idAntenna, guidAntenna, 390000000, 1.25, 1, 1 FROM tblAntenne WHERE codAntenna = 'Omni0dB'");
        }).Login())
        {
            app.Click("btnOpenPrj");
            DataTable pts = Screens.SqlIn(Path.Combine(app.DbFolder, "dbSettings.db"), "SELECT p.Frequency, p.Offset FROM tblPuntiAntenne p JOIN tblAntenne a ON a.idAntenna = p.idAntenna WHERE a.codAntenna = 'Omni0dB' AND p.enable");
            // Single proves there is exactly one enabled point for the antenna in dbSettings.db:
            // the project's point, with Frequency read as a long and Offset as a double.
            Assert.Equal(new object[] { 390000000L, 1.25 }, pts.Rows.Cast<DataRow>().Single().ItemArray);
        }
    }

    /// <summary>A session belongs to its app: after a change of app none is open, nor named in the label, so the new app asks for its own.</summary>
    [Fact]
    public void ChangingApp_LeavesNoSessionOpen()
    {
        using (var app = Screens.Open("PM", "Project"))
        {
            // Screens.Open leaves a PM session open; the change to IHC must close it.
            Assert.True(GlobalVar.IDloadSessione > 0);
            app.Click("btn_IHC");
            Assert.Equal(-1, GlobalVar.IDloadSessione);
            Assert.StartsWith("Project: Site\nMain Receiver", Label(app));
        }
    }

    [Fact]
    public void ChoosingAnotherDatabase_RebuildsTheScreenOnIt_ProjectClosed()
    {
        using (var app = new OctaApp(prepareDb: f =>
        {
            // The copy's file name gives the text the combo lists, "Second  (…)".
            File.Copy(Path.Combine(f, "octadb.db"), Path.Combine(f, "octadb_Second_02022020.db"));
            // 'Other' exists only in the copy, so a grid with that one row shows that the copy is
            // in use.
            Sql(Path.Combine(f, "octadb_Second_02022020.db"), "INSERT INTO tblProgetti(dscProgetto) VALUES ('Other')");
        }).Login())
        {
            NewProject(app, "Here");
            Choose(app, "comboDB", "Second  (02/02/2020)");
            // The switch is polled until both the selected path and the grid have changed.
            Assert.True(app.WaitFor(() => Db.EndsWith("octadb_Second_02022020.db") && ((DataGridView)app.Find("gridPrj")).Rows.Count == 1));
            Assert.Equal("Other", app.Do(() => ((DataGridView)app.Find("gridPrj")).Rows[0].Cells["dscProgetto"].Value));
            // The project open on the first database is closed, so the app buttons are disabled
            // again.
            Assert.Equal(-1, GlobalVar.IDloadProject);
            Assert.Contains("btn_IHC", DisabledApps(app));
        }
    }

    [Fact]
    public void NoProjectDatabase_TheScreenSaysSo()
    {
        // With installDb false the folder stays empty, so there is no project database for the
        // screen to open.
        using (var app = new OctaApp(installDb: false).Login())
        {
            Assert.True(app.Do(() => app.Find("lblNoDB").Visible));
            Assert.Contains(app.DbFolder, app.Do(() => app.Find("lblNoDB").Text));
            Assert.False(app.Do(() => app.Find("grpPrj").Visible));
        }
    }
}
