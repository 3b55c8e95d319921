namespace ADFastReporter
{
    partial class OptionsForm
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
            this.optionTabControl = new System.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.doneDialogCheckBox = new System.Windows.Forms.CheckBox();
            this.dnLabel = new System.Windows.Forms.Label();
            this.dnCNContainerRB = new System.Windows.Forms.RadioButton();
            this.dnCNRB = new System.Windows.Forms.RadioButton();
            this.dnRawRB = new System.Windows.Forms.RadioButton();
            this.noReportLogcheckBox = new System.Windows.Forms.CheckBox();
            this.emailTabPage = new System.Windows.Forms.TabPage();
            this.reqLabel = new System.Windows.Forms.Label();
            this.defaultEmailTextBox = new System.Windows.Forms.TextBox();
            this.defaultEmailLabel = new System.Windows.Forms.Label();
            this.smtpInfoLabel = new System.Windows.Forms.Label();
            this.reqAuthCheckBox = new System.Windows.Forms.CheckBox();
            this.sslCheckBox = new System.Windows.Forms.CheckBox();
            this.mailFromLabel = new System.Windows.Forms.Label();
            this.mailFromTextBox = new System.Windows.Forms.TextBox();
            this.mailTestButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.smtpLabel = new System.Windows.Forms.Label();
            this.smtpPassTextBox = new System.Windows.Forms.TextBox();
            this.smtpUserTextBox = new System.Windows.Forms.TextBox();
            this.smtpPortTextBox = new System.Windows.Forms.TextBox();
            this.smtpServerTextBox = new System.Windows.Forms.TextBox();
            this.advancedTabPage = new System.Windows.Forms.TabPage();
            this.DBLocationButton = new System.Windows.Forms.Button();
            this.DBLocationTextBox = new System.Windows.Forms.TextBox();
            this.dbLocationLabel = new System.Windows.Forms.Label();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.useGCCheckBox = new System.Windows.Forms.CheckBox();
            this.optionTabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.emailTabPage.SuspendLayout();
            this.advancedTabPage.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionTabControl
            // 
            this.optionTabControl.Controls.Add(this.generalTabPage);
            this.optionTabControl.Controls.Add(this.emailTabPage);
            this.optionTabControl.Controls.Add(this.advancedTabPage);
            this.optionTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionTabControl.Location = new System.Drawing.Point(0, 0);
            this.optionTabControl.Margin = new System.Windows.Forms.Padding(0);
            this.optionTabControl.Name = "optionTabControl";
            this.optionTabControl.SelectedIndex = 0;
            this.optionTabControl.Size = new System.Drawing.Size(484, 328);
            this.optionTabControl.TabIndex = 13;
            // 
            // generalTabPage
            // 
            this.generalTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.generalTabPage.Controls.Add(this.useGCCheckBox);
            this.generalTabPage.Controls.Add(this.doneDialogCheckBox);
            this.generalTabPage.Controls.Add(this.dnLabel);
            this.generalTabPage.Controls.Add(this.dnCNContainerRB);
            this.generalTabPage.Controls.Add(this.dnCNRB);
            this.generalTabPage.Controls.Add(this.dnRawRB);
            this.generalTabPage.Controls.Add(this.noReportLogcheckBox);
            this.generalTabPage.Location = new System.Drawing.Point(4, 22);
            this.generalTabPage.Margin = new System.Windows.Forms.Padding(0);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Size = new System.Drawing.Size(476, 302);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General";
            // 
            // doneDialogCheckBox
            // 
            this.doneDialogCheckBox.AutoSize = true;
            this.doneDialogCheckBox.Location = new System.Drawing.Point(8, 145);
            this.doneDialogCheckBox.Name = "doneDialogCheckBox";
            this.doneDialogCheckBox.Size = new System.Drawing.Size(318, 17);
            this.doneDialogCheckBox.TabIndex = 18;
            this.doneDialogCheckBox.Text = "Immediately open the report in the table view, when it is ready.";
            this.doneDialogCheckBox.UseVisualStyleBackColor = true;
            // 
            // dnLabel
            // 
            this.dnLabel.AutoSize = true;
            this.dnLabel.Location = new System.Drawing.Point(8, 47);
            this.dnLabel.Name = "dnLabel";
            this.dnLabel.Size = new System.Drawing.Size(438, 13);
            this.dnLabel.TabIndex = 17;
            this.dnLabel.Text = "Choose DN(distinguished name) display format for attributes like manager, members" +
    "hip, etc.:";
            // 
            // dnCNContainerRB
            // 
            this.dnCNContainerRB.AutoSize = true;
            this.dnCNContainerRB.Location = new System.Drawing.Point(9, 112);
            this.dnCNContainerRB.Name = "dnCNContainerRB";
            this.dnCNContainerRB.Size = new System.Drawing.Size(301, 17);
            this.dnCNContainerRB.TabIndex = 16;
            this.dnCNContainerRB.TabStop = true;
            this.dnCNContainerRB.Text = "CN + [Container] (For example: John [Users/Contoso.com])";
            this.dnCNContainerRB.UseVisualStyleBackColor = true;
            // 
            // dnCNRB
            // 
            this.dnCNRB.AutoSize = true;
            this.dnCNRB.Location = new System.Drawing.Point(9, 89);
            this.dnCNRB.Name = "dnCNRB";
            this.dnCNRB.Size = new System.Drawing.Size(157, 17);
            this.dnCNRB.TabIndex = 15;
            this.dnCNRB.TabStop = true;
            this.dnCNRB.Text = "CN only (For example: John)";
            this.dnCNRB.UseVisualStyleBackColor = true;
            // 
            // dnRawRB
            // 
            this.dnRawRB.AutoSize = true;
            this.dnRawRB.Location = new System.Drawing.Point(9, 66);
            this.dnRawRB.Name = "dnRawRB";
            this.dnRawRB.Size = new System.Drawing.Size(330, 17);
            this.dnRawRB.TabIndex = 14;
            this.dnRawRB.TabStop = true;
            this.dnRawRB.Text = "Raw (For example: CN=John, CN=Users, DC=Contoso, DC=com)";
            this.dnRawRB.UseVisualStyleBackColor = true;
            // 
            // noReportLogcheckBox
            // 
            this.noReportLogcheckBox.AutoSize = true;
            this.noReportLogcheckBox.Location = new System.Drawing.Point(8, 16);
            this.noReportLogcheckBox.Name = "noReportLogcheckBox";
            this.noReportLogcheckBox.Size = new System.Drawing.Size(173, 17);
            this.noReportLogcheckBox.TabIndex = 13;
            this.noReportLogcheckBox.Text = "Don\'t save reports in database.";
            this.noReportLogcheckBox.UseVisualStyleBackColor = true;
            // 
            // emailTabPage
            // 
            this.emailTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.emailTabPage.Controls.Add(this.reqLabel);
            this.emailTabPage.Controls.Add(this.defaultEmailTextBox);
            this.emailTabPage.Controls.Add(this.defaultEmailLabel);
            this.emailTabPage.Controls.Add(this.smtpInfoLabel);
            this.emailTabPage.Controls.Add(this.reqAuthCheckBox);
            this.emailTabPage.Controls.Add(this.sslCheckBox);
            this.emailTabPage.Controls.Add(this.mailFromLabel);
            this.emailTabPage.Controls.Add(this.mailFromTextBox);
            this.emailTabPage.Controls.Add(this.mailTestButton);
            this.emailTabPage.Controls.Add(this.label3);
            this.emailTabPage.Controls.Add(this.label1);
            this.emailTabPage.Controls.Add(this.label2);
            this.emailTabPage.Controls.Add(this.smtpLabel);
            this.emailTabPage.Controls.Add(this.smtpPassTextBox);
            this.emailTabPage.Controls.Add(this.smtpUserTextBox);
            this.emailTabPage.Controls.Add(this.smtpPortTextBox);
            this.emailTabPage.Controls.Add(this.smtpServerTextBox);
            this.emailTabPage.Location = new System.Drawing.Point(4, 22);
            this.emailTabPage.Margin = new System.Windows.Forms.Padding(0);
            this.emailTabPage.Name = "emailTabPage";
            this.emailTabPage.Size = new System.Drawing.Size(476, 302);
            this.emailTabPage.TabIndex = 1;
            this.emailTabPage.Text = "Email";
            // 
            // reqLabel
            // 
            this.reqLabel.AutoSize = true;
            this.reqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.reqLabel.Location = new System.Drawing.Point(390, 7);
            this.reqLabel.Name = "reqLabel";
            this.reqLabel.Size = new System.Drawing.Size(79, 13);
            this.reqLabel.TabIndex = 31;
            this.reqLabel.Text = "* required fields";
            // 
            // defaultEmailTextBox
            // 
            this.defaultEmailTextBox.Location = new System.Drawing.Point(159, 228);
            this.defaultEmailTextBox.Name = "defaultEmailTextBox";
            this.defaultEmailTextBox.Size = new System.Drawing.Size(141, 20);
            this.defaultEmailTextBox.TabIndex = 30;
            // 
            // defaultEmailLabel
            // 
            this.defaultEmailLabel.AutoSize = true;
            this.defaultEmailLabel.Location = new System.Drawing.Point(13, 231);
            this.defaultEmailLabel.Name = "defaultEmailLabel";
            this.defaultEmailLabel.Size = new System.Drawing.Size(114, 13);
            this.defaultEmailLabel.TabIndex = 29;
            this.defaultEmailLabel.Text = "Default email recipient:";
            // 
            // smtpInfoLabel
            // 
            this.smtpInfoLabel.AutoSize = true;
            this.smtpInfoLabel.Location = new System.Drawing.Point(16, 7);
            this.smtpInfoLabel.Name = "smtpInfoLabel";
            this.smtpInfoLabel.Size = new System.Drawing.Size(266, 13);
            this.smtpInfoLabel.TabIndex = 28;
            this.smtpInfoLabel.Text = "SMTP server configuration that is used to send reports.";
            // 
            // reqAuthCheckBox
            // 
            this.reqAuthCheckBox.AutoSize = true;
            this.reqAuthCheckBox.Location = new System.Drawing.Point(158, 115);
            this.reqAuthCheckBox.Name = "reqAuthCheckBox";
            this.reqAuthCheckBox.Size = new System.Drawing.Size(138, 17);
            this.reqAuthCheckBox.TabIndex = 27;
            this.reqAuthCheckBox.Text = "Requires authentication";
            this.reqAuthCheckBox.UseVisualStyleBackColor = true;
            this.reqAuthCheckBox.CheckedChanged += new System.EventHandler(this.reqAuthCheckBox_CheckedChanged);
            // 
            // sslCheckBox
            // 
            this.sslCheckBox.AutoSize = true;
            this.sslCheckBox.Location = new System.Drawing.Point(158, 89);
            this.sslCheckBox.Name = "sslCheckBox";
            this.sslCheckBox.Size = new System.Drawing.Size(68, 17);
            this.sslCheckBox.TabIndex = 26;
            this.sslCheckBox.Text = "Use SSL";
            this.sslCheckBox.UseVisualStyleBackColor = true;
            // 
            // mailFromLabel
            // 
            this.mailFromLabel.AutoSize = true;
            this.mailFromLabel.Location = new System.Drawing.Point(13, 202);
            this.mailFromLabel.Name = "mailFromLabel";
            this.mailFromLabel.Size = new System.Drawing.Size(124, 13);
            this.mailFromLabel.TabIndex = 24;
            this.mailFromLabel.Text = "Email sender\'s address *:";
            // 
            // mailFromTextBox
            // 
            this.mailFromTextBox.Location = new System.Drawing.Point(159, 199);
            this.mailFromTextBox.Name = "mailFromTextBox";
            this.mailFromTextBox.Size = new System.Drawing.Size(141, 20);
            this.mailFromTextBox.TabIndex = 22;
            // 
            // mailTestButton
            // 
            this.mailTestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mailTestButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mailTestButton.Location = new System.Drawing.Point(384, 266);
            this.mailTestButton.Name = "mailTestButton";
            this.mailTestButton.Size = new System.Drawing.Size(84, 23);
            this.mailTestButton.TabIndex = 21;
            this.mailTestButton.Text = "Test message";
            this.mailTestButton.UseVisualStyleBackColor = true;
            this.mailTestButton.Click += new System.EventHandler(this.mailTestButton_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 173);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Password:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(61, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "User name:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 13);
            this.label2.TabIndex = 17;
            this.label2.Text = "Port *:";
            // 
            // smtpLabel
            // 
            this.smtpLabel.AutoSize = true;
            this.smtpLabel.Location = new System.Drawing.Point(13, 34);
            this.smtpLabel.Name = "smtpLabel";
            this.smtpLabel.Size = new System.Drawing.Size(146, 13);
            this.smtpLabel.TabIndex = 16;
            this.smtpLabel.Text = "Email Server Name (SMTP) *:";
            // 
            // smtpPassTextBox
            // 
            this.smtpPassTextBox.Enabled = false;
            this.smtpPassTextBox.Location = new System.Drawing.Point(159, 170);
            this.smtpPassTextBox.Name = "smtpPassTextBox";
            this.smtpPassTextBox.PasswordChar = '*';
            this.smtpPassTextBox.Size = new System.Drawing.Size(141, 20);
            this.smtpPassTextBox.TabIndex = 15;
            // 
            // smtpUserTextBox
            // 
            this.smtpUserTextBox.Enabled = false;
            this.smtpUserTextBox.Location = new System.Drawing.Point(159, 141);
            this.smtpUserTextBox.Name = "smtpUserTextBox";
            this.smtpUserTextBox.Size = new System.Drawing.Size(141, 20);
            this.smtpUserTextBox.TabIndex = 14;
            // 
            // smtpPortTextBox
            // 
            this.smtpPortTextBox.Location = new System.Drawing.Point(159, 60);
            this.smtpPortTextBox.Name = "smtpPortTextBox";
            this.smtpPortTextBox.Size = new System.Drawing.Size(141, 20);
            this.smtpPortTextBox.TabIndex = 13;
            // 
            // smtpServerTextBox
            // 
            this.smtpServerTextBox.Location = new System.Drawing.Point(159, 31);
            this.smtpServerTextBox.Name = "smtpServerTextBox";
            this.smtpServerTextBox.Size = new System.Drawing.Size(141, 20);
            this.smtpServerTextBox.TabIndex = 12;
            // 
            // advancedTabPage
            // 
            this.advancedTabPage.BackColor = System.Drawing.SystemColors.Control;
            this.advancedTabPage.Controls.Add(this.DBLocationButton);
            this.advancedTabPage.Controls.Add(this.DBLocationTextBox);
            this.advancedTabPage.Controls.Add(this.dbLocationLabel);
            this.advancedTabPage.Location = new System.Drawing.Point(4, 22);
            this.advancedTabPage.Name = "advancedTabPage";
            this.advancedTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.advancedTabPage.Size = new System.Drawing.Size(476, 302);
            this.advancedTabPage.TabIndex = 2;
            this.advancedTabPage.Text = "Advanced";
            // 
            // DBLocationButton
            // 
            this.DBLocationButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DBLocationButton.Location = new System.Drawing.Point(388, 11);
            this.DBLocationButton.Name = "DBLocationButton";
            this.DBLocationButton.Size = new System.Drawing.Size(75, 23);
            this.DBLocationButton.TabIndex = 2;
            this.DBLocationButton.Text = "Browse";
            this.DBLocationButton.UseVisualStyleBackColor = true;
            this.DBLocationButton.Click += new System.EventHandler(this.DBLocationButton_Click);
            // 
            // DBLocationTextBox
            // 
            this.DBLocationTextBox.Location = new System.Drawing.Point(110, 13);
            this.DBLocationTextBox.Name = "DBLocationTextBox";
            this.DBLocationTextBox.Size = new System.Drawing.Size(272, 20);
            this.DBLocationTextBox.TabIndex = 1;
            // 
            // dbLocationLabel
            // 
            this.dbLocationLabel.AutoSize = true;
            this.dbLocationLabel.Location = new System.Drawing.Point(8, 16);
            this.dbLocationLabel.Name = "dbLocationLabel";
            this.dbLocationLabel.Size = new System.Drawing.Size(96, 13);
            this.dbLocationLabel.TabIndex = 0;
            this.dbLocationLabel.Text = "Database location:";
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Controls.Add(this.saveButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 328);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(484, 43);
            this.bottomPanel.TabIndex = 14;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(397, 11);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.Location = new System.Drawing.Point(311, 11);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(75, 23);
            this.saveButton.TabIndex = 3;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // useGCCheckBox
            // 
            this.useGCCheckBox.Location = new System.Drawing.Point(8, 168);
            this.useGCCheckBox.Name = "useGCCheckBox";
            this.useGCCheckBox.Size = new System.Drawing.Size(460, 32);
            this.useGCCheckBox.TabIndex = 19;
            this.useGCCheckBox.Text = "Use Global Catalog to improve data accuracy for group membership fields in the mu" +
    "lti-domain environment. By enabling this option report creation time will increa" +
    "se.";
            this.useGCCheckBox.UseVisualStyleBackColor = true;
            // 
            // OptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(484, 371);
            this.ControlBox = false;
            this.Controls.Add(this.optionTabControl);
            this.Controls.Add(this.bottomPanel);
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.optionTabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.generalTabPage.PerformLayout();
            this.emailTabPage.ResumeLayout(false);
            this.emailTabPage.PerformLayout();
            this.advancedTabPage.ResumeLayout(false);
            this.advancedTabPage.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.TabControl optionTabControl;
        private System.Windows.Forms.TabPage generalTabPage;
        private System.Windows.Forms.CheckBox noReportLogcheckBox;
        private System.Windows.Forms.TabPage emailTabPage;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label smtpLabel;
        private System.Windows.Forms.TextBox smtpPassTextBox;
        private System.Windows.Forms.TextBox smtpUserTextBox;
        private System.Windows.Forms.TextBox smtpPortTextBox;
        private System.Windows.Forms.TextBox smtpServerTextBox;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.RadioButton dnCNContainerRB;
        private System.Windows.Forms.RadioButton dnCNRB;
        private System.Windows.Forms.RadioButton dnRawRB;
        private System.Windows.Forms.Label dnLabel;
        private System.Windows.Forms.Button mailTestButton;
        private System.Windows.Forms.TextBox mailFromTextBox;
        private System.Windows.Forms.Label mailFromLabel;
        private System.Windows.Forms.CheckBox sslCheckBox;
        private System.Windows.Forms.CheckBox reqAuthCheckBox;
        private System.Windows.Forms.Label smtpInfoLabel;
        private System.Windows.Forms.Label defaultEmailLabel;
        private System.Windows.Forms.TextBox defaultEmailTextBox;
        private System.Windows.Forms.Label reqLabel;
        private System.Windows.Forms.TabPage advancedTabPage;
        private System.Windows.Forms.Label dbLocationLabel;
        private System.Windows.Forms.TextBox DBLocationTextBox;
        private System.Windows.Forms.Button DBLocationButton;
        private System.Windows.Forms.CheckBox doneDialogCheckBox;
        private System.Windows.Forms.CheckBox useGCCheckBox;
    }
}
