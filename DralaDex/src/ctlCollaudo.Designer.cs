namespace DralaDex
{
    partial class ctlCollaudo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
                // the service form lives with this control
                if (ServiceForm != null) ServiceForm.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.btnService = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // btnService
            this.btnService.Location = new System.Drawing.Point(20, 50);
            this.btnService.Name = "btnService";
            this.btnService.Size = new System.Drawing.Size(180, 40);
            this.btnService.TabIndex = 0;
            this.btnService.Text = "Open Service";
            this.btnService.UseVisualStyleBackColor = false;
            this.btnService.Click += new System.EventHandler(this.btnService_Click);
            // lblInfo
            this.lblInfo.AutoSize = true;
            this.lblInfo.Font = new System.Drawing.Font("Segoe UI Semibold", 11F, System.Drawing.FontStyle.Bold);
            this.lblInfo.Location = new System.Drawing.Point(16, 16);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Text = "Service and calibration of the receiver";
            // ctlCollaudo
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnService);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "ctlCollaudo";
            this.Size = new System.Drawing.Size(600, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnService;
        private System.Windows.Forms.Label lblInfo;
    }
}
