namespace ADFastReporter
{
    partial class ConnectionManagerForm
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
            this.components = new System.ComponentModel.Container();
            this.connectionPanel = new System.Windows.Forms.Panel();
            this.delConnButton = new System.Windows.Forms.Button();
            this.seperatorLabel = new System.Windows.Forms.Label();
            this.detectButton = new System.Windows.Forms.Button();
            this.connectionListView = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.editConnButton = new System.Windows.Forms.Button();
            this.newConnButton = new System.Windows.Forms.Button();
            this.connectionToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.controlPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.topPanel = new System.Windows.Forms.Panel();
            this.label = new System.Windows.Forms.Label();
            this.connectionPanel.SuspendLayout();
            this.controlPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // connectionPanel
            // 
            this.connectionPanel.Controls.Add(this.delConnButton);
            this.connectionPanel.Controls.Add(this.seperatorLabel);
            this.connectionPanel.Controls.Add(this.detectButton);
            this.connectionPanel.Controls.Add(this.connectionListView);
            this.connectionPanel.Controls.Add(this.editConnButton);
            this.connectionPanel.Controls.Add(this.newConnButton);
            this.connectionPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectionPanel.Location = new System.Drawing.Point(0, 40);
            this.connectionPanel.Name = "connectionPanel";
            this.connectionPanel.Size = new System.Drawing.Size(458, 269);
            this.connectionPanel.TabIndex = 2;
            // 
            // delConnButton
            // 
            this.delConnButton.Enabled = false;
            this.delConnButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.delConnButton.Location = new System.Drawing.Point(374, 53);
            this.delConnButton.Name = "delConnButton";
            this.delConnButton.Size = new System.Drawing.Size(75, 23);
            this.delConnButton.TabIndex = 2;
            this.delConnButton.Text = "Delete";
            this.connectionToolTip.SetToolTip(this.delConnButton, "Delete selected connection.");
            this.delConnButton.UseVisualStyleBackColor = true;
            this.delConnButton.Click += new System.EventHandler(this.delConnButton_Click);
            // 
            // seperatorLabel
            // 
            this.seperatorLabel.AutoSize = true;
            this.seperatorLabel.Location = new System.Drawing.Point(372, 68);
            this.seperatorLabel.Name = "seperatorLabel";
            this.seperatorLabel.Size = new System.Drawing.Size(79, 13);
            this.seperatorLabel.TabIndex = 5;
            this.seperatorLabel.Text = "____________";
            // 
            // detectButton
            // 
            this.detectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.detectButton.Location = new System.Drawing.Point(374, 85);
            this.detectButton.Name = "detectButton";
            this.detectButton.Size = new System.Drawing.Size(75, 23);
            this.detectButton.TabIndex = 4;
            this.detectButton.Text = "Auto Detect";
            this.connectionToolTip.SetToolTip(this.detectButton, "Checks your current network for any available Active Directory Service.");
            this.detectButton.UseVisualStyleBackColor = true;
            this.detectButton.Click += new System.EventHandler(this.detectButton_Click);
            // 
            // connectionListView
            // 
            this.connectionListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.connectionListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.connectionListView.Dock = System.Windows.Forms.DockStyle.Left;
            this.connectionListView.Location = new System.Drawing.Point(0, 0);
            this.connectionListView.MultiSelect = false;
            this.connectionListView.Name = "connectionListView";
            this.connectionListView.Size = new System.Drawing.Size(366, 269);
            this.connectionListView.TabIndex = 3;
            this.connectionListView.UseCompatibleStateImageBehavior = false;
            this.connectionListView.View = System.Windows.Forms.View.Details;
            this.connectionListView.SelectedIndexChanged += new System.EventHandler(this.connectionListView_SelectedIndexChanged);
            this.connectionListView.DoubleClick += new System.EventHandler(this.connectionListView_DoubleClick);
            // 
            // columnHeader
            // 
            this.columnHeader.Text = "Connection Name";
            this.columnHeader.Width = 300;
            // 
            // editConnButton
            // 
            this.editConnButton.Enabled = false;
            this.editConnButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.editConnButton.Location = new System.Drawing.Point(374, 27);
            this.editConnButton.Name = "editConnButton";
            this.editConnButton.Size = new System.Drawing.Size(75, 23);
            this.editConnButton.TabIndex = 1;
            this.editConnButton.Text = "Edit";
            this.connectionToolTip.SetToolTip(this.editConnButton, "Edit selected connection.");
            this.editConnButton.UseVisualStyleBackColor = true;
            this.editConnButton.Click += new System.EventHandler(this.editConnButton_Click);
            // 
            // newConnButton
            // 
            this.newConnButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newConnButton.Location = new System.Drawing.Point(374, 1);
            this.newConnButton.Name = "newConnButton";
            this.newConnButton.Size = new System.Drawing.Size(75, 23);
            this.newConnButton.TabIndex = 0;
            this.newConnButton.Text = "New";
            this.connectionToolTip.SetToolTip(this.newConnButton, "Create new connection to AD server.");
            this.newConnButton.UseVisualStyleBackColor = true;
            this.newConnButton.Click += new System.EventHandler(this.newConnButton_Click);
            // 
            // controlPanel
            // 
            this.controlPanel.Controls.Add(this.cancelButton);
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controlPanel.Location = new System.Drawing.Point(0, 309);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(458, 35);
            this.controlPanel.TabIndex = 4;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(368, 5);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "Close";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.label);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(458, 40);
            this.topPanel.TabIndex = 5;
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(4, 13);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(371, 13);
            this.label.TabIndex = 0;
            this.label.Text = "Create new, edit, delete and auto detect Active Directory server connections.";
            // 
            // ConnectionManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(458, 344);
            this.ControlBox = false;
            this.Controls.Add(this.connectionPanel);
            this.Controls.Add(this.topPanel);
            this.Controls.Add(this.controlPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectionManagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connection Manager";
            this.Load += new System.EventHandler(this.ConnectionManagerForm_Load);
            this.connectionPanel.ResumeLayout(false);
            this.connectionPanel.PerformLayout();
            this.controlPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel connectionPanel;
        private System.Windows.Forms.ListView connectionListView;
        private System.Windows.Forms.ColumnHeader columnHeader;
        private System.Windows.Forms.Button delConnButton;
        private System.Windows.Forms.Button editConnButton;
        private System.Windows.Forms.Button newConnButton;
        private System.Windows.Forms.Button detectButton;
        private System.Windows.Forms.ToolTip connectionToolTip;
        private System.Windows.Forms.Label seperatorLabel;
        private System.Windows.Forms.Panel controlPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Label label;
    }
}
