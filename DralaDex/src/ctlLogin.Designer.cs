namespace DralaDex
{
    partial class ctlLogin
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

        private void InitializeComponent()
        {
            this.btnStartOcta = new System.Windows.Forms.Button();
            this.listHW = new System.Windows.Forms.ListBox();
            this.labelWait = new System.Windows.Forms.Label();
            this.btndemo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnStartOcta
            // 
            this.btnStartOcta.Location = new System.Drawing.Point(265, 140);
            this.btnStartOcta.Name = "btnStartOcta";
            this.btnStartOcta.Size = new System.Drawing.Size(168, 31);
            this.btnStartOcta.TabIndex = 4;
            this.btnStartOcta.Text = "Connect";
            this.btnStartOcta.UseVisualStyleBackColor = true;
            this.btnStartOcta.Click += new System.EventHandler(this.button1_Click);
            // 
            // listHW
            // 
            this.listHW.FormattingEnabled = true;
            this.listHW.ItemHeight = 15;
            this.listHW.Location = new System.Drawing.Point(71, 38);
            this.listHW.Name = "listHW";
            this.listHW.Size = new System.Drawing.Size(361, 94);
            this.listHW.TabIndex = 3;
            // 
            // labelWait
            // 
            this.labelWait.AutoSize = true;
            this.labelWait.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWait.Location = new System.Drawing.Point(77, 178);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(0, 21);
            this.labelWait.TabIndex = 6;
            // 
            // btndemo
            // 
            this.btndemo.Location = new System.Drawing.Point(71, 140);
            this.btndemo.Name = "btndemo";
            this.btndemo.Size = new System.Drawing.Size(168, 31);
            this.btndemo.TabIndex = 7;
            this.btndemo.Text = "Demo";
            this.btndemo.UseVisualStyleBackColor = true;
            this.btndemo.Click += new System.EventHandler(this.btndemo_Click);
            // 
            // ctlLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.btndemo);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.btnStartOcta);
            this.Controls.Add(this.listHW);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ctlLogin";
            this.Size = new System.Drawing.Size(548, 296);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnStartOcta;
        private System.Windows.Forms.ListBox listHW;
        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.Button btndemo;
    }
}
