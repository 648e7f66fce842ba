/*
 * Service window that turns user edits into calls on the ServiceFormInterface delegates and
 * reports their integer result codes: zero passes silently, and any other code adds an error line
 * to the status list. The calibration tab is built at run time as a table with one row per
 * CalibRow, and that row's checkbox and buttons call the delegates stored in it. Callbacks that
 * may come from other threads are re-posted to the UI thread with BeginInvoke before they touch
 * controls. A one-second timer refreshes the main tab while the form is visible, and hiding the
 * form turns FW service mode off, which in turn unchecks every calibration row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Service form: centre frequency, span, CP bandwidth, references, front-end calibration, PLL and
    /// tuning, all through the ServiceFormInterface delegates; the measurement thread does the work
    /// (UpdateHwCalibrationVariables, UpdateHwPPMVariables) and calls back UpdateCalibration,
    /// UpdateMain and UpdatePLLstate.
    /// </summary>
    public partial class fService : Form
    {
        #region Variables
        /// <summary>
        /// Every hardware command and read-back on this form goes through these delegates; the code
        /// calls them without checking for null.
        /// </summary>
        private readonly ServiceFormInterface intrf;
        private readonly fMain reffMain;
        /// <summary>
        /// When the status list grows past this count, its oldest lines are removed first.
        /// </summary>
        private const int MaxStatusLines = 500;
        /// <summary>
        /// Empty until service mode is first switched on. The row lambdas read the field when they
        /// run, not when they are built, so they always pass the centre captured the last time
        /// service mode was turned on.
        /// </summary>
        private string oldCenterFreq = "";      // centre restored when calibration ends

        /// <summary>
        /// One front-end calibration row; a null delegate has no button.
        /// </summary>
        private class CalibRow
        {
            /// <summary>
            /// Receives the checkbox state and returns a result code for Report. Set and Write
            /// receive the row's text box contents, and Read takes no input.
            /// </summary>
            public Func<bool, int> Enable;
            public Func<double> Get;
            public Func<string> Unit;
            public Func<string, int> Set;
            public Func<string, int> Write;
            public Func<int> Read;
            public CheckBox chk;
            public TextBox txt;
            public Label lblVal;
        }
        /// <summary>
        /// Filled once in the constructor, in the same order as the table rows.
        /// </summary>
        private readonly List<CalibRow> calibRows = new List<CalibRow>();
        #endregion

        public fService(ServiceFormInterface serviceIntrf, fMain main)
        {
            // The controls must exist before the combo boxes are filled and the rows are built.
            // reffMain is assigned before BuildCalibRows because AddRow translates labels through
            // it.
            InitializeComponent();
            intrf = serviceIntrf;
            reffMain = main;
            // The preset index doubles as the bandwidth code: UpdateMain selects by
            // GetCpBandwidth's value and the combo handler sends SelectedIndex.
            comboBw.Items.AddRange(GlobalVar.FilterBwPresetStr);
            // The items are the enum values themselves, so comboLO1_SelectionChangeCommitted can
            // cast SelectedItem straight back to pllMode.
            foreach (pllMode m in Enum.GetValues(typeof(pllMode))) comboLO1.Items.Add(m);
            BuildCalibRows();
            InitTraduzioni();
        }

        /// <summary>
        /// Traduci receives the English default text and a key. The calibration row labels and
        /// buttons are not covered here, because AddRow translates them once when it builds each
        /// row.
        /// </summary>
        public void InitTraduzioni()
        {
            Text = reffMain.Traduci("OCTA - Service", "fService");
            tabMain.Text = reffMain.Traduci("Main", "msg_0079");
            tabCalib.Text = reffMain.Traduci("Calibration", "tabCalib");
            lblCF.Text = reffMain.Traduci("Center Frequency [MHz]", "lblCF");
            lblSpan.Text = reffMain.Traduci("Span [kHz]", "lblSpanKHz");
            lblBw.Text = reffMain.Traduci("CP Bandwidth", "lblCPbw");
            lblRefLev.Text = reffMain.Traduci("Reference Level", "lblRefLev");
            lblIf2.Text = reffMain.Traduci("IF2 Reference [MHz]", "lblIf2");
            lblMk0.Text = reffMain.Traduci("Marker 1", "lblMk0");
            chkService.Text = reffMain.Traduci("FW service mode", "chkService");
            lblTune.Text = reffMain.Traduci("Tuning row [MHz]", "lblTune");
            chkTuneSweep.Text = reffMain.Traduci("Tuning sweep", "chkTuneSweep");
            chkDelta.Text = reffMain.Traduci("Frequency values as offset (Hz)", "chkDelta");
        }

        #region Calibration rows
        private void BuildCalibRows()
        {
            // The lambdas capture this local. The Set and Write lambdas of the frequency rows read
            // chkDelta.Checked at click time, so the box affects every later click rather than the
            // values already sent.
            ServiceFormInterface i = intrf;
            // slots 0-1 are enabled together and move the centre to the IF2 reference
            AddRow("IF2 Base Band frequency offset", f => i.EnableClockFreqCalib(f, oldCenterFreq), () => i.GetBBandFreqOffset(), () => i.GetBBandFreqOffsetUnit(), null, t => i.WriteBBandFreqOffset(t, true), () => i.ReadBBandFreqOffset(true));
            // Differs from the row above only in the boolean passed to WriteBBandFreqOffset and
            // ReadBBandFreqOffset.
            AddRow("IF2 Base Band frequency tuning", f => i.EnableClockFreqCalib(f, oldCenterFreq), () => i.GetBBandFreqTuning(), () => i.GetBBandFreqTuningUnit(), null, t => i.WriteBBandFreqOffset(t, false), () => i.ReadBBandFreqOffset(false));
            // Display only: with no Enable its checkbox stays disabled, and with neither Set nor
            // Write its text box is hidden.
            AddRow("Clock Fs correction", null, () => i.GetClockFsCorrection(), () => i.GetClockFsCorrectionUnit(), null, null, null);
            AddRow("IF2 Base Band level offset", f => i.EnableBBandLevCalib(f, oldCenterFreq), () => i.GetBBandLevOffset(), () => i.GetBBandLevOffsetUnit(), t => i.SetBBandLevOffset(t), t => i.WriteBBandLevOffset(t), () => i.ReadBBandLevOffset());
            AddRow("XOSC1 frequency offset", f => i.EnableIf1Xosc1FreqCalib(f), () => i.GetIf1Xosc1FreqOffset(), () => i.GetIf1Xosc1FreqOffsetUnit(), t => i.SetIf1Xosc1FreqOffset(t, chkDelta.Checked), t => i.WriteIf1Xosc1FreqOffset(t, chkDelta.Checked), () => i.ReadIf1Xosc1FreqOffset());
            AddRow("XOSC1 level offset", f => i.EnableIf1Xosc1LevCalib(f), () => i.GetIf1Xosc1LevOffset(), () => i.GetIf1Xosc1LevOffsetUnit(), t => i.SetIf1Xosc1LevOffset(t), t => i.WriteIf1Xosc1LevOffset(t), () => i.ReadIf1Xosc1LevOffset());
            AddRow("XOSC2 frequency offset", f => i.EnableIf1Xosc2FreqCalib(f), () => i.GetIf1Xosc2FreqOffset(), () => i.GetIf1Xosc2FreqOffsetUnit(), t => i.SetIf1Xosc2FreqOffset(t, chkDelta.Checked), t => i.WriteIf1Xosc2FreqOffset(t, chkDelta.Checked), () => i.ReadIf1Xosc2FreqOffset());
            AddRow("XOSC2 level offset", f => i.EnableIf1Xosc2LevCalib(f), () => i.GetIf1Xosc2LevOffset(), () => i.GetIf1Xosc2LevOffsetUnit(), t => i.SetIf1Xosc2LevOffset(t), t => i.WriteIf1Xosc2LevOffset(t), () => i.ReadIf1Xosc2LevOffset());
            // Has only an Enable delegate, so UpdateCalibration skips it and it has no value label
            // text and no buttons. The same holds for Attenuator Off.
            AddRow("Preamplifier Off", f => i.EnablePreamplOffLevCalib(f), null, null, null, null, null);
            AddRow("Preamplifier On level offset", f => i.EnablePreamplOnLevCalib(f), () => i.GetPreamplOnLevOffset(), () => i.GetPreamplOnLevOffsetUnit(), t => i.SetPreamplOnLevOffset(t), t => i.WritePreamplOnLevOffset(t), () => i.ReadPreamplOnLevOffset());
            AddRow("Prefilter On level offset", f => i.EnablePrefilOnLevCalib(f), () => i.GetPrefilOnLevOffset(), () => i.GetPrefilOnLevOffsetUnit(), t => i.SetPrefilOnLevOffset(t), t => i.WritePrefilOnLevOffset(t), () => i.ReadPrefilOnLevOffset());
            AddRow("PLL+XOSC1 frequency offset", f => i.EnableIf1PllFreqCalib(f), () => i.GetIf1PllFreqOffset(), () => i.GetIf1PllFreqOffsetUnit(), t => i.SetIf1PllFreqOffset(t, chkDelta.Checked), t => i.WriteIf1PllFreqOffset(t, chkDelta.Checked), () => i.ReadIf1PllFreqOffset());
            AddRow("PLL+XOSC1 level offset", f => i.EnableIf1PllLevCalib(f), () => i.GetIf1PllLevOffset(), () => i.GetIf1PllLevOffsetUnit(), t => i.SetIf1PllLevOffset(t), t => i.WriteIf1PllLevOffset(t), () => i.ReadIf1PllLevOffset());
            AddRow("Attenuator Off", f => i.EnableAttenOffLevCalib(f), null, null, null, null, null);
            AddRow("Attenuator On level offset", f => i.EnableAttenOnLevCalib(f), () => i.GetAttenOnLevOffset(), () => i.GetAttenOnLevOffsetUnit(), t => i.SetAttenOnLevOffset(t), t => i.WriteAttenOnLevOffset(t), () => i.ReadAttenOnLevOffset());
        }

        /// <summary>
        /// RowCount++ returns the old count, and the designer starts it at 0, so the first call
        /// gets row 0 and translation key calRow0. The columns are: 0 checkbox, 1 value label, 2
        /// text box, 3 Set, 4 Write EE, 5 Read EE.
        /// </summary>
        private void AddRow(string name, Func<bool, int> enable, Func<double> get, Func<string> unit, Func<string, int> set, Func<string, int> write, Func<int> read)
        {
            CalibRow r = new CalibRow { Enable = enable, Get = get, Unit = unit, Set = set, Write = write, Read = read };
            int row = tableCalib.RowCount++;
            tableCalib.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            r.chk = new CheckBox { Text = reffMain.Traduci(name, "calRow" + row.ToString()), AutoSize = true, Enabled = enable != null, Anchor = AnchorStyles.Left };
            // The handler fires for changes made in code as well. When chkService_CheckedChanged
            // unchecks a checked row, that row's Enable(false) is sent.
            r.chk.CheckedChanged += (s, e) => { if (r.Enable != null) Report(r.Enable(r.chk.Checked), r.chk.Text); };
            tableCalib.Controls.Add(r.chk, 0, row);
            r.lblVal = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
            tableCalib.Controls.Add(r.lblVal, 1, row);
            // Hidden only when the row has neither Set nor Write, since nothing would read the
            // text.
            r.txt = new TextBox { Width = 110, Visible = set != null || write != null };
            tableCalib.Controls.Add(r.txt, 2, row);
            AddButton(row, 3, "Set", set, r);
            AddButton(row, 4, "Write EE", write, r);
            if (read != null)
            {
                Button b = new Button { Text = reffMain.Traduci("Read EE", "btnReadEE"), Width = 80 };
                // Read EE sends no text; only its result code is reported.
                b.Click += (s, e) => Report(r.Read(), r.chk.Text);
                tableCalib.Controls.Add(b, 5, row);
            }
            calibRows.Add(r);
        }

        /// <summary>
        /// Does nothing for a null delegate, so that column stays empty. The translation key drops
        /// spaces: "Write EE" becomes btnWriteEE and "Set" becomes btnSet. The text box is read
        /// when the button is clicked.
        /// </summary>
        private void AddButton(int row, int col, string text, Func<string, int> act, CalibRow r)
        {
            if (act == null) return;
            Button b = new Button { Text = reffMain.Traduci(text, "btn" + text.Replace(" ", "")), Width = 80 };
            b.Click += (s, e) => Report(act(r.txt.Text), r.chk.Text);
            tableCalib.Controls.Add(b, col, row);
        }

        /// <summary>
        /// The row or control label becomes the prefix. For example, rc 3 from the XOSC1 level
        /// offset row logs "XOSC1 level offset: error 3" at USERS level.
        /// </summary>
        private void Report(int rc, string what)
        {
            if (rc != 0) SetServiceStatusListCb(what + ": error " + rc.ToString(), LogIndex.USERS);
        }
        #endregion

        #region Calls from fMain and the thread
        // without a handle (form not shown yet) BeginInvoke refuses and the call is dropped
        /// <summary>
        /// Adds a line to the status list; from another thread it goes through Invoke.
        /// </summary>
        public void SetServiceStatusListCb(string s, LogIndex idx)
        {
            // The posted call re-enters this method on the UI thread, where InvokeRequired is
            // false, so the second pass adds the line.
            if (InvokeRequired || !IsHandleCreated)
            {
                try { this.BeginInvoke((MethodInvoker)delegate () { SetServiceStatusListCb(s, idx); }); }
                catch (Exception) { }
                return;
            }
            // A negative LogIndex marks the line with ERR; the list is then cut back to
            // MaxStatusLines and scrolled to its last line.
            listStatus.Items.Add(DateTime.Now.ToString("HH:mm:ss") + ((int)idx < 0 ? " ERR " : "  ") + GlobalVar.MakeLine(s));
            while (listStatus.Items.Count > MaxStatusLines) listStatus.Items.RemoveAt(0);
            listStatus.TopIndex = listStatus.Items.Count - 1;
        }

        /// <summary>
        /// Shows the last answer, in red when its code is an error.
        /// </summary>
        public void SetTxtServiceAnswerCb(string s, LogIndex idx)
        {
            if (InvokeRequired || !IsHandleCreated)
            {
                try { this.BeginInvoke((MethodInvoker)delegate () { SetTxtServiceAnswerCb(s, idx); }); }
                catch (Exception) { }
                return;
            }
            txtAnswer.Text = s;
            // The same negative-index rule as the status list decides the colour.
            txtAnswer.ForeColor = (int)idx < 0 ? Color.Red : SystemColors.WindowText;
        }

        /// <summary>
        /// Reads back the value and unit of every calibration row after the thread finished an action.
        /// </summary>
        public void UpdateCalibration()
        {
            if (InvokeRequired || !IsHandleCreated)
            {
                try { this.BeginInvoke((MethodInvoker)UpdateCalibration); }
                catch (Exception) { }
                return;
            }
            // Rows with no Get delegate are skipped. A delegate that throws leaves "-" in that row
            // without stopping the rows after it.
            foreach (CalibRow r in calibRows)
            {
                if (r.Get == null) continue;
                try
                {
                    // "0.###" keeps up to three decimals in the user's culture; for example,
                    // 1.23456 shows as 1.235, or 1,235 with a comma decimal separator.
                    r.lblVal.Text = r.Get().ToString("0.###", CultureInfo.CurrentCulture) + " " + r.Unit();
                }
                catch (Exception) { r.lblVal.Text = "-"; }
            }
        }

        /// <summary>
        /// Shows the current centre, span, bandwidth, reference level, IF2 reference and marker 1.
        /// </summary>
        public void UpdateMain()
        {
            if (InvokeRequired || !IsHandleCreated)
            {
                try { this.BeginInvoke((MethodInvoker)UpdateMain); }
                catch (Exception) { }
                return;
            }
            // One try covers every field, so the first delegate that throws stops the rest of the
            // refresh and logs a single line.
            try
            {
                // Focused text boxes are left untouched so that the one-second timer does not
                // overwrite a value the user is typing.
                if (!txtCF.Focused) txtCF.Text = intrf.GetCenterFrequency("MHz").ToString("0.000000");
                if (!txtSpan.Focused) txtSpan.Text = intrf.GetSpanFrequency("kHz").ToString("0.###");
                int bw = intrf.GetCpBandwidth();
                // A code outside the list's range leaves the current selection as it is.
                if (bw >= 0 && bw < comboBw.Items.Count && comboBw.SelectedIndex != bw) comboBw.SelectedIndex = bw;
                lblRefLevVal.Text = intrf.GetReferenceLevel().ToString("0.0") + (GlobalVar.Units_dBm ? " dBm" : " dBuV");
                if (!txtIf2.Focused) txtIf2.Text = intrf.GetReferenceIf2Frequency("MHz").ToString("0.000000");
                lblMk0Val.Text = intrf.GetMk0Value("MHz").ToString("0.000000") + " MHz   " + intrf.GetMk0Value("dB").ToString("0.00") + " dB";
                lblPPMstatus.Text = "PPM: " + intrf.GetStatusPPM();
            }
            catch (Exception ex)
            {
                SetServiceStatusListCb("UpdateMain: " + ex.Message, LogIndex.USERS);
            }
        }

        /// <summary>
        /// PLL sweep counts: steps sent and steps locked.
        /// </summary>
        public void UpdatePLLstate(long count, long lockedCount)
        {
            if (InvokeRequired || !IsHandleCreated)
            {
                try { this.BeginInvoke((MethodInvoker)delegate () { UpdatePLLstate(count, lockedCount); }); }
                catch (Exception) { }
                return;
            }
            lblPLLstate.Text = reffMain.Traduci("Sweep steps", "lblPLLsteps") + ": " + count.ToString() + "  " + reffMain.Traduci("Locked", "lblPLLlocked") + ": " + lockedCount.ToString();
            lblPPMstatus.Text = "PPM: " + intrf.GetStatusPPM();
            btnPPMsend.Enabled = true;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Commas become points before parsing with the invariant culture, so "1,5" and "1.5" both
        /// give 1.5. A value with group separators such as "1,000.5" becomes "1.000.5" and fails.
        /// </summary>
        private static bool ReadNum(TextBox t, out double v)
        {
            return double.TryParse(t.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }

        private void btnCF_Click(object sender, EventArgs e)
        {
            double v;
            // On bad input nothing is sent. Clicking the button takes focus off the text box, so
            // the UpdateMain that follows rewrites the box with the value read back.
            if (ReadNum(txtCF, out v)) Report(intrf.SetCenterFrequency(v, "MHz"), lblCF.Text);
            UpdateMain();
        }

        private void btnSpan_Click(object sender, EventArgs e)
        {
            double v;
            if (ReadNum(txtSpan, out v)) Report(intrf.SetSpanFrequency(v, "kHz"), lblSpan.Text);
            UpdateMain();
        }

        private void comboBw_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Report(intrf.SetCpBandwidth(comboBw.SelectedIndex), lblBw.Text);
        }

        private void btnIf2_Click(object sender, EventArgs e)
        {
            double v;
            if (ReadNum(txtIf2, out v)) Report(intrf.SetReferenceIf2Frequency(v, "MHz"), lblIf2.Text);
            UpdateMain();
        }

        private void chkService_CheckedChanged(object sender, EventArgs e)
        {
            // service mode starts with every calibration off
            if (chkService.Checked) oldCenterFreq = intrf.GetCenterFrequency("MHz").ToString("0.000000");
            // The centre is captured before EnableFwServiceMode so that the calibration rows that
            // move the centre have a value to pass. The array holds one false per enCalibration
            // entry. Rows can be checked only while service mode is on.
            Report(intrf.EnableFwServiceMode(chkService.Checked, new bool[GlobalVar.FrontendWork.enCalibration.Length]), chkService.Text);
            foreach (CalibRow r in calibRows) { r.chk.Checked = false; r.chk.Enabled = chkService.Checked && r.Enable != null; }
        }

        private void btnTune_Click(object sender, EventArgs e)
        {
            double v;
            if (ReadNum(txtTune, out v)) Report(intrf.TuningRowChanged(1, v, "MHz"), lblTune.Text);
            UpdateMain();
        }

        private void chkTuneSweep_CheckedChanged(object sender, EventArgs e)
        {
            // Sends the checkbox state together with its negation.
            Report(intrf.EnableTuningSweep(chkTuneSweep.Checked, !chkTuneSweep.Checked), chkTuneSweep.Text);
        }

        private void chkPPM_CheckedChanged(object sender, EventArgs e)
        {
            Report(intrf.EnCommandPPM(chkPPM.Checked), chkPPM.Text);
        }

        /// <summary>
        /// SendCommandsPPM waits until the engine is ready, so it runs off the UI thread.
        /// </summary>
        private void btnPPMsend_Click(object sender, EventArgs e)
        {
            // The lines and checkbox states are copied on the UI thread because the worker must
            // not read controls. Send stays disabled until the call returns, or, for a sweep,
            // until UpdatePLLstate or Stop sweep enables it again.
            string[] cmds = txtPPM.Lines;
            bool sweep = chkPPMsweep.Checked, stop = chkPPMstop.Checked;
            btnPPMsend.Enabled = false;
            Thread t = new Thread(() =>
            {
                try
                {
                    int rc = intrf.SendCommandsPPM(cmds, sweep, stop);
                    // The return code is cast to LogIndex, so a negative rc shows the line with
                    // ERR.
                    SetServiceStatusListCb("PPM: " + cmds.Length.ToString() + " cmd, rc " + rc.ToString(), (LogIndex)rc);
                    if (!sweep)
                    {
                        try { this.BeginInvoke((MethodInvoker)delegate () { btnPPMsend.Enabled = true; }); }
                        catch (Exception) { }
                    }
                }
                catch (Exception ex)
                {
                    // The exception also goes to fMain's log with its stack trace, and Send is
                    // enabled again so the user can retry.
                    reffMain.Log("fService (btnPPMsend_Click): " + ex.Message + "\n" + ex.StackTrace, "EXC");
                    SetServiceStatusListCb("PPM: " + ex.Message, LogIndex.USERS);
                    try { this.BeginInvoke((MethodInvoker)delegate () { btnPPMsend.Enabled = true; }); }
                    catch (Exception) { }
                }
            });
            // A background thread does not keep the process alive if the application exits during
            // a long PPM run.
            t.IsBackground = true;
            t.Start();
        }

        private void btnPPMstop_Click(object sender, EventArgs e)
        {
            // Send is enabled again whatever code the stop returns.
            Report(intrf.EnableStopSweepPPM(), btnPPMstop.Text);
            btnPPMsend.Enabled = true;
        }

        private void chkPll1Ref_CheckedChanged(object sender, EventArgs e)
        {
            Report(intrf.EnPll1Reference(chkPll1Ref.Checked), chkPll1Ref.Text);
            // Reads the PLL1 reference back after the toggle, so the text box shows the frequency
            // now in effect.
            txtPll1Ref.Text = intrf.GetReferencePll1Frequency("MHz").ToString("0.000000");
        }

        private void btnPll1Ref_Click(object sender, EventArgs e)
        {
            double v;
            if (ReadNum(txtPll1Ref, out v)) Report(intrf.SetReferencePll1Frequency(v, "MHz"), chkPll1Ref.Text);
        }

        private void comboLO1_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Report(intrf.EnLO1ModePPM((pllMode)comboLO1.SelectedItem), comboLO1.Text);
        }

        /// <summary>
        /// The designer sets the interval to 1000 ms. fService_VisibleChanged turns the timer on
        /// only while the form is shown.
        /// </summary>
        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            if (Visible) UpdateMain();
        }

        private void fService_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the form refreshes both the main and calibration values at once. Hiding it
            // stops the timer and turns service mode off, which runs chkService_CheckedChanged
            // with every row unchecked.
            timerRefresh.Enabled = Visible;
            if (Visible) { UpdateMain(); UpdateCalibration(); }
            else if (chkService.Checked) chkService.Checked = false;
        }

        /// <summary>
        /// The close box hides the form, which stays owned by ctlCollaudo, and tells fMain through CloseService.
        /// </summary>
        private void fService_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled, so application exit and system shutdown still
            // close the form. Hide raises VisibleChanged before CloseService runs, which ends
            // service mode first.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                intrf.CloseService();
            }
        }
        #endregion
    }
}
