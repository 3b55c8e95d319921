namespace ADFastReporter
{
    partial class FilterSelectDNForm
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
            this.selectDataGridView = new System.Windows.Forms.DataGridView();
            this.DN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DESC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.selectDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // selectDataGridView
            // 
            this.selectDataGridView.AllowUserToAddRows = false;
            this.selectDataGridView.AllowUserToDeleteRows = false;
            this.selectDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.CN, this.DN, this.DESC });
            this.selectDataGridView.Location = new System.Drawing.Point(12, 12);
            this.selectDataGridView.MultiSelect = false;
            this.selectDataGridView.Name = "selectDataGridView";
            this.selectDataGridView.ReadOnly = true;
            this.selectDataGridView.RowHeadersVisible = false;
            this.selectDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.selectDataGridView.Size = new System.Drawing.Size(560, 250);
            this.selectDataGridView.TabIndex = 0;
            this.selectDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.selectDataGridView_CellDoubleClick);
            // 
            // DN
            // 
            this.DN.HeaderText = "Distinguished name";
            this.DN.Name = "DN";
            this.DN.Width = 250;
            // 
            // CN
            // 
            this.CN.HeaderText = "Name";
            this.CN.Name = "CN";
            this.CN.Width = 130;
            // 
            // DESC
            // 
            this.DESC.HeaderText = "Description";
            this.DESC.Name = "DESC";
            this.DESC.Width = 170;
            // 
            // okButton
            // 
            this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.okButton.Location = new System.Drawing.Point(416, 272);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cancelButton.Location = new System.Drawing.Point(497, 272);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            // 
            // FilterSelectDNForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(584, 307);
            this.Controls.Add(this.selectDataGridView);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterSelectDNForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select object";
            ((System.ComponentModel.ISupportInitialize)(this.selectDataGridView)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.DataGridView selectDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn DN;
        private System.Windows.Forms.DataGridViewTextBoxColumn CN;
        private System.Windows.Forms.DataGridViewTextBoxColumn DESC;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
