namespace DralaDex
{
    partial class ctlMappa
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
            this.panelMap = new System.Windows.Forms.Panel();
            this.picMap = new System.Windows.Forms.PictureBox();
            this.panelRight = new System.Windows.Forms.Panel();
            this.gridPoints = new System.Windows.Forms.DataGridView();
            this.panelCmd = new System.Windows.Forms.Panel();
            this.lblMapName = new System.Windows.Forms.Label();
            this.lblEvent = new System.Windows.Forms.Label();
            this.comboEvent = new System.Windows.Forms.ComboBox();
            this.lblSize = new System.Windows.Forms.Label();
            this.numSize = new System.Windows.Forms.NumericUpDown();
            this.lblType = new System.Windows.Forms.Label();
            this.comboType = new System.Windows.Forms.ComboBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.comboInfo = new System.Windows.Forms.ComboBox();
            this.lblZoom = new System.Windows.Forms.Label();
            this.lblHelp = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picMap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPoints)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSize)).BeginInit();
            this.panelMap.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panelCmd.SuspendLayout();
            this.SuspendLayout();
            // panelMap
            this.panelMap.Controls.Add(this.picMap);
            this.panelMap.AutoScroll = true;
            this.panelMap.BackColor = System.Drawing.Color.Gray;
            this.panelMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMap.Name = "panelMap";
            // picMap
            this.picMap.Cursor = System.Windows.Forms.Cursors.Cross;
            this.picMap.Location = new System.Drawing.Point(0, 0);
            this.picMap.Size = new System.Drawing.Size(100, 100);
            this.picMap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMap.Name = "picMap";
            this.picMap.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picMap_MouseClick);
            // panelRight
            this.panelRight.Controls.Add(this.gridPoints);
            this.panelRight.Controls.Add(this.panelCmd);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Size = new System.Drawing.Size(380, 500);
            this.panelRight.Name = "panelRight";
            // gridPoints
            this.gridPoints.AllowUserToAddRows = false;
            this.gridPoints.ReadOnly = true;
            this.gridPoints.RowHeadersVisible = false;
            this.gridPoints.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPoints.Name = "gridPoints";
            // panelCmd
            this.panelCmd.Controls.Add(this.lblMapName);
            this.panelCmd.Controls.Add(this.lblEvent);
            this.panelCmd.Controls.Add(this.comboEvent);
            this.panelCmd.Controls.Add(this.lblSize);
            this.panelCmd.Controls.Add(this.numSize);
            this.panelCmd.Controls.Add(this.lblType);
            this.panelCmd.Controls.Add(this.comboType);
            this.panelCmd.Controls.Add(this.lblInfo);
            this.panelCmd.Controls.Add(this.comboInfo);
            this.panelCmd.Controls.Add(this.lblZoom);
            this.panelCmd.Controls.Add(this.lblHelp);
            this.panelCmd.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCmd.Size = new System.Drawing.Size(380, 150);
            this.panelCmd.Name = "panelCmd";
            // lblMapName
            this.lblMapName.AutoSize = true;
            this.lblMapName.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.lblMapName.Location = new System.Drawing.Point(5, 5);
            this.lblMapName.Name = "lblMapName";
            // lblEvent
            this.lblEvent.AutoSize = true;
            this.lblEvent.Location = new System.Drawing.Point(5, 30);
            this.lblEvent.Text = "Measure";
            this.lblEvent.Name = "lblEvent";
            // comboEvent
            this.comboEvent.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboEvent.Location = new System.Drawing.Point(110, 27);
            this.comboEvent.Size = new System.Drawing.Size(110, 23);
            this.comboEvent.Name = "comboEvent";
            // lblSize
            this.lblSize.AutoSize = true;
            this.lblSize.Location = new System.Drawing.Point(5, 58);
            this.lblSize.Text = "Point size";
            this.lblSize.Name = "lblSize";
            // numSize
            this.numSize.Location = new System.Drawing.Point(110, 55);
            this.numSize.Size = new System.Drawing.Size(60, 23);
            this.numSize.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numSize.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numSize.Value = new decimal(new int[] { 30, 0, 0, 0 });
            this.numSize.Name = "numSize";
            this.numSize.ValueChanged += new System.EventHandler(this.PointSettings_Changed);
            // lblType
            this.lblType.AutoSize = true;
            this.lblType.Location = new System.Drawing.Point(5, 86);
            this.lblType.Text = "Point type";
            this.lblType.Name = "lblType";
            // comboType
            this.comboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboType.Location = new System.Drawing.Point(110, 83);
            this.comboType.Size = new System.Drawing.Size(110, 23);
            this.comboType.Name = "comboType";
            this.comboType.SelectionChangeCommitted += new System.EventHandler(this.PointSettings_Changed);
            // lblInfo
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(5, 114);
            this.lblInfo.Text = "Point info";
            this.lblInfo.Name = "lblInfo";
            // comboInfo
            this.comboInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboInfo.Location = new System.Drawing.Point(110, 111);
            this.comboInfo.Size = new System.Drawing.Size(110, 23);
            this.comboInfo.Name = "comboInfo";
            this.comboInfo.SelectionChangeCommitted += new System.EventHandler(this.PointSettings_Changed);
            // lblZoom
            this.lblZoom.AutoSize = true;
            this.lblZoom.Location = new System.Drawing.Point(240, 30);
            this.lblZoom.Text = "Zoom 100%";
            this.lblZoom.Name = "lblZoom";
            // lblHelp
            this.lblHelp.Location = new System.Drawing.Point(240, 58);
            this.lblHelp.Size = new System.Drawing.Size(135, 80);
            this.lblHelp.Name = "lblHelp";
            // ctlMappa
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelMap);
            this.Controls.Add(this.panelRight);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(900, 500);
            this.Name = "ctlMappa";
            ((System.ComponentModel.ISupportInitialize)(this.picMap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPoints)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSize)).EndInit();
            this.panelCmd.ResumeLayout(false);
            this.panelCmd.PerformLayout();
            this.panelRight.ResumeLayout(false);
            this.panelRight.PerformLayout();
            this.panelMap.ResumeLayout(false);
            this.panelMap.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panelMap;
        private System.Windows.Forms.PictureBox picMap;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.DataGridView gridPoints;
        private System.Windows.Forms.Panel panelCmd;
        private System.Windows.Forms.Label lblMapName;
        private System.Windows.Forms.Label lblEvent;
        private System.Windows.Forms.ComboBox comboEvent;
        private System.Windows.Forms.Label lblSize;
        private System.Windows.Forms.NumericUpDown numSize;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox comboType;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ComboBox comboInfo;
        private System.Windows.Forms.Label lblZoom;
        private System.Windows.Forms.Label lblHelp;
    }
}
