/*
 * Shows the settings held in GlobalVar on a setup screen and writes the user's edits back, either
 * straight into GlobalVar fields or through methods of the fMain instance in reffMain. The
 * constructor builds the repeated sub-receiver and IHC rows once and fills the fixed combo lists.
 * InitSetup later copies the current values into every control while the loading flag is raised,
 * so the ValueChanged and CheckedChanged handlers that test the flag do not write back.
 * SelectionChangeCommitted handlers run only on user action, so most of them skip the flag. Preset
 * and antenna buttons end by calling InitSetup or LoadPresetList so the screen matches what fMain
 * has just loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MainSolution;

namespace DralaDex
{
    /// <summary>
    /// Setup screen: centre frequency, channel, span, CP bandwidth, presets, TETRA sweep, CP, sub
    /// receivers, antenna and rotor, IHC thresholds, database backup, through fMain's own methods.
    /// </summary>
    public partial class ctlSetup
    {
        /// <summary>
        /// Owning main form; every handler that forwards to it needs it assigned before the user
        /// can interact with the control.
        /// </summary>
        public fMain reffMain { get; set; }

        #region Variables
        /// <summary>
        /// Needed because assigning Value or Checked in code raises the same events as a user edit.
        /// </summary>
        private bool loading = false;       // true while InitSetup fills the controls
        /// <summary>
        /// In each of these arrays, index i is one sub-receiver row and matches index i of the
        /// GlobalVar.SubReciverUi arrays; BuildRows fills them, so they hold nulls until the
        /// constructor has run.
        /// </summary>
        private readonly CheckBox[] chkSub = new CheckBox[GlobalVar.NUM_SUBRECEIVER];
        private readonly TextBox[] txtSub = new TextBox[GlobalVar.NUM_SUBRECEIVER];
        private readonly ComboBox[] comboSubBw = new ComboBox[GlobalVar.NUM_SUBRECEIVER];
        private readonly ComboBox[] comboSubCP = new ComboBox[GlobalVar.NUM_SUBRECEIVER];       // CP_TimeSub
        private readonly CheckBox[] chkTrig = new CheckBox[GlobalVar.NUM_SUBRECEIVER];          // TrigEnable
        private readonly ComboBox[] comboTrigTime = new ComboBox[GlobalVar.NUM_SUBRECEIVER];    // TrigTimeout (index of CP_TimeList)
        private readonly NumericUpDown[] numTrigVal = new NumericUpDown[GlobalVar.NUM_SUBRECEIVER];
        /// <summary>
        /// Four threshold boxes against five colour panels: the fifth colour has no box of its own.
        /// </summary>
        private readonly NumericUpDown[] numLev = new NumericUpDown[4];
        private readonly Panel[] panelColor = new Panel[5];
        #endregion

        public ctlSetup()
        {
            // Must come first, because BuildRows adds controls into grpSub and grpIHC and fills
            // combos that the designer code creates.
            InitializeComponent();
            BuildRows();
        }

        #region Init
        /// <summary>
        /// Items follow CP_TimeList in order, so a combo's SelectedIndex is an index into
        /// CP_TimeList rather than a number of seconds, which is the form CP_TimeSub and
        /// TrigTimeout store.
        /// </summary>
        private static ComboBox TimeCombo(int x, int y)
        {
            ComboBox c = new ComboBox { Location = new Point(x, y), Width = 62, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (int t in GlobalVar.CP_TimeList) c.Items.Add(t.ToString() + " s");
            return c;
        }

        /// <summary>
        /// Returns i only if it is a valid item index, otherwise -1, which clears the selection
        /// instead of throwing; with 3 items, i = 5 gives -1 and i = 2 gives 2.
        /// </summary>
        private static int Idx(ComboBox c, int i) { return (i >= 0 && i < c.Items.Count) ? i : -1; }

        /// <summary>
        /// Clamps a stored value into the box's range, because assigning an out-of-range Value
        /// throws; for a box from -200 to 100, v = 150 gives 100.
        /// </summary>
        private static decimal Fit(NumericUpDown n, double v) { return Math.Max(n.Minimum, Math.Min(n.Maximum, (decimal)v)); }

        /// <summary>
        /// The sub-receiver rows (frequency, bandwidth; CP time and trigger) and the IHC threshold rows
        /// are alike, so they are built here, with the handlers of the options.
        /// </summary>
        private void BuildRows()
        {
            // Each row is 56 px tall starting at y = 22: frequency and bandwidth on the first
            // line, CP time and trigger 27 px lower.
            for (int i = 0; i < GlobalVar.NUM_SUBRECEIVER; i++)
            {
                // k is a per-iteration copy; the lambdas capture it so each handler writes its own
                // row, whereas capturing i would leave every handler with the loop's final value.
                int k = i, y = 22 + i * 56;
                chkSub[i] = new CheckBox { Text = "Sub " + (i + 1).ToString(), Location = new Point(10, y + 2), AutoSize = true };
                chkSub[i].CheckedChanged += (s, e) => { if (!loading) GlobalVar.SubReciverUi.isActive[k] = chkSub[k].Checked; };
                txtSub[i] = new TextBox { Location = new Point(80, y), Width = 100 };
                // The frequency is applied on Leave, not on every keystroke, and fMain parses the
                // text for row k.
                txtSub[i].Leave += (s, e) => { if (!loading) reffMain.GetFreqSubReceiver(txtSub[k].Text, k); };
                comboSubBw[i] = new ComboBox { Location = new Point(190, y), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
                comboSubBw[i].Items.AddRange(GlobalVar.FilterBwPresetStr);
                // Not raised by a SelectedIndex assignment in code, so no loading test is needed;
                // BwIdx holds the index into FilterBwPresetStr.
                comboSubBw[i].SelectionChangeCommitted += (s, e) => { GlobalVar.SubReciverUi.BwIdx[k] = (short)comboSubBw[k].SelectedIndex; };
                comboSubCP[i] = TimeCombo(10, y + 27);
                comboSubCP[i].SelectionChangeCommitted += (s, e) => { GlobalVar.SubReciverUi.CP_TimeSub[k] = comboSubCP[k].SelectedIndex; };
                chkTrig[i] = new CheckBox { Text = "Trigger", Location = new Point(80, y + 29), AutoSize = true };
                chkTrig[i].CheckedChanged += (s, e) => { if (!loading) GlobalVar.SubReciverUi.TrigEnable[k] = chkTrig[k].Checked; };
                comboTrigTime[i] = TimeCombo(150, y + 27);
                comboTrigTime[i].SelectionChangeCommitted += (s, e) => { GlobalVar.SubReciverUi.TrigTimeout[k] = (short)comboTrigTime[k].SelectedIndex; };
                // One decimal place, from -200 to 100; Fit in InitSetup clamps stored values to
                // this range.
                numTrigVal[i] = new NumericUpDown { Location = new Point(220, y + 27), Width = 70, Minimum = -200, Maximum = 100, DecimalPlaces = 1 };
                numTrigVal[i].ValueChanged += (s, e) => { if (!loading) GlobalVar.SubReciverUi.TrigValue[k] = (double)numTrigVal[k].Value; };
                grpSub.Controls.AddRange(new Control[] { chkSub[i], txtSub[i], comboSubBw[i], comboSubCP[i], chkTrig[i], comboTrigTime[i], numTrigVal[i] });
            }
            for (int i = 0; i < 5; i++)
            {
                int k = i;
                panelColor[i] = new Panel { Location = new Point(10, 24 + i * 28), Size = new Size(22, 22), BorderStyle = BorderStyle.FixedSingle, Cursor = Cursors.Hand };
                panelColor[i].Click += (s, e) => PickColor(k);
                grpIHC.Controls.Add(panelColor[i]);
                // numLev has only four slots, so skipping here also avoids writing numLev[4].
                if (i == 4) continue;   // the last colour is "below threshold 4"
                numLev[i] = new NumericUpDown { Location = new Point(40, 24 + i * 28), Width = 70, Minimum = -200, Maximum = 0 };
                numLev[i].ValueChanged += (s, e) => { if (!loading) GlobalVar.IHC_sogliaMap[k].UiVal = (int)numLev[k].Value; };
                grpIHC.Controls.Add(numLev[i]);
            }
            // Same order as FilterBwPresetStr, so the selected index is the value stored in
            // BwFilterIdx.
            comboCPbw.Items.AddRange(GlobalVar.FilterBwPresetStr);
            // the enums have several names per value: one item per value
            foreach (Sweep_Mode m in Enum.GetValues(typeof(Sweep_Mode))) if (!comboSweepMode.Items.Contains(m)) comboSweepMode.Items.Add(m);
            // Items are the enum values themselves, so SelectedItem can be set from, and cast back
            // to, CP_Mode directly.
            foreach (CP_Mode m in Enum.GetValues(typeof(CP_Mode))) if (!comboCPmode.Items.Contains(m)) comboCPmode.Items.Add(m);
            comboCPmode.FormattingEnabled = true;
            // Shows the text from CP_ModeTypeList at the enum's numeric value; a value past the
            // end of that list keeps the default text.
            comboCPmode.Format += (s, e) => { int v = (int)(CP_Mode)e.ListItem; if (v < GlobalVar.CP_ModeTypeList.Length) e.Value = GlobalVar.CP_ModeTypeList[v]; };
            foreach (int t in GlobalVar.CP_TimeList) comboCPtime.Items.Add(t.ToString() + " s");
            // Each list entry is multiplied by 1000 for display, so an entry of 25 appears as
            // "25000"; the chosen text is handed to SetSpanFormCb.
            foreach (int s in GlobalVar.SpanDefaultList) comboSpan.Items.Add((s * 1000).ToString());
            // SelectedIndex is the position among the enum names, and that position is what gets
            // stored as FrontendIdx.
            comboPreamp.Items.AddRange(Enum.GetNames(typeof(PreAmplifierIndex)));

            // preset settings no other tab shows
            numSlowScan.ValueChanged += (s, e) => { if (!loading) GlobalVar.SlowScanTime = (int)numSlowScan.Value; };
            numStep.ValueChanged += (s, e) => { if (!loading) GlobalVar.FrequencyStep.UiVal = (double)numStep.Value; };
            comboStepUnit.SelectionChangeCommitted += (s, e) => { GlobalVar.FrequencyStepUnit = comboStepUnit.Text; };
            numAvg.ValueChanged += (s, e) => { if (!loading) GlobalVar.PlotAvgDepth.UiVal = (int)numAvg.Value; };
            // Index 0 means dBm and any other index clears the flag; InitSetup maps the flag back
            // to 0 or 1.
            comboUnits.SelectionChangeCommitted += (s, e) => { GlobalVar.Units_dBm = comboUnits.SelectedIndex == 0; };
            // The new index is stored first, then passed to DecodePreamplifer.
            comboPreamp.SelectionChangeCommitted += (s, e) => { GlobalVar.FrontendIdx = comboPreamp.SelectedIndex; GlobalVar.DecodePreamplifer(GlobalVar.FrontendIdx); };
            // the per-receiver arrays are rebuilt
            numMaxRx.ValueChanged += (s, e) => { if (!loading) { GlobalVar.MAXRX = (int)numMaxRx.Value; reffMain.InitVar_MAXRX(); } };
            chkAskMeas.CheckedChanged += (s, e) => { if (!loading) GlobalVar.cfgNewMeasConfirm = chkAskMeas.Checked; };
            chkScreenshot.CheckedChanged += (s, e) => { if (!loading) GlobalVar.AutomaticScreenshot = chkScreenshot.Checked; };
            chkRecPlay.CheckedChanged += (s, e) => { if (!loading) GlobalVar.EnableRecPlayFile = chkRecPlay.Checked; };
            numRotorIdx.ValueChanged += (s, e) => { if (!loading) GlobalVar.rotor._rotIndex = (short)numRotorIdx.Value; };
        }

        /// <summary>
        /// Shows the current values; fMain calls it whenever the Setup or Collaudo tab is entered.
        /// </summary>
        public void InitSetup()
        {
            // Raised before the first assignment; the finally block clears it even when an
            // assignment throws.
            loading = true;
            try
            {
                txtFreq.Text = GlobalVar.FormatCenterFreq(GlobalVar.CenterFreqManual.UiVal);
                numCH.Value = Fit(numCH, GlobalVar.TetraChannel.UiVal);
                // Set as text, so a span that is not one of the list items still shows.
                comboSpan.Text = GlobalVar.GloabalSpan.UiVal.ToString();
                comboCPbw.SelectedIndex = Idx(comboCPbw, GlobalVar.BwFilterIdx.UiVal);
                checFreqCorr.Checked = GlobalVar.AutoCorrectionFreq;
                // The channel controls make sense only when the chosen bandwidth preset steps by
                // 25000, so their visibility follows that test.
                bool tetraRaster = GlobalVar.FilterBwPresetStep[GlobalVar.BwFilterIdx.UiVal] == 25000;
                // One chained assignment gives all four controls the same Visible value.
                lblchannel.Visible = numCH.Visible = checFreqCorr.Visible = btnCF.Visible = tetraRaster;

                LoadPresetList();
                chkGlobalPreset.Checked = GlobalVar.GlobalPreset;

                // Works because the items are Sweep_Mode values; a value not in the list leaves no
                // selection.
                comboSweepMode.SelectedItem = GlobalVar.ModeSweepSearch;
                numThreshold.Value = Fit(numThreshold, GlobalVar.SogliaSweepMode.UiVal);
                numTimeout.Value = Fit(numTimeout, GlobalVar.TimeoutSweepMode.UiVal);
                txtChList.Text = GlobalVar.ListaSweepCH ?? "";
                chkNeigh.Checked = GlobalVar.NeighboursSearch;
                chkMultiLac.Checked = GlobalVar.MultiLAC;
                numSlowScan.Value = Fit(numSlowScan, GlobalVar.SlowScanTime);

                comboCPtime.SelectedIndex = Idx(comboCPtime, GlobalVar.CP_Time.UiVal);
                comboCPmode.SelectedItem = GlobalVar.CP_ModeType;
                // The stored number is matched against the items by its string form.
                comboStepDeg.SelectedItem = GlobalVar.CP_StepDeg.UiVal.ToString();

                for (int i = 0; i < GlobalVar.NUM_SUBRECEIVER; i++)
                {
                    chkSub[i].Checked = GlobalVar.SubReciverUi.isActive[i];
                    txtSub[i].Text = GlobalVar.FormatCenterFreq(GlobalVar.SubReciverUi.tuningFreq[i]);
                    comboSubBw[i].SelectedIndex = Idx(comboSubBw[i], GlobalVar.SubReciverUi.BwIdx[i]);
                    // The stored values are indexes into CP_TimeList, so Idx clears the selection
                    // if one is out of range.
                    comboSubCP[i].SelectedIndex = Idx(comboSubCP[i], GlobalVar.SubReciverUi.CP_TimeSub[i]);
                    chkTrig[i].Checked = GlobalVar.SubReciverUi.TrigEnable[i];
                    comboTrigTime[i].SelectedIndex = Idx(comboTrigTime[i], GlobalVar.SubReciverUi.TrigTimeout[i]);
                    numTrigVal[i].Value = Fit(numTrigVal[i], GlobalVar.SubReciverUi.TrigValue[i]);
                }
                numStep.Value = Fit(numStep, GlobalVar.FrequencyStep.UiVal);
                comboStepUnit.SelectedItem = GlobalVar.FrequencyStepUnit;
                numAvg.Value = Fit(numAvg, GlobalVar.PlotAvgDepth.UiVal);
                comboUnits.SelectedIndex = GlobalVar.Units_dBm ? 0 : 1;
                comboPreamp.SelectedIndex = Idx(comboPreamp, GlobalVar.FrontendIdx);
                numMaxRx.Value = Fit(numMaxRx, GlobalVar.MAXRX);
                chkAskMeas.Checked = GlobalVar.cfgNewMeasConfirm;
                chkScreenshot.Checked = GlobalVar.AutomaticScreenshot;
                chkRecPlay.Checked = GlobalVar.EnableRecPlayFile;

                // The antenna combo is filled only when DBlist has entries; otherwise it keeps
                // whatever it held before.
                if (GlobalVar.DBlist != null && GlobalVar.DBlist.Count > 0)
                {
                    // with none chosen, the default one (Omni0dB)
                    if (GlobalVar.IDantennaSelected <= 0)
                    {
                        // The default ID is stored and its data loaded before the combo is filled,
                        // so the selection and ShowAntenna below both reflect it.
                        GlobalVar.IDantennaSelected = reffMain.GetDefaultAntenna();
                        reffMain.LoadAntennaInfo(GlobalVar.IDantennaSelected);
                    }
                    // The combo is passed by ref for fMain to fill; the selection by ID is made
                    // only after that.
                    reffMain.CaricaTutteAntenne(ref comboAntenna);
                    comboAntenna.SelectedValue = GlobalVar.IDantennaSelected;
                }
                chkAntFact.Checked = GlobalVar.EnableAntennaFact;
                // Reads the antenna name, description, omni flag and offset points from GlobalVar,
                // which LoadAntennaInfo sets.
                ShowAntenna();
                chkRotor.Checked = GlobalVar.rotor._rotEnabled;
                txtRotorCOM.Text = GlobalVar.rotor._rotCOM;
                numRotorIdx.Value = Fit(numRotorIdx, GlobalVar.rotor._rotIndex);

                for (int i = 0; i < 5; i++)
                {
                    panelColor[i].BackColor = GlobalVar.IHC_ColorMap[i];
                    // Only the first four colours have a threshold box.
                    if (i < 4) numLev[i].Value = Fit(numLev[i], GlobalVar.IHC_sogliaMap[i].UiVal);
                }
            }
            catch (Exception ex)
            {
                // Logs message and stack trace; controls after the one that threw keep their
                // previous contents.
                reffMain.Log("ctlSetup (InitSetup): " + ex.Message + "\n" + ex.StackTrace, "Main");
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// Each label gets the English default text together with a lookup key passed to
        /// reffMain.Traduci.
        /// </summary>
        public void InitTraduzioni()
        {
            grpFreq.Text = reffMain.Traduci("Frequency", "grpFreq");
            lblFreq.Text = reffMain.Traduci("Center Frequency [MHz]", "lblCF");
            lblchannel.Text = reffMain.Traduci("Channel", "lblchannel");
            lblSpan.Text = reffMain.Traduci("Span [Hz]", "lblSpan");
            lblCPbw.Text = reffMain.Traduci("CP Bandwidth", "lblCPbw");
            checFreqCorr.Text = reffMain.Traduci("Frequency correction", "checFreqCorr");
            grpPreset.Text = reffMain.Traduci("Preset", "grpPreset");
            chkGlobalPreset.Text = reffMain.Traduci("Global", "chkGlobalPreset");
            btnLoadPreset.Text = reffMain.Traduci("Load", "btnLoadPreset");
            btnSavePreset.Text = reffMain.Traduci("Save", "btnSavePreset");
            grpTetra.Text = reffMain.Traduci("TETRA Sweep", "grpTetra");
            lblSweepMode.Text = reffMain.Traduci("Mode", "lblSweepMode");
            lblThreshold.Text = reffMain.Traduci("CP Threshold", "lbl_0017");
            lblTimeout.Text = reffMain.Traduci("Scan Analyze Timeout", "lbl_0014");
            lblChList.Text = reffMain.Traduci("Channel List ", "lbl_0018");
            chkNeigh.Text = reffMain.Traduci("Neighbours Scan", "lbl_0015");
            chkMultiLac.Text = reffMain.Traduci("Multi LAC", "chkMultiLac");
            lblSlowScan.Text = reffMain.Traduci("Slow Scan Timeout", "lblSlowScan");
            grpCP.Text = reffMain.Traduci("CP Settings", "GRPCPSETTING");
            lblCPtime.Text = reffMain.Traduci("Time Save", "lbl_0007");
            lblCPmode.Text = reffMain.Traduci("Mode Save", "lbl_0008");
            lblStepDeg.Text = reffMain.Traduci("Angle Step", "lblStepDeg");
            grpSub.Text = reffMain.Traduci("Sub Receiver", "GRPSUBRECIV");
            grpAnt.Text = reffMain.Traduci("Antenna", "key_0100");
            chkAntFact.Text = reffMain.Traduci("Antenna factor", "chkAntFact");
            chkOmni.Text = reffMain.Traduci("Omni Antenna", "key_0001");
            btnAddAnt.Text = reffMain.Traduci("Add", "btnAddAnt");
            btnUpdAnt.Text = reffMain.Traduci("Update", "btnUpdAnt");
            chkRotor.Text = reffMain.Traduci("Rotor", "chkRotor");
            grpIHC.Text = reffMain.Traduci("IHC Thresholds", "grpIHC");
            btnBackup.Text = reffMain.Traduci("Backup DB", "btnBackup");
            grpOpt.Text = reffMain.Traduci("Options", "grpOpt");
            lblStep.Text = reffMain.Traduci("Frequency Step", "lblStep");
            lblAvg.Text = reffMain.Traduci("Average", "lblAvg");
            lblPreamp.Text = reffMain.Traduci("Preamplifier", "lblPreamp");
            lblMaxRx.Text = reffMain.Traduci("TETRA Receivers", "lblMaxRx");
            chkAskMeas.Text = reffMain.Traduci("Confirm new measure", "chkAskMeas");
            chkScreenshot.Text = reffMain.Traduci("Automatic screenshot", "chkScreenshot");
            chkRecPlay.Text = reffMain.Traduci("Record / Play", "chkRecPlay");
            // Every row's trigger box shares one key; the array is filled in the constructor, so
            // this loop relies on BuildRows having run.
            foreach (CheckBox c in chkTrig) c.Text = reffMain.Traduci("Trigger", "chkTrig");
            colAntFreq.HeaderText = reffMain.Traduci("Frequency [Hz]", "colAntFreq");
            // The unit is appended after the lookup, so " [dB]" is never translated.
            colAntOffset.HeaderText = reffMain.Traduci("Offset", "key_0002") + " [dB]";
        }

        /// <summary>
        /// Empty preset names show as a 1-based placeholder: an empty entry at index 2 appears as
        /// "Preset3".
        /// </summary>
        private void LoadPresetList()
        {
            comboPreset.Items.Clear();
            for (int i = 0; i < GlobalVar.__lblPreset.Length; i++)
                comboPreset.Items.Add(string.IsNullOrEmpty(GlobalVar.__lblPreset[i]) ? "Preset" + (i + 1).ToString() : GlobalVar.__lblPreset[i]);
            // Clamps the stored index into the list; with, say, 8 items, a stored 10 selects 7 and
            // a stored -1 selects 0.
            comboPreset.SelectedIndex = Math.Max(0, Math.Min(comboPreset.Items.Count - 1, GlobalVar.__indexPreset));
            // The name box mirrors the selected text, placeholder names included, so saving
            // without editing keeps that text.
            txtPresetName.Text = comboPreset.Text;
        }
        #endregion

        #region Frequency
        private void ApplyFreq()
        {
            // The raw text goes to fMain, which does the parsing.
            reffMain.SetFreqCenterFormCb(txtFreq.Text, true, false);
        }

        private void btnCF_Click(object sender, EventArgs e)
        {
            ApplyFreq();
        }

        private void txtFreq_KeyDown(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress keeps the Enter key from being passed on to the text box after the
            // frequency is applied.
            if (e.KeyCode == Keys.Enter) { ApplyFreq(); e.SuppressKeyPress = true; }
        }

        /// <summary>
        /// A TETRA channel puts the centre on its frequency; ChangeCenterFreq writes the same channel
        /// back into numCH, which then does nothing here.
        /// </summary>
        private void numCH_ValueChanged(object sender, EventArgs e)
        {
            // only a change made by the user: fMain also writes numCH before the box is created
            // (LoadSetup) and with the channel it has just set (equal value)
            if (loading || !numCH.Created || (int)numCH.Value == GlobalVar.TetraChannel.UiVal) return;
            // The channel is converted to a frequency and formatted, then goes through the same
            // path as a typed centre frequency.
            reffMain.SetFreqCenterFormCb(GlobalVar.FormatCenterFreq(GlobalVar.ConvertCHtoFreq((int)numCH.Value)), true, false);
        }

        private void comboSpan_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Skipped when nothing is selected; typed text is handled in comboSpan_KeyDown.
            if (comboSpan.SelectedItem != null) reffMain.SetSpanFormCb(comboSpan.SelectedItem.ToString(), true);
            // The box is refreshed from CenterFreqManual after the span call, so it shows the
            // stored centre frequency.
            txtFreq.Text = GlobalVar.FormatCenterFreq(GlobalVar.CenterFreqManual.UiVal);
        }

        private void comboSpan_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { reffMain.SetSpanFormCb(comboSpan.Text, true); e.SuppressKeyPress = true; }
        }

        private void comboCPbw_SelectionChangeCommitted(object sender, EventArgs e)
        {
            reffMain.ChangeCPbwForm(comboCPbw.SelectedIndex);
        }

        private void checFreqCorr_CheckedChanged(object sender, EventArgs e)
        {
            if (loading) return;
            // The flag goes through SetEnFreqCorrection before the centre is re-sent.
            GlobalVar.SetEnFreqCorrection(checFreqCorr.Checked);
            // the correction may move the centre onto the channel
            reffMain.SetFreqCenterFormCb(GlobalVar.FormatCenterFreq(GlobalVar.CenterFreqManual.UiVal), true, false);
        }
        #endregion

        #region Preset
        private void comboPreset_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Only proposes the selected name for editing; nothing is loaded until Load is
            // pressed.
            txtPresetName.Text = comboPreset.SelectedItem.ToString();
        }

        /// <summary>
        /// Loads the chosen preset (project or global) and applies bandwidth, span and centre.
        /// </summary>
        private void btnLoadPreset_Click(object sender, EventArgs e)
        {
            // With no selection there is no index to load, so nothing changes.
            if (comboPreset.SelectedIndex < 0) return;
            // The index is stored in GlobalVar before the load, which is passed only the global
            // flag.
            GlobalVar.__indexPreset = comboPreset.SelectedIndex;
            GlobalVar.GlobalPreset = chkGlobalPreset.Checked;
            reffMain.LoadDBSettingsGlobalPreset(GlobalVar.GlobalPreset);
            // Bandwidth, span and centre just loaded into GlobalVar are pushed through fMain's
            // setters in that order.
            reffMain.SetCPbwFormCb(GlobalVar.BwFilterIdx.UiVal, true);
            reffMain.SetSpanFormCb(GlobalVar.GloabalSpan.UiVal.ToString(), true);
            reffMain.SetFreqCenterFormCb(GlobalVar.FormatCenterFreq(GlobalVar.CenterFreqManual.UiVal), true, false);
            reffMain.SaveDBIndexPresetGlobal();
            // Refreshes every control from the values that were just loaded.
            InitSetup();
        }

        private void btnSavePreset_Click(object sender, EventArgs e)
        {
            if (comboPreset.SelectedIndex < 0) return;
            int idx = comboPreset.SelectedIndex;
            // The edited name replaces the label at this index before the save is called.
            GlobalVar.__lblPreset[idx] = txtPresetName.Text;
            GlobalVar.__indexPreset = idx;
            GlobalVar.GlobalPreset = chkGlobalPreset.Checked;
            reffMain.SaveDBSettingGlobalPreset(idx, GlobalVar.GlobalPreset);
            reffMain.SaveDBIndexPresetGlobal();
            // Rebuilt so the new name appears in the list and the name box.
            LoadPresetList();
        }
        #endregion

        #region TETRA sweep and CP
        private void comboSweepMode_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The cast holds because the items are Sweep_Mode values.
            GlobalVar.ModeSweepSearch = (Sweep_Mode)comboSweepMode.SelectedItem;
        }

        private void numThreshold_ValueChanged(object sender, EventArgs e)
        {
            if (!loading) GlobalVar.SogliaSweepMode.UiVal = (double)numThreshold.Value;
        }

        private void numTimeout_ValueChanged(object sender, EventArgs e)
        {
            if (!loading) GlobalVar.TimeoutSweepMode.UiVal = (int)numTimeout.Value;
        }

        private void txtChList_Leave(object sender, EventArgs e)
        {
            // The raw text is stored first and then handed to DecodeListSweep.
            GlobalVar.ListaSweepCH = txtChList.Text;
            reffMain.DecodeListSweep(GlobalVar.ListaSweepCH);
        }

        private void chkNeigh_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading) GlobalVar.NeighboursSearch = chkNeigh.Checked;
        }

        private void chkMultiLac_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading) GlobalVar.MultiLAC = chkMultiLac.Checked;
        }

        private void comboCPtime_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The stored value is the index into CP_TimeList, not seconds.
            GlobalVar.CP_Time.UiVal = comboCPtime.SelectedIndex;
        }

        private void comboCPmode_SelectionChangeCommitted(object sender, EventArgs e)
        {
            GlobalVar.CP_ModeType = (CP_Mode)comboCPmode.SelectedItem;
        }

        private void comboStepDeg_SelectionChangeCommitted(object sender, EventArgs e)
        {
            GlobalVar.CP_StepDeg.UiVal = Convert.ToInt32(comboStepDeg.SelectedItem);
        }
        #endregion

        #region Antenna and rotor
        /// <summary>
        /// Name, type and correction points of the loaded antenna (AntOffset_X/Y).
        /// </summary>
        private void ShowAntenna()
        {
            // With no antenna selected, the name and description are blank.
            txtAntName.Text = GlobalVar.IDantennaSelected > 0 ? GlobalVar.AntennaName : "";
            txtAntDesc.Text = GlobalVar.IDantennaSelected > 0 ? GlobalVar.AntennaDesc : "";
            chkOmni.Checked = GlobalVar.AntennaOmni;
            // The grid is cleared every time, so it ends up empty when no antenna is selected or
            // there are no offset points.
            gridAnt.Rows.Clear();
            if (GlobalVar.IDantennaSelected <= 0 || GlobalVar.AntOffset_X == null) return;
            // Each X value is paired with the Y value at the same index.
            for (int i = 0; i < GlobalVar.AntOffset_X.Length; i++)
                gridAnt.Rows.Add(GlobalVar.AntOffset_X[i], GlobalVar.AntOffset_Y[i]);
        }

        private void comboAntenna_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // SelectedValue is the antenna ID set by CaricaTutteAntenne, converted to long.
            GlobalVar.IDantennaSelected = Convert.ToInt64(comboAntenna.SelectedValue);
            reffMain.LoadAntennaInfo(GlobalVar.IDantennaSelected);
            ShowAntenna();
        }

        private void chkAntFact_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading) GlobalVar.EnableAntennaFact = chkAntFact.Checked;
        }

        /// <summary>
        /// Table points (Hz, dB) into AntOffset_X/Y, sorted by frequency as CalculateAntennaFactor needs.
        /// </summary>
        private bool ReadAntPoints()
        {
            // SortedList keeps its keys ascending, so the arrays copied out below are in frequency
            // order whatever the row order; rows (900000000, 1.5) and (400000000, -2) give X =
            // {400000000, 900000000} and Y = {-2, 1.5}.
            SortedList<long, double> pts = new SortedList<long, double>();
            foreach (DataGridViewRow r in gridAnt.Rows)
            {
                // The empty row kept for new input is not a point.
                if (r.IsNewRow) continue;
                long f; double o;
                // A non-integer frequency, an offset that does not parse in the current culture,
                // an empty cell (read as ""), or a repeated frequency stops the whole read at the
                // first bad row.
                if (!long.TryParse(Convert.ToString(r.Cells[0].Value), out f) || !double.TryParse(Convert.ToString(r.Cells[1].Value), out o) || pts.ContainsKey(f))
                {
                    MessageBox.Show(reffMain.Traduci("Invalid antenna point", "msg_AntPoint") + ": " + Convert.ToString(r.Cells[0].Value), GlobalVar.appAndCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Returns before the arrays below are replaced, so GlobalVar keeps its
                    // previous points.
                    return false;
                }
                pts.Add(f, o);
            }
            // Replaced only after every row has passed; an empty grid gives zero-length arrays.
            GlobalVar.AntOffset_X = new long[pts.Count];
            GlobalVar.AntOffset_Y = new double[pts.Count];
            pts.Keys.CopyTo(GlobalVar.AntOffset_X, 0);
            pts.Values.CopyTo(GlobalVar.AntOffset_Y, 0);
            return true;
        }

        private void btnAddAnt_Click(object sender, EventArgs e)
        {
            // A blank name or a bad point stops here, and the points are written to GlobalVar
            // before AddAntenna is called.
            if (txtAntName.Text.Trim().Length == 0 || !ReadAntPoints()) return;
            long id = reffMain.AddAntenna(txtAntName.Text.Trim(), txtAntDesc.Text, chkOmni.Checked);
            // Only a positive ID selects the new antenna; otherwise the previous selection stays
            // and is reloaded below.
            if (id > 0) GlobalVar.IDantennaSelected = id;
            reffMain.LoadAntennaInfo(GlobalVar.IDantennaSelected);
            // Refreshes the combo and the grid, which now show the antenna loaded from the
            // database.
            InitSetup();
        }

        private void btnUpdAnt_Click(object sender, EventArgs e)
        {
            // Updating needs an antenna already selected, as well as a name and valid points.
            if (GlobalVar.IDantennaSelected <= 0 || txtAntName.Text.Trim().Length == 0 || !ReadAntPoints()) return;
            reffMain.UpdateAntenna(txtAntName.Text.Trim(), txtAntDesc.Text, chkOmni.Checked, GlobalVar.IDantennaSelected);
            reffMain.LoadAntennaInfo(GlobalVar.IDantennaSelected);
            InitSetup();
        }

        private void chkRotor_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading) GlobalVar.rotor._rotEnabled = chkRotor.Checked;
        }

        private void txtRotorCOM_Leave(object sender, EventArgs e)
        {
            // Trimmed, so surrounding spaces are not stored as part of the port name.
            GlobalVar.rotor._rotCOM = txtRotorCOM.Text.Trim();
        }
        #endregion

        #region IHC thresholds and backup
        private void PickColor(int idx)
        {
            // The dialog opens on the current colour and is disposed when the using block ends.
            using (ColorDialog dlg = new ColorDialog { Color = GlobalVar.IHC_ColorMap[idx] })
            {
                // Cancelling leaves both the stored colour and the panel unchanged.
                if (dlg.ShowDialog() != DialogResult.OK) return;
                GlobalVar.IHC_ColorMap[idx] = dlg.Color;
                panelColor[idx].BackColor = dlg.Color;
            }
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            string msg = "";
            // The wait cursor covers the BackupDB call, which runs on the UI thread.
            Cursor.Current = Cursors.WaitCursor;
            bool ok = reffMain.BackupDB(ref msg);
            Cursor.Current = Cursors.Default;
            // BackupDB fills msg through ref; it is shown either way, with an error icon when the
            // call returns false.
            MessageBox.Show(msg, GlobalVar.appAndCompanyName, MessageBoxButtons.OK, ok ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }
        #endregion
    }
}
