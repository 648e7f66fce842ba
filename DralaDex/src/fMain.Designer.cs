using System.Windows.Forms;
namespace DralaDex    
{
    partial class fMain
    {

        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della Finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMain));
            this.flowPanelMnu = new System.Windows.Forms.FlowLayoutPanel();
            this.panelMnu = new System.Windows.Forms.Panel();
            this.enEasyExp = new System.Windows.Forms.CheckBox();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tStripCPU = new System.Windows.Forms.ToolStripStatusLabel();
            this.tStatusScan = new System.Windows.Forms.ToolStripStatusLabel();
            this.tStatusHw = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusLabelThread = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.lbPrjName = new System.Windows.Forms.Label();
            this.btn_Esci = new System.Windows.Forms.Button();
            this.btn_Mnu = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.btn_startScan = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.chkDebug = new System.Windows.Forms.CheckBox();
            this.imgOverload = new System.Windows.Forms.PictureBox();
            this.imgPCOverload = new System.Windows.Forms.PictureBox();
            this.panelMnu.SuspendLayout();
            this.statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgOverload)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPCOverload)).BeginInit();
            this.SuspendLayout();
            // 
            // flowPanelMnu
            // 
            this.flowPanelMnu.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowPanelMnu.Location = new System.Drawing.Point(55, 0);
            this.flowPanelMnu.Name = "flowPanelMnu";
            this.flowPanelMnu.Size = new System.Drawing.Size(1280, 67);
            this.flowPanelMnu.TabIndex = 0;
            // 
            // panelMnu
            // 
            this.panelMnu.BackColor = System.Drawing.SystemColors.Control;
            this.panelMnu.Controls.Add(this.enEasyExp);
            this.panelMnu.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelMnu.Location = new System.Drawing.Point(0, 0);
            this.panelMnu.Name = "panelMnu";
            this.panelMnu.Size = new System.Drawing.Size(55, 659);
            this.panelMnu.TabIndex = 0;
            // 
            // enEasyExp
            // 
            this.enEasyExp.AccessibleName = "Exp|Expert mode";
            this.enEasyExp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.enEasyExp.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.enEasyExp.Location = new System.Drawing.Point(0, 0);
            this.enEasyExp.Name = "enEasyExp";
            this.enEasyExp.Size = new System.Drawing.Size(50, 50);
            this.enEasyExp.TabIndex = 0;
            this.enEasyExp.Text = "Exp";
            this.enEasyExp.UseVisualStyleBackColor = true;
            this.enEasyExp.Visible = false;
            this.enEasyExp.CheckedChanged += new System.EventHandler(this.enEasyExp_CheckedChanged);
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tStripCPU,
            this.tStatusScan,
            this.tStatusHw,
            this.StatusLabelThread});
            this.statusStrip.Location = new System.Drawing.Point(55, 637);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1280, 22);
            this.statusStrip.SizingGrip = false;
            this.statusStrip.TabIndex = 0;
            // 
            // tStripCPU
            // 
            this.tStripCPU.Name = "tStripCPU";
            this.tStripCPU.Size = new System.Drawing.Size(180, 17);
            this.tStripCPU.Text = "TOTAL CPU = 100%, VNA CPU = 100%";
            // 
            // tStatusScan
            // 
            this.tStatusScan.Name = "tStatusScan";
            this.tStatusScan.Size = new System.Drawing.Size(307, 17);
            this.tStatusScan.Spring = true;
            this.tStatusScan.Text = "toolStripStatusLabel1";
            this.tStatusScan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tStatusHw
            // 
            this.tStatusHw.Name = "tStatusHw";
            this.tStatusHw.Size = new System.Drawing.Size(307, 17);
            this.tStatusHw.Spring = true;
            this.tStatusHw.Text = "toolStripStatusLabel1";
            this.tStatusHw.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // StatusLabelThread
            // 
            this.StatusLabelThread.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right)
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.StatusLabelThread.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.StatusLabelThread.Name = "StatusLabelThread";
            this.StatusLabelThread.Size = new System.Drawing.Size(27, 17);
            this.StatusLabelThread.Text = "OFF";
            this.StatusLabelThread.Click += new System.EventHandler(this.StatusLabelThread_Click);
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.Transparent;
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(55, 67);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1280, 570);
            this.panelMain.TabIndex = 25;
            this.panelMain.SizeChanged += new System.EventHandler(this.panelMain_SizeChanged);
            // 
            // lbPrjName
            // 
            this.lbPrjName.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbPrjName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lbPrjName.Location = new System.Drawing.Point(254, 8);
            this.lbPrjName.Name = "lbPrjName";
            this.lbPrjName.Size = new System.Drawing.Size(789, 52);
            this.lbPrjName.TabIndex = 26;
            this.lbPrjName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btn_Esci
            // 
            this.btn_Esci.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Esci.BackgroundImage")));
            this.btn_Esci.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn_Esci.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Esci.FlatAppearance.BorderSize = 0;
            this.btn_Esci.Location = new System.Drawing.Point(11, 602);
            this.btn_Esci.Name = "btn_Esci";
            this.btn_Esci.Size = new System.Drawing.Size(35, 35);
            this.btn_Esci.TabIndex = 28;
            this.btn_Esci.UseVisualStyleBackColor = true;
            this.btn_Esci.Click += new System.EventHandler(this.btn_Esci_Click);
            // 
            // btn_Mnu
            // 
            this.btn_Mnu.BackColor = System.Drawing.Color.Transparent;
            this.btn_Mnu.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Mnu.BackgroundImage")));
            this.btn_Mnu.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn_Mnu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_Mnu.FlatAppearance.BorderSize = 0;
            this.btn_Mnu.Location = new System.Drawing.Point(11, 562);
            this.btn_Mnu.Name = "btn_Mnu";
            this.btn_Mnu.Size = new System.Drawing.Size(35, 35);
            this.btn_Mnu.TabIndex = 31;
            this.btn_Mnu.UseVisualStyleBackColor = false;
            this.btn_Mnu.Click += new System.EventHandler(this.btn_Mnu_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // btn_startScan
            // 
            this.btn_startScan.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_startScan.BackgroundImage")));
            this.btn_startScan.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btn_startScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_startScan.FlatAppearance.BorderSize = 0;
            this.btn_startScan.Location = new System.Drawing.Point(0, 322);
            this.btn_startScan.Name = "btn_startScan";
            this.btn_startScan.Size = new System.Drawing.Size(50, 50);
            this.btn_startScan.TabIndex = 48;
            this.btn_startScan.TabStop = false;
            this.btn_startScan.Text = "SWEEP OFF";
            this.btn_startScan.UseVisualStyleBackColor = true;
            this.btn_startScan.Click += new System.EventHandler(this.btn_startScan_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::DralaDex.Properties.Resources.Rensara_Logo_Microonde_Controller;
            this.pictureBox2.Location = new System.Drawing.Point(0, 615);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(220, 23);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 50;
            this.pictureBox2.TabStop = false;
            // 
            // chkDebug
            // 
            this.chkDebug.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkDebug.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkDebug.Location = new System.Drawing.Point(9, 425);
            this.chkDebug.Name = "chkDebug";
            this.chkDebug.Size = new System.Drawing.Size(35, 30);
            this.chkDebug.TabIndex = 51;
            this.chkDebug.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkDebug.UseVisualStyleBackColor = true;
            this.chkDebug.Visible = false;
            // 
            // imgOverload
            // 
            this.imgOverload.BackColor = System.Drawing.Color.Transparent;
            this.imgOverload.Image = ((System.Drawing.Image)(resources.GetObject("imgOverload.Image")));
            this.imgOverload.Location = new System.Drawing.Point(11, 385);
            this.imgOverload.Name = "imgOverload";
            this.imgOverload.Size = new System.Drawing.Size(35, 35);
            this.imgOverload.TabIndex = 52;
            this.imgOverload.TabStop = false;
            // 
            // imgPCOverload
            // 
            this.imgPCOverload.BackColor = System.Drawing.Color.Transparent;
            this.imgPCOverload.Image = ((System.Drawing.Image)(resources.GetObject("imgPCOverload.Image")));
            this.imgPCOverload.Location = new System.Drawing.Point(11, 530);
            this.imgPCOverload.Name = "imgPCOverload";
            this.imgPCOverload.Size = new System.Drawing.Size(35, 35);
            this.imgPCOverload.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.imgPCOverload.TabIndex = 53;
            this.imgPCOverload.TabStop = false;
            // 
            // fMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1335, 659);
            this.Controls.Add(this.btn_Esci);
            this.Controls.Add(this.btn_Mnu);
            this.Controls.Add(this.imgPCOverload);
            this.Controls.Add(this.imgOverload);
            this.Controls.Add(this.chkDebug);
            this.Controls.Add(this.btn_startScan);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.lbPrjName);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.flowPanelMnu);
            this.Controls.Add(this.panelMnu);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "fMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OCTA SW";
            this.Load += new System.EventHandler(this.fMain_Load);
            this.Shown += new System.EventHandler(this.fMain_Formshown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.fMain_Closing);
            this.Resize += new System.EventHandler(this.fMain_Resize);
            this.panelMnu.ResumeLayout(false);
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgOverload)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imgPCOverload)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FlowLayoutPanel flowPanelMnu;
        private Panel panelMnu;
        private CheckBox enEasyExp;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel tStripCPU;
        private ToolStripStatusLabel tStatusScan;
        private ToolStripStatusLabel tStatusHw;
        private Panel panelMain;
        private ToolTip toolTip;
        private Button btn_Mnu;
        private Button btn_Esci;
        private Label lbPrjName;
        private Timer timer1;
        private Button btn_startScan;
        private ToolStripStatusLabel StatusLabelThread;



        private PictureBox pictureBox2;
        private CheckBox chkDebug;
        private PictureBox imgOverload;
        private PictureBox imgPCOverload;
    }
}
