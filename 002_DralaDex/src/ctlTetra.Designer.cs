namespace DralaDex
{
    partial class ctlTetra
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

        #region Codice generato da Progettazione componenti

        private void InitializeComponent()
        {
            this.tableRx = new System.Windows.Forms.TableLayoutPanel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.enTetraScan = new System.Windows.Forms.CheckBox();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // tableRx
            this.tableRx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableRx.BackColor = System.Drawing.Color.Black;
            this.tableRx.Name = "tableRx";
            // panelTop
            this.panelTop.Controls.Add(this.enTetraScan);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Size = new System.Drawing.Size(900, 30);
            this.panelTop.Name = "panelTop";
            // enTetraScan
            this.enTetraScan.AutoSize = true;
            this.enTetraScan.Location = new System.Drawing.Point(8, 6);
            this.enTetraScan.Text = "TETRA scan";
            this.enTetraScan.Name = "enTetraScan";
            this.enTetraScan.CheckedChanged += new System.EventHandler(this.enTetraScan_CheckedChanged);
            // ctlTetra
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableRx);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(900, 520);
            this.Name = "ctlTetra";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableRx;
        private System.Windows.Forms.Panel panelTop;
        public System.Windows.Forms.CheckBox enTetraScan;
    }
}
