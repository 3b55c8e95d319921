namespace ADFastReporter
{
    partial class ConnectionForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionForm));
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.defaultCheckBox = new System.Windows.Forms.CheckBox();
            this.testButton = new System.Windows.Forms.Button();
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.currentCredsCheckBox = new System.Windows.Forms.CheckBox();
            this.savePassCheckBox = new System.Windows.Forms.CheckBox();
            this.passLabel = new System.Windows.Forms.Label();
            this.passTextBox = new System.Windows.Forms.TextBox();
            this.userLabel = new System.Windows.Forms.Label();
            this.userTextBox = new System.Windows.Forms.TextBox();
            this.testBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.nameGroupBox = new System.Windows.Forms.GroupBox();
            this.useCurrentDomainCheckBox = new System.Windows.Forms.CheckBox();
            this.serverLabel = new System.Windows.Forms.Label();
            this.serverTextBox = new System.Windows.Forms.TextBox();
            this.nameTextBox = new System.Windows.Forms.TextBox();
            this.nameLabel = new System.Windows.Forms.Label();
            this.containerGroupBox = new System.Windows.Forms.GroupBox();
            this.containerButton = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.containerInfoLabel = new System.Windows.Forms.Label();
            this.containerLabel = new System.Windows.Forms.Label();
            this.containerTextBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.AllDCRadioButton = new System.Windows.Forms.RadioButton();
            this.selectedDCRadioButton = new System.Windows.Forms.RadioButton();
            this.dcDataGridView = new System.Windows.Forms.DataGridView();
            this.dcCheckedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dcColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groupBox.SuspendLayout();
            this.nameGroupBox.SuspendLayout();
            this.containerGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dcDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(587, 303);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.Location = new System.Drawing.Point(508, 303);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // defaultCheckBox
            // 
            this.defaultCheckBox.AutoSize = true;
            this.defaultCheckBox.Checked = true;
            this.defaultCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.defaultCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.defaultCheckBox.Location = new System.Drawing.Point(12, 281);
            this.defaultCheckBox.Name = "defaultCheckBox";
            this.defaultCheckBox.Size = new System.Drawing.Size(147, 17);
            this.defaultCheckBox.TabIndex = 7;
            this.defaultCheckBox.Text = "Use as default connection";
            this.defaultCheckBox.UseVisualStyleBackColor = true;
            // 
            // testButton
            // 
            this.testButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.testButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.testButton.Location = new System.Drawing.Point(22, 303);
            this.testButton.Name = "testButton";
            this.testButton.Size = new System.Drawing.Size(75, 23);
            this.testButton.TabIndex = 26;
            this.testButton.Text = "Test";
            this.testButton.UseVisualStyleBackColor = true;
            this.testButton.Click += new System.EventHandler(this.testButton_Click);
            // 
            // groupBox
            // 
            this.groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox.Controls.Add(this.currentCredsCheckBox);
            this.groupBox.Controls.Add(this.savePassCheckBox);
            this.groupBox.Controls.Add(this.passLabel);
            this.groupBox.Controls.Add(this.passTextBox);
            this.groupBox.Controls.Add(this.userLabel);
            this.groupBox.Controls.Add(this.userTextBox);
            this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox.Location = new System.Drawing.Point(12, 128);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(330, 150);
            this.groupBox.TabIndex = 28;
            this.groupBox.TabStop = false;
            // 
            // currentCredsCheckBox
            // 
            this.currentCredsCheckBox.AutoSize = true;
            this.currentCredsCheckBox.Checked = true;
            this.currentCredsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.currentCredsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.currentCredsCheckBox.Location = new System.Drawing.Point(68, 29);
            this.currentCredsCheckBox.Name = "currentCredsCheckBox";
            this.currentCredsCheckBox.Size = new System.Drawing.Size(155, 17);
            this.currentCredsCheckBox.TabIndex = 31;
            this.currentCredsCheckBox.Text = "Use current user credentials";
            this.currentCredsCheckBox.UseVisualStyleBackColor = true;
            this.currentCredsCheckBox.CheckedChanged += new System.EventHandler(this.currentCredsCheckBox_CheckedChanged);
            // 
            // savePassCheckBox
            // 
            this.savePassCheckBox.AutoSize = true;
            this.savePassCheckBox.Enabled = false;
            this.savePassCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.savePassCheckBox.Location = new System.Drawing.Point(68, 104);
            this.savePassCheckBox.Name = "savePassCheckBox";
            this.savePassCheckBox.Size = new System.Drawing.Size(96, 17);
            this.savePassCheckBox.TabIndex = 26;
            this.savePassCheckBox.Text = "Save password";
            this.savePassCheckBox.UseVisualStyleBackColor = true;
            // 
            // passLabel
            // 
            this.passLabel.AutoSize = true;
            this.passLabel.Enabled = false;
            this.passLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.passLabel.Location = new System.Drawing.Point(10, 81);
            this.passLabel.Name = "passLabel";
            this.passLabel.Size = new System.Drawing.Size(56, 13);
            this.passLabel.TabIndex = 30;
            this.passLabel.Text = "Password:";
            // 
            // passTextBox
            // 
            this.passTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.passTextBox.Enabled = false;
            this.passTextBox.Location = new System.Drawing.Point(68, 78);
            this.passTextBox.Name = "passTextBox";
            this.passTextBox.Size = new System.Drawing.Size(231, 20);
            this.passTextBox.TabIndex = 29;
            this.passTextBox.UseSystemPasswordChar = true;
            // 
            // userLabel
            // 
            this.userLabel.AutoSize = true;
            this.userLabel.Enabled = false;
            this.userLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.userLabel.Location = new System.Drawing.Point(10, 55);
            this.userLabel.Name = "userLabel";
            this.userLabel.Size = new System.Drawing.Size(32, 13);
            this.userLabel.TabIndex = 28;
            this.userLabel.Text = "User:";
            // 
            // userTextBox
            // 
            this.userTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.userTextBox.Enabled = false;
            this.userTextBox.Location = new System.Drawing.Point(68, 52);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new System.Drawing.Size(231, 20);
            this.userTextBox.TabIndex = 27;
            // 
            // testBackgroundWorker
            // 
            this.testBackgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.testBackgroundWorker_DoWork);
            this.testBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.testBackgroundWorker_RunWorkerCompleted);
            // 
            // nameGroupBox
            // 
            this.nameGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameGroupBox.Controls.Add(this.useCurrentDomainCheckBox);
            this.nameGroupBox.Controls.Add(this.serverLabel);
            this.nameGroupBox.Controls.Add(this.serverTextBox);
            this.nameGroupBox.Controls.Add(this.nameTextBox);
            this.nameGroupBox.Controls.Add(this.nameLabel);
            this.nameGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nameGroupBox.Location = new System.Drawing.Point(12, 2);
            this.nameGroupBox.Name = "nameGroupBox";
            this.nameGroupBox.Size = new System.Drawing.Size(330, 125);
            this.nameGroupBox.TabIndex = 30;
            this.nameGroupBox.TabStop = false;
            // 
            // useCurrentDomainCheckBox
            // 
            this.useCurrentDomainCheckBox.AutoSize = true;
            this.useCurrentDomainCheckBox.Checked = true;
            this.useCurrentDomainCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useCurrentDomainCheckBox.Location = new System.Drawing.Point(68, 58);
            this.useCurrentDomainCheckBox.Name = "useCurrentDomainCheckBox";
            this.useCurrentDomainCheckBox.Size = new System.Drawing.Size(141, 17);
            this.useCurrentDomainCheckBox.TabIndex = 34;
            this.useCurrentDomainCheckBox.Text = "Use current user domain";
            this.useCurrentDomainCheckBox.UseVisualStyleBackColor = true;
            this.useCurrentDomainCheckBox.CheckedChanged += new System.EventHandler(this.useCurrentDomainCheckBox_CheckedChanged);
            // 
            // serverLabel
            // 
            this.serverLabel.AutoSize = true;
            this.serverLabel.Enabled = false;
            this.serverLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.serverLabel.Location = new System.Drawing.Point(10, 86);
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.Size = new System.Drawing.Size(46, 13);
            this.serverLabel.TabIndex = 33;
            this.serverLabel.Text = "Domain:";
            // 
            // serverTextBox
            // 
            this.serverTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.serverTextBox.Enabled = false;
            this.serverTextBox.Location = new System.Drawing.Point(68, 83);
            this.serverTextBox.Name = "serverTextBox";
            this.serverTextBox.Size = new System.Drawing.Size(231, 20);
            this.serverTextBox.TabIndex = 32;
            // 
            // nameTextBox
            // 
            this.nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nameTextBox.Location = new System.Drawing.Point(68, 30);
            this.nameTextBox.Name = "nameTextBox";
            this.nameTextBox.Size = new System.Drawing.Size(231, 20);
            this.nameTextBox.TabIndex = 31;
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nameLabel.Location = new System.Drawing.Point(10, 33);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Size = new System.Drawing.Size(38, 13);
            this.nameLabel.TabIndex = 30;
            this.nameLabel.Text = "Name:";
            // 
            // containerGroupBox
            // 
            this.containerGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.containerGroupBox.Controls.Add(this.containerButton);
            this.containerGroupBox.Controls.Add(this.containerInfoLabel);
            this.containerGroupBox.Controls.Add(this.containerLabel);
            this.containerGroupBox.Controls.Add(this.containerTextBox);
            this.containerGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.containerGroupBox.Location = new System.Drawing.Point(349, 193);
            this.containerGroupBox.Name = "containerGroupBox";
            this.containerGroupBox.Size = new System.Drawing.Size(330, 85);
            this.containerGroupBox.TabIndex = 31;
            this.containerGroupBox.TabStop = false;
            // 
            // containerButton
            // 
            this.containerButton.FlatAppearance.BorderSize = 0;
            this.containerButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.containerButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.containerButton.ImageKey = "folder.png";
            this.containerButton.ImageList = this.imageList;
            this.containerButton.Location = new System.Drawing.Point(301, 8);
            this.containerButton.Name = "containerButton";
            this.containerButton.Size = new System.Drawing.Size(24, 35);
            this.containerButton.TabIndex = 3;
            this.containerButton.UseVisualStyleBackColor = true;
            this.containerButton.Click += new System.EventHandler(this.containerButton_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "folder.png");
            // 
            // containerInfoLabel
            // 
            this.containerInfoLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.containerInfoLabel.Location = new System.Drawing.Point(10, 39);
            this.containerInfoLabel.Name = "containerInfoLabel";
            this.containerInfoLabel.Size = new System.Drawing.Size(250, 39);
            this.containerInfoLabel.TabIndex = 2;
            this.containerInfoLabel.Text = "Leave empty if you want to create reports for the entire domain. Or specify DN of" +
    " the container which you want to create reports.";
            // 
            // containerLabel
            // 
            this.containerLabel.AutoSize = true;
            this.containerLabel.Location = new System.Drawing.Point(10, 19);
            this.containerLabel.Name = "containerLabel";
            this.containerLabel.Size = new System.Drawing.Size(26, 13);
            this.containerLabel.TabIndex = 1;
            this.containerLabel.Text = "OU:";
            // 
            // containerTextBox
            // 
            this.containerTextBox.Location = new System.Drawing.Point(36, 16);
            this.containerTextBox.Name = "containerTextBox";
            this.containerTextBox.Size = new System.Drawing.Size(259, 20);
            this.containerTextBox.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.dcDataGridView);
            this.groupBox1.Controls.Add(this.selectedDCRadioButton);
            this.groupBox1.Controls.Add(this.AllDCRadioButton);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox1.Location = new System.Drawing.Point(349, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(330, 193);
            this.groupBox1.TabIndex = 32;
            this.groupBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label2.Location = new System.Drawing.Point(10, 11);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(228, 13);
            this.label2.TabIndex = 30;
            this.label2.Text = "Domain controllers for non-replicated attributes:";
            // 
            // AllDCRadioButton
            // 
            this.AllDCRadioButton.AutoSize = true;
            this.AllDCRadioButton.Checked = true;
            this.AllDCRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AllDCRadioButton.Location = new System.Drawing.Point(13, 29);
            this.AllDCRadioButton.Name = "AllDCRadioButton";
            this.AllDCRadioButton.Size = new System.Drawing.Size(144, 17);
            this.AllDCRadioButton.TabIndex = 35;
            this.AllDCRadioButton.TabStop = true;
            this.AllDCRadioButton.Text = "Use all domain controllers";
            this.AllDCRadioButton.UseVisualStyleBackColor = true;
            this.AllDCRadioButton.CheckedChanged += new System.EventHandler(this.AllDCRadioButton_CheckedChanged);
            // 
            // selectedDCRadioButton
            // 
            this.selectedDCRadioButton.AutoSize = true;
            this.selectedDCRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.selectedDCRadioButton.Location = new System.Drawing.Point(13, 57);
            this.selectedDCRadioButton.Name = "selectedDCRadioButton";
            this.selectedDCRadioButton.Size = new System.Drawing.Size(174, 17);
            this.selectedDCRadioButton.TabIndex = 36;
            this.selectedDCRadioButton.Text = "Use selected domain controllers";
            this.selectedDCRadioButton.UseVisualStyleBackColor = true;
            this.selectedDCRadioButton.CheckedChanged += new System.EventHandler(this.selectedDCRadioButton_CheckedChanged);
            // 
            // dcDataGridView
            // 
            this.dcDataGridView.AllowUserToAddRows = false;
            this.dcDataGridView.AllowUserToDeleteRows = false;
            this.dcDataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dcDataGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dcDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dcDataGridView.ColumnHeadersVisible = false;
            this.dcDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dcCheckedColumn,
            this.dcColumn});
            this.dcDataGridView.Location = new System.Drawing.Point(13, 76);
            this.dcDataGridView.Name = "dcDataGridView";
            this.dcDataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dcDataGridView.RowHeadersVisible = false;
            this.dcDataGridView.Size = new System.Drawing.Size(301, 111);
            this.dcDataGridView.TabIndex = 37;
            // 
            // dcCheckedColumn
            // 
            this.dcCheckedColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dcCheckedColumn.HeaderText = "";
            this.dcCheckedColumn.Name = "dcCheckedColumn";
            this.dcCheckedColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.dcCheckedColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dcCheckedColumn.Width = 20;
            // 
            // dcColumn
            // 
            this.dcColumn.HeaderText = "Domain controller";
            this.dcColumn.Name = "dcColumn";
            this.dcColumn.ReadOnly = true;
            this.dcColumn.Width = 230;
            // 
            // ConnectionForm
            // 
            this.AcceptButton = this.saveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(684, 334);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.containerGroupBox);
            this.Controls.Add(this.nameGroupBox);
            this.Controls.Add(this.testButton);
            this.Controls.Add(this.defaultCheckBox);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.groupBox);
            this.MinimumSize = new System.Drawing.Size(700, 373);
            this.Name = "ConnectionForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection";
            this.Load += new System.EventHandler(this.ConnectionForm_Load);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.nameGroupBox.ResumeLayout(false);
            this.nameGroupBox.PerformLayout();
            this.containerGroupBox.ResumeLayout(false);
            this.containerGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dcDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.CheckBox defaultCheckBox;
        private System.Windows.Forms.Button testButton;
        private System.Windows.Forms.GroupBox groupBox;
        private System.Windows.Forms.CheckBox savePassCheckBox;
        private System.Windows.Forms.Label passLabel;
        private System.Windows.Forms.TextBox passTextBox;
        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.TextBox userTextBox;
        internal System.Windows.Forms.CheckBox currentCredsCheckBox;
        private System.ComponentModel.BackgroundWorker testBackgroundWorker;
        private System.Windows.Forms.GroupBox nameGroupBox;
        public System.Windows.Forms.CheckBox useCurrentDomainCheckBox;
        private System.Windows.Forms.Label serverLabel;
        private System.Windows.Forms.TextBox serverTextBox;
        private System.Windows.Forms.TextBox nameTextBox;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.GroupBox containerGroupBox;
        private System.Windows.Forms.TextBox containerTextBox;
        private System.Windows.Forms.Label containerLabel;
        private System.Windows.Forms.Label containerInfoLabel;
        private System.Windows.Forms.Button containerButton;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton selectedDCRadioButton;
        private System.Windows.Forms.RadioButton AllDCRadioButton;
        private System.Windows.Forms.DataGridView dcDataGridView;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dcCheckedColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dcColumn;
    }
}
