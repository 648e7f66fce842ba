/*
 * Lets the user pick a project database, edit its projects and the sessions of the current app,
 * and open one of them so the rest of fMain works on it. LoadDBList fills the database combo and
 * calls LoadProjects, which binds the project grid and then calls LoadSessions. Each edit or open
 * path writes GlobalVar fields (IDloadProject, IDloadSessione, prj_*, session_*) before calling
 * the fMain methods that use them, then reloads the grids. Query picks its database file through
 * GlobalVar._idxDBlist. Creating, copying or opening a project or session, switching database and
 * deleting the open session each first call reffMain.WaitScan() and stop when it returns 1.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Project screen: project database, projects, sessions of the current app (with the floor plan
    /// in IHC and FM) and opening them, through fMain's own methods.
    /// </summary>
    public partial class ctlEditPrj : UserControl
    {
        /// <summary>
        /// Must be set before InitTraduzioni, since every method here goes through it.
        /// </summary>
        public fMain reffMain { get; set; }

        /// <summary>
        /// Only builds the controls; the lists stay empty until InitTraduzioni runs.
        /// </summary>
        public ctlEditPrj()
        {
            InitializeComponent();
        }

        #region Init
        /// <summary>
        /// Translates the texts and fills the lists; LoadEditPrj calls it right after setting reffMain.
        /// </summary>
        public void InitTraduzioni()
        {
            lblDB.Text = reffMain.Traduci("Database", "lblDB");
            grpPrj.Text = reffMain.Traduci("Projects", "grpPrj");
            // The group title carries the app code that GlobalVar.refApp holds at the moment this
            // runs.
            grpSess.Text = reffMain.Traduci("Session", "msg_0100") + " " + GlobalVar.refApp;
            lblPrjName.Text = reffMain.Traduci("Project", "Project");
            lblPlace.Text = reffMain.Traduci("Place", "lbl_0103");
            lblCompany.Text = reffMain.Traduci("Company", "lbl_0104");
            lblOperator.Text = reffMain.Traduci("Operator", "lbl_0105");
            lblNote.Text = reffMain.Traduci("Note", "lbl_0106");
            lblSessName.Text = reffMain.Traduci("Session", "msg_0100");
            lblLevel.Text = reffMain.Traduci("Level", "msg_0016");
            lblImage.Text = reffMain.Traduci("Floor plan", "lblImage");
            btnNewPrj.Text = btnNewSess.Text = reffMain.Traduci("New", "btnNew");
            btnEditPrj.Text = btnEditSess.Text = reffMain.Traduci("Save", "btnSave");
            btnCopyPrj.Text = reffMain.Traduci("Copy", "btnCopyPrj");
            btnOpenPrj.Text = btnOpenSess.Text = reffMain.Traduci("Open", "btnOpen");
            btnDelSess.Text = reffMain.Traduci("Delete", "btnDelete");
            // Runs after the labels are translated, because grid_DataBindingComplete copies the
            // label texts into the column headers.
            LoadDBList();
        }

        /// <summary>
        /// Lists the project databases; with none it says so instead of failing.
        /// </summary>
        private void LoadDBList()
        {
            // A null list and an empty list are treated alike: the editing controls are hidden and
            // lblNoDB shows the configured folder instead.
            bool noDB = GlobalVar.DBlist == null || GlobalVar.DBlist.Count == 0;
            lblNoDB.Visible = noDB;
            grpPrj.Visible = grpSess.Visible = comboDB.Visible = lblDB.Visible = !noDB;
            if (noDB)
            {
                lblNoDB.Text = reffMain.Traduci("No project database found in", "msg_NoPrjDB") + ":\n" + GlobalVar.GetAppValue("pathOCTADB");
                return;
            }
            comboDB.Items.Clear();
            foreach (GlobalVar.DBinfoList db in GlobalVar.DBlist)
                comboDB.Items.Add(db._codePrj + "  (" + db._day.ToString("00") + "/" + db._month.ToString("00") + "/" + db._year.ToString() + ")");
            // Clamps a stored index past the end of the list, e.g. index 4 with 3 databases
            // selects the last one, index 2.
            comboDB.SelectedIndex = Math.Min(GlobalVar._idxDBlist, comboDB.Items.Count - 1);
            LoadProjects();
        }
        #endregion

        #region Database
        /// <summary>
        /// Query on the current project database, values passed as parameters @p0, @p1, ...
        /// </summary>
        private static DataTable Query(string sql, params object[] args)
        {
            // Each call opens its own connection on the file at DBlist[_idxDBlist], so changing
            // _idxDBlist redirects every later query; args[0] binds to @p0, args[1] to @p1, so
            // their order must match the placeholders.
            DataTable dt = new DataTable();
            using (SQLiteConnection conn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path))
            using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
            {
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i.ToString(), args[i]);
                using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd)) da.Fill(dt);
            }
            return dt;
        }

        /// <summary>
        /// Translated headers and hidden ids, once the grid has created its columns.
        /// </summary>
        private void grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // Shared by both grids: the table lists columns of both, and Contains skips those the
            // sender lacks. A null header marks an id column, which is hidden but stays in the
            // cells for SelectedId and SelectRow.
            DataGridView g = (DataGridView)sender;
            string[,] cols = { { "idProgetti", null }, { "dscProgetto", lblPrjName.Text }, { "luogo", lblPlace.Text }, { "azienda", lblCompany.Text },
                               { "utente", lblOperator.Text }, { "note", lblNote.Text }, { "idSessione", null }, { "dscSessione", lblSessName.Text }, { "level", lblLevel.Text } };
            for (int i = 0; i < cols.GetLength(0); i++)
            {
                if (!g.Columns.Contains(cols[i, 0])) continue;
                if (cols[i, 1] == null) g.Columns[cols[i, 0]].Visible = false;
                else g.Columns[cols[i, 0]].HeaderText = cols[i, 1];
            }
        }

        /// <summary>
        /// Returns -1 when no row is current; callers treat any id &lt;= 0 as nothing selected.
        /// </summary>
        private static long SelectedId(DataGridView grid, string col)
        {
            if (grid.CurrentRow == null || grid.CurrentRow.IsNewRow) return -1;
            return Convert.ToInt64(grid.CurrentRow.Cells[col].Value);
        }

        /// <summary>
        /// Setting CurrentCell on the first matching row moves the selection and raises
        /// SelectionChanged, which refills the text boxes; with no match the current row stays as
        /// it was.
        /// </summary>
        private static void SelectRow(DataGridView grid, string col, long id)
        {
            foreach (DataGridViewRow r in grid.Rows)
                if (Convert.ToInt64(r.Cells[col].Value) == id) { grid.CurrentCell = r.Cells[col]; break; }
        }

        /// <summary>
        /// The chosen database becomes the current one; StartControls2 rebuilds buttons and tabs.
        /// </summary>
        private void comboDB_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Re-choosing the database already in use does nothing.
            if (comboDB.SelectedIndex == GlobalVar._idxDBlist) return;
            // While a scan runs, the combo is put back on the database in use.
            if (reffMain.WaitScan() == 1) { comboDB.SelectedIndex = GlobalVar._idxDBlist; return; }
            // These saves run while _idxDBlist still points at the old database.
            reffMain.SaveDBsessionvar();
            reffMain.SaveDBIndexPresetGlobal();
            GlobalVar._idxDBlist = comboDB.SelectedIndex;
            GlobalVar.refApp = GlobalVar.appPrj;   // StartControls2 loads the PRJ app
            // -1 means nothing open; LoadProjects and LoadSessions only select or enable for ids
            // above zero.
            GlobalVar.IDloadProject = -1;
            GlobalVar.IDloadSessione = -1;
            GlobalVar.prj_name = GlobalVar.session_name = GlobalVar.session_level = "";
            reffMain.ClearInterfaceProject();
            // this control is disposed by StartControls2, so it runs after the event
            reffMain.BeginInvoke((MethodInvoker)reffMain.StartControls2);
        }
        #endregion

        #region Projects
        private void LoadProjects()
        {
            try
            {
                // Rebinding raises DataBindingComplete for the headers; the open project row is
                // then selected again.
                gridPrj.DataSource = Query("SELECT idProgetti, dscProgetto, luogo, azienda, utente, note FROM tblProgetti ORDER BY idProgetti");
                if (GlobalVar.IDloadProject > 0) SelectRow(gridPrj, "idProgetti", GlobalVar.IDloadProject);
                // Sessions follow GlobalVar.IDloadProject, not the row selected in the grid.
                LoadSessions();
            }
            catch (Exception ex)
            {
                // On an error it is only logged and the method returns.
                reffMain.Log("ctlEditPrj (LoadProjects): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }

        private void gridPrj_SelectionChanged(object sender, EventArgs e)
        {
            if (gridPrj.CurrentRow == null) return;
            DataGridViewCellCollection c = gridPrj.CurrentRow.Cells;
            // Convert.ToString turns a DBNull cell into an empty string.
            txtPrjName.Text = Convert.ToString(c["dscProgetto"].Value);
            txtPlace.Text = Convert.ToString(c["luogo"].Value);
            txtCompany.Text = Convert.ToString(c["azienda"].Value);
            txtOperator.Text = Convert.ToString(c["utente"].Value);
            txtNote.Text = Convert.ToString(c["note"].Value);
        }

        private void SetPrjGlobals()
        {
            // Only the project name is trimmed; the other fields are stored as typed.
            GlobalVar.prj_name = txtPrjName.Text.Trim();
            GlobalVar.prj_place = txtPlace.Text;
            GlobalVar.prj_company = txtCompany.Text;
            GlobalVar.prj_operator = txtOperator.Text;
            GlobalVar.prj_note = txtNote.Text;
        }

        /// <summary>
        /// New project from the fields; it becomes the open project.
        /// </summary>
        private void btnNewPrj_Click(object sender, EventArgs e)
        {
            if (reffMain.WaitScan() == 1) return;
            // The typed values are kept for OpenProject, which writes them into the globals again
            // after Edit_Project has run.
            string name = txtPrjName.Text, place = txtPlace.Text, company = txtCompany.Text, oper = txtOperator.Text, note = txtNote.Text;
            long id = -1;
            SetPrjGlobals();
            // Edit_Project takes the data from the globals set by SetPrjGlobals and returns the
            // new row id in id; it stays -1 unless the call sets it.
            reffMain.Edit_Project(EditType.New, ref id);
            if (id > 0) OpenProject(id, name, place, company, oper, note);
        }

        private void btnEditPrj_Click(object sender, EventArgs e)
        {
            // Saving needs a selected row; unlike creating or opening, it does not check WaitScan.
            long id = SelectedId(gridPrj, "idProgetti");
            if (id <= 0) return;
            // Edit_Project reads the globals, restored when another project is open
            string n = GlobalVar.prj_name, p = GlobalVar.prj_place, c = GlobalVar.prj_company, o = GlobalVar.prj_operator, t = GlobalVar.prj_note;
            SetPrjGlobals();
            reffMain.Edit_Project(EditType.Edit, ref id);
            // Example: project 3 open and row 7 saved, the globals go back to project 3; when the
            // saved row is the open one, InitControls2 uses the new values already in the globals.
            if (id != GlobalVar.IDloadProject) { GlobalVar.prj_name = n; GlobalVar.prj_place = p; GlobalVar.prj_company = c; GlobalVar.prj_operator = o; GlobalVar.prj_note = t; }
            else reffMain.InitControls2();
            LoadProjects();
            // LoadProjects selects the open project, so the saved row is selected again
            // afterwards.
            SelectRow(gridPrj, "idProgetti", id);
        }

        /// <summary>
        /// Copy of the chosen project: a new row is created first, then Copy fills it from the fields.
        /// </summary>
        private void btnCopyPrj_Click(object sender, EventArgs e)
        {
            if (SelectedId(gridPrj, "idProgetti") <= 0 || reffMain.WaitScan() == 1) return;
            string name = txtPrjName.Text, place = txtPlace.Text, company = txtCompany.Text, oper = txtOperator.Text, note = txtNote.Text;
            long id = -1;
            SetPrjGlobals();
            // The copy target is created as a new project from the fields; only when it gets an id
            // above zero is the Copy step run on that id.
            reffMain.Edit_Project(EditType.New, ref id);
            if (id <= 0) return;
            reffMain.Edit_Project(EditType.Copy, ref id);
            OpenProject(id, name, place, company, oper, note);
        }

        private void btnOpenPrj_Click(object sender, EventArgs e)
        {
            long id = SelectedId(gridPrj, "idProgetti");
            if (id <= 0 || reffMain.WaitScan() == 1) return;
            // CurrentRow is not null here, since SelectedId returned an id above zero.
            DataGridViewCellCollection c = gridPrj.CurrentRow.Cells;
            OpenProject(id, Convert.ToString(c["dscProgetto"].Value), Convert.ToString(c["luogo"].Value), Convert.ToString(c["azienda"].Value), Convert.ToString(c["utente"].Value), Convert.ToString(c["note"].Value));
        }

        /// <summary>
        /// Opens a project: globals, project guid, antenna alignment, presets, app buttons, label.
        /// </summary>
        private void OpenProject(long id, string name, string place, string company, string oper, string note)
        {
            try
            {
                // The finally block restores the normal cursor even when a step throws.
                Cursor.Current = Cursors.WaitCursor;
                // Saving happens before IDloadProject changes, the same order as when switching
                // database.
                reffMain.SaveDBsessionvar();
                reffMain.SaveDBIndexPresetGlobal();
                GlobalVar.IDloadProject = id;
                GlobalVar.prj_name = name;
                GlobalVar.prj_place = place;
                GlobalVar.prj_company = company;
                GlobalVar.prj_operator = oper;
                GlobalVar.prj_note = note;
                // A newly opened project starts with no session open.
                GlobalVar.IDloadSessione = -1;
                GlobalVar.session_name = GlobalVar.session_level = "";
                reffMain.LoadGuidProject();
                reffMain.AllineamentoAntenne();
                reffMain.LoadDBIndexPresetGlobal();
                reffMain.LoadDBSettingsGlobalPreset(GlobalVar.GlobalPreset);
                // the loaded preset is applied: span, then centre
                reffMain.ChangeSpanForm(GlobalVar.GloabalSpan.UiVal.ToString());
                string cf = GlobalVar.FormatCenterFreq(GlobalVar.CenterFreqManual.UiVal);
                reffMain.ChangeCenterFreqForm(ref cf);
                reffMain.ClearInterfaceProject();
                reffMain.EnableAllAppButton();
                reffMain.InitControls2();
                // Reloading selects the new project and enables and fills the session group
                // through LoadSessions.
                LoadProjects();
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlEditPrj (OpenProject): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Sessions
        /// <summary>
        /// Only the IHC and FM apps show the floor plan fields.
        /// </summary>
        private bool HasMap { get { return GlobalVar.refApp == "IHC" || GlobalVar.refApp == "FM"; } }

        /// <summary>
        /// Non-deleted sessions of the open project for the current app.
        /// </summary>
        private void LoadSessions()
        {
            // Sessions are enabled only with a project open in an app other than the project app;
            // after a database switch refApp is appPrj and IDloadProject is -1, so the grid is
            // emptied.
            bool enabled = GlobalVar.IDloadProject > 0 && GlobalVar.refApp != GlobalVar.appPrj;
            grpSess.Enabled = enabled;
            lblImage.Visible = txtImage.Visible = btnImage.Visible = HasMap;
            if (!enabled) { gridSess.DataSource = null; return; }
            // @p0 is the app code and @p1 the open project; rows with eliminated other than 0 are
            // left out.
            gridSess.DataSource = Query("SELECT s.idSessione, s.dscSessione, s.level FROM tblSessioni s, tblSysApplicazioni a WHERE s.idSysApplicazione = a.idSysApplicazione AND a.Codice = @p0 AND s.idProgetti = @p1 AND s.eliminated = 0 ORDER BY s.idSessione", GlobalVar.refApp, GlobalVar.IDloadProject);
            if (GlobalVar.IDloadSessione > 0) SelectRow(gridSess, "idSessione", GlobalVar.IDloadSessione);
        }

        private void gridSess_SelectionChanged(object sender, EventArgs e)
        {
            if (gridSess.CurrentRow == null) return;
            txtSessName.Text = Convert.ToString(gridSess.CurrentRow.Cells["dscSessione"].Value);
            txtLevel.Text = Convert.ToString(gridSess.CurrentRow.Cells["level"].Value);
        }

        private void btnImage_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif|All files|*.*";
                // Only the file path is kept; btnNewSess_Click hands it on through
                // GlobalVar.prj_imageName.
                if (dlg.ShowDialog() == DialogResult.OK) txtImage.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// New session (with its floor plan stored in tblMappe in IHC/FM); it becomes the open one.
        /// </summary>
        private void btnNewSess_Click(object sender, EventArgs e)
        {
            if (reffMain.WaitScan() == 1) return;
            // Saves the session in use before the session globals are overwritten below.
            reffMain.SaveDBsessionvar();
            GlobalVar.session_name = txtSessName.Text.Trim();
            GlobalVar.session_level = txtLevel.Text;
            GlobalVar.prj_imageName = txtImage.Text;
            long idSess = -1, idMappe = -1;
            reffMain.EditMapImage(EditType.New, ref idSess, ref idMappe);
            // A session is opened only when EditMapImage returns an id above zero in idSess.
            if (idSess > 0) OpenSession(idSess, GlobalVar.session_name, GlobalVar.session_level);
        }

        private void btnEditSess_Click(object sender, EventArgs e)
        {
            long id = SelectedId(gridSess, "idSessione"), idMappe = -1;
            if (id <= 0) return;
            string n = GlobalVar.session_name, l = GlobalVar.session_level;
            GlobalVar.session_name = txtSessName.Text.Trim();
            GlobalVar.session_level = txtLevel.Text;
            reffMain.EditMapImage(EditType.Edit, ref id, ref idMappe);
            // The same restore rule as for projects: the globals keep the open session's values
            // unless the saved row is the open session.
            if (id != GlobalVar.IDloadSessione) { GlobalVar.session_name = n; GlobalVar.session_level = l; }
            else reffMain.InitControls2();
            LoadSessions();
        }

        private void btnDelSess_Click(object sender, EventArgs e)
        {
            long id = SelectedId(gridSess, "idSessione");
            if (id <= 0) return;
            // Deleting the open session first closes it, which needs no scan running; deleting
            // another session skips the WaitScan check.
            if (id == GlobalVar.IDloadSessione)
            {
                if (reffMain.WaitScan() == 1) return;
                GlobalVar.IDloadSessione = -1;
                GlobalVar.session_name = GlobalVar.session_level = "";
                reffMain.ClearInterfaceProject();
                reffMain.InitControls2();
            }
            reffMain.DeleteSessione(id.ToString());
            LoadSessions();
        }

        private void btnOpenSess_Click(object sender, EventArgs e)
        {
            long id = SelectedId(gridSess, "idSessione");
            if (id <= 0 || reffMain.WaitScan() == 1) return;
            // The session in use is saved before OpenSession replaces IDloadSessione.
            reffMain.SaveDBsessionvar();
            OpenSession(id, Convert.ToString(gridSess.CurrentRow.Cells["dscSessione"].Value), Convert.ToString(gridSess.CurrentRow.Cells["level"].Value));
        }

        /// <summary>
        /// Opens a session: globals, its session settings, the previous map cleared, the label.
        /// </summary>
        private void OpenSession(long id, string name, string level)
        {
            GlobalVar.IDloadSessione = id;
            GlobalVar.session_name = name;
            GlobalVar.session_level = level;
            // Runs after IDloadSessione is set, so the settings loaded are those of the session
            // just opened.
            reffMain.LoadDBsessionvar();
            reffMain.ClearInterfaceProject();
            reffMain.InitControls2();
            LoadSessions();
        }
        #endregion
    }
}
