namespace ADFastReporter
{
    partial class GettingStartedForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GettingStartedForm));
            this.controlPanel = new System.Windows.Forms.Panel();
            this.dontShowCheckBox = new System.Windows.Forms.CheckBox();
            this.closeButton = new System.Windows.Forms.Button();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.step1Label = new System.Windows.Forms.Label();
            this.step1DetailsLabel = new System.Windows.Forms.Label();
            this.step1PictureBox = new System.Windows.Forms.PictureBox();
            this.step2Label = new System.Windows.Forms.Label();
            this.step2DetailLabel = new System.Windows.Forms.Label();
            this.step2PictureBox = new System.Windows.Forms.PictureBox();
            this.step21DetailLabel = new System.Windows.Forms.Label();
            this.step21PictureBox = new System.Windows.Forms.PictureBox();
            this.step3Label = new System.Windows.Forms.Label();
            this.step3DetailLabel = new System.Windows.Forms.Label();
            this.step3PictureBox = new System.Windows.Forms.PictureBox();
            this.step31DetailsLabel = new System.Windows.Forms.Label();
            this.step32DetailLabel = new System.Windows.Forms.Label();
            this.step31PictureBox = new System.Windows.Forms.PictureBox();
            this.step4Label = new System.Windows.Forms.Label();
            this.step4DetailLabel = new System.Windows.Forms.Label();
            this.step41DetailLabel = new System.Windows.Forms.Label();
            this.step4PictureBox = new System.Windows.Forms.PictureBox();
            this.moreQuestionsLabel = new System.Windows.Forms.Label();
            this.emailLinkLabel = new System.Windows.Forms.LinkLabel();
            this.controlPanel.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step1PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step2PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step21PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step3PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step31PictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.step4PictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // controlPanel
            // 
            this.controlPanel.Controls.Add(this.dontShowCheckBox);
            this.controlPanel.Controls.Add(this.closeButton);
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlPanel.Location = new System.Drawing.Point(0, 443);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(823, 41);
            this.controlPanel.TabIndex = 0;
            // 
            // dontShowCheckBox
            // 
            this.dontShowCheckBox.AutoSize = true;
            this.dontShowCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.dontShowCheckBox.Location = new System.Drawing.Point(4, 12);
            this.dontShowCheckBox.Name = "dontShowCheckBox";
            this.dontShowCheckBox.Size = new System.Drawing.Size(139, 17);
            this.dontShowCheckBox.TabIndex = 1;
            this.dontShowCheckBox.Text = "Skip this screen in future";
            this.dontShowCheckBox.UseVisualStyleBackColor = true;
            // 
            // closeButton
            // 
            this.closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeButton.Location = new System.Drawing.Point(736, 9);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "I got it!";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AutoScroll = true;
            this.flowLayoutPanel.Controls.Add(this.step1Label);
            this.flowLayoutPanel.Controls.Add(this.step1DetailsLabel);
            this.flowLayoutPanel.Controls.Add(this.step1PictureBox);
            this.flowLayoutPanel.Controls.Add(this.step2Label);
            this.flowLayoutPanel.Controls.Add(this.step2DetailLabel);
            this.flowLayoutPanel.Controls.Add(this.step2PictureBox);
            this.flowLayoutPanel.Controls.Add(this.step21DetailLabel);
            this.flowLayoutPanel.Controls.Add(this.step21PictureBox);
            this.flowLayoutPanel.Controls.Add(this.step3Label);
            this.flowLayoutPanel.Controls.Add(this.step3DetailLabel);
            this.flowLayoutPanel.Controls.Add(this.step3PictureBox);
            this.flowLayoutPanel.Controls.Add(this.step31DetailsLabel);
            this.flowLayoutPanel.Controls.Add(this.step32DetailLabel);
            this.flowLayoutPanel.Controls.Add(this.step31PictureBox);
            this.flowLayoutPanel.Controls.Add(this.step4Label);
            this.flowLayoutPanel.Controls.Add(this.step4DetailLabel);
            this.flowLayoutPanel.Controls.Add(this.step41DetailLabel);
            this.flowLayoutPanel.Controls.Add(this.step4PictureBox);
            this.flowLayoutPanel.Controls.Add(this.moreQuestionsLabel);
            this.flowLayoutPanel.Controls.Add(this.emailLinkLabel);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(823, 443);
            this.flowLayoutPanel.TabIndex = 1;
            // 
            // step1Label
            // 
            this.step1Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.step1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step1Label.Location = new System.Drawing.Point(3, 10);
            this.step1Label.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.step1Label.Name = "step1Label";
            this.step1Label.Size = new System.Drawing.Size(800, 23);
            this.step1Label.TabIndex = 0;
            this.step1Label.Text = "Step 1";
            // 
            // step1DetailsLabel
            // 
            this.step1DetailsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step1DetailsLabel.Location = new System.Drawing.Point(3, 33);
            this.step1DetailsLabel.Name = "step1DetailsLabel";
            this.step1DetailsLabel.Size = new System.Drawing.Size(660, 14);
            this.step1DetailsLabel.TabIndex = 1;
            this.step1DetailsLabel.Text = "Select report category";
            // 
            // step1PictureBox
            // 
            this.step1PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("step1PictureBox.Image")));
            this.step1PictureBox.Location = new System.Drawing.Point(3, 50);
            this.step1PictureBox.Name = "step1PictureBox";
            this.step1PictureBox.Size = new System.Drawing.Size(800, 55);
            this.step1PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.step1PictureBox.TabIndex = 2;
            this.step1PictureBox.TabStop = false;
            // 
            // step2Label
            // 
            this.step2Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.step2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step2Label.Location = new System.Drawing.Point(3, 118);
            this.step2Label.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.step2Label.Name = "step2Label";
            this.step2Label.Size = new System.Drawing.Size(800, 23);
            this.step2Label.TabIndex = 3;
            this.step2Label.Text = "Step 2";
            // 
            // step2DetailLabel
            // 
            this.step2DetailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step2DetailLabel.Location = new System.Drawing.Point(3, 141);
            this.step2DetailLabel.Name = "step2DetailLabel";
            this.step2DetailLabel.Size = new System.Drawing.Size(660, 14);
            this.step2DetailLabel.TabIndex = 4;
            this.step2DetailLabel.Text = "Select report form";
            // 
            // step2PictureBox
            // 
            this.step2PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("step2PictureBox.Image")));
            this.step2PictureBox.Location = new System.Drawing.Point(3, 158);
            this.step2PictureBox.Name = "step2PictureBox";
            this.step2PictureBox.Size = new System.Drawing.Size(392, 204);
            this.step2PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.step2PictureBox.TabIndex = 5;
            this.step2PictureBox.TabStop = false;
            // 
            // step21DetailLabel
            // 
            this.step21DetailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step21DetailLabel.Location = new System.Drawing.Point(3, 365);
            this.step21DetailLabel.Name = "step21DetailLabel";
            this.step21DetailLabel.Size = new System.Drawing.Size(660, 14);
            this.step21DetailLabel.TabIndex = 7;
            this.step21DetailLabel.Text = "See the description and filter for each report form to discover exactly what it will generate";
            // 
            // step21PictureBox
            // 
            this.step21PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("step21PictureBox.Image")));
            this.step21PictureBox.Location = new System.Drawing.Point(3, 382);
            this.step21PictureBox.Name = "step21PictureBox";
            this.step21PictureBox.Size = new System.Drawing.Size(660, 146);
            this.step21PictureBox.TabIndex = 8;
            this.step21PictureBox.TabStop = false;
            // 
            // step3Label
            // 
            this.step3Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.step3Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step3Label.Location = new System.Drawing.Point(3, 541);
            this.step3Label.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.step3Label.Name = "step3Label";
            this.step3Label.Size = new System.Drawing.Size(800, 23);
            this.step3Label.TabIndex = 9;
            this.step3Label.Text = "Step 3";
            // 
            // step3DetailLabel
            // 
            this.step3DetailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step3DetailLabel.Location = new System.Drawing.Point(3, 564);
            this.step3DetailLabel.Name = "step3DetailLabel";
            this.step3DetailLabel.Size = new System.Drawing.Size(660, 14);
            this.step3DetailLabel.TabIndex = 10;
            this.step3DetailLabel.Text = "Customize report fields";
            // 
            // step3PictureBox
            // 
            this.step3PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("step3PictureBox.Image")));
            this.step3PictureBox.Location = new System.Drawing.Point(3, 581);
            this.step3PictureBox.Name = "step3PictureBox";
            this.step3PictureBox.Size = new System.Drawing.Size(800, 331);
            this.step3PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.step3PictureBox.TabIndex = 11;
            this.step3PictureBox.TabStop = false;
            // 
            // step31DetailsLabel
            // 
            this.step31DetailsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step31DetailsLabel.Location = new System.Drawing.Point(3, 915);
            this.step31DetailsLabel.Name = "step31DetailsLabel";
            this.step31DetailsLabel.Size = new System.Drawing.Size(660, 14);
            this.step31DetailsLabel.TabIndex = 12;
            this.step31DetailsLabel.Text = "To view available fields, browse or filter the left fields list and press the Add --> to add it to your report";
            // 
            // step32DetailLabel
            // 
            this.step32DetailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step32DetailLabel.Location = new System.Drawing.Point(3, 929);
            this.step32DetailLabel.Name = "step32DetailLabel";
            this.step32DetailLabel.Size = new System.Drawing.Size(660, 14);
            this.step32DetailLabel.TabIndex = 14;
            this.step32DetailLabel.Text = "Remove fields from the list on the right if you don't need them in your report";
            // 
            // step31PictureBox
            // 
            this.step31PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("step31PictureBox.Image")));
            this.step31PictureBox.Location = new System.Drawing.Point(3, 946);
            this.step31PictureBox.Name = "step31PictureBox";
            this.step31PictureBox.Size = new System.Drawing.Size(660, 241);
            this.step31PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.step31PictureBox.TabIndex = 15;
            this.step31PictureBox.TabStop = false;
            // 
            // step4Label
            // 
            this.step4Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.step4Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step4Label.Location = new System.Drawing.Point(3, 1200);
            this.step4Label.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.step4Label.Name = "step4Label";
            this.step4Label.Size = new System.Drawing.Size(800, 23);
            this.step4Label.TabIndex = 16;
            this.step4Label.Text = "Step 4";
            // 
            // step4DetailLabel
            // 
            this.step4DetailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step4DetailLabel.Location = new System.Drawing.Point(3, 1223);
            this.step4DetailLabel.Name = "step4DetailLabel";
            this.step4DetailLabel.Size = new System.Drawing.Size(660, 14);
            this.step4DetailLabel.TabIndex = 17;
            this.step4DetailLabel.Text = "Press Generate and wait for your report";
            // 
            // step41DetailLabel
            // 
            this.step41DetailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.step41DetailLabel.Location = new System.Drawing.Point(3, 1237);
            this.step41DetailLabel.Name = "step41DetailLabel";
            this.step41DetailLabel.Size = new System.Drawing.Size(660, 14);
            this.step41DetailLabel.TabIndex = 18;
            this.step41DetailLabel.Text = "You can now see the results in a table view or export them to CSV, HTML or Excel (XLSX) files";
            // 
            // step4PictureBox
            // 
            this.step4PictureBox.Image = ((System.Drawing.Image)(resources.GetObject("step4PictureBox.Image")));
            this.step4PictureBox.Location = new System.Drawing.Point(3, 1254);
            this.step4PictureBox.Name = "step4PictureBox";
            this.step4PictureBox.Size = new System.Drawing.Size(660, 241);
            this.step4PictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.step4PictureBox.TabIndex = 19;
            this.step4PictureBox.TabStop = false;
            // 
            // moreQuestionsLabel
            // 
            this.moreQuestionsLabel.AutoSize = true;
            this.moreQuestionsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.moreQuestionsLabel.Location = new System.Drawing.Point(3, 1508);
            this.moreQuestionsLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.moreQuestionsLabel.Name = "moreQuestionsLabel";
            this.moreQuestionsLabel.Size = new System.Drawing.Size(230, 13);
            this.moreQuestionsLabel.TabIndex = 20;
            this.moreQuestionsLabel.Text = "If you have more questions, please contact us.:";
            // 
            // emailLinkLabel
            // 
            this.emailLinkLabel.AutoSize = true;
            this.emailLinkLabel.Location = new System.Drawing.Point(239, 1508);
            this.emailLinkLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.emailLinkLabel.Name = "emailLinkLabel";
            this.emailLinkLabel.Size = new System.Drawing.Size(112, 13);
            this.emailLinkLabel.TabIndex = 21;
            this.emailLinkLabel.TabStop = true;
            this.emailLinkLabel.Text = "support@reporter-help.example";
            this.emailLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.emailLinkLabel_LinkClicked);
            // 
            // GettingStartedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(823, 484);
            this.Controls.Add(this.flowLayoutPanel);
            this.Controls.Add(this.controlPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(700, 500);
            this.Name = "GettingStartedForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Getting Started";
            this.Load += new System.EventHandler(this.GettingStartedForm_Load);
            this.controlPanel.ResumeLayout(false);
            this.controlPanel.PerformLayout();
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.step1PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step2PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step21PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step3PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step31PictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.step4PictureBox)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel controlPanel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.CheckBox dontShowCheckBox;
        private System.Windows.Forms.PictureBox step1PictureBox;
        private System.Windows.Forms.PictureBox step2PictureBox;
        private System.Windows.Forms.Label step21DetailLabel;
        private System.Windows.Forms.PictureBox step21PictureBox;
        private System.Windows.Forms.Label step3Label;
        private System.Windows.Forms.Label step3DetailLabel;
        private System.Windows.Forms.PictureBox step3PictureBox;
        private System.Windows.Forms.Label step31DetailsLabel;
        private System.Windows.Forms.Label step32DetailLabel;
        private System.Windows.Forms.PictureBox step31PictureBox;
        private System.Windows.Forms.Label step4Label;
        private System.Windows.Forms.Label step4DetailLabel;
        private System.Windows.Forms.Label step41DetailLabel;
        private System.Windows.Forms.PictureBox step4PictureBox;
        private System.Windows.Forms.Label moreQuestionsLabel;
        private System.Windows.Forms.LinkLabel emailLinkLabel;
        private System.Windows.Forms.Label step1Label;
        private System.Windows.Forms.Label step1DetailsLabel;
        private System.Windows.Forms.Label step2Label;
        private System.Windows.Forms.Label step2DetailLabel;
    }
}
