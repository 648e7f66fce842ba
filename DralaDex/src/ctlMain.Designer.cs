namespace DralaDex
{
    partial class ctlMain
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
            this.panelPlot = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.evrivexWaterfall1 = new MainSolution.EvrivexWaterfall();
            this.plotter_scan = new MainSolution.FastPlotter();
            this.panelInfo = new System.Windows.Forms.Panel();
            this.lblGPS = new System.Windows.Forms.Label();
            this.labeldebug = new System.Windows.Forms.Label();
            this.panelFreq = new System.Windows.Forms.Panel();
            this.lblFreqInfo = new System.Windows.Forms.Label();
            this.lblDiv = new System.Windows.Forms.Label();
            this.lblCHstop = new System.Windows.Forms.Label();
            this.lblCHstart = new System.Windows.Forms.Label();
            this.lblRefLev = new System.Windows.Forms.Label();
            this.numRefLev = new System.Windows.Forms.NumericUpDown();
            this.lblDbDiv = new System.Windows.Forms.Label();
            this.comboDbDiv = new System.Windows.Forms.ComboBox();
            this.lblDivX = new System.Windows.Forms.Label();
            this.numDivX = new System.Windows.Forms.NumericUpDown();
            this.lblDivY = new System.Windows.Forms.Label();
            this.numDivY = new System.Windows.Forms.NumericUpDown();
            this.lblSplit = new System.Windows.Forms.Label();
            this.comboSplit = new System.Windows.Forms.ComboBox();
            this.lblCPview = new System.Windows.Forms.Label();
            this.comboCPview = new System.Windows.Forms.ComboBox();
            this.lblCPcolor = new System.Windows.Forms.Label();
            this.comboCPcolor = new System.Windows.Forms.ComboBox();
            this.chkMaxHold = new System.Windows.Forms.CheckBox();
            this.chkMinHold = new System.Windows.Forms.CheckBox();
            this.btnResetHold = new System.Windows.Forms.Button();
            this.comboMk = new System.Windows.Forms.ComboBox();
            this.chkMk = new System.Windows.Forms.CheckBox();
            this.chkMkDelta = new System.Windows.Forms.CheckBox();
            this.comboRecTime = new System.Windows.Forms.ComboBox();
            this.btnRec = new System.Windows.Forms.Button();
            this.chkGPS = new System.Windows.Forms.CheckBox();
            this.btnPicture = new System.Windows.Forms.Button();
            this.btnMeas = new System.Windows.Forms.Button();
            this.lblLac = new System.Windows.Forms.Label();
            this.lblTch = new System.Windows.Forms.Label();
            this.lblMcch = new System.Windows.Forms.Label();
            this.lblTchMcch = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numRefLev)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivY)).BeginInit();
            this.panelPlot.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelInfo.SuspendLayout();
            this.panelFreq.SuspendLayout();
            this.SuspendLayout();
            // panelPlot
            this.panelPlot.Controls.Add(this.evrivexWaterfall1);
            this.panelPlot.Controls.Add(this.plotter_scan);
            this.panelPlot.Controls.Add(this.panelInfo);
            this.panelPlot.Controls.Add(this.panelFreq);
            this.panelPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPlot.Name = "panelPlot";
            this.panelPlot.Resize += new System.EventHandler(this.panelPlot_Resize);
            // panelRight
            this.panelRight.Controls.Add(this.lblRefLev);
            this.panelRight.Controls.Add(this.numRefLev);
            this.panelRight.Controls.Add(this.lblDbDiv);
            this.panelRight.Controls.Add(this.comboDbDiv);
            this.panelRight.Controls.Add(this.lblDivX);
            this.panelRight.Controls.Add(this.numDivX);
            this.panelRight.Controls.Add(this.lblDivY);
            this.panelRight.Controls.Add(this.numDivY);
            this.panelRight.Controls.Add(this.lblSplit);
            this.panelRight.Controls.Add(this.comboSplit);
            this.panelRight.Controls.Add(this.lblCPview);
            this.panelRight.Controls.Add(this.comboCPview);
            this.panelRight.Controls.Add(this.lblCPcolor);
            this.panelRight.Controls.Add(this.comboCPcolor);
            this.panelRight.Controls.Add(this.chkMaxHold);
            this.panelRight.Controls.Add(this.chkMinHold);
            this.panelRight.Controls.Add(this.btnResetHold);
            this.panelRight.Controls.Add(this.comboMk);
            this.panelRight.Controls.Add(this.chkMk);
            this.panelRight.Controls.Add(this.chkMkDelta);
            this.panelRight.Controls.Add(this.comboRecTime);
            this.panelRight.Controls.Add(this.btnRec);
            this.panelRight.Controls.Add(this.chkGPS);
            this.panelRight.Controls.Add(this.btnPicture);
            this.panelRight.Controls.Add(this.btnMeas);
            this.panelRight.Controls.Add(this.lblLac);
            this.panelRight.Controls.Add(this.lblTch);
            this.panelRight.Controls.Add(this.lblMcch);
            this.panelRight.Controls.Add(this.lblTchMcch);
            this.panelRight.AutoScroll = true;
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Size = new System.Drawing.Size(205, 540);
            this.panelRight.Name = "panelRight";
            // evrivexWaterfall1
            this.evrivexWaterfall1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.evrivexWaterfall1.Name = "evrivexWaterfall1";
            // plotter_scan
            this.plotter_scan.Dock = System.Windows.Forms.DockStyle.Top;
            this.plotter_scan.Size = new System.Drawing.Size(700, 320);
            this.plotter_scan.Name = "plotter_scan";
            this.plotter_scan.MouseClick += new System.Windows.Forms.MouseEventHandler(this.plotter_scan_MouseClick);
            // panelInfo
            this.panelInfo.Controls.Add(this.lblGPS);
            this.panelInfo.Controls.Add(this.labeldebug);
            this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelInfo.Size = new System.Drawing.Size(700, 22);
            this.panelInfo.Name = "panelInfo";
            // lblGPS
            this.lblGPS.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblGPS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblGPS.Visible = false;
            this.lblGPS.Name = "lblGPS";
            // labeldebug
            this.labeldebug.Dock = System.Windows.Forms.DockStyle.Right;
            this.labeldebug.Size = new System.Drawing.Size(260, 22);
            this.labeldebug.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labeldebug.Name = "labeldebug";
            // panelFreq
            this.panelFreq.Controls.Add(this.lblFreqInfo);
            this.panelFreq.Controls.Add(this.lblDiv);
            this.panelFreq.Controls.Add(this.lblCHstop);
            this.panelFreq.Controls.Add(this.lblCHstart);
            this.panelFreq.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFreq.Size = new System.Drawing.Size(700, 22);
            this.panelFreq.Name = "panelFreq";
            // lblFreqInfo
            this.lblFreqInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFreqInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFreqInfo.Name = "lblFreqInfo";
            // lblDiv
            this.lblDiv.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblDiv.Size = new System.Drawing.Size(230, 22);
            this.lblDiv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblDiv.Name = "lblDiv";
            // lblCHstop
            this.lblCHstop.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblCHstop.Size = new System.Drawing.Size(60, 22);
            this.lblCHstop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCHstop.Name = "lblCHstop";
            // lblCHstart
            this.lblCHstart.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblCHstart.Size = new System.Drawing.Size(60, 22);
            this.lblCHstart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblCHstart.Name = "lblCHstart";
            // lblRefLev
            this.lblRefLev.AutoSize = true;
            this.lblRefLev.Location = new System.Drawing.Point(5, 8);
            this.lblRefLev.Text = "Ref. Level";
            this.lblRefLev.Name = "lblRefLev";
            // numRefLev
            this.numRefLev.Location = new System.Drawing.Point(105, 5);
            this.numRefLev.Size = new System.Drawing.Size(90, 23);
            this.numRefLev.Minimum = new decimal(new int[] { 200, 0, 0, -2147483648 });
            this.numRefLev.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numRefLev.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRefLev.Name = "numRefLev";
            this.numRefLev.ValueChanged += new System.EventHandler(this.numRefLev_ValueChanged);
            // lblDbDiv
            this.lblDbDiv.AutoSize = true;
            this.lblDbDiv.Location = new System.Drawing.Point(5, 36);
            this.lblDbDiv.Text = "dB/div";
            this.lblDbDiv.Name = "lblDbDiv";
            // comboDbDiv
            this.comboDbDiv.Location = new System.Drawing.Point(105, 33);
            this.comboDbDiv.Size = new System.Drawing.Size(90, 23);
            this.comboDbDiv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDbDiv.Name = "comboDbDiv";
            this.comboDbDiv.SelectionChangeCommitted += new System.EventHandler(this.comboDbDiv_SelectionChangeCommitted);
            // lblDivX
            this.lblDivX.AutoSize = true;
            this.lblDivX.Location = new System.Drawing.Point(5, 64);
            this.lblDivX.Text = "Div. X";
            this.lblDivX.Name = "lblDivX";
            // numDivX
            this.numDivX.Location = new System.Drawing.Point(105, 61);
            this.numDivX.Size = new System.Drawing.Size(90, 23);
            this.numDivX.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDivX.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numDivX.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numDivX.Name = "numDivX";
            this.numDivX.ValueChanged += new System.EventHandler(this.numDivX_ValueChanged);
            // lblDivY
            this.lblDivY.AutoSize = true;
            this.lblDivY.Location = new System.Drawing.Point(5, 92);
            this.lblDivY.Text = "Div. Y";
            this.lblDivY.Name = "lblDivY";
            // numDivY
            this.numDivY.Location = new System.Drawing.Point(105, 89);
            this.numDivY.Size = new System.Drawing.Size(90, 23);
            this.numDivY.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numDivY.Maximum = new decimal(new int[] { 50, 0, 0, 0 });
            this.numDivY.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numDivY.Name = "numDivY";
            this.numDivY.ValueChanged += new System.EventHandler(this.numDivY_ValueChanged);
            // lblSplit
            this.lblSplit.AutoSize = true;
            this.lblSplit.Location = new System.Drawing.Point(5, 120);
            this.lblSplit.Text = "Spectrum %";
            this.lblSplit.Name = "lblSplit";
            // comboSplit
            this.comboSplit.Location = new System.Drawing.Point(105, 117);
            this.comboSplit.Size = new System.Drawing.Size(90, 23);
            this.comboSplit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSplit.Name = "comboSplit";
            this.comboSplit.SelectionChangeCommitted += new System.EventHandler(this.comboSplit_SelectionChangeCommitted);
            // lblCPview
            this.lblCPview.AutoSize = true;
            this.lblCPview.Location = new System.Drawing.Point(5, 148);
            this.lblCPview.Text = "CP View";
            this.lblCPview.Name = "lblCPview";
            // comboCPview
            this.comboCPview.Location = new System.Drawing.Point(105, 145);
            this.comboCPview.Size = new System.Drawing.Size(90, 23);
            this.comboCPview.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCPview.Name = "comboCPview";
            this.comboCPview.SelectionChangeCommitted += new System.EventHandler(this.comboCPview_SelectionChangeCommitted);
            // lblCPcolor
            this.lblCPcolor.AutoSize = true;
            this.lblCPcolor.Location = new System.Drawing.Point(5, 176);
            this.lblCPcolor.Text = "CP Color";
            this.lblCPcolor.Name = "lblCPcolor";
            // comboCPcolor
            this.comboCPcolor.Location = new System.Drawing.Point(105, 173);
            this.comboCPcolor.Size = new System.Drawing.Size(90, 23);
            this.comboCPcolor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboCPcolor.Name = "comboCPcolor";
            this.comboCPcolor.SelectionChangeCommitted += new System.EventHandler(this.comboCPcolor_SelectionChangeCommitted);
            // chkMaxHold
            this.chkMaxHold.AutoSize = true;
            this.chkMaxHold.Location = new System.Drawing.Point(8, 204);
            this.chkMaxHold.Text = "Max Hold";
            this.chkMaxHold.Name = "chkMaxHold";
            this.chkMaxHold.CheckedChanged += new System.EventHandler(this.chkHold_CheckedChanged);
            // chkMinHold
            this.chkMinHold.AutoSize = true;
            this.chkMinHold.Location = new System.Drawing.Point(105, 204);
            this.chkMinHold.Text = "Min Hold";
            this.chkMinHold.Name = "chkMinHold";
            this.chkMinHold.CheckedChanged += new System.EventHandler(this.chkHold_CheckedChanged);
            // btnResetHold
            this.btnResetHold.Location = new System.Drawing.Point(5, 228);
            this.btnResetHold.Size = new System.Drawing.Size(190, 26);
            this.btnResetHold.Text = "Reset Hold";
            this.btnResetHold.Name = "btnResetHold";
            this.btnResetHold.Click += new System.EventHandler(this.btnResetHold_Click);
            // comboMk
            this.comboMk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboMk.Location = new System.Drawing.Point(5, 262);
            this.comboMk.Size = new System.Drawing.Size(90, 23);
            this.comboMk.Name = "comboMk";
            this.comboMk.SelectionChangeCommitted += new System.EventHandler(this.comboMk_SelectionChangeCommitted);
            // chkMk
            this.chkMk.AutoSize = true;
            this.chkMk.Location = new System.Drawing.Point(105, 264);
            this.chkMk.Text = "Marker On";
            this.chkMk.Name = "chkMk";
            this.chkMk.CheckedChanged += new System.EventHandler(this.chkMk_CheckedChanged);
            // chkMkDelta
            this.chkMkDelta.AutoSize = true;
            this.chkMkDelta.Location = new System.Drawing.Point(105, 288);
            this.chkMkDelta.Text = "Delta";
            this.chkMkDelta.Name = "chkMkDelta";
            this.chkMkDelta.CheckedChanged += new System.EventHandler(this.chkMkDelta_CheckedChanged);
            // comboRecTime
            this.comboRecTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRecTime.Location = new System.Drawing.Point(5, 318);
            this.comboRecTime.Size = new System.Drawing.Size(90, 23);
            this.comboRecTime.Name = "comboRecTime";
            // btnRec
            this.btnRec.Location = new System.Drawing.Point(105, 316);
            this.btnRec.Size = new System.Drawing.Size(90, 26);
            this.btnRec.Text = "REC";
            this.btnRec.Name = "btnRec";
            this.btnRec.Click += new System.EventHandler(this.btnRec_Click);
            // chkGPS
            this.chkGPS.AutoSize = true;
            this.chkGPS.Location = new System.Drawing.Point(8, 350);
            this.chkGPS.Text = "GPS";
            this.chkGPS.Name = "chkGPS";
            this.chkGPS.CheckedChanged += new System.EventHandler(this.chkGPS_CheckedChanged);
            // btnPicture
            this.btnPicture.Location = new System.Drawing.Point(5, 376);
            this.btnPicture.Size = new System.Drawing.Size(190, 26);
            this.btnPicture.Text = "Picture";
            this.btnPicture.Name = "btnPicture";
            this.btnPicture.Click += new System.EventHandler(this.btnPicture_Click);
            // btnMeas
            this.btnMeas.Location = new System.Drawing.Point(5, 408);
            this.btnMeas.Size = new System.Drawing.Size(190, 30);
            this.btnMeas.Text = "Measure";
            this.btnMeas.Name = "btnMeas";
            this.btnMeas.Click += new System.EventHandler(this.btnMeas_Click);
            // lblLac
            this.lblLac.AutoSize = true;
            this.lblLac.Location = new System.Drawing.Point(5, 446);
            this.lblLac.Text = "LAC:";
            this.lblLac.Name = "lblLac";
            // lblTch
            this.lblTch.AutoSize = true;
            this.lblTch.Location = new System.Drawing.Point(5, 468);
            this.lblTch.Text = "TCH:";
            this.lblTch.Name = "lblTch";
            // lblMcch
            this.lblMcch.AutoSize = true;
            this.lblMcch.Location = new System.Drawing.Point(5, 490);
            this.lblMcch.Text = "MCCH:";
            this.lblMcch.Name = "lblMcch";
            // lblTchMcch
            this.lblTchMcch.AutoSize = true;
            this.lblTchMcch.Location = new System.Drawing.Point(5, 512);
            this.lblTchMcch.Text = "TCH+MCCH:";
            this.lblTchMcch.Name = "lblTchMcch";
            // ctlMain
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPlot);
            this.Controls.Add(this.panelRight);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(920, 540);
            this.Name = "ctlMain";
            ((System.ComponentModel.ISupportInitialize)(this.numRefLev)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDivY)).EndInit();
            this.panelFreq.ResumeLayout(false);
            this.panelFreq.PerformLayout();
            this.panelInfo.ResumeLayout(false);
            this.panelInfo.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelPlot.ResumeLayout(false);
            this.panelPlot.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelPlot;
        private System.Windows.Forms.Panel panelRight;
        public MainSolution.EvrivexWaterfall evrivexWaterfall1;
        public MainSolution.FastPlotter plotter_scan;
        private System.Windows.Forms.Panel panelInfo;
        private System.Windows.Forms.Label lblGPS;
        public System.Windows.Forms.Label labeldebug;
        private System.Windows.Forms.Panel panelFreq;
        private System.Windows.Forms.Label lblFreqInfo;
        private System.Windows.Forms.Label lblDiv;
        public System.Windows.Forms.Label lblCHstop;
        public System.Windows.Forms.Label lblCHstart;
        private System.Windows.Forms.Label lblRefLev;
        private System.Windows.Forms.NumericUpDown numRefLev;
        private System.Windows.Forms.Label lblDbDiv;
        private System.Windows.Forms.ComboBox comboDbDiv;
        private System.Windows.Forms.Label lblDivX;
        private System.Windows.Forms.NumericUpDown numDivX;
        private System.Windows.Forms.Label lblDivY;
        private System.Windows.Forms.NumericUpDown numDivY;
        private System.Windows.Forms.Label lblSplit;
        private System.Windows.Forms.ComboBox comboSplit;
        private System.Windows.Forms.Label lblCPview;
        private System.Windows.Forms.ComboBox comboCPview;
        private System.Windows.Forms.Label lblCPcolor;
        private System.Windows.Forms.ComboBox comboCPcolor;
        private System.Windows.Forms.CheckBox chkMaxHold;
        private System.Windows.Forms.CheckBox chkMinHold;
        private System.Windows.Forms.Button btnResetHold;
        private System.Windows.Forms.ComboBox comboMk;
        private System.Windows.Forms.CheckBox chkMk;
        private System.Windows.Forms.CheckBox chkMkDelta;
        private System.Windows.Forms.ComboBox comboRecTime;
        private System.Windows.Forms.Button btnRec;
        private System.Windows.Forms.CheckBox chkGPS;
        private System.Windows.Forms.Button btnPicture;
        private System.Windows.Forms.Button btnMeas;
        private System.Windows.Forms.Label lblLac;
        private System.Windows.Forms.Label lblTch;
        private System.Windows.Forms.Label lblMcch;
        private System.Windows.Forms.Label lblTchMcch;
    }
}
