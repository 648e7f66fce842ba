/*
 * Shows one data grid whose toolbar depends on GlobalVar.refApp: the IHC/FM search panel, the PM
 * panorama panel, or for SV just the grid with its live channel table. The control shares its
 * state with the rest of the program through GlobalVar statics such as SelectedReceiver,
 * IDloadSessione, CP_Deg and rotor._nextcmdgo, and it loads and saves its data through the
 * reffMain form. reffMain must be set before InitGridCtl runs, because the init, search and load
 * methods all call into it. The methods a measurement thread calls re-post themselves to the UI
 * thread with BeginInvoke, and the loading flag stops change handlers from writing back while code
 * is filling the controls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Grid screen, by app: IHC/FM search and filter of the measured points, SV live channel table,
    /// PM panorama test (antenna, angle, rotor, CP measurement); exports of the table shown.
    /// </summary>
    public partial class ctlGrid : UserControl
    {
        /// <summary>
        /// Must be assigned before InitGridCtl or InitTraduzioni, since both dereference it without
        /// a null check.
        /// </summary>
        public fMain reffMain { get; set; }

        /// <summary>
        /// True while code sets control values, so that the ValueChanged and CheckedChanged
        /// handlers for numCoverage, numDeg and chkAllView neither write back to GlobalVar nor
        /// reload; the SelectionChangeCommitted handlers fire only on user action and need no
        /// guard.
        /// </summary>
        private bool loading = false;

        public ctlGrid()
        {
            InitializeComponent();
            // Item index equals receiver number: 0 is the main receiver and 1 to 3 are sub
            // receivers, because the selection handler stores SelectedIndex directly as
            // SelectedReceiver.
            comboRx.Items.AddRange(new object[] { "Main", "Sub 1", "Sub 2", "Sub 3" });
            comboRxPan.Items.AddRange(new object[] { "Main", "Sub 1", "Sub 2", "Sub 3" });
            // Index 1 is the LAC filter that SearchIHC checks by index, not by text.
            comboFilterType.Items.AddRange(new object[] { "-", "LAC" });
            comboBestServer.Items.AddRange(new object[] { "Mean", "Coverage" });
            comboCPEvent.Items.AddRange(new object[] { "CP", "Scan+CP" });
            // The selected text is passed as the event type to StartScanEvent when a CP
            // measurement starts.
            comboCPEvent.SelectedIndex = 0;
        }

        #region Init
        /// <summary>
        /// Shows the commands of the current app and fills them.
        /// </summary>
        public void InitGridCtl()
        {
            panelIHC.Visible = GlobalVar.refApp == "IHC" || GlobalVar.refApp == "FM";
            panelPAN.Visible = GlobalVar.refApp == "PM";
            btnSpectrumCSV.Visible = GlobalVar.refApp == "PM";
            loading = true;
            // Both receiver combos get the same index, so switching between the IHC and PM panels
            // keeps the same receiver.
            comboRx.SelectedIndex = comboRxPan.SelectedIndex = Math.Min(GlobalVar.NUM_SUBRECEIVER, (int)GlobalVar.SelectedReceiver);
            // Clamped to the two items, Mean at 0 and Coverage at 1; a stored 5 selects 1 and a
            // stored -1 selects 0.
            comboBestServer.SelectedIndex = Math.Max(0, Math.Min(1, GlobalVar.IHCbestServerMode));
            // Clamped to the designer range of -200 to 0, because assigning a NumericUpDown Value
            // outside Minimum or Maximum throws; a stored -250 becomes -200.
            numCoverage.Value = (decimal)Math.Max(-200, Math.Min(0, GlobalVar.IHCcoveragedB));
            // The best-server mode and coverage controls are shown only in the mode where
            // SearchIHC builds the best-server report for the main receiver.
            comboBestServer.Visible = numCoverage.Visible = GlobalVar.ModeGridIdx;
            chkAllView.Checked = GlobalVar.ModePanAllview;
            // A step of at least 1 keeps the arrows moving the angle even when the stored step is
            // 0.
            numDeg.Increment = Math.Max(1, GlobalVar.CP_StepDeg.UiVal);
            // Kept within 0 to 359, the range of numDeg.
            numDeg.Value = Math.Max(0, Math.Min(359, GlobalVar.CP_Deg.UiVal));
            loading = false;
            InitTraduzioni();
            // PM fills the antenna list and loads the panorama table, IHC/FM refills the LAC
            // filter and searches, and SV sets up the channel table.
            if (panelPAN.Visible) { InitComboAntenna(); LoadDBSessione(GlobalVar.IDloadSessione); }
            if (panelIHC.Visible) InitSearchIHC();
            if (GlobalVar.refApp == "SV") InitGridSpectralView();
        }

        public void InitTraduzioni()
        {
            lblRx.Text = lblRxPan.Text = reffMain.Traduci("Receiver", "lblRx");
            lblFilter.Text = reffMain.Traduci("Filter", "lblFilter");
            btnSearch.Text = reffMain.Traduci("Search", "btnSearch");
            lblAnt.Text = reffMain.Traduci("Antenna", "key_0100");
            lblDeg.Text = reffMain.Traduci("Angle", "lblDeg");
            btnRotGo.Text = reffMain.Traduci("Rotor Go", "btnRotGo");
            btnOmni.Text = reffMain.Traduci("Omni", "btnOmni");
            btnCPmeas.Text = reffMain.Traduci("Measure", "btnCPmeas");
            chkAllView.Text = reffMain.Traduci("Max all view", "chkAllView");
            // The export button labels are not translated.
            btnExcel.Text = "Excel";
            btnCSV.Text = "CSV";
            btnSpectrumCSV.Text = reffMain.Traduci("Spectrum CSV", "btnSpectrumCSV");
        }

        /// <summary>
        /// LAC values of the session for the filter, then the search.
        /// </summary>
        public void InitSearchIHC()
        {
            loading = true;
            // Saves the filter text before the item list is cleared and restores it afterward, so
            // a typed or chosen LAC survives the refill.
            string sel = comboFilterVal.Text;
            comboFilterVal.Items.Clear();
            DataTable lac = reffMain.GetValorizedLAC();
            // Takes the first column of each row; a null table leaves the list empty.
            if (lac != null) foreach (DataRow r in lac.Rows) comboFilterVal.Items.Add(Convert.ToString(r[0]));
            comboFilterVal.Text = sel;
            // Applies the saved filter type only when none is selected yet, so a later refill
            // keeps the user's choice.
            if (comboFilterType.SelectedIndex < 0) comboFilterType.SelectedIndex = GlobalVar.IHCfilterType == "LAC" ? 1 : 0;
            loading = false;
            SearchIHC();
        }

        public void InitComboAntenna()
        {
            // Without a database list the antenna combo is left unfilled.
            if (GlobalVar.DBlist == null || GlobalVar.DBlist.Count == 0) return;
            reffMain.CaricaTutteAntenne(ref comboAntenna);
            comboAntenna.SelectedValue = GlobalVar.IDantennaSelected;
        }

        /// <summary>
        /// SV channel table; while it is empty RefrechCPtable makes the measurement thread fill it.
        /// </summary>
        public void InitGridSpectralView()
        {
            DataTable t = gridData.DataSource as DataTable;
            // An SV table that already has rows is kept, so returning to this screen does not wipe
            // the live values.
            if (t != null && t.Columns.Contains("Frequency") && t.Rows.Count > 0) return;
            gridData.DataSource = NewSpectralTable();
            GlobalVar.RefrechCPtable = true;
        }

        /// <summary>
        /// CH is an int column; Frequency and CP default to string because they hold preformatted
        /// text.
        /// </summary>
        private static DataTable NewSpectralTable()
        {
            DataTable t = new DataTable();
            t.Columns.Add("CH", typeof(int));
            t.Columns.Add("Frequency");
            t.Columns.Add("CP");
            return t;
        }
        #endregion

        #region IHC / FM
        /// <summary>
        /// Adds the filter to a view query, before its ORDER BY.
        /// </summary>
        private static string AddFilter(string qry, string filter)
        {
            // Inserts the filter before the last ORDER BY, ignoring case. For example, "... WHERE
            // A=1 ORDER BY B" with " AND LAC = 5" becomes "... WHERE A=1 AND LAC = 5 ORDER BY B".
            // Without an ORDER BY the filter is appended, and an empty filter returns the query
            // unchanged.
            int i = qry.LastIndexOf(" ORDER BY", StringComparison.OrdinalIgnoreCase);
            return i < 0 ? qry + filter : qry.Substring(0, i) + filter + qry.Substring(i);
        }

        /// <summary>
        /// The session's results: main receiver (easy or expert best-server view) or a sub receiver,
        /// with the LAC filter; the queries stay in GlobalVar for the report.
        /// </summary>
        private void SearchIHC()
        {
            long id = GlobalVar.IDloadSessione;
            // With no session loaded the grid is cleared and nothing is queried.
            if (id <= 0) { gridData.DataSource = null; return; }
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                int lac;
                string filter = "";
                // Reset on every search, so GlobalVar holds a filter only when one is actually
                // applied.
                GlobalVar.IHCfilterType = GlobalVar.IHCfilterVal = "";
                // The filter applies only when LAC is chosen and the value parses as an int;
                // "1234" gives " AND LAC = 1234", while "abc" gives no filter. The number is
                // written back from the parsed value.
                if (comboFilterType.SelectedIndex == 1 && int.TryParse(comboFilterVal.Text, out lac))
                {
                    filter = " AND LAC = " + lac.ToString();
                    GlobalVar.IHCfilterType = "LAC";
                    GlobalVar.IHCfilterVal = lac.ToString();
                }
                // Both the plain and the filtered queries are stored in GlobalVar for later use by
                // the report.
                GlobalVar.IHCquery = reffMain.QryIHCMaxCP(id);
                GlobalVar.IHCfilterQuery = AddFilter(GlobalVar.IHCquery, filter);
                GlobalVar.IHCfilterQuery_LAC = AddFilter(reffMain.QryIHCMaxCP_LAC(id), filter);
                DataTable dt;
                // A sub receiver uses its own query plus the VER adjustment; the main receiver
                // uses the best-server report in that mode, and otherwise the app's IHC query.
                if (GlobalVar.SelectedReceiver > 0)
                {
                    dt = reffMain.QrySearchCPonSub(id, GlobalVar.SelectedReceiver);
                    if (dt != null) reffMain.QryModifyDataTableWithVER(ref dt, id);
                }
                else if (GlobalVar.ModeGridIdx)
                {
                    // One-element arrays are passed by ref to the report; their results are not
                    // used here.
                    string[] info = new string[1];
                    int[] counter = new int[1];
                    dt = reffMain.GenerateIHBestServerMCCHReport(ref info, ref counter);
                }
                else
                    dt = reffMain.Qry_AppIHC();
                gridData.DataSource = dt;
            }
            catch (Exception ex)
            {
                // On error the grid keeps its previous data source.
                reffMain.Log("ctlGrid (SearchIHC): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
            finally
            {
                // Runs on both success and failure, so the wait cursor never stays.
                Cursor.Current = Cursors.Default;
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            SearchIHC();
        }

        private void comboRx_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // This handler is shared by comboRx and comboRxPan, and the sender decides which view
            // reloads.
            ComboBox cb = (ComboBox)sender;
            // Math.Max guards against index -1 when nothing is selected.
            GlobalVar.SelectedReceiver = (ushort)Math.Max(0, cb.SelectedIndex);
            reffMain.InitControls2();
            // The IHC combo reruns the search; the PM combo reloads the panorama table.
            if (cb == comboRx) SearchIHC(); else LoadPanTest();
        }

        private void comboBestServer_SelectionChangeCommitted(object sender, EventArgs e)
        {
            GlobalVar.IHCbestServerMode = comboBestServer.SelectedIndex;
            SearchIHC();
        }

        private void numCoverage_ValueChanged(object sender, EventArgs e)
        {
            // Only stores the threshold; the grid is not searched again until the next search.
            if (loading) return;
            GlobalVar.IHCcoveragedB = (double)numCoverage.Value;
        }
        #endregion

        #region SV: live channels
        /// <summary>
        /// One row per channel-power value, centred on the centre frequency (from the thread).
        /// </summary>
        public void AddgridDelegate(float[] cp, double centerFreq)
        {
            if (gridData.InvokeRequired)
            {
                // The array is cloned before queuing, so the UI-thread call works on a snapshot
                // that later writes to cp by the caller cannot change.
                float[] copy = (float[])cp.Clone();
                // BeginInvoke can throw when the control has no window handle or is disposed; the
                // update is then dropped.
                try { this.BeginInvoke((MethodInvoker)delegate () { AddgridDelegate(copy, centerFreq); }); }
                catch (Exception) { }
                return;
            }
            DataTable t = NewSpectralTable();
            // The frequency step comes from the selected bandwidth preset scaled by 1e-6; a preset
            // of 25000 gives 0.025.
            double step = GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] * 1e-6;
            for (int k = 0; k < cp.Length; k++)
            {
                // Index cp.Length/2 sits at the centre. With 5 values, step 0.025 and centre
                // 100.0, the frequencies are 99.95, 99.975, 100.0, 100.025 and 100.05. With 4
                // values, index 2 is the centre.
                double f = centerFreq + (k - cp.Length / 2) * step;
                t.Rows.Add(GlobalVar.CalculateChannel(f), f.ToString("0.0000"), cp[k].ToString("0.0"));
            }
            // Each call replaces the whole data source with a new table.
            gridData.DataSource = t;
        }

        /// <summary>
        /// Updates the channel powers: SV row by row, the PM expert table in its _CP column by channel.
        /// </summary>
        public void UpdategridDelegate(float[] cp, double centerFreq)
        {
            if (gridData.InvokeRequired)
            {
                float[] copy = (float[])cp.Clone();
                try { this.BeginInvoke((MethodInvoker)delegate () { UpdategridDelegate(copy, centerFreq); }); }
                catch (Exception) { }
                return;
            }
            DataTable t = gridData.DataSource as DataTable;
            if (t == null) return;
            // A _CP column marks the PM expert table: each row's channel is mapped to an index in
            // cp. With centre channel 40 and 5 values, CH 41 gives k = 41 - 40 + 2 = 3; rows
            // outside 0 to 4, or with a null CH, are left unchanged.
            if (t.Columns.Contains("_CP"))
            {
                int c0 = GlobalVar.CalculateChannel(centerFreq);
                foreach (DataRow r in t.Rows)
                {
                    if (r["CH"] == DBNull.Value) continue;
                    int k = Convert.ToInt32(r["CH"]) - c0 + cp.Length / 2;
                    if (k >= 0 && k < cp.Length) r["_CP"] = cp[k].ToString("0.0");
                }
            }
            else if (t.Columns.Contains("CP") && t.Columns.Contains("Frequency"))
            {
                // The SV table is updated by position, assuming the row order AddgridDelegate
                // built; extra values or rows are ignored.
                for (int k = 0; k < Math.Min(cp.Length, t.Rows.Count); k++) t.Rows[k]["CP"] = cp[k].ToString("0.0");
            }
        }

        public void SelectGrid(int idx, bool sel)
        {
            if (gridData.InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)delegate () { SelectGrid(idx, sel); }); }
                catch (Exception) { }
                return;
            }
            // An index outside the current rows is ignored.
            if (idx < 0 || idx >= gridData.Rows.Count) return;
            gridData.Rows[idx].Selected = sel;
            // Scrolls so up to three rows are visible above the selected one; idx 2 scrolls to 0.
            if (sel) gridData.FirstDisplayedScrollingRowIndex = Math.Max(0, idx - 3);
        }

        public void ClearSelectGrid()
        {
            if (gridData.InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)ClearSelectGrid); }
                catch (Exception) { }
                return;
            }
            gridData.ClearSelection();
        }
        #endregion

        #region PM: panorama test
        public void LoadDBSessione(long idSessione)
        {
            // With no session the grid is cleared instead of loading the panorama.
            if (idSessione <= 0) { gridData.DataSource = null; return; }
            LoadPanTest();
        }

        /// <summary>
        /// Panorama table (main or sub receiver), which also fills LISTpan for the report; it also
        /// comes from the measurement thread at the end of a measurement.
        /// </summary>
        public void LoadPanTest()
        {
            if (InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)LoadPanTest); }
                catch (Exception) { }
                return;
            }
            try
            {
                // Starts empty; the report calls replace it through ref.
                string[] info = new string[0];
                int lacdecoded = 0;
                DataTable dt = GlobalVar.SelectedReceiver == 0 ? reffMain.GeneratePANexpertReport(ref info, ref lacdecoded) : reffMain.GeneratePANSubReceiver(GlobalVar.SelectedReceiver, ref info);
                gridData.DataSource = dt;
                // The decoded LAC count is shown only for the main receiver.
                lblLac.Text = GlobalVar.SelectedReceiver == 0 ? "LAC: " + lacdecoded.ToString() : "";
                // Finds the omni column; -1 means it was not found, and then no highlight or
                // tooltip is set.
                int omni = GlobalVar.SelectedReceiver == 0 ? reffMain.SearchIndexOmnigrid(0, gridData) : reffMain.SearchIndexOmnigridSub(0, gridData);
                if (omni >= 0)
                {
                    gridData.Columns[omni].DefaultCellStyle.BackColor = Color.LightYellow;
                    // info[0] belongs to the omni column, and the angle columns follow.
                    if (info != null && info.Length > 0) gridData.Columns[omni].ToolTipText = info[0];
                }
                // A step of at least 1 avoids division by zero and an endless loop.
                int step = Math.Max(1, GlobalVar.CP_StepDeg.UiVal);
                for (int deg = 0; deg < 360 && info != null; deg += step)
                {
                    // Each angle column "CP{deg}°" takes info[deg/step + 1]; with step 15, 0° uses
                    // 1, 15° uses 2 and 345° uses 24. Missing columns or short arrays are skipped.
                    int k = deg / step + 1;
                    if (k < info.Length && gridData.Columns.Contains("CP" + deg.ToString() + "°")) gridData.Columns["CP" + deg.ToString() + "°"].ToolTipText = info[k];
                }
            }
            catch (Exception ex)
            {
                reffMain.Log("ctlGrid (LoadPanTest): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
        }

        private void comboAntenna_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Stores the chosen antenna id, which LoadAntenna_Info then uses.
            GlobalVar.IDantennaSelected = Convert.ToInt64(comboAntenna.SelectedValue);
            reffMain.LoadAntenna_Info();
        }

        private void numDeg_ValueChanged(object sender, EventArgs e)
        {
            // Only user changes are stored; the Measure and Rotor Go buttons read numDeg again
            // anyway.
            if (!loading) GlobalVar.CP_Deg.UiVal = (int)numDeg.Value;
        }

        /// <summary>
        /// The rotor goes to the chosen angle; the thread runs the command.
        /// </summary>
        private void btnRotGo_Click(object sender, EventArgs e)
        {
            GlobalVar.CP_Deg.UiVal = (int)numDeg.Value;
            // Value 2 marks a pending go command; UpdateButtonDegRot clears it on arrival.
            GlobalVar.rotor._nextcmdgo = 2;
            // Disabled until UpdateButtonDegRot sees the rotor reach the target.
            btnRotGo.Enabled = false;
        }

        /// <summary>
        /// Rotor angle; once the rotor reaches the angle the go command is cleared.
        /// </summary>
        public void UpdateButtonDegRot()
        {
            // Rotor status is shown only when the rotor is both enabled and opened.
            bool rot = GlobalVar.rotor._rotEnabled && GlobalVar.rotor._rotOpened;
            lblRotor.Text = rot ? "Rotor: " + GlobalVar.rotor._CP_DegRotor.ToString() + "°" : "";
            // Clears the pending go when the reported angle equals the target; with a target of 90
            // and the rotor at 90, _nextcmdgo returns to 0.
            if (GlobalVar.rotor._nextcmdgo == 2 && GlobalVar.rotor._CP_DegRotor == GlobalVar.CP_Deg.UiVal) GlobalVar.rotor._nextcmdgo = 0;
            // Enabled only when the rotor is usable and no go command is pending.
            btnRotGo.Enabled = rot && GlobalVar.rotor._nextcmdgo == 0;
        }

        private void btnOmni_Click(object sender, EventArgs e)
        {
            StartCP(-1);
        }

        private void btnCPmeas_Click(object sender, EventArgs e)
        {
            StartCP((int)numDeg.Value);
        }

        /// <summary>
        /// CP (or Scan+CP) measurement at the angle, -1 = omni; the thread closes it and calls LoadPanTest.
        /// </summary>
        private void StartCP(int angle)
        {
            // A measurement needs a loaded session; otherwise the user is warned.
            if (GlobalVar.IDloadSessione <= 0)
            {
                MessageBox.Show(reffMain.Traduci("Open a session first", "msg_NoSession"), GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A WaitScan result of 1 stops the start.
            if (reffMain.WaitScan() == 1) return;
            // Omni (-1) leaves the stored angle unchanged.
            if (angle >= 0) GlobalVar.CP_Deg.UiVal = angle;
            string shot = "";
            if (GlobalVar.AutomaticScreenshot)
            {
                // The file name carries the session id and angle; session 12 in omni gives
                // scr_12_-1.png under the projects Temp folder.
                shot = Path.Combine(GlobalVar.default_ProjectsPath, "Temp", "scr_" + GlobalVar.IDloadSessione.ToString() + "_" + angle.ToString() + ".png");
                Bitmap bmp = reffMain.GenerateGraphics(shot, ImageFormat.Png);
                // Only the saved file is needed, so the bitmap is disposed; if generation returns
                // null, an empty path is passed and the event has no screenshot.
                if (bmp != null) bmp.Dispose(); else shot = "";
            }
            // A new position index is created for each measurement and remembered as the last one.
            int pos = reffMain.CalcNewIdxPosizione();
            GlobalVar.IDlastPosizione = pos;
            long id = reffMain.StartScanEvent(GlobalVar.IDloadSessione, comboCPEvent.Text, pos, angle, 0, 0, 0, 0, Color.Black, shot, GlobalVar.PointLevelSpectrum);
            // If the event does not start, the buttons stay enabled.
            if (id <= 0) return;
            GlobalVar.IDlastEvento = id;
            // Both buttons stay disabled until EndCPMeasButton re-enables them.
            btnOmni.Enabled = btnCPmeas.Enabled = false;
        }

        /// <summary>
        /// Elapsed time of the running CP measurement, shown here and returned for the status bar.
        /// </summary>
        public string UpbatelblTimerCP(TimeSpan elapsed, bool running)
        {
            // 12.4 s elapsed with a configured time of 60 gives "12 / 60 s"; when not running, the
            // empty string clears the label.
            string s = running ? elapsed.TotalSeconds.ToString("0") + " / " + GlobalVar.CP_TimeList[GlobalVar.CP_Time.UiVal].ToString() + " s" : "";
            lblTimerCP.Text = s;
            return s;
        }

        public void EndCPMeasButton()
        {
            if (InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)EndCPMeasButton); }
                catch (Exception) { }
                return;
            }
            // Re-enables the measurement buttons and clears the timer once the thread reports the
            // end.
            btnOmni.Enabled = btnCPmeas.Enabled = true;
            lblTimerCP.Text = "";
        }

        private void chkAllView_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the reload while InitGridCtl is setting the checkbox.
            if (loading) return;
            GlobalVar.ModePanAllview = chkAllView.Checked;
            LoadPanTest();
        }
        #endregion

        #region Exports
        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Exports what the grid currently shows, converted back to a DataTable.
            reffMain.SaveExcelGrid(reffMain.GetDataTableFromDGV(gridData));
        }

        private void btnCSV_Click(object sender, EventArgs e)
        {
            reffMain.SaveCSVGrid(reffMain.GetDataTableFromDGV(gridData));
        }

        private void btnSpectrumCSV_Click(object sender, EventArgs e)
        {
            // Exports the spectrum of the whole loaded session, not the grid.
            reffMain.QryPointSpectrumSession(GlobalVar.IDloadSessione);
        }
        #endregion

        /// <summary>
        /// Saves the grid's session settings.
        /// </summary>
        public void SaveReferenceCtlGrid()
        {
            // Delegates to the main form, which saves the session variables.
            reffMain.SaveDBsessionvar();
        }
    }
}
