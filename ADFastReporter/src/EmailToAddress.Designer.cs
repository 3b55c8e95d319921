namespace ADFastReporter
{
    partial class EmailToAddress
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
            this.okSendButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.emailComboBox = new System.Windows.Forms.ComboBox();
            this.addressLabel = new System.Windows.Forms.Label();
            this.ccLabel = new System.Windows.Forms.Label();
            this.ccTextBox = new System.Windows.Forms.TextBox();
            this.subjectTextBox = new System.Windows.Forms.TextBox();
            this.subjectLabel = new System.Windows.Forms.Label();
            this.messageTextBox = new System.Windows.Forms.TextBox();
            this.hintsLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // okSendButton
            // 
            this.okSendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okSendButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okSendButton.Location = new System.Drawing.Point(212, 250);
            this.okSendButton.Name = "okSendButton";
            this.okSendButton.Size = new System.Drawing.Size(75, 23);
            this.okSendButton.TabIndex = 0;
            this.okSendButton.Text = "Send";
            this.okSendButton.UseVisualStyleBackColor = true;
            this.okSendButton.Click += new System.EventHandler(this.okSendButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(292, 250);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // emailComboBox
            // 
            this.emailComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.emailComboBox.FormattingEnabled = true;
            this.emailComboBox.Location = new System.Drawing.Point(58, 12);
            this.emailComboBox.Name = "emailComboBox";
            this.emailComboBox.Size = new System.Drawing.Size(309, 21);
            this.emailComboBox.TabIndex = 2;
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Location = new System.Drawing.Point(10, 15);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(23, 13);
            this.addressLabel.TabIndex = 3;
            this.addressLabel.Text = "To:";
            // 
            // ccLabel
            // 
            this.ccLabel.AutoSize = true;
            this.ccLabel.Location = new System.Drawing.Point(10, 44);
            this.ccLabel.Name = "ccLabel";
            this.ccLabel.Size = new System.Drawing.Size(24, 13);
            this.ccLabel.TabIndex = 5;
            this.ccLabel.Text = "CC:";
            // 
            // ccTextBox
            // 
            this.ccTextBox.Location = new System.Drawing.Point(58, 41);
            this.ccTextBox.Name = "ccTextBox";
            this.ccTextBox.Size = new System.Drawing.Size(309, 20);
            this.ccTextBox.TabIndex = 6;
            // 
            // subjectTextBox
            // 
            this.subjectTextBox.Location = new System.Drawing.Point(58, 97);
            this.subjectTextBox.Name = "subjectTextBox";
            this.subjectTextBox.Size = new System.Drawing.Size(309, 20);
            this.subjectTextBox.TabIndex = 10;
            // 
            // subjectLabel
            // 
            this.subjectLabel.AutoSize = true;
            this.subjectLabel.Location = new System.Drawing.Point(10, 100);
            this.subjectLabel.Name = "subjectLabel";
            this.subjectLabel.Size = new System.Drawing.Size(46, 13);
            this.subjectLabel.TabIndex = 9;
            this.subjectLabel.Text = "Subject:";
            // 
            // messageTextBox
            // 
            this.messageTextBox.Location = new System.Drawing.Point(13, 125);
            this.messageTextBox.Multiline = true;
            this.messageTextBox.Name = "messageTextBox";
            this.messageTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.messageTextBox.Size = new System.Drawing.Size(354, 117);
            this.messageTextBox.TabIndex = 11;
            // 
            // hintsLabel
            // 
            this.hintsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.5F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 186);
            this.hintsLabel.Location = new System.Drawing.Point(13, 64);
            this.hintsLabel.Name = "hintsLabel";
            this.hintsLabel.Size = new System.Drawing.Size(354, 30);
            this.hintsLabel.TabIndex = 12;
            this.hintsLabel.Text = "You can use %DATE% and %DATETIME% variables to insert current date or date and time. You can use these variables in the subject or message.";
            // 
            // EmailToAddress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(381, 282);
            this.ControlBox = false;
            this.Controls.Add(this.hintsLabel);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.subjectTextBox);
            this.Controls.Add(this.subjectLabel);
            this.Controls.Add(this.ccTextBox);
            this.Controls.Add(this.ccLabel);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.emailComboBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okSendButton);
            this.Name = "EmailToAddress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Send email form";
            this.Load += new System.EventHandler(this.EmailToAddress_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button okSendButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.ComboBox emailComboBox;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.Label ccLabel;
        private System.Windows.Forms.TextBox ccTextBox;
        private System.Windows.Forms.TextBox subjectTextBox;
        private System.Windows.Forms.Label subjectLabel;
        private System.Windows.Forms.TextBox messageTextBox;
        private System.Windows.Forms.Label hintsLabel;
    }
}
