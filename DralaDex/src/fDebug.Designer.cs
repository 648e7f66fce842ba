namespace DralaDex
{
    partial class fDebug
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
            this.listDebug = new System.Windows.Forms.ListBox();
            this.panelCmd = new System.Windows.Forms.Panel();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.chkAutoScroll = new System.Windows.Forms.CheckBox();
            this.panelCmd.SuspendLayout();
            this.SuspendLayout();
            // listDebug
            this.listDebug.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listDebug.Font = new System.Drawing.Font("Consolas", 9F);
            this.listDebug.HorizontalScrollbar = true;
            this.listDebug.IntegralHeight = false;
            this.listDebug.Name = "listDebug";
            this.listDebug.TabIndex = 0;
            // panelCmd
            this.panelCmd.Controls.Add(this.chkAutoScroll);
            this.panelCmd.Controls.Add(this.btnCopy);
            this.panelCmd.Controls.Add(this.btnClear);
            this.panelCmd.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelCmd.Name = "panelCmd";
            this.panelCmd.Size = new System.Drawing.Size(640, 36);
            // btnClear
            this.btnClear.Location = new System.Drawing.Point(6, 5);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(90, 26);
            this.btnClear.Text = "Clear";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // btnCopy
            this.btnCopy.Location = new System.Drawing.Point(102, 5);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(90, 26);
            this.btnCopy.Text = "Copy";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // chkAutoScroll
            this.chkAutoScroll.AutoSize = true;
            this.chkAutoScroll.Checked = true;
            this.chkAutoScroll.Location = new System.Drawing.Point(206, 10);
            this.chkAutoScroll.Name = "chkAutoScroll";
            this.chkAutoScroll.Text = "Auto scroll";
            // fDebug
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 420);
            this.Controls.Add(this.listDebug);
            this.Controls.Add(this.panelCmd);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "fDebug";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "OCTA - Debug HW";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.fDebug_FormClosed);
            this.panelCmd.ResumeLayout(false);
            this.panelCmd.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListBox listDebug;
        private System.Windows.Forms.Panel panelCmd;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.CheckBox chkAutoScroll;
    }
}
