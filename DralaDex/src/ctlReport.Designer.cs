namespace DralaDex
{
    partial class ctlReport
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

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.crystalReportV = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.btnEsegui = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // crystalReportV
            // 
            this.crystalReportV.ActiveViewIndex = -1;
            this.crystalReportV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.crystalReportV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportV.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportV.Location = new System.Drawing.Point(0, 40);
            this.crystalReportV.Name = "crystalReportV";
            this.crystalReportV.ShowGroupTreeButton = false;
            this.crystalReportV.ShowLogo = false;
            this.crystalReportV.ShowParameterPanelButton = false;
            this.crystalReportV.Size = new System.Drawing.Size(865, 437);
            this.crystalReportV.TabIndex = 0;
            this.crystalReportV.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            // 
            // btnEsegui
            // 
            this.btnEsegui.Location = new System.Drawing.Point(0, 3);
            this.btnEsegui.Name = "btnEsegui";
            this.btnEsegui.Size = new System.Drawing.Size(105, 32);
            this.btnEsegui.TabIndex = 5;
            this.btnEsegui.Text = "Generate";
            this.btnEsegui.UseVisualStyleBackColor = true;
            this.btnEsegui.Click += new System.EventHandler(this.btnEsegui_Click);
            // 
            // ctlReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnEsegui);
            this.Controls.Add(this.crystalReportV);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "ctlReport";
            this.Size = new System.Drawing.Size(866, 480);
            this.ResumeLayout(false);

        }

        #endregion

        private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportV;
        private System.Windows.Forms.Button btnEsegui;
    }
}
