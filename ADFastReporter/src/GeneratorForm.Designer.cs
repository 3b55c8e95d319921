namespace ADFastReporter
{
    partial class GeneratorForm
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
            this.statusLabel = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.logListBox = new System.Windows.Forms.ListBox();
            this.resultGroupBox = new System.Windows.Forms.GroupBox();
            this.tableRadioButton = new System.Windows.Forms.RadioButton();
            this.exportRadioButton = new System.Windows.Forms.RadioButton();
            this.emailRadioButton = new System.Windows.Forms.RadioButton();
            this.formatComboBox = new System.Windows.Forms.ComboBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.resultGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusLabel
            // 
            this.statusLabel.AutoEllipsis = true;
            this.statusLabel.Location = new System.Drawing.Point(12, 9);
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Size = new System.Drawing.Size(460, 18);
            this.statusLabel.Text = "Starting...";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(12, 30);
            this.progressBar.MarqueeAnimationSpeed = 40;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(460, 18);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // logListBox
            // 
            this.logListBox.HorizontalScrollbar = true;
            this.logListBox.Location = new System.Drawing.Point(12, 56);
            this.logListBox.Name = "logListBox";
            this.logListBox.Size = new System.Drawing.Size(460, 121);
            this.logListBox.TabStop = false;
            // 
            // resultGroupBox
            // 
            this.resultGroupBox.Controls.Add(this.tableRadioButton);
            this.resultGroupBox.Controls.Add(this.exportRadioButton);
            this.resultGroupBox.Controls.Add(this.emailRadioButton);
            this.resultGroupBox.Controls.Add(this.formatComboBox);
            this.resultGroupBox.Enabled = false;
            this.resultGroupBox.Location = new System.Drawing.Point(12, 185);
            this.resultGroupBox.Name = "resultGroupBox";
            this.resultGroupBox.Size = new System.Drawing.Size(460, 50);
            this.resultGroupBox.Text = "Results";
            // 
            // tableRadioButton
            // 
            this.tableRadioButton.AutoSize = true;
            this.tableRadioButton.Location = new System.Drawing.Point(10, 20);
            this.tableRadioButton.Name = "tableRadioButton";
            this.tableRadioButton.TabIndex = 0;
            this.tableRadioButton.Text = "Show table";
            this.tableRadioButton.CheckedChanged += new System.EventHandler(this.resultRadioButton_CheckedChanged);
            // 
            // exportRadioButton
            // 
            this.exportRadioButton.AutoSize = true;
            this.exportRadioButton.Location = new System.Drawing.Point(110, 20);
            this.exportRadioButton.Name = "exportRadioButton";
            this.exportRadioButton.TabIndex = 1;
            this.exportRadioButton.Text = "Export to file";
            this.exportRadioButton.CheckedChanged += new System.EventHandler(this.resultRadioButton_CheckedChanged);
            // 
            // emailRadioButton
            // 
            this.emailRadioButton.AutoSize = true;
            this.emailRadioButton.Location = new System.Drawing.Point(220, 20);
            this.emailRadioButton.Name = "emailRadioButton";
            this.emailRadioButton.TabIndex = 2;
            this.emailRadioButton.Text = "Send by e-mail";
            this.emailRadioButton.CheckedChanged += new System.EventHandler(this.resultRadioButton_CheckedChanged);
            // 
            // formatComboBox
            // 
            this.formatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formatComboBox.Location = new System.Drawing.Point(340, 18);
            this.formatComboBox.Name = "formatComboBox";
            this.formatComboBox.Size = new System.Drawing.Size(110, 21);
            this.formatComboBox.TabIndex = 3;
            // 
            // okButton
            // 
            this.okButton.Enabled = false;
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point(316, 245);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(397, 245);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // GeneratorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(484, 290);
            this.ControlBox = false;
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.logListBox);
            this.Controls.Add(this.resultGroupBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "GeneratorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Generating report";
            this.Shown += new System.EventHandler(this.GeneratorForm_Shown);
            this.resultGroupBox.ResumeLayout(false);
            this.resultGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label statusLabel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ListBox logListBox;
        private System.Windows.Forms.GroupBox resultGroupBox;
        private System.Windows.Forms.RadioButton tableRadioButton;
        private System.Windows.Forms.RadioButton exportRadioButton;
        private System.Windows.Forms.RadioButton emailRadioButton;
        private System.Windows.Forms.ComboBox formatComboBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
