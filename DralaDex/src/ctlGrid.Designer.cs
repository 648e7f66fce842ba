namespace DralaDex
{
    partial class ctlGrid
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
            this.gridData = new System.Windows.Forms.DataGridView();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelIHC = new System.Windows.Forms.Panel();
            this.lblRx = new System.Windows.Forms.Label();
            this.comboRx = new System.Windows.Forms.ComboBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.comboFilterType = new System.Windows.Forms.ComboBox();
            this.comboFilterVal = new System.Windows.Forms.ComboBox();
            this.btnSearch = new System.Windows.Forms.Button();
            this.comboBestServer = new System.Windows.Forms.ComboBox();
            this.numCoverage = new System.Windows.Forms.NumericUpDown();
            this.panelPAN = new System.Windows.Forms.Panel();
            this.lblAnt = new System.Windows.Forms.Label();
            this.comboAntenna = new System.Windows.Forms.ComboBox();
            this.lblDeg = new System.Windows.Forms.Label();
            this.numDeg = new System.Windows.Forms.NumericUpDown();
            this.btnRotGo = new System.Windows.Forms.Button();
            this.lblRotor = new System.Windows.Forms.Label();
            this.comboCPEvent = new System.Windows.Forms.ComboBox();
            this.btnOmni = new System.Windows.Forms.Button();
            this.btnCPmeas = new System.Windows.Forms.Button();
            this.lblRxPan = new System.Windows.Forms.Label();
            this.comboRxPan = new System.Windows.Forms.ComboBox();
            this.chkAllView = new System.Windows.Forms.CheckBox();
            this.lblLac = new System.Windows.Forms.Label();
            this.lblTimerCP = new System.Windows.Forms.Label();
            this.btnExcel = new System.Windows.Forms.Button();
            this.btnCSV = new System.Windows.Forms.Button();
            this.btnSpectrumCSV = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCoverage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDeg)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelIHC.SuspendLayout();
            this.panelPAN.SuspendLayout();
            this.SuspendLayout();
            // gridData
            this.gridData.AllowUserToAddRows = false;
            this.gridData.AllowUserToDeleteRows = false;
            this.gridData.ReadOnly = true;
            this.gridData.RowHeadersVisible = false;
            this.gridData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridData.Name = "gridData";
            // panelTop
            this.panelTop.Controls.Add(this.panelIHC);
            this.panelTop.Controls.Add(this.panelPAN);
            this.panelTop.Controls.Add(this.btnExcel);
            this.panelTop.Controls.Add(this.btnCSV);
            this.panelTop.Controls.Add(this.btnSpectrumCSV);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Size = new System.Drawing.Size(1000, 66);
            this.panelTop.Name = "panelTop";
            // panelIHC
            this.panelIHC.Controls.Add(this.lblRx);
            this.panelIHC.Controls.Add(this.comboRx);
            this.panelIHC.Controls.Add(this.lblFilter);
            this.panelIHC.Controls.Add(this.comboFilterType);
            this.panelIHC.Controls.Add(this.comboFilterVal);
            this.panelIHC.Controls.Add(this.btnSearch);
            this.panelIHC.Controls.Add(this.comboBestServer);
            this.panelIHC.Controls.Add(this.numCoverage);
            this.panelIHC.Location = new System.Drawing.Point(0, 0);
            this.panelIHC.Size = new System.Drawing.Size(640, 66);
            this.panelIHC.Name = "panelIHC";
            // lblRx
            this.lblRx.AutoSize = true;
            this.lblRx.Location = new System.Drawing.Point(5, 9);
            this.lblRx.Text = "Receiver";
            this.lblRx.Name = "lblRx";
            // comboRx
            this.comboRx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRx.Location = new System.Drawing.Point(80, 6);
            this.comboRx.Size = new System.Drawing.Size(90, 23);
            this.comboRx.Name = "comboRx";
            this.comboRx.SelectionChangeCommitted += new System.EventHandler(this.comboRx_SelectionChangeCommitted);
            // lblFilter
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(180, 9);
            this.lblFilter.Text = "Filter";
            this.lblFilter.Name = "lblFilter";
            // comboFilterType
            this.comboFilterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFilterType.Location = new System.Drawing.Point(230, 6);
            this.comboFilterType.Size = new System.Drawing.Size(60, 23);
            this.comboFilterType.Name = "comboFilterType";
            // comboFilterVal
            this.comboFilterVal.Location = new System.Drawing.Point(296, 6);
            this.comboFilterVal.Size = new System.Drawing.Size(90, 23);
            this.comboFilterVal.Name = "comboFilterVal";
            // btnSearch
            this.btnSearch.Location = new System.Drawing.Point(392, 4);
            this.btnSearch.Size = new System.Drawing.Size(90, 27);
            this.btnSearch.Text = "Search";
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // comboBestServer
            this.comboBestServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBestServer.Location = new System.Drawing.Point(80, 36);
            this.comboBestServer.Size = new System.Drawing.Size(90, 23);
            this.comboBestServer.Name = "comboBestServer";
            this.comboBestServer.SelectionChangeCommitted += new System.EventHandler(this.comboBestServer_SelectionChangeCommitted);
            // numCoverage
            this.numCoverage.Location = new System.Drawing.Point(180, 36);
            this.numCoverage.Size = new System.Drawing.Size(70, 23);
            this.numCoverage.Minimum = new decimal(new int[] { 200, 0, 0, -2147483648 });
            this.numCoverage.Maximum = new decimal(new int[] { 0, 0, 0, 0 });
            this.numCoverage.Value = new decimal(new int[] { 90, 0, 0, -2147483648 });
            this.numCoverage.Name = "numCoverage";
            this.numCoverage.ValueChanged += new System.EventHandler(this.numCoverage_ValueChanged);
            // panelPAN
            this.panelPAN.Controls.Add(this.lblAnt);
            this.panelPAN.Controls.Add(this.comboAntenna);
            this.panelPAN.Controls.Add(this.lblDeg);
            this.panelPAN.Controls.Add(this.numDeg);
            this.panelPAN.Controls.Add(this.btnRotGo);
            this.panelPAN.Controls.Add(this.lblRotor);
            this.panelPAN.Controls.Add(this.comboCPEvent);
            this.panelPAN.Controls.Add(this.btnOmni);
            this.panelPAN.Controls.Add(this.btnCPmeas);
            this.panelPAN.Controls.Add(this.lblRxPan);
            this.panelPAN.Controls.Add(this.comboRxPan);
            this.panelPAN.Controls.Add(this.chkAllView);
            this.panelPAN.Controls.Add(this.lblLac);
            this.panelPAN.Controls.Add(this.lblTimerCP);
            this.panelPAN.Location = new System.Drawing.Point(0, 0);
            this.panelPAN.Size = new System.Drawing.Size(760, 66);
            this.panelPAN.Visible = false;
            this.panelPAN.Name = "panelPAN";
            // lblAnt
            this.lblAnt.AutoSize = true;
            this.lblAnt.Location = new System.Drawing.Point(5, 9);
            this.lblAnt.Text = "Antenna";
            this.lblAnt.Name = "lblAnt";
            // comboAntenna
            this.comboAntenna.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAntenna.Location = new System.Drawing.Point(70, 6);
            this.comboAntenna.Size = new System.Drawing.Size(150, 23);
            this.comboAntenna.Name = "comboAntenna";
            this.comboAntenna.SelectionChangeCommitted += new System.EventHandler(this.comboAntenna_SelectionChangeCommitted);
            // lblDeg
            this.lblDeg.AutoSize = true;
            this.lblDeg.Location = new System.Drawing.Point(230, 9);
            this.lblDeg.Text = "Angle";
            this.lblDeg.Name = "lblDeg";
            // numDeg
            this.numDeg.Location = new System.Drawing.Point(280, 6);
            this.numDeg.Size = new System.Drawing.Size(60, 23);
            this.numDeg.Maximum = new decimal(new int[] { 359, 0, 0, 0 });
            this.numDeg.Increment = new decimal(new int[] { 15, 0, 0, 0 });
            this.numDeg.Name = "numDeg";
            this.numDeg.ValueChanged += new System.EventHandler(this.numDeg_ValueChanged);
            // btnRotGo
            this.btnRotGo.Location = new System.Drawing.Point(346, 4);
            this.btnRotGo.Size = new System.Drawing.Size(85, 27);
            this.btnRotGo.Text = "Rotor Go";
            this.btnRotGo.Name = "btnRotGo";
            this.btnRotGo.Click += new System.EventHandler(this.btnRotGo_Click);
            // lblRotor
            this.lblRotor.AutoSize = true;
            this.lblRotor.Location = new System.Drawing.Point(437, 9);
            this.lblRotor.Name = "lblRotor";
            // comboCPEvent
            this.comboCPEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCPEvent.Location = new System.Drawing.Point(520, 6);
            this.comboCPEvent.Size = new System.Drawing.Size(80, 23);
            this.comboCPEvent.Name = "comboCPEvent";
            // btnOmni
            this.btnOmni.Location = new System.Drawing.Point(606, 4);
            this.btnOmni.Size = new System.Drawing.Size(70, 27);
            this.btnOmni.Text = "Omni";
            this.btnOmni.Name = "btnOmni";
            this.btnOmni.Click += new System.EventHandler(this.btnOmni_Click);
            // btnCPmeas
            this.btnCPmeas.Location = new System.Drawing.Point(682, 4);
            this.btnCPmeas.Size = new System.Drawing.Size(75, 27);
            this.btnCPmeas.Text = "Measure";
            this.btnCPmeas.Name = "btnCPmeas";
            this.btnCPmeas.Click += new System.EventHandler(this.btnCPmeas_Click);
            // lblRxPan
            this.lblRxPan.AutoSize = true;
            this.lblRxPan.Location = new System.Drawing.Point(5, 39);
            this.lblRxPan.Text = "Receiver";
            this.lblRxPan.Name = "lblRxPan";
            // comboRxPan
            this.comboRxPan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRxPan.Location = new System.Drawing.Point(70, 36);
            this.comboRxPan.Size = new System.Drawing.Size(90, 23);
            this.comboRxPan.Name = "comboRxPan";
            this.comboRxPan.SelectionChangeCommitted += new System.EventHandler(this.comboRx_SelectionChangeCommitted);
            // chkAllView
            this.chkAllView.AutoSize = true;
            this.chkAllView.Location = new System.Drawing.Point(170, 38);
            this.chkAllView.Text = "Max all view";
            this.chkAllView.Name = "chkAllView";
            this.chkAllView.CheckedChanged += new System.EventHandler(this.chkAllView_CheckedChanged);
            // lblLac
            this.lblLac.AutoSize = true;
            this.lblLac.Location = new System.Drawing.Point(346, 39);
            this.lblLac.Name = "lblLac";
            // lblTimerCP
            this.lblTimerCP.AutoSize = true;
            this.lblTimerCP.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblTimerCP.Location = new System.Drawing.Point(606, 39);
            this.lblTimerCP.Name = "lblTimerCP";
            // btnExcel
            this.btnExcel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnExcel.Location = new System.Drawing.Point(920, 4);
            this.btnExcel.Size = new System.Drawing.Size(75, 27);
            this.btnExcel.Text = "Excel";
            this.btnExcel.Name = "btnExcel";
            this.btnExcel.Click += new System.EventHandler(this.btnExcel_Click);
            // btnCSV
            this.btnCSV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCSV.Location = new System.Drawing.Point(920, 34);
            this.btnCSV.Size = new System.Drawing.Size(75, 27);
            this.btnCSV.Text = "CSV";
            this.btnCSV.Name = "btnCSV";
            this.btnCSV.Click += new System.EventHandler(this.btnCSV_Click);
            // btnSpectrumCSV
            this.btnSpectrumCSV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnSpectrumCSV.Location = new System.Drawing.Point(800, 34);
            this.btnSpectrumCSV.Size = new System.Drawing.Size(114, 27);
            this.btnSpectrumCSV.Text = "Spectrum CSV";
            this.btnSpectrumCSV.Visible = false;
            this.btnSpectrumCSV.Name = "btnSpectrumCSV";
            this.btnSpectrumCSV.Click += new System.EventHandler(this.btnSpectrumCSV_Click);
            // ctlGrid
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridData);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(1000, 500);
            this.Name = "ctlGrid";
            ((System.ComponentModel.ISupportInitialize)(this.gridData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCoverage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDeg)).EndInit();
            this.panelPAN.ResumeLayout(false);
            this.panelPAN.PerformLayout();
            this.panelIHC.ResumeLayout(false);
            this.panelIHC.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView gridData;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelIHC;
        private System.Windows.Forms.Label lblRx;
        private System.Windows.Forms.ComboBox comboRx;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.ComboBox comboFilterType;
        private System.Windows.Forms.ComboBox comboFilterVal;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.ComboBox comboBestServer;
        private System.Windows.Forms.NumericUpDown numCoverage;
        private System.Windows.Forms.Panel panelPAN;
        private System.Windows.Forms.Label lblAnt;
        private System.Windows.Forms.ComboBox comboAntenna;
        private System.Windows.Forms.Label lblDeg;
        private System.Windows.Forms.NumericUpDown numDeg;
        private System.Windows.Forms.Button btnRotGo;
        private System.Windows.Forms.Label lblRotor;
        private System.Windows.Forms.ComboBox comboCPEvent;
        private System.Windows.Forms.Button btnOmni;
        private System.Windows.Forms.Button btnCPmeas;
        private System.Windows.Forms.Label lblRxPan;
        private System.Windows.Forms.ComboBox comboRxPan;
        private System.Windows.Forms.CheckBox chkAllView;
        private System.Windows.Forms.Label lblLac;
        private System.Windows.Forms.Label lblTimerCP;
        private System.Windows.Forms.Button btnExcel;
        private System.Windows.Forms.Button btnCSV;
        private System.Windows.Forms.Button btnSpectrumCSV;
    }
}
