namespace DralaDex
{
    partial class ctlSetup
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.grpFreq = new System.Windows.Forms.GroupBox();
            this.lblFreq = new System.Windows.Forms.Label();
            this.txtFreq = new System.Windows.Forms.TextBox();
            this.btnCF = new System.Windows.Forms.Button();
            this.lblchannel = new System.Windows.Forms.Label();
            this.numCH = new System.Windows.Forms.NumericUpDown();
            this.lblSpan = new System.Windows.Forms.Label();
            this.comboSpan = new System.Windows.Forms.ComboBox();
            this.lblCPbw = new System.Windows.Forms.Label();
            this.comboCPbw = new System.Windows.Forms.ComboBox();
            this.checFreqCorr = new System.Windows.Forms.CheckBox();
            this.grpPreset = new System.Windows.Forms.GroupBox();
            this.comboPreset = new System.Windows.Forms.ComboBox();
            this.txtPresetName = new System.Windows.Forms.TextBox();
            this.chkGlobalPreset = new System.Windows.Forms.CheckBox();
            this.btnLoadPreset = new System.Windows.Forms.Button();
            this.btnSavePreset = new System.Windows.Forms.Button();
            this.grpSub = new System.Windows.Forms.GroupBox();
            this.grpTetra = new System.Windows.Forms.GroupBox();
            this.lblSweepMode = new System.Windows.Forms.Label();
            this.comboSweepMode = new System.Windows.Forms.ComboBox();
            this.lblThreshold = new System.Windows.Forms.Label();
            this.numThreshold = new System.Windows.Forms.NumericUpDown();
            this.lblTimeout = new System.Windows.Forms.Label();
            this.numTimeout = new System.Windows.Forms.NumericUpDown();
            this.lblChList = new System.Windows.Forms.Label();
            this.txtChList = new System.Windows.Forms.TextBox();
            this.chkNeigh = new System.Windows.Forms.CheckBox();
            this.chkMultiLac = new System.Windows.Forms.CheckBox();
            this.grpCP = new System.Windows.Forms.GroupBox();
            this.lblCPtime = new System.Windows.Forms.Label();
            this.comboCPtime = new System.Windows.Forms.ComboBox();
            this.lblCPmode = new System.Windows.Forms.Label();
            this.comboCPmode = new System.Windows.Forms.ComboBox();
            this.lblStepDeg = new System.Windows.Forms.Label();
            this.comboStepDeg = new System.Windows.Forms.ComboBox();
            this.grpIHC = new System.Windows.Forms.GroupBox();
            this.btnBackup = new System.Windows.Forms.Button();
            this.grpAnt = new System.Windows.Forms.GroupBox();
            this.comboAntenna = new System.Windows.Forms.ComboBox();
            this.chkAntFact = new System.Windows.Forms.CheckBox();
            this.txtAntName = new System.Windows.Forms.TextBox();
            this.txtAntDesc = new System.Windows.Forms.TextBox();
            this.chkOmni = new System.Windows.Forms.CheckBox();
            this.btnAddAnt = new System.Windows.Forms.Button();
            this.btnUpdAnt = new System.Windows.Forms.Button();
            this.gridAnt = new System.Windows.Forms.DataGridView();
            this.colAntFreq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAntOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chkRotor = new System.Windows.Forms.CheckBox();
            this.txtRotorCOM = new System.Windows.Forms.TextBox();
            this.numRotorIdx = new System.Windows.Forms.NumericUpDown();
            this.lblSlowScan = new System.Windows.Forms.Label();
            this.numSlowScan = new System.Windows.Forms.NumericUpDown();
            this.grpOpt = new System.Windows.Forms.GroupBox();
            this.lblStep = new System.Windows.Forms.Label();
            this.numStep = new System.Windows.Forms.NumericUpDown();
            this.comboStepUnit = new System.Windows.Forms.ComboBox();
            this.lblAvg = new System.Windows.Forms.Label();
            this.numAvg = new System.Windows.Forms.NumericUpDown();
            this.comboUnits = new System.Windows.Forms.ComboBox();
            this.lblPreamp = new System.Windows.Forms.Label();
            this.comboPreamp = new System.Windows.Forms.ComboBox();
            this.lblMaxRx = new System.Windows.Forms.Label();
            this.numMaxRx = new System.Windows.Forms.NumericUpDown();
            this.chkAskMeas = new System.Windows.Forms.CheckBox();
            this.chkScreenshot = new System.Windows.Forms.CheckBox();
            this.chkRecPlay = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numCH)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAnt)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRotorIdx)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlowScan)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStep)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAvg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxRx)).BeginInit();
            this.grpFreq.SuspendLayout();
            this.grpPreset.SuspendLayout();
            this.grpTetra.SuspendLayout();
            this.grpCP.SuspendLayout();
            this.grpAnt.SuspendLayout();
            this.grpOpt.SuspendLayout();
            this.SuspendLayout();
            // grpFreq
            this.grpFreq.Controls.Add(this.lblFreq);
            this.grpFreq.Controls.Add(this.txtFreq);
            this.grpFreq.Controls.Add(this.btnCF);
            this.grpFreq.Controls.Add(this.lblchannel);
            this.grpFreq.Controls.Add(this.numCH);
            this.grpFreq.Controls.Add(this.lblSpan);
            this.grpFreq.Controls.Add(this.comboSpan);
            this.grpFreq.Controls.Add(this.lblCPbw);
            this.grpFreq.Controls.Add(this.comboCPbw);
            this.grpFreq.Controls.Add(this.checFreqCorr);
            this.grpFreq.Location = new System.Drawing.Point(10, 8);
            this.grpFreq.Size = new System.Drawing.Size(330, 178);
            this.grpFreq.Text = "Frequency";
            this.grpFreq.Name = "grpFreq";
            // lblFreq
            this.lblFreq.AutoSize = true;
            this.lblFreq.Location = new System.Drawing.Point(10, 26);
            this.lblFreq.Text = "Center Frequency [MHz]";
            this.lblFreq.Name = "lblFreq";
            // txtFreq
            this.txtFreq.Location = new System.Drawing.Point(170, 23);
            this.txtFreq.Size = new System.Drawing.Size(100, 23);
            this.txtFreq.Name = "txtFreq";
            this.txtFreq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtFreq_KeyDown);
            // btnCF
            this.btnCF.Location = new System.Drawing.Point(275, 22);
            this.btnCF.Size = new System.Drawing.Size(48, 25);
            this.btnCF.Text = "Set";
            this.btnCF.Name = "btnCF";
            this.btnCF.Click += new System.EventHandler(this.btnCF_Click);
            // lblchannel
            this.lblchannel.AutoSize = true;
            this.lblchannel.Location = new System.Drawing.Point(10, 56);
            this.lblchannel.Text = "Channel";
            this.lblchannel.Name = "lblchannel";
            // numCH
            this.numCH.Location = new System.Drawing.Point(170, 53);
            this.numCH.Size = new System.Drawing.Size(100, 23);
            this.numCH.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numCH.Name = "numCH";
            this.numCH.ValueChanged += new System.EventHandler(this.numCH_ValueChanged);
            // lblSpan
            this.lblSpan.AutoSize = true;
            this.lblSpan.Location = new System.Drawing.Point(10, 86);
            this.lblSpan.Text = "Span [Hz]";
            this.lblSpan.Name = "lblSpan";
            // comboSpan
            this.comboSpan.Location = new System.Drawing.Point(170, 83);
            this.comboSpan.Size = new System.Drawing.Size(153, 23);
            this.comboSpan.Name = "comboSpan";
            this.comboSpan.SelectionChangeCommitted += new System.EventHandler(this.comboSpan_SelectionChangeCommitted);
            this.comboSpan.KeyDown += new System.Windows.Forms.KeyEventHandler(this.comboSpan_KeyDown);
            // lblCPbw
            this.lblCPbw.AutoSize = true;
            this.lblCPbw.Location = new System.Drawing.Point(10, 116);
            this.lblCPbw.Text = "CP Bandwidth";
            this.lblCPbw.Name = "lblCPbw";
            // comboCPbw
            this.comboCPbw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCPbw.Location = new System.Drawing.Point(170, 113);
            this.comboCPbw.Size = new System.Drawing.Size(153, 23);
            this.comboCPbw.Name = "comboCPbw";
            this.comboCPbw.SelectionChangeCommitted += new System.EventHandler(this.comboCPbw_SelectionChangeCommitted);
            // checFreqCorr
            this.checFreqCorr.AutoSize = true;
            this.checFreqCorr.Location = new System.Drawing.Point(13, 146);
            this.checFreqCorr.Text = "Frequency correction";
            this.checFreqCorr.Name = "checFreqCorr";
            this.checFreqCorr.CheckedChanged += new System.EventHandler(this.checFreqCorr_CheckedChanged);
            // grpPreset
            this.grpPreset.Controls.Add(this.comboPreset);
            this.grpPreset.Controls.Add(this.txtPresetName);
            this.grpPreset.Controls.Add(this.chkGlobalPreset);
            this.grpPreset.Controls.Add(this.btnLoadPreset);
            this.grpPreset.Controls.Add(this.btnSavePreset);
            this.grpPreset.Location = new System.Drawing.Point(10, 190);
            this.grpPreset.Size = new System.Drawing.Size(330, 90);
            this.grpPreset.Text = "Preset";
            this.grpPreset.Name = "grpPreset";
            // comboPreset
            this.comboPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPreset.Location = new System.Drawing.Point(10, 23);
            this.comboPreset.Size = new System.Drawing.Size(150, 23);
            this.comboPreset.Name = "comboPreset";
            this.comboPreset.SelectionChangeCommitted += new System.EventHandler(this.comboPreset_SelectionChangeCommitted);
            // txtPresetName
            this.txtPresetName.Location = new System.Drawing.Point(170, 23);
            this.txtPresetName.Size = new System.Drawing.Size(153, 23);
            this.txtPresetName.Name = "txtPresetName";
            // chkGlobalPreset
            this.chkGlobalPreset.AutoSize = true;
            this.chkGlobalPreset.Location = new System.Drawing.Point(13, 57);
            this.chkGlobalPreset.Text = "Global";
            this.chkGlobalPreset.Name = "chkGlobalPreset";
            // btnLoadPreset
            this.btnLoadPreset.Location = new System.Drawing.Point(170, 53);
            this.btnLoadPreset.Size = new System.Drawing.Size(74, 27);
            this.btnLoadPreset.Text = "Load";
            this.btnLoadPreset.Name = "btnLoadPreset";
            this.btnLoadPreset.Click += new System.EventHandler(this.btnLoadPreset_Click);
            // btnSavePreset
            this.btnSavePreset.Location = new System.Drawing.Point(249, 53);
            this.btnSavePreset.Size = new System.Drawing.Size(74, 27);
            this.btnSavePreset.Text = "Save";
            this.btnSavePreset.Name = "btnSavePreset";
            this.btnSavePreset.Click += new System.EventHandler(this.btnSavePreset_Click);
            // grpSub
            this.grpSub.Location = new System.Drawing.Point(690, 312);
            this.grpSub.Size = new System.Drawing.Size(330, 195);
            this.grpSub.Text = "Sub Receiver";
            this.grpSub.Name = "grpSub";
            // grpTetra
            this.grpTetra.Controls.Add(this.lblSweepMode);
            this.grpTetra.Controls.Add(this.comboSweepMode);
            this.grpTetra.Controls.Add(this.lblThreshold);
            this.grpTetra.Controls.Add(this.numThreshold);
            this.grpTetra.Controls.Add(this.lblTimeout);
            this.grpTetra.Controls.Add(this.numTimeout);
            this.grpTetra.Controls.Add(this.lblChList);
            this.grpTetra.Controls.Add(this.txtChList);
            this.grpTetra.Controls.Add(this.chkNeigh);
            this.grpTetra.Controls.Add(this.chkMultiLac);
            this.grpTetra.Controls.Add(this.lblSlowScan);
            this.grpTetra.Controls.Add(this.numSlowScan);
            this.grpTetra.Location = new System.Drawing.Point(350, 8);
            this.grpTetra.Size = new System.Drawing.Size(330, 206);
            this.grpTetra.Text = "TETRA Sweep";
            this.grpTetra.Name = "grpTetra";
            // lblSweepMode
            this.lblSweepMode.AutoSize = true;
            this.lblSweepMode.Location = new System.Drawing.Point(10, 26);
            this.lblSweepMode.Text = "Mode";
            this.lblSweepMode.Name = "lblSweepMode";
            // comboSweepMode
            this.comboSweepMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSweepMode.Location = new System.Drawing.Point(170, 23);
            this.comboSweepMode.Size = new System.Drawing.Size(153, 23);
            this.comboSweepMode.Name = "comboSweepMode";
            this.comboSweepMode.SelectionChangeCommitted += new System.EventHandler(this.comboSweepMode_SelectionChangeCommitted);
            // lblThreshold
            this.lblThreshold.AutoSize = true;
            this.lblThreshold.Location = new System.Drawing.Point(10, 56);
            this.lblThreshold.Text = "CP Threshold";
            this.lblThreshold.Name = "lblThreshold";
            // numThreshold
            this.numThreshold.DecimalPlaces = 1;
            this.numThreshold.Location = new System.Drawing.Point(170, 53);
            this.numThreshold.Size = new System.Drawing.Size(80, 23);
            this.numThreshold.Minimum = new decimal(new int[] { 200, 0, 0, -2147483648 });
            this.numThreshold.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numThreshold.Name = "numThreshold";
            this.numThreshold.ValueChanged += new System.EventHandler(this.numThreshold_ValueChanged);
            // lblTimeout
            this.lblTimeout.AutoSize = true;
            this.lblTimeout.Location = new System.Drawing.Point(10, 86);
            this.lblTimeout.Text = "Scan Analyze Timeout";
            this.lblTimeout.Name = "lblTimeout";
            // numTimeout
            this.numTimeout.Location = new System.Drawing.Point(170, 83);
            this.numTimeout.Size = new System.Drawing.Size(80, 23);
            this.numTimeout.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.numTimeout.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numTimeout.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
            this.numTimeout.Value = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numTimeout.Name = "numTimeout";
            this.numTimeout.ValueChanged += new System.EventHandler(this.numTimeout_ValueChanged);
            // lblChList
            this.lblChList.AutoSize = true;
            this.lblChList.Location = new System.Drawing.Point(10, 116);
            this.lblChList.Text = "Channel List";
            this.lblChList.Name = "lblChList";
            // txtChList
            this.txtChList.Location = new System.Drawing.Point(170, 113);
            this.txtChList.Size = new System.Drawing.Size(153, 23);
            this.txtChList.Name = "txtChList";
            this.txtChList.Leave += new System.EventHandler(this.txtChList_Leave);
            // chkNeigh
            this.chkNeigh.AutoSize = true;
            this.chkNeigh.Location = new System.Drawing.Point(13, 146);
            this.chkNeigh.Text = "Neighbours Scan";
            this.chkNeigh.Name = "chkNeigh";
            this.chkNeigh.CheckedChanged += new System.EventHandler(this.chkNeigh_CheckedChanged);
            // chkMultiLac
            this.chkMultiLac.AutoSize = true;
            this.chkMultiLac.Location = new System.Drawing.Point(170, 146);
            this.chkMultiLac.Text = "Multi LAC";
            this.chkMultiLac.Name = "chkMultiLac";
            this.chkMultiLac.CheckedChanged += new System.EventHandler(this.chkMultiLac_CheckedChanged);
            // lblSlowScan
            this.lblSlowScan.AutoSize = true;
            this.lblSlowScan.Location = new System.Drawing.Point(10, 176);
            this.lblSlowScan.Text = "Slow Scan Timeout";
            this.lblSlowScan.Name = "lblSlowScan";
            // numSlowScan
            this.numSlowScan.Location = new System.Drawing.Point(170, 173);
            this.numSlowScan.Size = new System.Drawing.Size(80, 23);
            this.numSlowScan.Increment = new decimal(new int[] { 100, 0, 0, 0 });
            this.numSlowScan.Maximum = new decimal(new int[] { 60000, 0, 0, 0 });
            this.numSlowScan.Name = "numSlowScan";
            // grpCP
            this.grpCP.Controls.Add(this.lblCPtime);
            this.grpCP.Controls.Add(this.comboCPtime);
            this.grpCP.Controls.Add(this.lblCPmode);
            this.grpCP.Controls.Add(this.comboCPmode);
            this.grpCP.Controls.Add(this.lblStepDeg);
            this.grpCP.Controls.Add(this.comboStepDeg);
            this.grpCP.Location = new System.Drawing.Point(350, 212);
            this.grpCP.Size = new System.Drawing.Size(330, 118);
            this.grpCP.Text = "CP Settings";
            this.grpCP.Name = "grpCP";
            // lblCPtime
            this.lblCPtime.AutoSize = true;
            this.lblCPtime.Location = new System.Drawing.Point(10, 26);
            this.lblCPtime.Text = "Time Save";
            this.lblCPtime.Name = "lblCPtime";
            // comboCPtime
            this.comboCPtime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCPtime.Location = new System.Drawing.Point(170, 23);
            this.comboCPtime.Size = new System.Drawing.Size(100, 23);
            this.comboCPtime.Name = "comboCPtime";
            this.comboCPtime.SelectionChangeCommitted += new System.EventHandler(this.comboCPtime_SelectionChangeCommitted);
            // lblCPmode
            this.lblCPmode.AutoSize = true;
            this.lblCPmode.Location = new System.Drawing.Point(10, 56);
            this.lblCPmode.Text = "Mode Save";
            this.lblCPmode.Name = "lblCPmode";
            // comboCPmode
            this.comboCPmode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCPmode.Location = new System.Drawing.Point(170, 53);
            this.comboCPmode.Size = new System.Drawing.Size(100, 23);
            this.comboCPmode.Name = "comboCPmode";
            this.comboCPmode.SelectionChangeCommitted += new System.EventHandler(this.comboCPmode_SelectionChangeCommitted);
            // lblStepDeg
            this.lblStepDeg.AutoSize = true;
            this.lblStepDeg.Location = new System.Drawing.Point(10, 86);
            this.lblStepDeg.Text = "Angle Step";
            this.lblStepDeg.Name = "lblStepDeg";
            // comboStepDeg
            this.comboStepDeg.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStepDeg.Items.AddRange(new object[] { "15", "30" });
            this.comboStepDeg.Location = new System.Drawing.Point(170, 83);
            this.comboStepDeg.Size = new System.Drawing.Size(100, 23);
            this.comboStepDeg.Name = "comboStepDeg";
            this.comboStepDeg.SelectionChangeCommitted += new System.EventHandler(this.comboStepDeg_SelectionChangeCommitted);
            // grpIHC
            this.grpIHC.Location = new System.Drawing.Point(350, 334);
            this.grpIHC.Size = new System.Drawing.Size(150, 170);
            this.grpIHC.Text = "IHC Thresholds";
            this.grpIHC.Name = "grpIHC";
            // btnBackup
            this.btnBackup.Location = new System.Drawing.Point(510, 342);
            this.btnBackup.Size = new System.Drawing.Size(170, 32);
            this.btnBackup.Text = "Backup DB";
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // grpAnt
            this.grpAnt.Controls.Add(this.comboAntenna);
            this.grpAnt.Controls.Add(this.chkAntFact);
            this.grpAnt.Controls.Add(this.txtAntName);
            this.grpAnt.Controls.Add(this.txtAntDesc);
            this.grpAnt.Controls.Add(this.chkOmni);
            this.grpAnt.Controls.Add(this.btnAddAnt);
            this.grpAnt.Controls.Add(this.btnUpdAnt);
            this.grpAnt.Controls.Add(this.gridAnt);
            this.grpAnt.Controls.Add(this.chkRotor);
            this.grpAnt.Controls.Add(this.txtRotorCOM);
            this.grpAnt.Controls.Add(this.numRotorIdx);
            this.grpAnt.Location = new System.Drawing.Point(690, 8);
            this.grpAnt.Size = new System.Drawing.Size(330, 300);
            this.grpAnt.Text = "Antenna";
            this.grpAnt.Name = "grpAnt";
            // comboAntenna
            this.comboAntenna.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAntenna.Location = new System.Drawing.Point(10, 23);
            this.comboAntenna.Size = new System.Drawing.Size(200, 23);
            this.comboAntenna.Name = "comboAntenna";
            this.comboAntenna.SelectionChangeCommitted += new System.EventHandler(this.comboAntenna_SelectionChangeCommitted);
            // chkAntFact
            this.chkAntFact.AutoSize = true;
            this.chkAntFact.Location = new System.Drawing.Point(220, 25);
            this.chkAntFact.Text = "Antenna factor";
            this.chkAntFact.Name = "chkAntFact";
            this.chkAntFact.CheckedChanged += new System.EventHandler(this.chkAntFact_CheckedChanged);
            // txtAntName
            this.txtAntName.Location = new System.Drawing.Point(10, 53);
            this.txtAntName.Size = new System.Drawing.Size(150, 23);
            this.txtAntName.Name = "txtAntName";
            // txtAntDesc
            this.txtAntDesc.Location = new System.Drawing.Point(170, 53);
            this.txtAntDesc.Size = new System.Drawing.Size(150, 23);
            this.txtAntDesc.Name = "txtAntDesc";
            // chkOmni
            this.chkOmni.AutoSize = true;
            this.chkOmni.Location = new System.Drawing.Point(13, 84);
            this.chkOmni.Text = "Omni Antenna";
            this.chkOmni.Name = "chkOmni";
            // btnAddAnt
            this.btnAddAnt.Location = new System.Drawing.Point(170, 80);
            this.btnAddAnt.Size = new System.Drawing.Size(74, 27);
            this.btnAddAnt.Text = "Add";
            this.btnAddAnt.Name = "btnAddAnt";
            this.btnAddAnt.Click += new System.EventHandler(this.btnAddAnt_Click);
            // btnUpdAnt
            this.btnUpdAnt.Location = new System.Drawing.Point(249, 80);
            this.btnUpdAnt.Size = new System.Drawing.Size(74, 27);
            this.btnUpdAnt.Text = "Update";
            this.btnUpdAnt.Name = "btnUpdAnt";
            this.btnUpdAnt.Click += new System.EventHandler(this.btnUpdAnt_Click);
            // gridAnt
            this.gridAnt.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colAntFreq, this.colAntOffset });
            this.gridAnt.Location = new System.Drawing.Point(10, 112);
            this.gridAnt.Size = new System.Drawing.Size(313, 145);
            this.gridAnt.RowHeadersVisible = false;
            this.gridAnt.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridAnt.Name = "gridAnt";
            // colAntFreq
            this.colAntFreq.HeaderText = "Frequency [Hz]";
            this.colAntFreq.Name = "colAntFreq";
            // colAntOffset
            this.colAntOffset.HeaderText = "Offset [dB]";
            this.colAntOffset.Name = "colAntOffset";
            // chkRotor
            this.chkRotor.AutoSize = true;
            this.chkRotor.Location = new System.Drawing.Point(13, 267);
            this.chkRotor.Text = "Rotor";
            this.chkRotor.Name = "chkRotor";
            this.chkRotor.CheckedChanged += new System.EventHandler(this.chkRotor_CheckedChanged);
            // txtRotorCOM
            this.txtRotorCOM.Location = new System.Drawing.Point(170, 264);
            this.txtRotorCOM.Size = new System.Drawing.Size(80, 23);
            this.txtRotorCOM.Name = "txtRotorCOM";
            this.txtRotorCOM.Leave += new System.EventHandler(this.txtRotorCOM_Leave);
            // numRotorIdx
            this.numRotorIdx.Location = new System.Drawing.Point(255, 264);
            this.numRotorIdx.Size = new System.Drawing.Size(68, 23);
            this.numRotorIdx.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.numRotorIdx.Name = "numRotorIdx";
            // grpOpt
            this.grpOpt.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblStep, this.numStep, this.comboStepUnit, this.lblAvg, this.numAvg, this.comboUnits,
                this.lblPreamp, this.comboPreamp, this.lblMaxRx, this.numMaxRx, this.chkAskMeas, this.chkScreenshot, this.chkRecPlay });
            this.grpOpt.Location = new System.Drawing.Point(10, 284);
            this.grpOpt.Size = new System.Drawing.Size(330, 194);
            this.grpOpt.Text = "Options";
            this.grpOpt.Name = "grpOpt";
            // lblStep
            this.lblStep.AutoSize = true;
            this.lblStep.Location = new System.Drawing.Point(10, 26);
            this.lblStep.Text = "Frequency Step";
            this.lblStep.Name = "lblStep";
            // numStep
            this.numStep.DecimalPlaces = 3;
            this.numStep.Location = new System.Drawing.Point(170, 23);
            this.numStep.Size = new System.Drawing.Size(80, 23);
            this.numStep.Maximum = new decimal(new int[] { 1500, 0, 0, 0 });
            this.numStep.Name = "numStep";
            // comboStepUnit
            this.comboStepUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStepUnit.Items.AddRange(new object[] { "Hz", "kHz", "MHz" });
            this.comboStepUnit.Location = new System.Drawing.Point(255, 23);
            this.comboStepUnit.Size = new System.Drawing.Size(68, 23);
            this.comboStepUnit.Name = "comboStepUnit";
            // lblAvg
            this.lblAvg.AutoSize = true;
            this.lblAvg.Location = new System.Drawing.Point(10, 56);
            this.lblAvg.Text = "Average";
            this.lblAvg.Name = "lblAvg";
            // numAvg
            this.numAvg.Location = new System.Drawing.Point(170, 53);
            this.numAvg.Size = new System.Drawing.Size(80, 23);
            this.numAvg.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAvg.Maximum = new decimal(new int[] { 32, 0, 0, 0 });
            this.numAvg.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numAvg.Name = "numAvg";
            // comboUnits
            this.comboUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboUnits.Items.AddRange(new object[] { "dBm", "dBuV" });
            this.comboUnits.Location = new System.Drawing.Point(255, 53);
            this.comboUnits.Size = new System.Drawing.Size(68, 23);
            this.comboUnits.Name = "comboUnits";
            // lblPreamp
            this.lblPreamp.AutoSize = true;
            this.lblPreamp.Location = new System.Drawing.Point(10, 86);
            this.lblPreamp.Text = "Preamplifier";
            this.lblPreamp.Name = "lblPreamp";
            // comboPreamp
            this.comboPreamp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboPreamp.Location = new System.Drawing.Point(170, 83);
            this.comboPreamp.Size = new System.Drawing.Size(153, 23);
            this.comboPreamp.Name = "comboPreamp";
            // lblMaxRx
            this.lblMaxRx.AutoSize = true;
            this.lblMaxRx.Location = new System.Drawing.Point(10, 116);
            this.lblMaxRx.Text = "TETRA Receivers";
            this.lblMaxRx.Name = "lblMaxRx";
            // numMaxRx
            this.numMaxRx.Location = new System.Drawing.Point(170, 113);
            this.numMaxRx.Size = new System.Drawing.Size(80, 23);
            this.numMaxRx.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMaxRx.Maximum = new decimal(new int[] { 9, 0, 0, 0 });
            this.numMaxRx.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMaxRx.Name = "numMaxRx";
            // chkAskMeas
            this.chkAskMeas.AutoSize = true;
            this.chkAskMeas.Location = new System.Drawing.Point(13, 144);
            this.chkAskMeas.Text = "Confirm new measure";
            this.chkAskMeas.Name = "chkAskMeas";
            // chkScreenshot
            this.chkScreenshot.AutoSize = true;
            this.chkScreenshot.Location = new System.Drawing.Point(170, 144);
            this.chkScreenshot.Text = "Automatic screenshot";
            this.chkScreenshot.Name = "chkScreenshot";
            // chkRecPlay
            this.chkRecPlay.AutoSize = true;
            this.chkRecPlay.Location = new System.Drawing.Point(13, 168);
            this.chkRecPlay.Text = "Record / Play";
            this.chkRecPlay.Name = "chkRecPlay";
            // ctlSetup
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpFreq);
            this.Controls.Add(this.grpPreset);
            this.Controls.Add(this.grpSub);
            this.Controls.Add(this.grpTetra);
            this.Controls.Add(this.grpCP);
            this.Controls.Add(this.grpIHC);
            this.Controls.Add(this.btnBackup);
            this.Controls.Add(this.grpAnt);
            this.Controls.Add(this.grpOpt);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(1030, 512);
            this.AutoScroll = true;
            this.Name = "ctlSetup";
            ((System.ComponentModel.ISupportInitialize)(this.numCH)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridAnt)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numRotorIdx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlowScan)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numStep)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAvg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxRx)).EndInit();
            this.grpAnt.ResumeLayout(false);
            this.grpAnt.PerformLayout();
            this.grpOpt.ResumeLayout(false);
            this.grpOpt.PerformLayout();
            this.grpCP.ResumeLayout(false);
            this.grpCP.PerformLayout();
            this.grpTetra.ResumeLayout(false);
            this.grpTetra.PerformLayout();
            this.grpPreset.ResumeLayout(false);
            this.grpPreset.PerformLayout();
            this.grpFreq.ResumeLayout(false);
            this.grpFreq.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox grpFreq;
        private System.Windows.Forms.Label lblFreq;
        public System.Windows.Forms.TextBox txtFreq;
        public System.Windows.Forms.Button btnCF;
        public System.Windows.Forms.Label lblchannel;
        public System.Windows.Forms.NumericUpDown numCH;
        private System.Windows.Forms.Label lblSpan;
        public System.Windows.Forms.ComboBox comboSpan;
        private System.Windows.Forms.Label lblCPbw;
        public System.Windows.Forms.ComboBox comboCPbw;
        public System.Windows.Forms.CheckBox checFreqCorr;
        private System.Windows.Forms.GroupBox grpPreset;
        private System.Windows.Forms.ComboBox comboPreset;
        private System.Windows.Forms.TextBox txtPresetName;
        private System.Windows.Forms.CheckBox chkGlobalPreset;
        private System.Windows.Forms.Button btnLoadPreset;
        private System.Windows.Forms.Button btnSavePreset;
        private System.Windows.Forms.GroupBox grpSub;
        private System.Windows.Forms.GroupBox grpTetra;
        private System.Windows.Forms.Label lblSweepMode;
        private System.Windows.Forms.ComboBox comboSweepMode;
        private System.Windows.Forms.Label lblThreshold;
        private System.Windows.Forms.NumericUpDown numThreshold;
        private System.Windows.Forms.Label lblTimeout;
        private System.Windows.Forms.NumericUpDown numTimeout;
        private System.Windows.Forms.Label lblChList;
        private System.Windows.Forms.TextBox txtChList;
        private System.Windows.Forms.CheckBox chkNeigh;
        private System.Windows.Forms.CheckBox chkMultiLac;
        private System.Windows.Forms.GroupBox grpCP;
        private System.Windows.Forms.Label lblCPtime;
        private System.Windows.Forms.ComboBox comboCPtime;
        private System.Windows.Forms.Label lblCPmode;
        private System.Windows.Forms.ComboBox comboCPmode;
        private System.Windows.Forms.Label lblStepDeg;
        private System.Windows.Forms.ComboBox comboStepDeg;
        private System.Windows.Forms.GroupBox grpIHC;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.GroupBox grpAnt;
        private System.Windows.Forms.ComboBox comboAntenna;
        private System.Windows.Forms.CheckBox chkAntFact;
        private System.Windows.Forms.TextBox txtAntName;
        private System.Windows.Forms.TextBox txtAntDesc;
        private System.Windows.Forms.CheckBox chkOmni;
        private System.Windows.Forms.Button btnAddAnt;
        private System.Windows.Forms.Button btnUpdAnt;
        private System.Windows.Forms.DataGridView gridAnt;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAntFreq;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAntOffset;
        private System.Windows.Forms.CheckBox chkRotor;
        private System.Windows.Forms.TextBox txtRotorCOM;
        private System.Windows.Forms.NumericUpDown numRotorIdx;
        private System.Windows.Forms.Label lblSlowScan;
        private System.Windows.Forms.NumericUpDown numSlowScan;
        private System.Windows.Forms.GroupBox grpOpt;
        private System.Windows.Forms.Label lblStep;
        private System.Windows.Forms.NumericUpDown numStep;
        private System.Windows.Forms.ComboBox comboStepUnit;
        private System.Windows.Forms.Label lblAvg;
        private System.Windows.Forms.NumericUpDown numAvg;
        private System.Windows.Forms.ComboBox comboUnits;
        private System.Windows.Forms.Label lblPreamp;
        private System.Windows.Forms.ComboBox comboPreamp;
        private System.Windows.Forms.Label lblMaxRx;
        private System.Windows.Forms.NumericUpDown numMaxRx;
        private System.Windows.Forms.CheckBox chkAskMeas;
        private System.Windows.Forms.CheckBox chkScreenshot;
        private System.Windows.Forms.CheckBox chkRecPlay;
    }
}
