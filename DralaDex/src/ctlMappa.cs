/*
 * Shows a session's floor plan with its measured points, and lets a click on the plan start a new
 * measurement there. LoadDBSessione finds the session's plan in SQLite through tblMappeXSessioni
 * and keeps it as baseImage. It also resets the global IHC filter queries when the session's query
 * changes. UpdateTabellaMap reads the points through the main form, fills the grid and hands them
 * to DrawMap, which overlays them on the plan in picMap. Zoom, drag-scrolling and the point
 * settings share private fields and GlobalVar. reffMain must be set before InizializeCtlMappa,
 * since InitTraduzioni and the loaders call it without a null check.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Floor plan of the session (IHC, FM) with the measured points coloured by level; a click on
    /// the plan starts a measurement there, UpdateTabellaMap draws it when the scan ends.
    /// </summary>
    public partial class ctlMappa : UserControl
    {
        /// <summary>
        /// Main form used for translations, queries, scans and logging; calls made while it is
        /// unset throw NullReferenceException.
        /// </summary>
        public fMain reffMain { get; set; }

        #region Variables
        /// <summary>
        /// Index 0 is 100%, the zoom used after construction. Stepping forward goes 1, 1.5, 2, 4,
        /// then wraps to 0.5 and 0.75 and back to 1.
        /// </summary>
        private static readonly float[] Zooms = { 1f, 1.5f, 2f, 4f, 0.5f, 0.75f };
        private int zoomIdx = 0;
        private Bitmap baseImage;       // session floor plan
        private Bitmap drawnImage;      // floor plan with the points
        /// <summary>
        /// -1 means no plan is held, so the next LoadDBSessione reads the plan again.
        /// </summary>
        private long loadedSession = -1;
        /// <summary>
        /// Set while InizializeCtlMappa copies GlobalVar into the controls, so
        /// PointSettings_Changed neither writes the values back nor redraws during setup.
        /// </summary>
        private bool loading = false;
        private Point dragStart;        // screen point where the button went down
        private Point dragScroll;       // scroll position of panelMap at that moment
        private bool dragged = false;   // the plan was dragged: the button's release is no click
        #endregion

        /// <summary>
        /// The enum values go into the combos boxed, so PointSettings_Changed can cast SelectedItem
        /// straight back. Wheel, down and move handlers are attached here, and MouseClick in the
        /// designer.
        /// </summary>
        public ctlMappa()
        {
            InitializeComponent();
            comboEvent.Items.AddRange(new object[] { "Scan", "CP", "Scan+CP" });
            comboEvent.SelectedIndex = 0;
            foreach (PointType t in Enum.GetValues(typeof(PointType))) comboType.Items.Add(t);
            foreach (PointInfo i in Enum.GetValues(typeof(PointInfo))) comboInfo.Items.Add(i);
            picMap.MouseWheel += picMap_MouseWheel;
            picMap.MouseDown += picMap_MouseDown;
            picMap.MouseMove += picMap_MouseMove;
        }

        #region Init
        public void InizializeCtlMappa()
        {
            loading = true;
            // NumericUpDown throws on a Value outside 1..100, so the stored size is clamped first;
            // for example, 250 becomes 100 and 0 becomes 1.
            numSize.Value = Math.Max(numSize.Minimum, Math.Min(numSize.Maximum, GlobalVar.MarkerMapSize.UiVal));
            comboType.SelectedItem = GlobalVar.PointTypeMap;
            comboInfo.SelectedItem = GlobalVar.PointInfoMap;
            loading = false;
            InitTraduzioni();
            if (GlobalVar.IDloadSessione > 0) LoadDBSessione(GlobalVar.IDloadSessione);
        }

        public void InitTraduzioni()
        {
            lblEvent.Text = reffMain.Traduci("Measure", "lblEvent");
            lblSize.Text = reffMain.Traduci("Point size", "lblPointSize");
            lblType.Text = reffMain.Traduci("Point type", "lblPointType");
            lblInfo.Text = reffMain.Traduci("Point info", "lblPointInfo");
            lblHelp.Text = reffMain.Traduci("HELP: right click to zoom in/out.Use key down to map drag", "msg_0011");
        }
        #endregion

        #region Loading
        /// <summary>
        /// Shows the session's floor plan and measured points; a new session starts without a filter.
        /// </summary>
        public void LoadDBSessione(long idSessione)
        {
            try
            {
                // A non-positive id only clears the plan and leaves the filter globals as they
                // are.
                if (idSessione <= 0) { ClearMap(); return; }
                // The plan is read only for a new session, or when none is held; otherwise only
                // the points are redrawn.
                if (idSessione != loadedSession || baseImage == null)
                {
                    ClearMap();
                    object idMappe = null;
                    using (SQLiteConnection conn = new SQLiteConnection("Data Source =" + GlobalVar.DBlist[GlobalVar._idxDBlist]._path))
                    using (SQLiteCommand cmd = new SQLiteCommand("SELECT idMappe FROM tblMappeXSessioni WHERE idSessione = @id", conn))
                    {
                        cmd.Parameters.AddWithValue("@id", idSessione);
                        conn.Open();
                        // ExecuteScalar gives null when no row matches and DBNull when the column
                        // is empty. In both cases baseImage stays null and the name stays empty,
                        // so DrawMap draws nothing while the grid still fills. Because baseImage
                        // is null, the next call tries again.
                        idMappe = cmd.ExecuteScalar();
                    }
                    string name = "";
                    if (idMappe != null && idMappe != DBNull.Value) baseImage = reffMain.LoadMappaFromtblMappe(Convert.ToInt64(idMappe), ref name);
                    lblMapName.Text = name;
                    loadedSession = idSessione;
                }
                string qry = reffMain.QryIHCMaxCP(idSessione);
                // A change in the query string is how a new session is detected.
                if (GlobalVar.IHCquery != qry)
                {
                    // new session: the filter queries restart unfiltered
                    GlobalVar.IHCquery = qry;
                    GlobalVar.IHCfilterQuery = qry;
                    GlobalVar.IHCfilterQuery_LAC = reffMain.QryIHCMaxCP_LAC(idSessione);
                    GlobalVar.IHCfilterType = GlobalVar.IHCfilterVal = "";
                }
                UpdateTabellaMap();
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlMappa (LoadDBSessione): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }

        /// <summary>
        /// Reads the points again (unfiltered, as the report does) and redraws plan and table; at the
        /// end of a scan it comes from the measurement thread.
        /// </summary>
        public void UpdateTabellaMap()
        {
            // The measurement thread reaches this method here. BeginInvoke queues the call on the
            // UI thread and returns at once; its exceptions are swallowed, so the calling thread
            // goes on.
            if (InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)UpdateTabellaMap); }
                catch (Exception) { }
                return;
            }
            if (GlobalVar.IDloadSessione <= 0 || string.IsNullOrEmpty(GlobalVar.IHCquery)) return;
            // The user's filter is saved so the map reads every point, and it is restored in
            // finally even when the query throws.
            string filter = GlobalVar.IHCfilterQuery, filterLac = GlobalVar.IHCfilterQuery_LAC;
            try
            {
                GlobalVar.IHCfilterQuery = GlobalVar.IHCquery;
                GlobalVar.IHCfilterQuery_LAC = reffMain.QryIHCMaxCP_LAC(GlobalVar.IDloadSessione);
                // Qry_AppIHC runs while both filter globals hold the unfiltered queries.
                DataTable dt = reffMain.Qry_AppIHC();
                gridPoints.DataSource = dt;
                DrawMap(dt);
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlMappa (UpdateTabellaMap): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
            finally
            {
                GlobalVar.IHCfilterQuery = filter;
                GlobalVar.IHCfilterQuery_LAC = filterLac;
            }
        }

        /// <summary>
        /// Draws the points with OverlayImage: colour from the IHC thresholds, shape and label from the session settings.
        /// </summary>
        private void DrawMap(DataTable dt)
        {
            if (baseImage == null) return;
            // The old bitmap is disposed only after picMap shows the new one, so the box never
            // paints a disposed image.
            Bitmap old = drawnImage;
            drawnImage = GlobalVar.OverlayImage(GlobalVar.PointTypeMap, baseImage, dt, "CP");
            picMap.Image = drawnImage;
            if (old != null) old.Dispose();
            ApplyZoom();
        }

        private void ApplyZoom()
        {
            if (picMap.Image == null) return;
            float z = Zooms[zoomIdx];
            // The control is resized and StretchImage scales the plan into it, while panelMap's
            // AutoScroll adds scrollbars. For example, an 800x600 plan at 1.5 becomes 1200x900.
            picMap.Size = new Size((int)(picMap.Image.Width * z), (int)(picMap.Image.Height * z));
            lblZoom.Text = "Zoom " + (z * 100).ToString("0") + "%";
        }

        public void ClearMap()
        {
            // The image is detached before the bitmaps behind it are disposed.
            picMap.Image = null;
            gridPoints.DataSource = null;
            lblMapName.Text = "";
            if (drawnImage != null) { drawnImage.Dispose(); drawnImage = null; }
            if (baseImage != null) { baseImage.Dispose(); baseImage = null; }
            loadedSession = -1;
        }
        #endregion

        #region Measurement
        /// <summary>
        /// Left click starts a measurement at that point of the plan; right click changes the zoom.
        /// </summary>
        private void picMap_MouseClick(object sender, MouseEventArgs e)
        {
            if (picMap.Image == null) return;
            if (e.Button == MouseButtons.Right)
            {
                zoomIdx = (zoomIdx + 1) % Zooms.Length;
                ApplyZoom();
                return;
            }
            // A press that turned into a drag, or one with no session loaded, starts nothing.
            if (e.Button != MouseButtons.Left || dragged || GlobalVar.IDloadSessione <= 0) return;
            // Coordinates relative to picMap are divided by the zoom to give plan pixels; a click
            // at (300,150) at zoom 2 is stored as (150,75).
            int x = (int)(e.X / Zooms[zoomIdx]), y = (int)(e.Y / Zooms[zoomIdx]);
            if (reffMain.WaitScan() == 1) return;
            // The question is asked only when cfgNewMeasConfirm is set.
            if (GlobalVar.cfgNewMeasConfirm && MessageBox.Show(reffMain.Traduci("Start a new measurement here?", "msg_NewMeas"), GlobalVar.appAndCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            StartMeasure(x, y);
        }

        private void StartMeasure(int x, int y)
        {
            try
            {
                int pos = reffMain.CalcNewIdxPosizione();
                float[] cp = reffMain.GetIHCValue();
                // The level starts from ResetMaxLevel and takes the highest IHC value, so readings
                // {2.5, 7.1} over a floor of 0 give 7.1, the value FindColorPoint turns into the
                // point's colour. A null array leaves the floor.
                double level = GlobalVar.ResetMaxLevel;
                if (cp != null) foreach (float v in cp) level = Math.Max(level, v);
                string shot = "";
                if (GlobalVar.AutomaticScreenshot)
                {
                    // For session 12 at position 3 the file is Temp\scr_12_3.png under the
                    // projects path.
                    shot = Path.Combine(GlobalVar.default_ProjectsPath, "Temp", "scr_" + GlobalVar.IDloadSessione.ToString() + "_" + pos.ToString() + ".png");
                    Bitmap bmp = reffMain.GenerateGraphics(shot, ImageFormat.Png);
                    // The bitmap is needed only for the file it writes; a null result clears the
                    // path, so no screenshot is recorded.
                    if (bmp != null) bmp.Dispose(); else shot = "";
                }
                // IDlastPosizione is set before StartScanEvent is called.
                GlobalVar.IDlastPosizione = pos;
                long id = reffMain.StartScanEvent(GlobalVar.IDloadSessione, comboEvent.Text, pos, -1, 0, x, y, GlobalVar.MarkerMapSize.UiVal, GlobalVar.FindColorPoint(level), shot, GlobalVar.PointLevelSpectrum);
                // Only a positive id is kept as the last event.
                if (id > 0) GlobalVar.IDlastEvento = id;
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlMappa (StartMeasure): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }

        private void picMap_MouseWheel(object sender, MouseEventArgs e)
        {
            if (picMap.Image == null) return;
            // Adding Length-1 steps back by one without going negative; from index 0, wheel down
            // gives index 5, which is 75%.
            zoomIdx = (zoomIdx + (e.Delta > 0 ? 1 : Zooms.Length - 1)) % Zooms.Length;
            ApplyZoom();
        }

        private void picMap_MouseDown(object sender, MouseEventArgs e)
        {
            // Screen coordinates are used because picMap moves while the panel scrolls, so its own
            // coordinates would shift under the mouse.
            dragStart = picMap.PointToScreen(e.Location);
            // AutoScrollPosition reads back negative but is set with positive values, hence the
            // negation.
            dragScroll = new Point(-panelMap.AutoScrollPosition.X, -panelMap.AutoScrollPosition.Y);
            dragged = false;
        }

        /// <summary>
        /// With the left button held down the plan follows the mouse: panelMap scrolls by the distance
        /// moved. Moves within the system's drag size still count as a click.
        /// </summary>
        private void picMap_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            Point p = picMap.PointToScreen(e.Location);
            // Moves within half the system drag size on both axes are ignored, so with a 4x4 drag
            // size a move of up to 2 pixels stays a click. Once dragged, the flag holds until the
            // next MouseDown.
            if (!dragged && Math.Abs(p.X - dragStart.X) <= SystemInformation.DragSize.Width / 2 && Math.Abs(p.Y - dragStart.Y) <= SystemInformation.DragSize.Height / 2) return;
            dragged = true;
            // The scroll offset is taken from the press point, so moving the mouse 50 pixels right
            // scrolls the view 50 pixels left and the plan follows the mouse.
            panelMap.AutoScrollPosition = new Point(dragScroll.X - (p.X - dragStart.X), dragScroll.Y - (p.Y - dragStart.Y));
        }
        #endregion

        #region Session settings
        private void PointSettings_Changed(object sender, EventArgs e)
        {
            if (loading) return;
            // The values go to GlobalVar first, because the redraw reads PointTypeMap from there.
            GlobalVar.MarkerMapSize.UiVal = (int)numSize.Value;
            if (comboType.SelectedItem != null) GlobalVar.PointTypeMap = (PointType)comboType.SelectedItem;
            if (comboInfo.SelectedItem != null) GlobalVar.PointInfoMap = (PointInfo)comboInfo.SelectedItem;
            UpdateTabellaMap();
        }

        /// <summary>
        /// Saves the map settings of the session.
        /// </summary>
        public void SaveReferenceCtlMappa()
        {
            reffMain.SaveDBsessionvar();
        }

        public void CloseCtlMappa()
        {
            // Closing releases both bitmaps and resets loadedSession, so the next load reads the
            // plan again.
            ClearMap();
        }
        #endregion
    }
}
