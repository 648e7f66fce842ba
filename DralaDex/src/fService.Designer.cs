namespace DralaDex
{
    partial class fService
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabService = new System.Windows.Forms.TabControl();
            this.tabMain = new System.Windows.Forms.TabPage();
            this.tabCalib = new System.Windows.Forms.TabPage();
            this.tabPPM = new System.Windows.Forms.TabPage();
            this.lblCF = new System.Windows.Forms.Label();
            this.txtCF = new System.Windows.Forms.TextBox();
            this.btnCF = new System.Windows.Forms.Button();
            this.lblSpan = new System.Windows.Forms.Label();
            this.txtSpan = new System.Windows.Forms.TextBox();
            this.btnSpan = new System.Windows.Forms.Button();
            this.lblBw = new System.Windows.Forms.Label();
            this.comboBw = new System.Windows.Forms.ComboBox();
            this.lblRefLev = new System.Windows.Forms.Label();
            this.lblRefLevVal = new System.Windows.Forms.Label();
            this.lblIf2 = new System.Windows.Forms.Label();
            this.txtIf2 = new System.Windows.Forms.TextBox();
            this.btnIf2 = new System.Windows.Forms.Button();
            this.lblMk0 = new System.Windows.Forms.Label();
            this.lblMk0Val = new System.Windows.Forms.Label();
            this.chkService = new System.Windows.Forms.CheckBox();
            this.lblTune = new System.Windows.Forms.Label();
            this.txtTune = new System.Windows.Forms.TextBox();
            this.btnTune = new System.Windows.Forms.Button();
            this.chkTuneSweep = new System.Windows.Forms.CheckBox();
            this.chkDelta = new System.Windows.Forms.CheckBox();
            this.tableCalib = new System.Windows.Forms.TableLayoutPanel();
            this.chkPPM = new System.Windows.Forms.CheckBox();
            this.txtPPM = new System.Windows.Forms.TextBox();
            this.chkPPMsweep = new System.Windows.Forms.CheckBox();
            this.chkPPMstop = new System.Windows.Forms.CheckBox();
            this.btnPPMsend = new System.Windows.Forms.Button();
            this.btnPPMstop = new System.Windows.Forms.Button();
            this.lblPPMstatus = new System.Windows.Forms.Label();
            this.lblPLLstate = new System.Windows.Forms.Label();
            this.chkPll1Ref = new System.Windows.Forms.CheckBox();
            this.txtPll1Ref = new System.Windows.Forms.TextBox();
            this.btnPll1Ref = new System.Windows.Forms.Button();
            this.comboLO1 = new System.Windows.Forms.ComboBox();
            this.listStatus = new System.Windows.Forms.ListBox();
            this.txtAnswer = new System.Windows.Forms.TextBox();
            this.timerRefresh = new System.Windows.Forms.Timer(this.components);
            this.tabService.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tabCalib.SuspendLayout();
            this.tabPPM.SuspendLayout();
            this.SuspendLayout();
            // tabService
            this.tabService.Controls.Add(this.tabMain);
            this.tabService.Controls.Add(this.tabCalib);
            this.tabService.Controls.Add(this.tabPPM);
            this.tabService.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabService.Name = "tabService";
            this.tabService.SelectedIndex = 0;
            // tabMain
            this.tabMain.Controls.Add(this.lblCF);
            this.tabMain.Controls.Add(this.txtCF);
            this.tabMain.Controls.Add(this.btnCF);
            this.tabMain.Controls.Add(this.lblSpan);
            this.tabMain.Controls.Add(this.txtSpan);
            this.tabMain.Controls.Add(this.btnSpan);
            this.tabMain.Controls.Add(this.lblBw);
            this.tabMain.Controls.Add(this.comboBw);
            this.tabMain.Controls.Add(this.lblRefLev);
            this.tabMain.Controls.Add(this.lblRefLevVal);
            this.tabMain.Controls.Add(this.lblIf2);
            this.tabMain.Controls.Add(this.txtIf2);
            this.tabMain.Controls.Add(this.btnIf2);
            this.tabMain.Controls.Add(this.lblMk0);
            this.tabMain.Controls.Add(this.lblMk0Val);
            this.tabMain.Controls.Add(this.chkService);
            this.tabMain.Controls.Add(this.lblTune);
            this.tabMain.Controls.Add(this.txtTune);
            this.tabMain.Controls.Add(this.btnTune);
            this.tabMain.Controls.Add(this.chkTuneSweep);
            this.tabMain.Name = "tabMain";
            this.tabMain.Text = "Main";
            // lblCF
            this.lblCF.AutoSize = true;
            this.lblCF.Location = new System.Drawing.Point(10, 15);
            this.lblCF.Name = "lblCF";
            this.lblCF.Text = "Center Frequency [MHz]";
            // txtCF
            this.txtCF.Location = new System.Drawing.Point(190, 12);
            this.txtCF.Name = "txtCF";
            this.txtCF.Size = new System.Drawing.Size(120, 23);
            // btnCF
            this.btnCF.Location = new System.Drawing.Point(316, 11);
            this.btnCF.Name = "btnCF";
            this.btnCF.Size = new System.Drawing.Size(60, 25);
            this.btnCF.Text = "Set";
            this.btnCF.Click += new System.EventHandler(this.btnCF_Click);
            // lblSpan
            this.lblSpan.AutoSize = true;
            this.lblSpan.Location = new System.Drawing.Point(10, 45);
            this.lblSpan.Name = "lblSpan";
            this.lblSpan.Text = "Span [kHz]";
            // txtSpan
            this.txtSpan.Location = new System.Drawing.Point(190, 42);
            this.txtSpan.Name = "txtSpan";
            this.txtSpan.Size = new System.Drawing.Size(120, 23);
            // btnSpan
            this.btnSpan.Location = new System.Drawing.Point(316, 41);
            this.btnSpan.Name = "btnSpan";
            this.btnSpan.Size = new System.Drawing.Size(60, 25);
            this.btnSpan.Text = "Set";
            this.btnSpan.Click += new System.EventHandler(this.btnSpan_Click);
            // lblBw
            this.lblBw.AutoSize = true;
            this.lblBw.Location = new System.Drawing.Point(10, 75);
            this.lblBw.Name = "lblBw";
            this.lblBw.Text = "CP Bandwidth";
            // comboBw
            this.comboBw.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBw.Location = new System.Drawing.Point(190, 72);
            this.comboBw.Name = "comboBw";
            this.comboBw.Size = new System.Drawing.Size(120, 23);
            this.comboBw.SelectionChangeCommitted += new System.EventHandler(this.comboBw_SelectionChangeCommitted);
            // lblRefLev
            this.lblRefLev.AutoSize = true;
            this.lblRefLev.Location = new System.Drawing.Point(10, 105);
            this.lblRefLev.Name = "lblRefLev";
            this.lblRefLev.Text = "Reference Level";
            // lblRefLevVal
            this.lblRefLevVal.AutoSize = true;
            this.lblRefLevVal.Location = new System.Drawing.Point(190, 105);
            this.lblRefLevVal.Name = "lblRefLevVal";
            // lblIf2
            this.lblIf2.AutoSize = true;
            this.lblIf2.Location = new System.Drawing.Point(10, 135);
            this.lblIf2.Name = "lblIf2";
            this.lblIf2.Text = "IF2 Reference [MHz]";
            // txtIf2
            this.txtIf2.Location = new System.Drawing.Point(190, 132);
            this.txtIf2.Name = "txtIf2";
            this.txtIf2.Size = new System.Drawing.Size(120, 23);
            // btnIf2
            this.btnIf2.Location = new System.Drawing.Point(316, 131);
            this.btnIf2.Name = "btnIf2";
            this.btnIf2.Size = new System.Drawing.Size(60, 25);
            this.btnIf2.Text = "Set";
            this.btnIf2.Click += new System.EventHandler(this.btnIf2_Click);
            // lblMk0
            this.lblMk0.AutoSize = true;
            this.lblMk0.Location = new System.Drawing.Point(10, 165);
            this.lblMk0.Name = "lblMk0";
            this.lblMk0.Text = "Marker 1";
            // lblMk0Val
            this.lblMk0Val.AutoSize = true;
            this.lblMk0Val.Location = new System.Drawing.Point(190, 165);
            this.lblMk0Val.Name = "lblMk0Val";
            // chkService
            this.chkService.AutoSize = true;
            this.chkService.Location = new System.Drawing.Point(13, 195);
            this.chkService.Name = "chkService";
            this.chkService.Text = "FW service mode";
            this.chkService.CheckedChanged += new System.EventHandler(this.chkService_CheckedChanged);
            // lblTune
            this.lblTune.AutoSize = true;
            this.lblTune.Location = new System.Drawing.Point(10, 228);
            this.lblTune.Name = "lblTune";
            this.lblTune.Text = "Tuning row [MHz]";
            // txtTune
            this.txtTune.Location = new System.Drawing.Point(190, 225);
            this.txtTune.Name = "txtTune";
            this.txtTune.Size = new System.Drawing.Size(120, 23);
            // btnTune
            this.btnTune.Location = new System.Drawing.Point(316, 224);
            this.btnTune.Name = "btnTune";
            this.btnTune.Size = new System.Drawing.Size(60, 25);
            this.btnTune.Text = "Set";
            this.btnTune.Click += new System.EventHandler(this.btnTune_Click);
            // chkTuneSweep
            this.chkTuneSweep.AutoSize = true;
            this.chkTuneSweep.Location = new System.Drawing.Point(390, 227);
            this.chkTuneSweep.Name = "chkTuneSweep";
            this.chkTuneSweep.Text = "Tuning sweep";
            this.chkTuneSweep.CheckedChanged += new System.EventHandler(this.chkTuneSweep_CheckedChanged);
            // tabCalib
            this.tabCalib.Controls.Add(this.tableCalib);
            this.tabCalib.Controls.Add(this.chkDelta);
            this.tabCalib.Name = "tabCalib";
            this.tabCalib.Text = "Calibration";
            // chkDelta
            this.chkDelta.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkDelta.Name = "chkDelta";
            this.chkDelta.Size = new System.Drawing.Size(700, 26);
            this.chkDelta.Text = "Frequency values as offset (Hz)";
            // tableCalib
            this.tableCalib.AutoScroll = true;
            this.tableCalib.ColumnCount = 6;
            this.tableCalib.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableCalib.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableCalib.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableCalib.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableCalib.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableCalib.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this.tableCalib.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableCalib.Name = "tableCalib";
            this.tableCalib.RowCount = 0;
            // tabPPM
            this.tabPPM.Controls.Add(this.chkPPM);
            this.tabPPM.Controls.Add(this.txtPPM);
            this.tabPPM.Controls.Add(this.chkPPMsweep);
            this.tabPPM.Controls.Add(this.chkPPMstop);
            this.tabPPM.Controls.Add(this.btnPPMsend);
            this.tabPPM.Controls.Add(this.btnPPMstop);
            this.tabPPM.Controls.Add(this.lblPPMstatus);
            this.tabPPM.Controls.Add(this.lblPLLstate);
            this.tabPPM.Controls.Add(this.chkPll1Ref);
            this.tabPPM.Controls.Add(this.txtPll1Ref);
            this.tabPPM.Controls.Add(this.btnPll1Ref);
            this.tabPPM.Controls.Add(this.comboLO1);
            this.tabPPM.Name = "tabPPM";
            this.tabPPM.Text = "PLL";
            // chkPPM
            this.chkPPM.AutoSize = true;
            this.chkPPM.Location = new System.Drawing.Point(10, 10);
            this.chkPPM.Name = "chkPPM";
            this.chkPPM.Text = "PPM commands";
            this.chkPPM.CheckedChanged += new System.EventHandler(this.chkPPM_CheckedChanged);
            // txtPPM
            this.txtPPM.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtPPM.Location = new System.Drawing.Point(10, 36);
            this.txtPPM.Multiline = true;
            this.txtPPM.Name = "txtPPM";
            this.txtPPM.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtPPM.Size = new System.Drawing.Size(300, 150);
            // chkPPMsweep
            this.chkPPMsweep.AutoSize = true;
            this.chkPPMsweep.Location = new System.Drawing.Point(320, 36);
            this.chkPPMsweep.Name = "chkPPMsweep";
            this.chkPPMsweep.Text = "Sweep";
            // chkPPMstop
            this.chkPPMstop.AutoSize = true;
            this.chkPPMstop.Location = new System.Drawing.Point(320, 62);
            this.chkPPMstop.Name = "chkPPMstop";
            this.chkPPMstop.Text = "Stop at end";
            // btnPPMsend
            this.btnPPMsend.Location = new System.Drawing.Point(320, 90);
            this.btnPPMsend.Name = "btnPPMsend";
            this.btnPPMsend.Size = new System.Drawing.Size(110, 27);
            this.btnPPMsend.Text = "Send";
            this.btnPPMsend.Click += new System.EventHandler(this.btnPPMsend_Click);
            // btnPPMstop
            this.btnPPMstop.Location = new System.Drawing.Point(320, 122);
            this.btnPPMstop.Name = "btnPPMstop";
            this.btnPPMstop.Size = new System.Drawing.Size(110, 27);
            this.btnPPMstop.Text = "Stop sweep";
            this.btnPPMstop.Click += new System.EventHandler(this.btnPPMstop_Click);
            // lblPPMstatus
            this.lblPPMstatus.AutoSize = true;
            this.lblPPMstatus.Location = new System.Drawing.Point(10, 195);
            this.lblPPMstatus.Name = "lblPPMstatus";
            this.lblPPMstatus.Text = "PPM:";
            // lblPLLstate
            this.lblPLLstate.AutoSize = true;
            this.lblPLLstate.Location = new System.Drawing.Point(10, 218);
            this.lblPLLstate.Name = "lblPLLstate";
            // chkPll1Ref
            this.chkPll1Ref.AutoSize = true;
            this.chkPll1Ref.Location = new System.Drawing.Point(10, 248);
            this.chkPll1Ref.Name = "chkPll1Ref";
            this.chkPll1Ref.Text = "PLL1 reference [MHz]";
            this.chkPll1Ref.CheckedChanged += new System.EventHandler(this.chkPll1Ref_CheckedChanged);
            // txtPll1Ref
            this.txtPll1Ref.Location = new System.Drawing.Point(190, 246);
            this.txtPll1Ref.Name = "txtPll1Ref";
            this.txtPll1Ref.Size = new System.Drawing.Size(120, 23);
            // btnPll1Ref
            this.btnPll1Ref.Location = new System.Drawing.Point(316, 245);
            this.btnPll1Ref.Name = "btnPll1Ref";
            this.btnPll1Ref.Size = new System.Drawing.Size(60, 25);
            this.btnPll1Ref.Text = "Set";
            this.btnPll1Ref.Click += new System.EventHandler(this.btnPll1Ref_Click);
            // comboLO1
            this.comboLO1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLO1.Location = new System.Drawing.Point(190, 278);
            this.comboLO1.Name = "comboLO1";
            this.comboLO1.Size = new System.Drawing.Size(186, 23);
            this.comboLO1.SelectionChangeCommitted += new System.EventHandler(this.comboLO1_SelectionChangeCommitted);
            // listStatus
            this.listStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listStatus.Font = new System.Drawing.Font("Consolas", 9F);
            this.listStatus.HorizontalScrollbar = true;
            this.listStatus.IntegralHeight = false;
            this.listStatus.Name = "listStatus";
            this.listStatus.Size = new System.Drawing.Size(760, 130);
            // txtAnswer
            this.txtAnswer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.txtAnswer.Name = "txtAnswer";
            this.txtAnswer.ReadOnly = true;
            // timerRefresh
            this.timerRefresh.Interval = 1000;
            this.timerRefresh.Tick += new System.EventHandler(this.timerRefresh_Tick);
            // fService
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(760, 560);
            this.Controls.Add(this.tabService);
            this.Controls.Add(this.txtAnswer);
            this.Controls.Add(this.listStatus);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "fService";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OCTA - Service";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fService_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.fService_VisibleChanged);
            this.tabMain.ResumeLayout(false);
            this.tabMain.PerformLayout();
            this.tabCalib.ResumeLayout(false);
            this.tabPPM.ResumeLayout(false);
            this.tabPPM.PerformLayout();
            this.tabService.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TabControl tabService;
        private System.Windows.Forms.TabPage tabMain;
        private System.Windows.Forms.TabPage tabCalib;
        private System.Windows.Forms.TabPage tabPPM;
        private System.Windows.Forms.Label lblCF;
        private System.Windows.Forms.TextBox txtCF;
        private System.Windows.Forms.Button btnCF;
        private System.Windows.Forms.Label lblSpan;
        private System.Windows.Forms.TextBox txtSpan;
        private System.Windows.Forms.Button btnSpan;
        private System.Windows.Forms.Label lblBw;
        private System.Windows.Forms.ComboBox comboBw;
        private System.Windows.Forms.Label lblRefLev;
        private System.Windows.Forms.Label lblRefLevVal;
        private System.Windows.Forms.Label lblIf2;
        private System.Windows.Forms.TextBox txtIf2;
        private System.Windows.Forms.Button btnIf2;
        private System.Windows.Forms.Label lblMk0;
        private System.Windows.Forms.Label lblMk0Val;
        private System.Windows.Forms.CheckBox chkService;
        private System.Windows.Forms.Label lblTune;
        private System.Windows.Forms.TextBox txtTune;
        private System.Windows.Forms.Button btnTune;
        private System.Windows.Forms.CheckBox chkTuneSweep;
        private System.Windows.Forms.CheckBox chkDelta;
        private System.Windows.Forms.TableLayoutPanel tableCalib;
        private System.Windows.Forms.CheckBox chkPPM;
        private System.Windows.Forms.TextBox txtPPM;
        private System.Windows.Forms.CheckBox chkPPMsweep;
        private System.Windows.Forms.CheckBox chkPPMstop;
        private System.Windows.Forms.Button btnPPMsend;
        private System.Windows.Forms.Button btnPPMstop;
        private System.Windows.Forms.Label lblPPMstatus;
        private System.Windows.Forms.Label lblPLLstate;
        private System.Windows.Forms.CheckBox chkPll1Ref;
        private System.Windows.Forms.TextBox txtPll1Ref;
        private System.Windows.Forms.Button btnPll1Ref;
        private System.Windows.Forms.ComboBox comboLO1;
        private System.Windows.Forms.ListBox listStatus;
        private System.Windows.Forms.TextBox txtAnswer;
        private System.Windows.Forms.Timer timerRefresh;
    }
}
