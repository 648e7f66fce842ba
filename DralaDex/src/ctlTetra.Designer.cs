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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.tableRx = new System.Windows.Forms.TableLayoutPanel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.enTetraScan = new System.Windows.Forms.CheckBox();
            this.lblRefLevT = new System.Windows.Forms.Label();
            this.numRefLevT = new System.Windows.Forms.NumericUpDown();
            this.lblDbDivT = new System.Windows.Forms.Label();
            this.comboDbDivT = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.numRefLevT)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // tableRx
            this.tableRx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableRx.BackColor = System.Drawing.Color.Black;
            this.tableRx.Name = "tableRx";
            // panelTop
            this.panelTop.Controls.Add(this.enTetraScan);
            this.panelTop.Controls.Add(this.lblRefLevT);
            this.panelTop.Controls.Add(this.numRefLevT);
            this.panelTop.Controls.Add(this.lblDbDivT);
            this.panelTop.Controls.Add(this.comboDbDivT);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Size = new System.Drawing.Size(900, 30);
            this.panelTop.Name = "panelTop";
            // enTetraScan
            this.enTetraScan.AutoSize = true;
            this.enTetraScan.Location = new System.Drawing.Point(8, 6);
            this.enTetraScan.Text = "TETRA scan";
            this.enTetraScan.Name = "enTetraScan";
            this.enTetraScan.CheckedChanged += new System.EventHandler(this.enTetraScan_CheckedChanged);
            // lblRefLevT
            this.lblRefLevT.AutoSize = true;
            this.lblRefLevT.Location = new System.Drawing.Point(160, 8);
            this.lblRefLevT.Text = "Ref. Level";
            this.lblRefLevT.Name = "lblRefLevT";
            // numRefLevT
            this.numRefLevT.Location = new System.Drawing.Point(240, 4);
            this.numRefLevT.Size = new System.Drawing.Size(60, 23);
            this.numRefLevT.Minimum = new decimal(new int[] { 200, 0, 0, -2147483648 });
            this.numRefLevT.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numRefLevT.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.numRefLevT.Name = "numRefLevT";
            this.numRefLevT.ValueChanged += new System.EventHandler(this.PlotTetra_Changed);
            // lblDbDivT
            this.lblDbDivT.AutoSize = true;
            this.lblDbDivT.Location = new System.Drawing.Point(320, 8);
            this.lblDbDivT.Text = "dB/div";
            this.lblDbDivT.Name = "lblDbDivT";
            // comboDbDivT
            this.comboDbDivT.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDbDivT.Location = new System.Drawing.Point(375, 4);
            this.comboDbDivT.Size = new System.Drawing.Size(70, 23);
            this.comboDbDivT.Name = "comboDbDivT";
            this.comboDbDivT.SelectionChangeCommitted += new System.EventHandler(this.PlotTetra_Changed);
            // ctlTetra
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableRx);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(900, 520);
            this.Name = "ctlTetra";
            ((System.ComponentModel.ISupportInitialize)(this.numRefLevT)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableRx;
        private System.Windows.Forms.Panel panelTop;
        public System.Windows.Forms.CheckBox enTetraScan;
        private System.Windows.Forms.Label lblRefLevT;
        private System.Windows.Forms.NumericUpDown numRefLevT;
        private System.Windows.Forms.Label lblDbDivT;
        private System.Windows.Forms.ComboBox comboDbDivT;
    }
}
