namespace DralaDex
{
    partial class ctlEditPrj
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
            this.lblDB = new System.Windows.Forms.Label();
            this.comboDB = new System.Windows.Forms.ComboBox();
            this.lblNoDB = new System.Windows.Forms.Label();
            this.grpPrj = new System.Windows.Forms.GroupBox();
            this.gridPrj = new System.Windows.Forms.DataGridView();
            this.lblPrjName = new System.Windows.Forms.Label();
            this.txtPrjName = new System.Windows.Forms.TextBox();
            this.lblPlace = new System.Windows.Forms.Label();
            this.txtPlace = new System.Windows.Forms.TextBox();
            this.lblCompany = new System.Windows.Forms.Label();
            this.txtCompany = new System.Windows.Forms.TextBox();
            this.lblOperator = new System.Windows.Forms.Label();
            this.txtOperator = new System.Windows.Forms.TextBox();
            this.lblNote = new System.Windows.Forms.Label();
            this.txtNote = new System.Windows.Forms.TextBox();
            this.btnNewPrj = new System.Windows.Forms.Button();
            this.btnEditPrj = new System.Windows.Forms.Button();
            this.btnCopyPrj = new System.Windows.Forms.Button();
            this.btnOpenPrj = new System.Windows.Forms.Button();
            this.grpSess = new System.Windows.Forms.GroupBox();
            this.gridSess = new System.Windows.Forms.DataGridView();
            this.lblSessName = new System.Windows.Forms.Label();
            this.txtSessName = new System.Windows.Forms.TextBox();
            this.lblLevel = new System.Windows.Forms.Label();
            this.txtLevel = new System.Windows.Forms.TextBox();
            this.lblImage = new System.Windows.Forms.Label();
            this.txtImage = new System.Windows.Forms.TextBox();
            this.btnImage = new System.Windows.Forms.Button();
            this.btnNewSess = new System.Windows.Forms.Button();
            this.btnEditSess = new System.Windows.Forms.Button();
            this.btnDelSess = new System.Windows.Forms.Button();
            this.btnOpenSess = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridPrj)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSess)).BeginInit();
            this.grpPrj.SuspendLayout();
            this.grpSess.SuspendLayout();
            this.SuspendLayout();
            // lblDB
            this.lblDB.AutoSize = true;
            this.lblDB.Location = new System.Drawing.Point(10, 13);
            this.lblDB.Text = "Database";
            this.lblDB.Name = "lblDB";
            // comboDB
            this.comboDB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDB.Location = new System.Drawing.Point(100, 10);
            this.comboDB.Size = new System.Drawing.Size(300, 23);
            this.comboDB.Name = "comboDB";
            this.comboDB.SelectionChangeCommitted += new System.EventHandler(this.comboDB_SelectionChangeCommitted);
            // lblNoDB
            this.lblNoDB.AutoSize = true;
            this.lblNoDB.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.lblNoDB.ForeColor = System.Drawing.Color.Firebrick;
            this.lblNoDB.Location = new System.Drawing.Point(10, 50);
            this.lblNoDB.Visible = false;
            this.lblNoDB.Name = "lblNoDB";
            // grpPrj
            this.grpPrj.Controls.Add(this.gridPrj);
            this.grpPrj.Controls.Add(this.lblPrjName);
            this.grpPrj.Controls.Add(this.txtPrjName);
            this.grpPrj.Controls.Add(this.lblPlace);
            this.grpPrj.Controls.Add(this.txtPlace);
            this.grpPrj.Controls.Add(this.lblCompany);
            this.grpPrj.Controls.Add(this.txtCompany);
            this.grpPrj.Controls.Add(this.lblOperator);
            this.grpPrj.Controls.Add(this.txtOperator);
            this.grpPrj.Controls.Add(this.lblNote);
            this.grpPrj.Controls.Add(this.txtNote);
            this.grpPrj.Controls.Add(this.btnNewPrj);
            this.grpPrj.Controls.Add(this.btnEditPrj);
            this.grpPrj.Controls.Add(this.btnCopyPrj);
            this.grpPrj.Controls.Add(this.btnOpenPrj);
            this.grpPrj.Location = new System.Drawing.Point(10, 42);
            this.grpPrj.Size = new System.Drawing.Size(520, 430);
            this.grpPrj.Text = "Projects";
            this.grpPrj.Name = "grpPrj";
            // gridPrj
            this.gridPrj.AllowUserToAddRows = false;
            this.gridPrj.AllowUserToDeleteRows = false;
            this.gridPrj.ReadOnly = true;
            this.gridPrj.MultiSelect = false;
            this.gridPrj.RowHeadersVisible = false;
            this.gridPrj.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridPrj.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridPrj.Location = new System.Drawing.Point(10, 22);
            this.gridPrj.Size = new System.Drawing.Size(500, 210);
            this.gridPrj.Name = "gridPrj";
            this.gridPrj.SelectionChanged += new System.EventHandler(this.gridPrj_SelectionChanged);
            this.gridPrj.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grid_DataBindingComplete);
            // lblPrjName
            this.lblPrjName.AutoSize = true;
            this.lblPrjName.Location = new System.Drawing.Point(10, 245);
            this.lblPrjName.Text = "Project";
            this.lblPrjName.Name = "lblPrjName";
            // txtPrjName
            this.txtPrjName.Location = new System.Drawing.Point(100, 242);
            this.txtPrjName.Size = new System.Drawing.Size(200, 23);
            this.txtPrjName.Name = "txtPrjName";
            // lblPlace
            this.lblPlace.AutoSize = true;
            this.lblPlace.Location = new System.Drawing.Point(10, 275);
            this.lblPlace.Text = "Place";
            this.lblPlace.Name = "lblPlace";
            // txtPlace
            this.txtPlace.Location = new System.Drawing.Point(100, 272);
            this.txtPlace.Size = new System.Drawing.Size(200, 23);
            this.txtPlace.Name = "txtPlace";
            // lblCompany
            this.lblCompany.AutoSize = true;
            this.lblCompany.Location = new System.Drawing.Point(10, 305);
            this.lblCompany.Text = "Company";
            this.lblCompany.Name = "lblCompany";
            // txtCompany
            this.txtCompany.Location = new System.Drawing.Point(100, 302);
            this.txtCompany.Size = new System.Drawing.Size(200, 23);
            this.txtCompany.Name = "txtCompany";
            // lblOperator
            this.lblOperator.AutoSize = true;
            this.lblOperator.Location = new System.Drawing.Point(10, 335);
            this.lblOperator.Text = "Operator";
            this.lblOperator.Name = "lblOperator";
            // txtOperator
            this.txtOperator.Location = new System.Drawing.Point(100, 332);
            this.txtOperator.Size = new System.Drawing.Size(200, 23);
            this.txtOperator.Name = "txtOperator";
            // lblNote
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(10, 365);
            this.lblNote.Text = "Note";
            this.lblNote.Name = "lblNote";
            // txtNote
            this.txtNote.Location = new System.Drawing.Point(100, 362);
            this.txtNote.Size = new System.Drawing.Size(410, 23);
            this.txtNote.Name = "txtNote";
            // btnNewPrj
            this.btnNewPrj.Location = new System.Drawing.Point(100, 394);
            this.btnNewPrj.Size = new System.Drawing.Size(90, 28);
            this.btnNewPrj.Text = "New";
            this.btnNewPrj.Name = "btnNewPrj";
            this.btnNewPrj.Click += new System.EventHandler(this.btnNewPrj_Click);
            // btnEditPrj
            this.btnEditPrj.Location = new System.Drawing.Point(196, 394);
            this.btnEditPrj.Size = new System.Drawing.Size(90, 28);
            this.btnEditPrj.Text = "Save";
            this.btnEditPrj.Name = "btnEditPrj";
            this.btnEditPrj.Click += new System.EventHandler(this.btnEditPrj_Click);
            // btnCopyPrj
            this.btnCopyPrj.Location = new System.Drawing.Point(292, 394);
            this.btnCopyPrj.Size = new System.Drawing.Size(90, 28);
            this.btnCopyPrj.Text = "Copy";
            this.btnCopyPrj.Name = "btnCopyPrj";
            this.btnCopyPrj.Click += new System.EventHandler(this.btnCopyPrj_Click);
            // btnOpenPrj
            this.btnOpenPrj.Location = new System.Drawing.Point(410, 394);
            this.btnOpenPrj.Size = new System.Drawing.Size(100, 28);
            this.btnOpenPrj.Text = "Open";
            this.btnOpenPrj.Name = "btnOpenPrj";
            this.btnOpenPrj.Click += new System.EventHandler(this.btnOpenPrj_Click);
            // grpSess
            this.grpSess.Controls.Add(this.gridSess);
            this.grpSess.Controls.Add(this.lblSessName);
            this.grpSess.Controls.Add(this.txtSessName);
            this.grpSess.Controls.Add(this.lblLevel);
            this.grpSess.Controls.Add(this.txtLevel);
            this.grpSess.Controls.Add(this.lblImage);
            this.grpSess.Controls.Add(this.txtImage);
            this.grpSess.Controls.Add(this.btnImage);
            this.grpSess.Controls.Add(this.btnNewSess);
            this.grpSess.Controls.Add(this.btnEditSess);
            this.grpSess.Controls.Add(this.btnDelSess);
            this.grpSess.Controls.Add(this.btnOpenSess);
            this.grpSess.Location = new System.Drawing.Point(540, 42);
            this.grpSess.Size = new System.Drawing.Size(460, 430);
            this.grpSess.Text = "Session";
            this.grpSess.Name = "grpSess";
            // gridSess
            this.gridSess.AllowUserToAddRows = false;
            this.gridSess.AllowUserToDeleteRows = false;
            this.gridSess.ReadOnly = true;
            this.gridSess.MultiSelect = false;
            this.gridSess.RowHeadersVisible = false;
            this.gridSess.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridSess.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridSess.Location = new System.Drawing.Point(10, 22);
            this.gridSess.Size = new System.Drawing.Size(440, 240);
            this.gridSess.Name = "gridSess";
            this.gridSess.SelectionChanged += new System.EventHandler(this.gridSess_SelectionChanged);
            this.gridSess.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.grid_DataBindingComplete);
            // lblSessName
            this.lblSessName.AutoSize = true;
            this.lblSessName.Location = new System.Drawing.Point(10, 275);
            this.lblSessName.Text = "Session";
            this.lblSessName.Name = "lblSessName";
            // txtSessName
            this.txtSessName.Location = new System.Drawing.Point(100, 272);
            this.txtSessName.Size = new System.Drawing.Size(350, 23);
            this.txtSessName.Name = "txtSessName";
            // lblLevel
            this.lblLevel.AutoSize = true;
            this.lblLevel.Location = new System.Drawing.Point(10, 305);
            this.lblLevel.Text = "Level";
            this.lblLevel.Name = "lblLevel";
            // txtLevel
            this.txtLevel.Location = new System.Drawing.Point(100, 302);
            this.txtLevel.Size = new System.Drawing.Size(350, 23);
            this.txtLevel.Name = "txtLevel";
            // lblImage
            this.lblImage.AutoSize = true;
            this.lblImage.Location = new System.Drawing.Point(10, 335);
            this.lblImage.Text = "Floor plan";
            this.lblImage.Name = "lblImage";
            // txtImage
            this.txtImage.Location = new System.Drawing.Point(100, 332);
            this.txtImage.Size = new System.Drawing.Size(310, 23);
            this.txtImage.Name = "txtImage";
            // btnImage
            this.btnImage.Location = new System.Drawing.Point(410, 331);
            this.btnImage.Size = new System.Drawing.Size(40, 25);
            this.btnImage.Text = "...";
            this.btnImage.Name = "btnImage";
            this.btnImage.Click += new System.EventHandler(this.btnImage_Click);
            // btnNewSess
            this.btnNewSess.Location = new System.Drawing.Point(100, 394);
            this.btnNewSess.Size = new System.Drawing.Size(80, 28);
            this.btnNewSess.Text = "New";
            this.btnNewSess.Name = "btnNewSess";
            this.btnNewSess.Click += new System.EventHandler(this.btnNewSess_Click);
            // btnEditSess
            this.btnEditSess.Location = new System.Drawing.Point(186, 394);
            this.btnEditSess.Size = new System.Drawing.Size(80, 28);
            this.btnEditSess.Text = "Save";
            this.btnEditSess.Name = "btnEditSess";
            this.btnEditSess.Click += new System.EventHandler(this.btnEditSess_Click);
            // btnDelSess
            this.btnDelSess.Location = new System.Drawing.Point(272, 394);
            this.btnDelSess.Size = new System.Drawing.Size(80, 28);
            this.btnDelSess.Text = "Delete";
            this.btnDelSess.Name = "btnDelSess";
            this.btnDelSess.Click += new System.EventHandler(this.btnDelSess_Click);
            // btnOpenSess
            this.btnOpenSess.Location = new System.Drawing.Point(360, 394);
            this.btnOpenSess.Size = new System.Drawing.Size(90, 28);
            this.btnOpenSess.Text = "Open";
            this.btnOpenSess.Name = "btnOpenSess";
            this.btnOpenSess.Click += new System.EventHandler(this.btnOpenSess_Click);
            // ctlEditPrj
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDB);
            this.Controls.Add(this.comboDB);
            this.Controls.Add(this.lblNoDB);
            this.Controls.Add(this.grpPrj);
            this.Controls.Add(this.grpSess);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Size = new System.Drawing.Size(1010, 480);
            this.AutoScroll = true;
            this.Name = "ctlEditPrj";
            ((System.ComponentModel.ISupportInitialize)(this.gridPrj)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridSess)).EndInit();
            this.grpSess.ResumeLayout(false);
            this.grpSess.PerformLayout();
            this.grpPrj.ResumeLayout(false);
            this.grpPrj.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblDB;
        private System.Windows.Forms.ComboBox comboDB;
        private System.Windows.Forms.Label lblNoDB;
        private System.Windows.Forms.GroupBox grpPrj;
        private System.Windows.Forms.DataGridView gridPrj;
        private System.Windows.Forms.Label lblPrjName;
        private System.Windows.Forms.TextBox txtPrjName;
        private System.Windows.Forms.Label lblPlace;
        private System.Windows.Forms.TextBox txtPlace;
        private System.Windows.Forms.Label lblCompany;
        private System.Windows.Forms.TextBox txtCompany;
        private System.Windows.Forms.Label lblOperator;
        private System.Windows.Forms.TextBox txtOperator;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.TextBox txtNote;
        private System.Windows.Forms.Button btnNewPrj;
        private System.Windows.Forms.Button btnEditPrj;
        private System.Windows.Forms.Button btnCopyPrj;
        private System.Windows.Forms.Button btnOpenPrj;
        private System.Windows.Forms.GroupBox grpSess;
        private System.Windows.Forms.DataGridView gridSess;
        private System.Windows.Forms.Label lblSessName;
        private System.Windows.Forms.TextBox txtSessName;
        private System.Windows.Forms.Label lblLevel;
        private System.Windows.Forms.TextBox txtLevel;
        private System.Windows.Forms.Label lblImage;
        private System.Windows.Forms.TextBox txtImage;
        private System.Windows.Forms.Button btnImage;
        private System.Windows.Forms.Button btnNewSess;
        private System.Windows.Forms.Button btnEditSess;
        private System.Windows.Forms.Button btnDelSess;
        private System.Windows.Forms.Button btnOpenSess;
    }
}
