namespace DralaDex
{
    partial class ctlPolar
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
            this.polarPlot = new MainSolution.EvrivexPolarPlot();
            this.panelRight = new System.Windows.Forms.Panel();
            this.gridDiagram = new System.Windows.Forms.DataGridView();
            this.panelCmd = new System.Windows.Forms.Panel();
            this.lblLines = new System.Windows.Forms.Label();
            this.numLines = new System.Windows.Forms.NumericUpDown();
            this.chkRelative = new System.Windows.Forms.CheckBox();
            this.chkOnlyMCCH = new System.Windows.Forms.CheckBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridDiagram)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLines)).BeginInit();
            this.panelRight.SuspendLayout();
            this.panelCmd.SuspendLayout();
            this.SuspendLayout();
            // polarPlot
            this.polarPlot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.polarPlot.Name = "polarPlot";
            // panelRight
            this.panelRight.Controls.Add(this.gridDiagram);
            this.panelRight.Controls.Add(this.panelCmd);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Size = new System.Drawing.Size(420, 480);
            this.panelRight.Name = "panelRight";
            // gridDiagram
            this.gridDiagram.AllowUserToAddRows = false;
            this.gridDiagram.ReadOnly = true;
            this.gridDiagram.RowHeadersVisible = false;
            this.gridDiagram.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridDiagram.Name = "gridDiagram";
            // panelCmd
            this.panelCmd.Controls.Add(this.lblLines);
            this.panelCmd.Controls.Add(this.numLines);
            this.panelCmd.Controls.Add(this.chkRelative);
            this.panelCmd.Controls.Add(this.chkOnlyMCCH);
            this.panelCmd.Controls.Add(this.btnRefresh);
            this.panelCmd.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCmd.Size = new System.Drawing.Size(420, 36);
            this.panelCmd.Name = "panelCmd";
            // lblLines
            this.lblLines.AutoSize = true;
            this.lblLines.Location = new System.Drawing.Point(5, 10);
            this.lblLines.Text = "Lines";
            this.lblLines.Name = "lblLines";
            // numLines
            this.numLines.Location = new System.Drawing.Point(60, 7);
            this.numLines.Size = new System.Drawing.Size(50, 23);
            this.numLines.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numLines.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.numLines.Value = new decimal(new int[] { 8, 0, 0, 0 });
            this.numLines.Name = "numLines";
            this.numLines.ValueChanged += new System.EventHandler(this.numLines_ValueChanged);
            // chkRelative
            this.chkRelative.AutoSize = true;
            this.chkRelative.Location = new System.Drawing.Point(120, 9);
            this.chkRelative.Text = "Relative";
            this.chkRelative.Name = "chkRelative";
            this.chkRelative.CheckedChanged += new System.EventHandler(this.chkRelative_CheckedChanged);
            // chkOnlyMCCH
            this.chkOnlyMCCH.AutoSize = true;
            this.chkOnlyMCCH.Location = new System.Drawing.Point(210, 9);
            this.chkOnlyMCCH.Text = "Only MCCH";
            this.chkOnlyMCCH.Name = "chkOnlyMCCH";
            this.chkOnlyMCCH.CheckedChanged += new System.EventHandler(this.btnRefresh_Click);
            // btnRefresh
            this.btnRefresh.Location = new System.Drawing.Point(320, 5);
            this.btnRefresh.Size = new System.Drawing.Size(90, 26);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // ctlPolar
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.polarPlot);
            this.Controls.Add(this.panelRight);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(900, 480);
            this.Name = "ctlPolar";
            ((System.ComponentModel.ISupportInitialize)(this.gridDiagram)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLines)).EndInit();
            this.panelCmd.ResumeLayout(false);
            this.panelCmd.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public MainSolution.EvrivexPolarPlot polarPlot;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.DataGridView gridDiagram;
        private System.Windows.Forms.Panel panelCmd;
        private System.Windows.Forms.Label lblLines;
        private System.Windows.Forms.NumericUpDown numLines;
        private System.Windows.Forms.CheckBox chkRelative;
        private System.Windows.Forms.CheckBox chkOnlyMCCH;
        private System.Windows.Forms.Button btnRefresh;
    }
}
