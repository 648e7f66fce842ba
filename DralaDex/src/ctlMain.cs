/*
 * Hosts the live spectrum screen: a trace plotter docked on top of a waterfall, with a right-hand
 * panel of settings, marker, record, GPS, picture and measurement controls. LoadObjSettings copies
 * values from GlobalVar into the controls, and user changes go back through reffMain (fMain)
 * methods that store and apply them. The shared loading flag blocks ValueChanged/CheckedChanged
 * handlers while the code itself is writing into controls. Methods ending in Cb, and the GPS,
 * count and button helpers, check InvokeRequired and re-post themselves to the UI thread so
 * another thread can call them. reffMain must be assigned before InitSpectrumCtl, because nearly
 * every method dereferences it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Live spectrum screen: trace, holds, channel-power bars, waterfall, markers, record, GPS,
    /// the SV measurement and its end-of-scan counts. The measurement thread fills plotter_scan.
    /// </summary>
    public partial class ctlMain : UserControl
    {
        /// <summary>
        /// Used by LoadObjSettings, InitTraduzioni, LoadColorCP and every handler that acts;
        /// panelPlot_Resize is the only place that checks it for null.
        /// </summary>
        public fMain reffMain { get; set; }

        /// <summary>
        /// Span and centre when the tab was entered; ReloadOldSet restores them when it is left.
        /// </summary>
        public int OriginalSpan { get; private set; }
        public double OriginalFreq { get; private set; }

        /// <summary>
        /// True while code fills the controls, so the guarded handlers do not send those values
        /// back to fMain; SelectionChangeCommitted handlers need no guard because WinForms raises
        /// that event only for user changes.
        /// </summary>
        private bool loading = false;

        /// <summary>
        /// The item lists are built here, in the same order as the GlobalVar lists, so a combo
        /// index equals the list index used later, for example comboDbDiv index i maps to
        /// GlobalVar.dBPerDiv_list[i].
        /// </summary>
        public ctlMain()
        {
            InitializeComponent();
            foreach (double d in GlobalVar.dBPerDiv_list) comboDbDiv.Items.Add(d.ToString() + " dB");
            comboCPview.Items.AddRange(GlobalVar.CP_ModeViewList);
            foreach (Color c in GlobalVar.CPcolorList) comboCPcolor.Items.Add(c.Name);
            // Builds five options: i=0 gives "100/0", i=2 gives "60/40", i=4 gives "20/80"; the
            // selected index is the same 0..4 value that InitPlot multiplies by 20.
            for (int i = 0; i <= 4; i++) comboSplit.Items.Add((100 - i * 20).ToString() + "/" + (i * 20).ToString());
            // Labels start at Mk1, but comboMk index mk addresses GlobalVar.markers[mk], which
            // starts at 0.
            for (int i = 1; i <= GlobalVar.MARKER_PER_TRACE; i++) comboMk.Items.Add("Mk" + i.ToString());
            foreach (int t in GlobalVar.RecDurationTimes) comboRecTime.Items.Add(t.ToString() + " s");
        }

        #region Init
        /// <summary>
        /// First set-up of the screen, called by StartSpectrumControl after InitPlot.
        /// </summary>
        public void InitSpectrumCtl()
        {
            LoadColorCP();
            LoadObjSettings();
            EnableGPSView(GlobalVar.EnableGpsPowerOn);
            SetButtonStartRecCb((_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal);
            EndCPMeasButton();
            // InitTraduzioni calls SetButtonStartRecCb again and refreshes the TCH+MCCH count, so
            // the record button text set above is replaced with translated text.
            InitTraduzioni();
        }

        /// <summary>
        /// Shows the current plot settings and takes span and centre as this tab's reference.
        /// </summary>
        public void LoadObjSettings()
        {
            // Reset in finally, so an exception part-way through still re-enables the handlers.
            loading = true;
            try
            {
                OriginalSpan = GlobalVar.GloabalSpan.UiVal;
                OriginalFreq = GlobalVar.CenterFreqManual.UiVal;
                GlobalVar.RecalculatePointCP = true;    // the thread places the channel-power bars on this plot
                // NumericUpDown throws if Value is outside its Minimum/Maximum, so the stored
                // level is clamped first; a stored level above RefLevelDbMax is shown as
                // RefLevelDbMax.
                numRefLev.Value = (decimal)Math.Max(GlobalVar.RefLevelDbMin, Math.Min(GlobalVar.RefLevelDbMax, GlobalVar.RefLevel.UiVal));
                // An index stored past the end of the list selects the last entry.
                comboDbDiv.SelectedIndex = Math.Min(GlobalVar.dBPerDivIdx.UiVal, comboDbDiv.Items.Count - 1);
                numDivX.Value = Math.Max(GlobalVar.NDivXMin, Math.Min(GlobalVar.NDivXMax, GlobalVar.NDivX.UiVal));
                // The literal 1..50 bounds match the Minimum and Maximum set on numDivY in the
                // designer.
                numDivY.Value = Math.Max(1, Math.Min(50, GlobalVar.NDivY.UiVal));
                comboSplit.SelectedIndex = Math.Max(0, Math.Min(4, GlobalVar.PlotPercentuale.UiVal));
                comboCPview.SelectedIndex = Math.Max(0, Math.Min(comboCPview.Items.Count - 1, (int)GlobalVar.CP_ModeView));
                comboCPcolor.SelectedIndex = Math.Min(GlobalVar.CPColor.UiVal, comboCPcolor.Items.Count - 1);
                chkMaxHold.Checked = GlobalVar.EnMaxHold;
                chkMinHold.Checked = GlobalVar.EnMinHold;
                chkGPS.Checked = GlobalVar.EnableGpsPowerOn;
                // The duration is stored in milliseconds and the list holds seconds: 30000 ms is
                // looked up as 30, and a value not in the list gives -1, which selects the first
                // entry.
                int rec = Array.IndexOf(GlobalVar.RecDurationTimes, (int)(GlobalVar.RecDurationTime_ms / 1000));
                comboRecTime.SelectedIndex = rec >= 0 ? rec : 0;
                // Set only when nothing is selected yet, so re-entering the tab keeps the marker
                // the user picked; a negative SelectedMarker becomes 0.
                if (comboMk.SelectedIndex < 0) comboMk.SelectedIndex = Math.Max(0, GlobalVar.SelectedMarker);
                // ShowMarker saves and restores loading, so the flag stays true here.
                ShowMarker();
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so controls after the failing step keep
                // their previous values.
                reffMain.Log("ctlMain (LoadObjSettings): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Each caption is looked up with its English default and a key equal to the control name.
        /// </summary>
        public void InitTraduzioni()
        {
            lblRefLev.Text = reffMain.Traduci("Ref. Level", "lblRefLev");
            lblDbDiv.Text = reffMain.Traduci("dB/div", "lblDbDiv");
            lblDivX.Text = reffMain.Traduci("Div. X", "lblDivX");
            lblDivY.Text = reffMain.Traduci("Div. Y", "lblDivY");
            lblSplit.Text = reffMain.Traduci("Spectrum %", "lblSplit");
            lblCPview.Text = reffMain.Traduci("CP View", "lblCPview");
            chkMaxHold.Text = reffMain.Traduci("Max Hold", "chkMaxHold");
            chkMinHold.Text = reffMain.Traduci("Min Hold", "chkMinHold");
            btnResetHold.Text = reffMain.Traduci("Reset Hold", "btnResetHold");
            chkMk.Text = reffMain.Traduci("Marker On", "chkMk");
            chkMkDelta.Text = reffMain.Traduci("Delta", "chkMkDelta");
            chkGPS.Text = reffMain.Traduci("GPS", "chkGPS");
            btnPicture.Text = reffMain.Traduci("Picture", "btnPicture");
            btnMeas.Text = reffMain.Traduci("Measure", "btnMeas");
            SetButtonStartRecCb((_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal);
            TchPlusMcch();
        }

        /// <summary>
        /// Channel-power bar colour and mode on the plot.
        /// </summary>
        public void LoadColorCP()
        {
            // The colour swatch on lblCPcolor is set only when the stored index is inside
            // CPcolorList; otherwise it keeps its current colour.
            reffMain.GestCPplot(plotter_scan);
            if (GlobalVar.CPColor.UiVal >= 0 && GlobalVar.CPColor.UiVal < GlobalVar.CPcolorList.Length)
                lblCPcolor.BackColor = GlobalVar.CPcolorList[GlobalVar.CPColor.UiVal];
        }
        #endregion

        #region Plot
        /// <summary>
        /// Redraws the plot scale; with resize it also redoes the spectrum/waterfall split.
        /// </summary>
        public void InitPlot(bool resize)
        {
            if (resize)
            {
                // Split index times 20 is the waterfall share: index 2 gives pct 40, so with 500
                // px left after the info and frequency strips the plotter gets 500*60/100 = 300
                // px, and the Fill-docked waterfall takes the rest.
                int pct = Math.Max(0, Math.Min(4, GlobalVar.PlotPercentuale.UiVal)) * 20;
                // At index 0 (pct 0) the waterfall is hidden and the plotter takes the whole
                // height, with 60 px as the lower limit.
                evrivexWaterfall1.Visible = pct > 0;
                plotter_scan.Height = Math.Max(60, (panelPlot.ClientSize.Height - panelInfo.Height - panelFreq.Height) * (100 - pct) / 100);
            }
            reffMain.GestCPplot(plotter_scan);
            SetLabelFreqPlot(GlobalVar.CenterFreqManual.UiVal);
            SetLblDivCb(GlobalVar.GloabalSpan.UiVal, GlobalVar.NDivX.UiVal);
            plotter_scan.RedrawGrid();
            plotter_scan.Refresh();
        }

        /// <summary>
        /// Unlike the other Cb methods, this checks reffMain and uses a synchronous Invoke, so the
        /// calling thread waits until the plot is redrawn; exceptions from the invoke are
        /// swallowed.
        /// </summary>
        public void InitPlotCb(bool resize)
        {
            if (reffMain.InvokeRequired)
            {
                FlagChanged d = new FlagChanged(InitPlotCb);
                try { reffMain.Invoke(d, new object[] { resize }); }
                catch (Exception) { }
            }
            else
                InitPlot(resize);
        }

        /// <summary>
        /// Frequency in MHz -> x pixel on the plot (inverse of fMain.CalcFreqFromPlot); -1 outside it.
        /// </summary>
        public int CalcCoordXFromFreq(double freq)
        {
            return CoordXFromFreq(plotter_scan, freq);
        }

        /// <summary>
        /// Works on any FastPlotter passed in. Example: start 380, stop 400, Width 700, BorderLeft
        /// 50, BorderRight 20 gives rx 680, and freq 390 maps to 50 + 10*630/20 = 365.
        /// </summary>
        internal static int CoordXFromFreq(FastPlotter plot, double freq)
        {
            double start = GlobalVar.StartFrequency.UiVal, stop = GlobalVar.StopFrequency.UiVal;
            // When SpectrumPoint is below the last PointDiv index, the zoom start and stop replace
            // the full range.
            if (GlobalVar.SpectrumPoint.UiVal < GlobalVar.PointDiv.Length - 1) { start = GlobalVar.StartFreqZoom; stop = GlobalVar.StopFreqZoom; }
            // An empty or inverted range also returns -1, which keeps the division below from
            // dividing by zero or going negative.
            if (stop <= start || freq < start || freq > stop) return -1;
            int rx = plot.Width - plot.BorderRight;
            return (int)(plot.BorderLeft + (freq - start) * (rx - plot.BorderLeft) / (stop - start));
        }

        /// <summary>
        /// Start, centre and stop frequencies under the plot.
        /// </summary>
        public void SetLabelFreqPlot(double centerFreq)
        {
            // Start and stop come from the full StartFrequency/StopFrequency, not the zoom values
            // that CoordXFromFreq may use.
            lblFreqInfo.Text = "Start " + GlobalVar.FormatCenterFreq(GlobalVar.StartFrequency.UiVal) + "   Center " + GlobalVar.FormatCenterFreq(centerFreq)
                + "   Stop " + GlobalVar.FormatCenterFreq(GlobalVar.StopFrequency.UiVal) + " MHz";
        }

        /// <summary>
        /// Span and span per division; from the thread it goes through Invoke.
        /// </summary>
        public void SetLblDivCb(int span, int ndiv)
        {
            if (lblDiv.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns without waiting; a
                // failure (for example before the handle exists) is ignored.
                try { this.BeginInvoke((MethodInvoker)delegate () { SetLblDivCb(span, ndiv); }); }
                catch (Exception) { }
                return;
            }
            // ndiv is raised to at least 1 to avoid division by zero; span 1000000 with 10
            // divisions shows 100000 per division, using integer division.
            lblDiv.Text = "Span " + GlobalVar.FormatFreqString(span) + "   " + GlobalVar.FormatFreqString(span / Math.Max(1, ndiv)) + "/div";
        }

        /// <summary>
        /// A click on the plot moves the chosen marker (or Mk1) there.
        /// </summary>
        private void plotter_scan_MouseClick(object sender, MouseEventArgs e)
        {
            Point pt = e.Location;
            double freq = 0;
            // CalcFreqFromPlot may adjust pt through ref, and returning false leaves the marker
            // untouched; the adjusted point is the one passed to TrovaIdxPlot.
            if (!reffMain.CalcFreqFromPlot(plotter_scan, ref pt, ref freq)) return;
            int mk = comboMk.SelectedIndex >= 0 ? comboMk.SelectedIndex : 0;
            // The marker is enabled before its index and frequency are written.
            reffMain.SetMKenable(true, true, mk);
            GlobalVar.markers[mk].FreqOCTAIdx.UiVal = reffMain.TrovaIdxPlot(plotter_scan, pt);
            GlobalVar.markers[mk].AbscissaValue = freq;
            ShowMarker();
            plotter_scan.Refresh();
        }

        private void panelPlot_Resize(object sender, EventArgs e)
        {
            // Resize can fire during InitializeComponent, before reffMain is assigned.
            if (reffMain != null) InitPlot(true);
        }
        #endregion

        #region Plot settings
        private void numRefLev_ValueChanged(object sender, EventArgs e) { if (!loading) reffMain.SetRefLev((int)numRefLev.Value); }
        /// <summary>
        /// The combo was filled from dBPerDiv_list in the same order, so its index picks the
        /// matching step.
        /// </summary>
        private void comboDbDiv_SelectionChangeCommitted(object sender, EventArgs e) { reffMain.SetDbDivPlotter(GlobalVar.dBPerDiv_list[comboDbDiv.SelectedIndex]); }
        private void numDivX_ValueChanged(object sender, EventArgs e) { if (!loading) reffMain.SetNDiv((int)numDivX.Value); }
        private void numDivY_ValueChanged(object sender, EventArgs e) { if (!loading) reffMain.SetNDivY((int)numDivY.Value); }
        private void comboCPview_SelectionChangeCommitted(object sender, EventArgs e) { reffMain.SetCPmodeView(comboCPview.SelectedIndex); }
        private void comboCPcolor_SelectionChangeCommitted(object sender, EventArgs e) { reffMain.SetCPColor(comboCPcolor.SelectedIndex); }

        private void comboSplit_SelectionChangeCommitted(object sender, EventArgs e)
        {
            reffMain.SetSPC_WTF(comboSplit.SelectedIndex);
            // The panel size has not changed, so the split is laid out again here instead of
            // waiting for panelPlot_Resize.
            InitPlot(true);
        }

        private void chkHold_CheckedChanged(object sender, EventArgs e)
        {
            // Both checkboxes share this handler, and it always sends both states, min first.
            if (!loading) reffMain.SetMaxMinHold(chkMinHold.Checked, chkMaxHold.Checked);
        }

        private void btnResetHold_Click(object sender, EventArgs e)
        {
            reffMain.ResetMinMaxHold(0);
            reffMain.ResetMinMaxHold(1);
        }

        private void ShowMarker()
        {
            int mk = comboMk.SelectedIndex;
            if (mk < 0) return;
            // The previous flag is kept and restored, so calling this inside LoadObjSettings does
            // not clear loading early.
            bool l = loading;
            loading = true;
            chkMk.Checked = GlobalVar.markers[mk].Enabled;
            chkMkDelta.Checked = GlobalVar.markers[mk].DeltaEnable;
            loading = l;
        }

        private void comboMk_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Choosing a marker that is already on calls SetMKenable for it again; a marker that
            // is off stays off.
            if (GlobalVar.markers[comboMk.SelectedIndex].Enabled) reffMain.SetMKenable(true, true, comboMk.SelectedIndex);
            ShowMarker();
        }

        private void chkMk_CheckedChanged(object sender, EventArgs e)
        {
            if (loading || comboMk.SelectedIndex < 0) return;
            int mk = comboMk.SelectedIndex;
            reffMain.SetMKenable(chkMk.Checked, chkMk.Checked, mk);
            // An unchecked marker has its DisplayString emptied before the plot is repainted.
            if (!chkMk.Checked) GlobalVar.markers[mk].DisplayString = "";
            plotter_scan.Refresh();
        }

        private void chkMkDelta_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading && comboMk.SelectedIndex >= 0) GlobalVar.markers[comboMk.SelectedIndex].DeltaEnable = chkMkDelta.Checked;
        }
        #endregion

        #region Record, GPS, picture
        /// <summary>
        /// Record button state from the DLL acquisition mode; from the thread through Invoke.
        /// </summary>
        public void SetButtonStartRecCb(_OCTA_DATAXFER_MODE mode)
        {
            if (btnRec.InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)delegate () { SetButtonStartRecCb(mode); }); }
                catch (Exception) { }
                return;
            }
            ShowRecButton(btnRec, mode, reffMain);
        }

        /// <summary>
        /// The button is disabled only while recording; during playback it stays enabled so it can
        /// stop the playback.
        /// </summary>
        internal static void ShowRecButton(Button btn, _OCTA_DATAXFER_MODE mode, fMain main)
        {
            switch (mode)
            {
                case _OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_REC:
                    btn.Text = main.Traduci("RECORDING", "btnRecOn");
                    btn.BackColor = Color.Red;
                    break;
                case _OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_PLAYFILE:
                    btn.Text = main.Traduci("Stop Play", "btnRecPlay");
                    btn.BackColor = Color.Yellow;
                    break;
                default:
                    btn.Text = main.Traduci("REC", "btnRec");
                    btn.BackColor = SystemColors.Control;
                    break;
            }
            btn.Enabled = mode != _OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_REC;
        }

        /// <summary>
        /// REC starts recording (hardware parameter 6 = 2; the thread times it); while playing a file
        /// it returns to live with StopRecording.
        /// </summary>
        internal static void RecordClick(fMain main, int recTimeIdx)
        {
            // Only two modes act: playback is stopped, and legacy mode starts recording; any other
            // mode does nothing.
            if (GlobalVar.dllAcquisitionMode.UiVal == (int)_OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_PLAYFILE)
            {
                main.StopRecording();
            }
            else if (GlobalVar.dllAcquisitionMode.UiVal == (int)_OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_LEGACY)
            {
                // A negative index (no selection) keeps the previous duration.
                if (recTimeIdx >= 0) GlobalVar.RecDurationTime_ms = GlobalVar.RecDurationTimes[recTimeIdx] * 1000L;
                // The mode is switched and InitControls2 is called only when the command returns
                // 0; any other return leaves the mode unchanged.
                if (main.CmdSetHwParamsToHwsFile(6, (int)_OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_REC) == 0)
                {
                    GlobalVar.dllAcquisitionMode.UiVal = (int)_OCTA_DATAXFER_MODE.OCTA_DATAXFER_MODE_REC;
                    main.InitControls2();
                }
            }
        }

        private void btnRec_Click(object sender, EventArgs e)
        {
            RecordClick(reffMain, comboRecTime.SelectedIndex);
            // The button is refreshed from the mode after the click, so it turns red only if
            // recording was accepted.
            SetButtonStartRecCb((_OCTA_DATAXFER_MODE)GlobalVar.dllAcquisitionMode.UiVal);
        }

        private void chkGPS_CheckedChanged(object sender, EventArgs e)
        {
            // Only the global flag changes here; label visibility is set through EnableGPSView.
            if (!loading) GlobalVar.EnableGpsPowerOn = chkGPS.Checked;
        }

        public void EnableGPSView(bool enable)
        {
            // asked of the screen, not of the hidden label: that has no handle yet, and shown from
            // the measurement thread it would never be painted
            if (InvokeRequired)
            {
                FlagChanged d = new FlagChanged(EnableGPSView);
                try { this.BeginInvoke(d, new object[] { enable }); }
                catch (Exception) { }
                return;
            }
            lblGPS.Visible = enable;
        }

        public void UpdateteLblGPSInfo(string info)
        {
            if (InvokeRequired)
            {
                SetTxtDbg d = new SetTxtDbg(UpdateteLblGPSInfo);
                try { this.BeginInvoke(d, new object[] { info }); }
                catch (Exception) { }
                return;
            }
            // BeginInvoke makes thread updates asynchronous, so updates are applied in the order
            // they were queued.
            lblGPS.Text = info;
        }

        private void btnPicture_Click(object sender, EventArgs e)
        {
            // The default file name carries a timestamp down to the second, so two saves in the
            // same second suggest the same name.
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "png files (*.png)|*.png", FileName = "Spectrum_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png" })
            {
                if (dlg.ShowDialog() != DialogResult.OK) return;
                // GenerateGraphics writes the file itself; the returned bitmap is not used and is
                // disposed at once.
                Bitmap bmp = reffMain.GenerateGraphics(dlg.FileName, ImageFormat.Png);
                if (bmp != null) bmp.Dispose();
            }
        }
        #endregion

        #region SV measurement
        /// <summary>
        /// Starts a "Scan" event in the open session; the end of the scan calls the counts and EndCPMeasButton.
        /// </summary>
        private void btnMeas_Click(object sender, EventArgs e)
        {
            // A session id of 0 or less is treated as no open session.
            if (GlobalVar.IDloadSessione <= 0)
            {
                MessageBox.Show(reffMain.Traduci("Open a session first", "msg_NoSession"), GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A return of 1 from WaitScan stops the measurement before anything is written.
            if (reffMain.WaitScan() == 1) return;
            string shot = "";
            if (GlobalVar.AutomaticScreenshot)
            {
                // The automatic screenshot goes under Temp in the projects path, and that path is
                // stored with the event.
                shot = Path.Combine(GlobalVar.default_ProjectsPath, "Temp", "scr_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
                Bitmap bmp = reffMain.GenerateGraphics(shot, ImageFormat.Png);
                if (bmp != null) bmp.Dispose();
            }
            // The new position is saved globally before the event that references it is created.
            int pos = reffMain.CalcNewIdxPosizione();
            GlobalVar.IDlastPosizione = pos;
            long id = reffMain.StartScanEvent(GlobalVar.IDloadSessione, "Scan", pos, -1, 0, 0, 0, 0, Color.Black, shot, GlobalVar.PointLevelSpectrum);
            // non-TETRA bandwidth: StartScan refuses, no open measurement
            if (id <= 0 || GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] != 25000) return;
            // The button stays locked and green until EndCPMeasButton runs; if it never runs, it
            // stays disabled.
            GlobalVar.IDlastEvento = id;
            btnMeas.Enabled = false;
            btnMeas.BackColor = Color.Lime;
        }

        /// <summary>
        /// End of the measurement: the button is available again (also from the thread).
        /// </summary>
        public void EndCPMeasButton()
        {
            if (btnMeas.InvokeRequired)
            {
                // The method group is wrapped directly as a MethodInvoker because the method takes
                // no arguments.
                try { this.BeginInvoke((MethodInvoker)EndCPMeasButton); }
                catch (Exception) { }
                return;
            }
            btnMeas.Enabled = true;
            btnMeas.BackColor = SystemColors.Control;
        }

        /// <summary>
        /// The text is captured by the closure, so a thread call queues an update of the label it
        /// was given.
        /// </summary>
        private void SetCount(Label l, string text)
        {
            if (l.InvokeRequired)
            {
                try { this.BeginInvoke((MethodInvoker)delegate () { l.Text = text; }); }
                catch (Exception) { }
            }
            else
                l.Text = text;
        }

        /// <summary>
        /// Distinct LACs decoded in the session.
        /// </summary>
        public void NumberOfLac()
        {
            System.Data.DataTable t = reffMain.GetValorizedLAC();
            // A null table is shown as 0 LACs.
            SetCount(lblLac, "LAC: " + (t == null ? 0 : t.Rows.Count).ToString());
        }

        // the counts are the ones QrySearchLAConDB leaves
        public void NumberOfTch() { SetCount(lblTch, "TCH: " + GlobalVar.tchCount.ToString()); }
        /// <summary>
        /// The value is read when the call is made; if it is marshalled, the label shows that
        /// value, not a later one.
        /// </summary>
        public void NumberOfMcch() { SetCount(lblMcch, "MCCH: " + GlobalVar.mcchCount.ToString()); }
        /// <summary>
        /// The sum is computed at call time, from the same two globals shown by the separate
        /// labels.
        /// </summary>
        public void TchPlusMcch() { SetCount(lblTchMcch, "TCH+MCCH: " + (GlobalVar.tchCount + GlobalVar.mcchCount).ToString()); }
        #endregion

        /// <summary>
        /// On leaving the app the plot settings this screen changes are saved in the current preset.
        /// </summary>
        public void SaveReferenceCtlSpectrum()
        {
            // Saves GlobalVar.GlobalPreset under the index in GlobalVar.__indexPreset.
            reffMain.SaveDBSettingGlobalPreset(GlobalVar.__indexPreset, GlobalVar.GlobalPreset);
        }
    }
}
