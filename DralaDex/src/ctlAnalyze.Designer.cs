namespace DralaDex
{
    partial class ctlAnalyze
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
            this.tableA = new System.Windows.Forms.TableLayoutPanel();
            this.picSpectrumT = new System.Windows.Forms.PictureBox();
            this.picConst = new System.Windows.Forms.PictureBox();
            this.picHistory = new System.Windows.Forms.PictureBox();
            this.picInfo = new System.Windows.Forms.PictureBox();
            this.panelFreq = new System.Windows.Forms.Panel();
            this.lblFreqInfo = new System.Windows.Forms.Label();
            this.plotterSpectrum = new MainSolution.FastPlotter();
            this.panelTop = new System.Windows.Forms.Panel();
            this.lblChannel = new System.Windows.Forms.Label();
            this.chkViewErr = new System.Windows.Forms.CheckBox();
            this.numErrPct = new System.Windows.Forms.NumericUpDown();
            this.lblHistory = new System.Windows.Forms.Label();
            this.numVerMax = new System.Windows.Forms.NumericUpDown();
            this.comboRecTime = new System.Windows.Forms.ComboBox();
            this.btnRec = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.picSpectrumT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picConst)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numErrPct)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVerMax)).BeginInit();
            this.tableA.SuspendLayout();
            this.panelFreq.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // tableA
            this.tableA.Controls.Add(this.picSpectrumT);
            this.tableA.Controls.Add(this.picConst);
            this.tableA.Controls.Add(this.picHistory);
            this.tableA.Controls.Add(this.picInfo);
            this.tableA.ColumnCount = 4;
            this.tableA.RowCount = 1;
            this.tableA.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableA.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableA.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableA.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableA.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableA.Name = "tableA";
            // picSpectrumT
            this.picSpectrumT.BackColor = System.Drawing.Color.Black;
            this.picSpectrumT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSpectrumT.Name = "picSpectrumT";
            this.picSpectrumT.Paint += new System.Windows.Forms.PaintEventHandler(this.picSpectrumT_Paint);
            // picConst
            this.picConst.BackColor = System.Drawing.Color.Black;
            this.picConst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picConst.Name = "picConst";
            this.picConst.Paint += new System.Windows.Forms.PaintEventHandler(this.picConst_Paint);
            // picHistory
            this.picHistory.BackColor = System.Drawing.Color.Black;
            this.picHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picHistory.Name = "picHistory";
            this.picHistory.Paint += new System.Windows.Forms.PaintEventHandler(this.picHistory_Paint);
            // picInfo
            this.picInfo.BackColor = System.Drawing.Color.Black;
            this.picInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picInfo.Name = "picInfo";
            this.picInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.picInfo_Paint);
            // panelFreq
            this.panelFreq.Controls.Add(this.lblFreqInfo);
            this.panelFreq.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFreq.Size = new System.Drawing.Size(900, 22);
            this.panelFreq.Name = "panelFreq";
            // lblFreqInfo
            this.lblFreqInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFreqInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFreqInfo.Name = "lblFreqInfo";
            // plotterSpectrum
            this.plotterSpectrum.Dock = System.Windows.Forms.DockStyle.Top;
            this.plotterSpectrum.Size = new System.Drawing.Size(900, 260);
            this.plotterSpectrum.Name = "plotterSpectrum";
            // panelTop
            this.panelTop.Controls.Add(this.lblChannel);
            this.panelTop.Controls.Add(this.chkViewErr);
            this.panelTop.Controls.Add(this.numErrPct);
            this.panelTop.Controls.Add(this.lblHistory);
            this.panelTop.Controls.Add(this.numVerMax);
            this.panelTop.Controls.Add(this.comboRecTime);
            this.panelTop.Controls.Add(this.btnRec);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Size = new System.Drawing.Size(900, 32);
            this.panelTop.Name = "panelTop";
            // lblChannel
            this.lblChannel.AutoSize = true;
            this.lblChannel.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblChannel.Location = new System.Drawing.Point(8, 8);
            this.lblChannel.Name = "lblChannel";
            // chkViewErr
            this.chkViewErr.AutoSize = true;
            this.chkViewErr.Location = new System.Drawing.Point(230, 7);
            this.chkViewErr.Text = "Constellation error %";
            this.chkViewErr.Name = "chkViewErr";
            this.chkViewErr.CheckedChanged += new System.EventHandler(this.chkViewErr_CheckedChanged);
            // numErrPct
            this.numErrPct.Location = new System.Drawing.Point(400, 5);
            this.numErrPct.Size = new System.Drawing.Size(55, 23);
            this.numErrPct.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numErrPct.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numErrPct.Value = new decimal(new int[] { 20, 0, 0, 0 });
            this.numErrPct.Name = "numErrPct";
            this.numErrPct.ValueChanged += new System.EventHandler(this.numErrPct_ValueChanged);
            // lblHistory
            this.lblHistory.AutoSize = true;
            this.lblHistory.Location = new System.Drawing.Point(480, 8);
            this.lblHistory.Text = "VER history";
            this.lblHistory.Name = "lblHistory";
            // numVerMax
            this.numVerMax.Location = new System.Drawing.Point(610, 5);
            this.numVerMax.Size = new System.Drawing.Size(55, 23);
            this.numVerMax.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numVerMax.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numVerMax.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numVerMax.Name = "numVerMax";
            this.numVerMax.ValueChanged += new System.EventHandler(this.numVerMax_ValueChanged);
            // comboRecTime
            this.comboRecTime.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboRecTime.Location = new System.Drawing.Point(680, 5);
            this.comboRecTime.Size = new System.Drawing.Size(70, 23);
            this.comboRecTime.Name = "comboRecTime";
            // btnRec
            this.btnRec.Location = new System.Drawing.Point(756, 3);
            this.btnRec.Size = new System.Drawing.Size(100, 26);
            this.btnRec.Text = "REC";
            this.btnRec.Name = "btnRec";
            this.btnRec.Click += new System.EventHandler(this.btnRec_Click);
            // ctlAnalyze
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableA);
            this.Controls.Add(this.panelFreq);
            this.Controls.Add(this.plotterSpectrum);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(900, 520);
            this.Name = "ctlAnalyze";
            ((System.ComponentModel.ISupportInitialize)(this.picSpectrumT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picConst)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numErrPct)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVerMax)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelFreq.ResumeLayout(false);
            this.panelFreq.PerformLayout();
            this.tableA.ResumeLayout(false);
            this.tableA.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableA;
        private System.Windows.Forms.PictureBox picSpectrumT;
        private System.Windows.Forms.PictureBox picConst;
        private System.Windows.Forms.PictureBox picHistory;
        private System.Windows.Forms.PictureBox picInfo;
        private System.Windows.Forms.Panel panelFreq;
        private System.Windows.Forms.Label lblFreqInfo;
        public MainSolution.FastPlotter plotterSpectrum;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.CheckBox chkViewErr;
        private System.Windows.Forms.NumericUpDown numErrPct;
        private System.Windows.Forms.Label lblHistory;
        private System.Windows.Forms.NumericUpDown numVerMax;
        private System.Windows.Forms.ComboBox comboRecTime;
        private System.Windows.Forms.Button btnRec;
    }
}
