using System.Windows.Forms;

namespace ADFastReporter
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates only the controls that the code reads or attaches a handler to. The eight report
        /// tabs are alike and are built by InitializeReportTab in the order of the report type ids
        /// 10 to 80, which MainForm_Load and ReportItem_Click rely on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.reportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newReportFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editReportFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteReportFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.usersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.computersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exchangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupPolicyObjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.organizationalUnitsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.connectionManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskManagerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fAQToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contactToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.getProVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newVersionAvailableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.connectionLabel = new System.Windows.Forms.ToolStripLabel();
            this.connectionComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.manageConnButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.homeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.closeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.closeAllToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.contactToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.mainImageList = new System.Windows.Forms.ImageList(this.components);
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.reportImageList = new System.Windows.Forms.ImageList(this.components);
            this.reportContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dublicateThisReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.newReportFormToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.editReportFormToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToExcelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.emailResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asAttachmentToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.inCSVFormatToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.inXLSXFormatToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.inHTMLFormatToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.asBodyTextToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridExportContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToCSVItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToExcelItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToHTMLItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridEmailContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.asAttachmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inCSVFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inXLSXFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inHTMLFormatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.asBodyTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToCSVToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToXLSXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportToHTMLToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.emailContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.asAttachmentToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.inCSVFormatToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.inXLSXFormatToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.inHTMLFormatToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.asBodyTextToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.homeTabPage = new System.Windows.Forms.TabPage();
            this.leftSidePanel = new System.Windows.Forms.Panel();
            this.sideTabControl = new System.Windows.Forms.TabControl();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.reportTabControl = new System.Windows.Forms.TabControl();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.runButton = new System.Windows.Forms.Button();
            this.statusListView = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.reportsToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.newVersionAvailableToolStripMenuItem});
            this.mainMenuStrip.Name = "mainMenuStrip";
            // 
            // reportsToolStripMenuItem
            // 
            this.reportsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newReportFormToolStripMenuItem,
            this.editReportFormToolStripMenuItem,
            this.deleteReportFormToolStripMenuItem,
            this.toolStripSeparator2,
            this.usersToolStripMenuItem,
            this.computersToolStripMenuItem,
            this.groupsToolStripMenuItem,
            this.exchangeToolStripMenuItem,
            this.contactsToolStripMenuItem,
            this.printersToolStripMenuItem,
            this.groupPolicyObjectsToolStripMenuItem,
            this.organizationalUnitsToolStripMenuItem});
            this.reportsToolStripMenuItem.Text = "Reports";
            this.reportsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.reportsToolStripMenuItem_DropDownOpening);
            this.newReportFormToolStripMenuItem.Text = "New Report Form";
            this.newReportFormToolStripMenuItem.Click += new System.EventHandler(this.newReportFormToolStripMenuItem_Click);
            this.editReportFormToolStripMenuItem.Text = "Edit Report Form";
            this.editReportFormToolStripMenuItem.Click += new System.EventHandler(this.editReportFormToolStripMenuItem_Click);
            this.deleteReportFormToolStripMenuItem.Text = "Delete Report Form";
            this.deleteReportFormToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
            this.usersToolStripMenuItem.Text = "Users";
            this.computersToolStripMenuItem.Text = "Computers";
            this.groupsToolStripMenuItem.Text = "Groups";
            this.exchangeToolStripMenuItem.Text = "Exchange";
            this.contactsToolStripMenuItem.Text = "Contacts";
            this.printersToolStripMenuItem.Text = "Printers";
            this.groupPolicyObjectsToolStripMenuItem.Text = "Group Policy Objects";
            this.organizationalUnitsToolStripMenuItem.Text = "Organizational Units";
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionManagerToolStripMenuItem,
            this.taskManagerToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Text = "Tools";
            this.toolsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.toolsToolStripMenuItem_DropDownOpening);
            this.connectionManagerToolStripMenuItem.Text = "Connection manager";
            this.connectionManagerToolStripMenuItem.Click += new System.EventHandler(this.manageConnButton_Click);
            this.taskManagerToolStripMenuItem.Text = "Task manager";
            this.taskManagerToolStripMenuItem.Click += new System.EventHandler(this.taskManagerToolStripMenuItem_Click);
            this.optionsToolStripMenuItem.Text = "Options";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fAQToolStripMenuItem,
            this.contactToolStripMenuItem,
            this.toolStripSeparator3,
            this.checkForUpdatesToolStripMenuItem,
            this.getProVersionToolStripMenuItem,
            this.toolStripSeparator9,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Text = "Help";
            this.helpToolStripMenuItem.DropDownOpening += new System.EventHandler(this.helpToolStripMenuItem_DropDownOpening);
            this.fAQToolStripMenuItem.Text = "FAQ";
            this.fAQToolStripMenuItem.Click += new System.EventHandler(this.fAQToolStripMenuItem_Click);
            this.contactToolStripMenuItem.Text = "Contact";
            this.contactToolStripMenuItem.Click += new System.EventHandler(this.contactToolStripMenuItem_Click);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            this.getProVersionToolStripMenuItem.Text = "Get Pro version";
            this.getProVersionToolStripMenuItem.Click += new System.EventHandler(this.getProVersionToolStripMenuItem_Click);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // newVersionAvailableToolStripMenuItem
            // 
            this.newVersionAvailableToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.versionToolStripMenuItem});
            this.newVersionAvailableToolStripMenuItem.Text = "New version available";
            this.newVersionAvailableToolStripMenuItem.Visible = false;
            this.versionToolStripMenuItem.Text = "Version";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.versionToolStripMenuItem_Click);
            // 
            // mainToolStrip
            // 
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionLabel,
            this.connectionComboBox,
            this.manageConnButton,
            this.toolStripSeparator1,
            this.homeToolStripButton,
            this.closeToolStripButton,
            this.closeAllToolStripButton,
            this.contactToolStripLabel});
            this.mainToolStrip.Name = "mainToolStrip";
            this.connectionLabel.Text = "Connection:";
            this.connectionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.connectionComboBox.Size = new System.Drawing.Size(200, 25);
            this.manageConnButton.Text = "Manage connections";
            this.manageConnButton.Click += new System.EventHandler(this.manageConnButton_Click);
            this.homeToolStripButton.Text = "Home";
            this.homeToolStripButton.Click += new System.EventHandler(this.homeToolStripButton_Click);
            this.closeToolStripButton.Text = "Close";
            this.closeToolStripButton.Visible = false;
            this.closeToolStripButton.Click += new System.EventHandler(this.closeToolStripButton_Click);
            this.closeAllToolStripButton.Text = "Close all";
            this.closeAllToolStripButton.Visible = false;
            this.closeAllToolStripButton.Click += new System.EventHandler(this.closeAllToolStripButton_Click);
            this.contactToolStripLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.contactToolStripLabel.IsLink = true;
            this.contactToolStripLabel.Text = "support@syverio.com";
            this.contactToolStripLabel.Click += new System.EventHandler(this.contactToolStripLabel_Click);
            // 
            // mainImageList
            // 
            this.mainImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mainImageList.ImageStream")));
            this.mainImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.mainImageList.Images.SetKeyName(0, "arrow_down.ico");
            this.mainImageList.Images.SetKeyName(1, "new_mail.png");
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "user_friend.png");
            this.smallImageList.Images.SetKeyName(1, "computer.png");
            this.smallImageList.Images.SetKeyName(2, "friends_group.png");
            this.smallImageList.Images.SetKeyName(3, "email.png");
            this.smallImageList.Images.SetKeyName(4, "id-card-5.png");
            this.smallImageList.Images.SetKeyName(5, "printer.png");
            this.smallImageList.Images.SetKeyName(6, "bag.png");
            this.smallImageList.Images.SetKeyName(7, "trash_box_2.png");
            // 
            // reportImageList (the report log tree nodes use image index 17)
            // 
            this.reportImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("reportImageList.ImageStream")));
            this.reportImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // reportContextMenuStrip: reportContextMenuStrip_Opening addresses the items by index
            // 
            this.reportContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dublicateThisReportToolStripMenuItem,
            this.toolStripSeparator4,
            this.newReportFormToolStripMenuItem1,
            this.editReportFormToolStripMenuItem1,
            this.toolStripSeparator6,
            this.deleteToolStripMenuItem1,
            this.openToolStripMenuItem,
            this.exportToolStripMenuItem,
            this.emailResultsToolStripMenuItem,
            this.toolStripSeparator8,
            this.deleteReportToolStripMenuItem});
            this.reportContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.reportContextMenuStrip_Opening);
            this.dublicateThisReportToolStripMenuItem.Text = "Duplicate Report Form";
            this.dublicateThisReportToolStripMenuItem.Click += new System.EventHandler(this.dublicateThisReportToolStripMenuItem_Click);
            this.newReportFormToolStripMenuItem1.Text = "New Report Form";
            this.newReportFormToolStripMenuItem1.Click += new System.EventHandler(this.newReportFormToolStripMenuItem_Click);
            this.editReportFormToolStripMenuItem1.Text = "Edit Report Form";
            this.editReportFormToolStripMenuItem1.Click += new System.EventHandler(this.editReportFormToolStripMenuItem_Click);
            this.deleteToolStripMenuItem1.Text = "Delete Report Form";
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToCSVToolStripMenuItem,
            this.exportToExcelToolStripMenuItem,
            this.exportToHTMLToolStripMenuItem});
            this.exportToolStripMenuItem.Text = "Export";
            this.exportToCSVToolStripMenuItem.Tag = "CSV";
            this.exportToCSVToolStripMenuItem.Text = "To CSV";
            this.exportToCSVToolStripMenuItem.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            this.exportToExcelToolStripMenuItem.Tag = "EXCEL";
            this.exportToExcelToolStripMenuItem.Text = "To Excel";
            this.exportToExcelToolStripMenuItem.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            this.exportToHTMLToolStripMenuItem.Tag = "HTML";
            this.exportToHTMLToolStripMenuItem.Text = "To HTML";
            this.exportToHTMLToolStripMenuItem.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            this.emailResultsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asAttachmentToolStripMenuItem1,
            this.asBodyTextToolStripMenuItem1});
            this.emailResultsToolStripMenuItem.Text = "Email results";
            this.asAttachmentToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inCSVFormatToolStripMenuItem1,
            this.inXLSXFormatToolStripMenuItem1,
            this.inHTMLFormatToolStripMenuItem1});
            this.asAttachmentToolStripMenuItem1.Text = "As attachment";
            this.inCSVFormatToolStripMenuItem1.Tag = "CTX_CSV";
            this.inCSVFormatToolStripMenuItem1.Text = "In CSV format";
            this.inCSVFormatToolStripMenuItem1.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.inXLSXFormatToolStripMenuItem1.Tag = "CTX_EXCEL";
            this.inXLSXFormatToolStripMenuItem1.Text = "In XLSX format";
            this.inXLSXFormatToolStripMenuItem1.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.inHTMLFormatToolStripMenuItem1.Tag = "CTX_HTML";
            this.inHTMLFormatToolStripMenuItem1.Text = "In HTML format";
            this.inHTMLFormatToolStripMenuItem1.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.asBodyTextToolStripMenuItem1.Text = "As body text";
            this.asBodyTextToolStripMenuItem1.Click += new System.EventHandler(this.asBodyTextToolStripMenuItem1_Click);
            this.deleteReportToolStripMenuItem.Text = "Delete report";
            this.deleteReportToolStripMenuItem.Click += new System.EventHandler(this.deleteReportToolStripMenuItem_Click);
            // 
            // gridExportContextMenuStrip: the Export button of a results tab
            // 
            this.gridExportContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToCSVItem,
            this.exportToExcelItem,
            this.exportToHTMLItem});
            this.gridExportContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.exportContextMenuStrip_ItemClicked);
            this.exportToCSVItem.Tag = "CSV";
            this.exportToCSVItem.Text = "To CSV";
            this.exportToExcelItem.Tag = "EXCEL";
            this.exportToExcelItem.Text = "To Excel";
            this.exportToHTMLItem.Tag = "HTML";
            this.exportToHTMLItem.Text = "To HTML";
            // 
            // gridEmailContextMenuStrip: the Email results button of a results tab
            // 
            this.gridEmailContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asAttachmentToolStripMenuItem,
            this.asBodyTextToolStripMenuItem});
            this.asAttachmentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inCSVFormatToolStripMenuItem,
            this.inXLSXFormatToolStripMenuItem,
            this.inHTMLFormatToolStripMenuItem});
            this.asAttachmentToolStripMenuItem.Text = "As attachment";
            this.inCSVFormatToolStripMenuItem.Tag = "CSV";
            this.inCSVFormatToolStripMenuItem.Text = "In CSV format";
            this.inCSVFormatToolStripMenuItem.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.inXLSXFormatToolStripMenuItem.Tag = "EXCEL";
            this.inXLSXFormatToolStripMenuItem.Text = "In XLSX format";
            this.inXLSXFormatToolStripMenuItem.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.inHTMLFormatToolStripMenuItem.Tag = "HTML";
            this.inHTMLFormatToolStripMenuItem.Text = "In HTML format";
            this.inHTMLFormatToolStripMenuItem.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.asBodyTextToolStripMenuItem.Text = "As body text";
            this.asBodyTextToolStripMenuItem.Click += new System.EventHandler(this.asBodyTextToolStripMenuItem_Click);
            // 
            // exportContextMenuStrip: the Export button of a report log panel
            // 
            this.exportContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToCSVToolStripMenuItem1,
            this.exportToXLSXToolStripMenuItem,
            this.exportToHTMLToolStripMenuItem1});
            this.exportToCSVToolStripMenuItem1.Tag = "CSV";
            this.exportToCSVToolStripMenuItem1.Text = "To CSV";
            this.exportToCSVToolStripMenuItem1.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            this.exportToXLSXToolStripMenuItem.Tag = "EXCEL";
            this.exportToXLSXToolStripMenuItem.Text = "To XLSX";
            this.exportToXLSXToolStripMenuItem.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            this.exportToHTMLToolStripMenuItem1.Tag = "HTML";
            this.exportToHTMLToolStripMenuItem1.Text = "To HTML";
            this.exportToHTMLToolStripMenuItem1.Click += new System.EventHandler(this.exportToCSVToolStripMenuItem_Click);
            // 
            // emailContextMenuStrip: the Email button of a report log panel
            // 
            this.emailContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.asAttachmentToolStripMenuItem2,
            this.asBodyTextToolStripMenuItem2});
            this.asAttachmentToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inCSVFormatToolStripMenuItem2,
            this.inXLSXFormatToolStripMenuItem2,
            this.inHTMLFormatToolStripMenuItem2});
            this.asAttachmentToolStripMenuItem2.Text = "As attachment";
            this.inCSVFormatToolStripMenuItem2.Tag = "CTX_CSV";
            this.inCSVFormatToolStripMenuItem2.Text = "In CSV format";
            this.inCSVFormatToolStripMenuItem2.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.inXLSXFormatToolStripMenuItem2.Tag = "CTX_EXCEL";
            this.inXLSXFormatToolStripMenuItem2.Text = "In XLSX format";
            this.inXLSXFormatToolStripMenuItem2.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.inHTMLFormatToolStripMenuItem2.Tag = "CTX_HTML";
            this.inHTMLFormatToolStripMenuItem2.Text = "In HTML format";
            this.inHTMLFormatToolStripMenuItem2.Click += new System.EventHandler(this.sendAsAttachmentToolStripMenuItem_Click);
            this.asBodyTextToolStripMenuItem2.Text = "As body text";
            this.asBodyTextToolStripMenuItem2.Click += new System.EventHandler(this.asBodyTextToolStripMenuItem1_Click);
            // 
            // mainTabControl: the home tab, then the result tabs that ShowResults adds
            // 
            this.mainTabControl.Controls.Add(this.homeTabPage);
            this.mainTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabControl.ImageList = this.smallImageList;
            this.mainTabControl.SelectedIndexChanged += new System.EventHandler(this.mainTabControl_SelectedIndexChanged);
            this.homeTabPage.Controls.Add(this.mainPanel);
            this.homeTabPage.Controls.Add(this.leftSidePanel);
            this.homeTabPage.Text = "Home";
            // 
            // leftSidePanel: the report trees
            // 
            this.leftSidePanel.Controls.Add(this.sideTabControl);
            this.leftSidePanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftSidePanel.Width = 300;
            this.sideTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sideTabControl.ImageList = this.smallImageList;
            this.sideTabControl.Multiline = true;
            // 
            // mainPanel: the report setup and the Generate button
            // 
            this.mainPanel.Controls.Add(this.reportTabControl);
            this.mainPanel.Controls.Add(this.buttonPanel);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportTabControl.ImageList = this.smallImageList;
            this.reportTabControl.Multiline = true;
            this.buttonPanel.Controls.Add(this.runButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Height = 44;
            this.runButton.Location = new System.Drawing.Point(8, 8);
            this.runButton.Size = new System.Drawing.Size(160, 28);
            this.runButton.Text = "Generate report";
            this.runButton.Click += new System.EventHandler(this.runButton_Click);
            // 
            // report tabs, in the order of the report type ids 10 to 80
            // 
            InitializeReportTab("Users", "user_friend.png", out this.usersTabPage, out this.tabPage2, out this.usersTreeView, out this.userSetupPanel,
                out this.usersAttrbListView, out this.usersSelectedAttrbListView, out this.userFieldFiltertextBox, out this.userSelectedFieldFiltertextBox,
                out this.addFieldToDisplayButton, out this.removeFieldToDisplayButton, out this.fieldLdapNameLabel, out this.fieldDescriptionLabel,
                out this.userFilterListBox, out this.filterManagerButton, out this.removeFilterButton, out this.userDescTextBox, out this.userReportLogPanel,
                out this.userLogNameTextBox, out this.userLogCreatedTextBox, out this.userLogCreatedByTextBox, out this.userLogRecordsTextBox, out this.userLogNotesTextBox,
                out this.userShowResultsButton, out this.userExportButton, out this.userEmailButton, out this.userDeleteButton);
            InitializeReportTab("Computers", "computer.png", out this.pcTabPage, out this.tabPage3, out this.pcTreeView, out this.pcSetupPanel,
                out this.pcAttrbListView, out this.pcSelectedAttrbListView, out this.pcFieldFiltertextBox, out this.pcSelectedFieldFiltertextBox,
                out this.button5, out this.button6, out this.pcFieldLdapNameLabel, out this.pcFieldDescriptionLabel,
                out this.pcFilterListBox, out this.filterManagerPcButton, out this.removePcFilterButton, out this.pcDescTextBox, out this.pcReportLogPanel,
                out this.textBox1, out this.textBox2, out this.textBox3, out this.textBox4, out this.textBox5,
                out this.button24, out this.button28, out this.button31, out this.button32);
            InitializeReportTab("Groups", "friends_group.png", out this.groupsTabPage, out this.tabPage4, out this.groupsTreeView, out this.groupSetupPanel,
                out this.groupsAttrbListView, out this.groupsSelectedAttrbListView, out this.groupFieldFiltertextBox, out this.groupSelectedFieldFiltertextBox,
                out this.button9, out this.button10, out this.groupsFieldLdapNameLabel, out this.groupsFieldDescriptionLabel,
                out this.groupsFilterListBox, out this.filterManagerGroupsButton, out this.removeGroupFilterButton, out this.groupsDescTextBox, out this.groupsReportLogPanel,
                out this.textBox6, out this.textBox7, out this.textBox8, out this.textBox9, out this.textBox10,
                out this.button33, out this.button34, out this.button35, out this.button36);
            InitializeReportTab("Exchange", "email.png", out this.exTabPage, out this.tabPage1, out this.exTreeView, out this.exSetupPanel,
                out this.exAttrbListView, out this.exSelectedAttrbListView, out this.exFieldFiltertextBox, out this.exSelectedFieldFiltertextBox,
                out this.button29, out this.button30, out this.exFieldLdapNameLabel, out this.exFieldDescriptionLabel,
                out this.exFilterListBox, out this.filterManagerExButton, out this.removeExFilterButton, out this.exDescTextBox, out this.exReportLogPanel,
                out this.textBox11, out this.textBox12, out this.textBox13, out this.textBox14, out this.textBox15,
                out this.button37, out this.button38, out this.button39, out this.button40);
            InitializeReportTab("Contacts", "id-card-5.png", out this.contactsTabPage, out this.tabPage5, out this.contactsTreeView, out this.contactsSetupPanel,
                out this.contactsAttrbListView, out this.contactsSelectedAttrbListView, out this.contactFieldFiltertextBox, out this.contactSelectedFieldFiltertextBox,
                out this.button13, out this.button14, out this.contactsFieldLdapNameLabel, out this.contactsFieldDescriptionLabel,
                out this.contactFilterListBox, out this.filterManagerContactsButton, out this.removeContactFilterButton, out this.contactsDescTextBox, out this.contactsReportLogPanel,
                out this.textBox16, out this.textBox17, out this.textBox18, out this.textBox19, out this.textBox20,
                out this.button41, out this.button42, out this.button43, out this.button44);
            InitializeReportTab("Printers", "printer.png", out this.printersTabPage, out this.tabPage6, out this.printerTreeView, out this.printerSetupPanel,
                out this.printersAttrbListView, out this.printersSelectedAttrbListView, out this.printerFieldFiltertextBox, out this.printerSelectedFieldFiltertextBox,
                out this.button17, out this.button18, out this.printersFieldLdapNameLabel, out this.printersFieldDescriptionLabel,
                out this.printerFilterListBox, out this.filterManagerPrintersButton, out this.removePrinterFilterButton, out this.printersDescTextBox, out this.printersReportLogPanel,
                out this.textBox21, out this.textBox22, out this.textBox23, out this.textBox24, out this.textBox25,
                out this.button45, out this.button46, out this.button47, out this.button48);
            InitializeReportTab("GPO", "bag.png", out this.gpoTabPage, out this.tabPage7, out this.gpoTreeView, out this.gpoSetupPanel,
                out this.gpoAttrbListView, out this.gpoSelectedAttrbListView, out this.gpoFieldFiltertextBox, out this.gpoSelectedFieldFiltertextBox,
                out this.button21, out this.button22, out this.gpoFieldLdapNameLabel, out this.gpoFieldDescriptionLabel,
                out this.gpoFilterListBox, out this.filterManagerGPOButton, out this.removeGpoFilterButton, out this.gpoDescTextBox, out this.gpoReportLogPanel,
                out this.textBox26, out this.textBox27, out this.textBox28, out this.textBox29, out this.textBox30,
                out this.button49, out this.button50, out this.button51, out this.button52);
            InitializeReportTab("OU", "trash_box_2.png", out this.ouTabPage, out this.tabPage8, out this.ouTreeView, out this.ouSetupPanel,
                out this.ouAttrbListView, out this.ouSelectedAttrbListView, out this.ouFieldFiltertextBox, out this.ouSelectedFieldFiltertextBox,
                out this.button25, out this.button26, out this.ouFieldLdapNameLabel, out this.ouFieldDescriptionLabel,
                out this.ouFilterListBox, out this.filterManagerOUButton, out this.removeOUFilterButton, out this.ouDescTextBox, out this.ouReportLogPanel,
                out this.textBox31, out this.textBox32, out this.textBox33, out this.textBox34, out this.textBox35,
                out this.button53, out this.button54, out this.button55, out this.button56);
            // The two tab controls keep each other in step; attached once both hold their pages.
            this.reportTabControl.SelectedIndexChanged += new System.EventHandler(this.reportTabControl_SelectedIndexChanged);
            this.sideTabControl.SelectedIndexChanged += new System.EventHandler(this.sideTabControl_SelectedIndexChanged);
            // 
            // statusListView
            // 
            this.statusListView.Columns.Add("Status", 1000);
            this.statusListView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.statusListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.statusListView.Height = 80;
            this.statusListView.View = System.Windows.Forms.View.Details;
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(1150, 750);
            this.Controls.Add(this.mainTabControl);
            this.Controls.Add(this.statusListView);
            this.Controls.Add(this.mainToolStrip);
            this.Controls.Add(this.mainMenuStrip);
            this.MainMenuStrip = this.mainMenuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AD FastReporter";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Builds one report type's side tab (the report tree) and report tab: the setup panel
        /// with the field lists, field information, filters and description, and the hidden
        /// report log panel. The selected field list carries a Tag and the available list none
        /// (DisplaySelectedFieldInfo tells them apart so); ShowReportLogInfo finds the log
        /// TextBoxes by their Tags.
        /// </summary>
        private void InitializeReportTab(string text, string imageKey, out TabPage reportPage, out TabPage sidePage, out TreeView treeView, out Panel setupPanel,
            out ListView attrbListView, out ListView selectedAttrbListView, out TextBox fieldFilterTextBox, out TextBox selectedFieldFilterTextBox,
            out Button addButton, out Button removeButton, out Label ldapNameLabel, out Label descriptionLabel,
            out ListBox filterListBox, out Button filterManagerButton, out Button removeFilterButton, out TextBox descTextBox, out Panel logPanel,
            out TextBox logNameTextBox, out TextBox logCreatedTextBox, out TextBox logCreatedByTextBox, out TextBox logRecordsTextBox, out TextBox logNotesTextBox,
            out Button showResultsButton, out Button exportButton, out Button emailButton, out Button deleteButton)
        {
            treeView = new TreeView();
            treeView.ContextMenuStrip = this.reportContextMenuStrip;
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.ImageList = this.reportImageList;
            treeView.AfterSelect += new TreeViewEventHandler(this.reportTreeView_AfterSelect);
            treeView.AfterExpand += new TreeViewEventHandler(this.usersTreeView_AfterExpand);
            treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.usersTreeView_NodeMouseDoubleClick);
            sidePage = new TabPage(text);
            sidePage.ImageKey = imageKey;
            sidePage.Controls.Add(treeView);
            this.sideTabControl.TabPages.Add(sidePage);

            fieldFilterTextBox = new TextBox();
            fieldFilterTextBox.Dock = DockStyle.Fill;
            fieldFilterTextBox.Text = "-- Type here to filter --";
            fieldFilterTextBox.TextChanged += new System.EventHandler(this.userFieldFiltertextBox_TextChanged);
            fieldFilterTextBox.Enter += new System.EventHandler(this.userFieldFiltertextBox_Enter);
            selectedFieldFilterTextBox = new TextBox();
            selectedFieldFilterTextBox.Dock = DockStyle.Fill;
            selectedFieldFilterTextBox.Text = "-- Type here to filter --";
            selectedFieldFilterTextBox.TextChanged += new System.EventHandler(this.userSelectedFieldFiltertextBox_TextChanged);
            selectedFieldFilterTextBox.Enter += new System.EventHandler(this.userFieldFiltertextBox_Enter);
            attrbListView = new ListView();
            attrbListView.Columns.Add("Available fields", 280);
            selectedAttrbListView = new ListView();
            selectedAttrbListView.Columns.Add("Selected fields", 280);
            selectedAttrbListView.Tag = "SELECTED";
            foreach (ListView listView in new ListView[] { attrbListView, selectedAttrbListView })
            {
                listView.Dock = DockStyle.Fill;
                listView.FullRowSelect = true;
                listView.HideSelection = false;
                listView.View = View.Details;
                listView.SelectedIndexChanged += new System.EventHandler(this.usersAttrbListView_SelectedIndexChanged);
                listView.KeyDown += new KeyEventHandler(this.usersAttrbListView_KeyDown);
            }
            addButton = new Button();
            addButton.Location = new System.Drawing.Point(4, 60);
            addButton.Size = new System.Drawing.Size(40, 30);
            addButton.Text = ">";
            addButton.Click += new System.EventHandler(this.addFieldToDisplayButton_Click);
            removeButton = new Button();
            removeButton.Location = new System.Drawing.Point(4, 100);
            removeButton.Size = new System.Drawing.Size(40, 30);
            removeButton.Text = "<";
            removeButton.Click += new System.EventHandler(this.removeFieldToDisplayButton_Click);
            Panel moveButtonsPanel = new Panel();
            moveButtonsPanel.Dock = DockStyle.Fill;
            moveButtonsPanel.Controls.Add(addButton);
            moveButtonsPanel.Controls.Add(removeButton);
            TableLayoutPanel fieldsTable = new TableLayoutPanel();
            fieldsTable.ColumnCount = 3;
            fieldsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            fieldsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
            fieldsTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            fieldsTable.RowCount = 2;
            fieldsTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
            fieldsTable.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            fieldsTable.Controls.Add(fieldFilterTextBox, 0, 0);
            fieldsTable.Controls.Add(selectedFieldFilterTextBox, 2, 0);
            fieldsTable.Controls.Add(attrbListView, 0, 1);
            fieldsTable.Controls.Add(moveButtonsPanel, 1, 1);
            fieldsTable.Controls.Add(selectedAttrbListView, 2, 1);
            fieldsTable.Dock = DockStyle.Fill;

            ldapNameLabel = new Label();
            ldapNameLabel.Dock = DockStyle.Top;
            ldapNameLabel.Height = 18;
            descriptionLabel = new Label();
            descriptionLabel.Dock = DockStyle.Fill;
            GroupBox fieldInfoGroupBox = new GroupBox();
            fieldInfoGroupBox.Controls.Add(descriptionLabel);
            fieldInfoGroupBox.Controls.Add(ldapNameLabel);
            fieldInfoGroupBox.Dock = DockStyle.Bottom;
            fieldInfoGroupBox.Height = 70;
            fieldInfoGroupBox.Text = "Field information";

            filterListBox = new ListBox();
            filterListBox.Dock = DockStyle.Fill;
            filterListBox.IntegralHeight = false;
            filterManagerButton = new Button();
            filterManagerButton.Location = new System.Drawing.Point(8, 0);
            filterManagerButton.Size = new System.Drawing.Size(110, 28);
            filterManagerButton.Text = "Filter Manager";
            filterManagerButton.Click += new System.EventHandler(this.filterManagerButton_Click);
            removeFilterButton = new Button();
            removeFilterButton.Location = new System.Drawing.Point(8, 34);
            removeFilterButton.Size = new System.Drawing.Size(110, 28);
            removeFilterButton.Text = "Remove filter";
            removeFilterButton.Click += new System.EventHandler(this.removeFilterButton_Click);
            Panel filterButtonsPanel = new Panel();
            filterButtonsPanel.Controls.Add(filterManagerButton);
            filterButtonsPanel.Controls.Add(removeFilterButton);
            filterButtonsPanel.Dock = DockStyle.Right;
            filterButtonsPanel.Width = 124;
            GroupBox filtersGroupBox = new GroupBox();
            filtersGroupBox.Controls.Add(filterListBox);
            filtersGroupBox.Controls.Add(filterButtonsPanel);
            filtersGroupBox.Dock = DockStyle.Bottom;
            filtersGroupBox.Height = 110;
            filtersGroupBox.Text = "Filters";

            descTextBox = new TextBox();
            descTextBox.Dock = DockStyle.Fill;
            descTextBox.Multiline = true;
            descTextBox.ReadOnly = true;
            descTextBox.ScrollBars = ScrollBars.Vertical;
            GroupBox descGroupBox = new GroupBox();
            descGroupBox.Controls.Add(descTextBox);
            descGroupBox.Dock = DockStyle.Bottom;
            descGroupBox.Height = 80;
            descGroupBox.Text = "Report description";

            setupPanel = new Panel();
            setupPanel.Controls.Add(fieldsTable);
            setupPanel.Controls.Add(fieldInfoGroupBox);
            setupPanel.Controls.Add(filtersGroupBox);
            setupPanel.Controls.Add(descGroupBox);
            setupPanel.Dock = DockStyle.Fill;

            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            panel.Visible = false;
            TextBox AddLogTextBox(string caption, string tag, int top, int height)
            {
                Label label = new Label();
                label.AutoSize = true;
                label.Location = new System.Drawing.Point(10, top + 3);
                label.Text = caption;
                TextBox textBox = new TextBox();
                textBox.Location = new System.Drawing.Point(120, top);
                textBox.Multiline = height > 24;
                textBox.ReadOnly = true;
                textBox.Size = new System.Drawing.Size(420, height);
                textBox.Tag = tag;
                panel.Controls.Add(label);
                panel.Controls.Add(textBox);
                return textBox;
            }
            Button AddLogButton(string caption, int left, System.EventHandler click)
            {
                Button button = new Button();
                button.Location = new System.Drawing.Point(left, 240);
                button.Size = new System.Drawing.Size(100, 28);
                button.Text = caption;
                button.Click += click;
                panel.Controls.Add(button);
                return button;
            }
            logNameTextBox = AddLogTextBox("Name:", "NAME", 15, 20);
            logCreatedTextBox = AddLogTextBox("Created:", "CREATED", 45, 20);
            logCreatedByTextBox = AddLogTextBox("Created by:", "CREATEDBY", 75, 20);
            logRecordsTextBox = AddLogTextBox("Records:", "RECORDCOUNT", 105, 20);
            logNotesTextBox = AddLogTextBox("Notes:", "NOTES", 135, 90);
            showResultsButton = AddLogButton("Show results", 120, this.openToolStripMenuItem_Click);
            exportButton = AddLogButton("Export", 226, this.userExportButton_Click);
            emailButton = AddLogButton("Email", 332, this.userEmailButton_Click);
            deleteButton = AddLogButton("Delete", 438, this.deleteReportToolStripMenuItem_Click);
            logPanel = panel;

            reportPage = new TabPage(text);
            reportPage.Controls.Add(setupPanel);
            reportPage.Controls.Add(logPanel);
            reportPage.ImageKey = imageKey;
            this.reportTabControl.TabPages.Add(reportPage);
        }

        #endregion
        private System.Windows.Forms.MenuStrip mainMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripLabel connectionLabel;
        private System.Windows.Forms.ToolStripComboBox connectionComboBox;
        private System.Windows.Forms.ToolStripButton manageConnButton;
        private System.Windows.Forms.ImageList mainImageList;
        private System.Windows.Forms.ImageList reportImageList;
        private System.Windows.Forms.ContextMenuStrip gridExportContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem exportToCSVItem;
        private System.Windows.Forms.ToolStripMenuItem exportToExcelItem;
        private System.Windows.Forms.ToolStripMenuItem exportToHTMLItem;
        private System.Windows.Forms.ContextMenuStrip reportContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem dublicateThisReportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem1;
        private System.Windows.Forms.ImageList smallImageList;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.TabControl mainTabControl;
        private System.Windows.Forms.TabPage homeTabPage;
        private System.Windows.Forms.Panel leftSidePanel;
        private System.Windows.Forms.TabControl sideTabControl;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TreeView usersTreeView;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TreeView pcTreeView;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TreeView groupsTreeView;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.TreeView contactsTreeView;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.TreeView printerTreeView;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TreeView gpoTreeView;
        private System.Windows.Forms.TabPage tabPage8;
        private System.Windows.Forms.TreeView ouTreeView;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.TabControl reportTabControl;
        private System.Windows.Forms.TabPage usersTabPage;
        private System.Windows.Forms.Panel userSetupPanel;
        private System.Windows.Forms.GroupBox fieldsGroupBox;
        private System.Windows.Forms.ListView usersSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ListView usersAttrbListView;
        private System.Windows.Forms.ColumnHeader availablefields;
        private System.Windows.Forms.Button addFieldToDisplayButton;
        private System.Windows.Forms.Button removeFieldToDisplayButton;
        private System.Windows.Forms.GroupBox criteriaGroupBox;
        private System.Windows.Forms.Button removeFilterButton;
        private System.Windows.Forms.TabPage pcTabPage;
        private System.Windows.Forms.Panel pcSetupPanel;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListView pcAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ListView pcSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button removePcFilterButton;
        private System.Windows.Forms.TabPage groupsTabPage;
        private System.Windows.Forms.Panel groupSetupPanel;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.ListView groupsSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ListView groupsAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button button9;
        private System.Windows.Forms.Button button10;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button removeGroupFilterButton;
        private System.Windows.Forms.TabPage contactsTabPage;
        private System.Windows.Forms.Panel contactsSetupPanel;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.ListView contactsSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ListView contactsAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.Button button13;
        private System.Windows.Forms.Button button14;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Button removeContactFilterButton;
        private System.Windows.Forms.TabPage printersTabPage;
        private System.Windows.Forms.Panel printerSetupPanel;
        private System.Windows.Forms.GroupBox groupBox12;
        private System.Windows.Forms.ListView printersSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ListView printersAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button button17;
        private System.Windows.Forms.Button button18;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.Button removePrinterFilterButton;
        private System.Windows.Forms.TabPage gpoTabPage;
        private System.Windows.Forms.Panel gpoSetupPanel;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.ListView gpoSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ListView gpoAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Button button21;
        private System.Windows.Forms.Button button22;
        private System.Windows.Forms.GroupBox groupBox13;
        private System.Windows.Forms.Button removeGpoFilterButton;
        private System.Windows.Forms.TabPage ouTabPage;
        private System.Windows.Forms.Panel ouSetupPanel;
        private System.Windows.Forms.GroupBox groupBox18;
        private System.Windows.Forms.ListView ouSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ListView ouAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.Button button25;
        private System.Windows.Forms.Button button26;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.Button removeOUFilterButton;
        private System.Windows.Forms.Panel buttonPanel;
        private System.Windows.Forms.Button runButton;
        private System.Windows.Forms.ToolStripMenuItem reportsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem usersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem computersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem groupPolicyObjectsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem organizationalUnitsToolStripMenuItem;
        private System.Windows.Forms.ListView statusListView;
        private System.Windows.Forms.ColumnHeader statussColumn;
        private System.Windows.Forms.ListBox userFilterListBox;
        private System.Windows.Forms.ListBox pcFilterListBox;
        private System.Windows.Forms.ListBox groupsFilterListBox;
        private System.Windows.Forms.ListBox contactFilterListBox;
        private System.Windows.Forms.ListBox printerFilterListBox;
        private System.Windows.Forms.ListBox gpoFilterListBox;
        private System.Windows.Forms.ListBox ouFilterListBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label fieldDescriptionLabel;
        private System.Windows.Forms.Label fieldLdapNameLabel;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label pcFieldLdapNameLabel;
        private System.Windows.Forms.Label pcFieldDescriptionLabel;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.Label groupsFieldLdapNameLabel;
        private System.Windows.Forms.Label groupsFieldDescriptionLabel;
        private System.Windows.Forms.GroupBox groupBox11;
        private System.Windows.Forms.Label contactsFieldLdapNameLabel;
        private System.Windows.Forms.Label contactsFieldDescriptionLabel;
        private System.Windows.Forms.GroupBox groupBox14;
        private System.Windows.Forms.Label printersFieldLdapNameLabel;
        private System.Windows.Forms.Label printersFieldDescriptionLabel;
        private System.Windows.Forms.GroupBox groupBox17;
        private System.Windows.Forms.Label gpoFieldLdapNameLabel;
        private System.Windows.Forms.Label gpoFieldDescriptionLabel;
        private System.Windows.Forms.GroupBox groupBox19;
        private System.Windows.Forms.Label ouFieldLdapNameLabel;
        private System.Windows.Forms.Label ouFieldDescriptionLabel;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem fAQToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem contactToolStripMenuItem;
        private System.Windows.Forms.TextBox userFieldFiltertextBox;
        private System.Windows.Forms.Button userFilterIconButton;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox userSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox pcSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox pcFieldFiltertextBox;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox groupSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.TextBox groupFieldFiltertextBox;
        private System.Windows.Forms.Button button8;
        private System.Windows.Forms.TextBox contactSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button11;
        private System.Windows.Forms.TextBox contactFieldFiltertextBox;
        private System.Windows.Forms.Button button12;
        private System.Windows.Forms.TextBox printerSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button15;
        private System.Windows.Forms.TextBox printerFieldFiltertextBox;
        private System.Windows.Forms.Button button16;
        private System.Windows.Forms.TextBox gpoSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button19;
        private System.Windows.Forms.TextBox gpoFieldFiltertextBox;
        private System.Windows.Forms.Button button20;
        private System.Windows.Forms.TextBox ouSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button button23;
        private System.Windows.Forms.TextBox ouFieldFiltertextBox;
        private System.Windows.Forms.Button filterManagerButton;
        private System.Windows.Forms.Button filterManagerPcButton;
        private System.Windows.Forms.Button filterManagerGroupsButton;
        private System.Windows.Forms.Button filterManagerContactsButton;
        private System.Windows.Forms.Button filterManagerPrintersButton;
        private System.Windows.Forms.Button filterManagerGPOButton;
        private System.Windows.Forms.Button filterManagerOUButton;
        private System.Windows.Forms.ToolStripMenuItem connectionManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newReportFormToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editReportFormToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteReportFormToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem newReportFormToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem editReportFormToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TreeView exTreeView;
        private System.Windows.Forms.TabPage exTabPage;
        private System.Windows.Forms.Panel exSetupPanel;
        private System.Windows.Forms.GroupBox groupBox20;
        private System.Windows.Forms.Button button27;
        private System.Windows.Forms.TextBox exSelectedFieldFiltertextBox;
        private System.Windows.Forms.Button exFilterIconButton;
        private System.Windows.Forms.TextBox exFieldFiltertextBox;
        private System.Windows.Forms.GroupBox groupBox21;
        private System.Windows.Forms.Label exFieldLdapNameLabel;
        private System.Windows.Forms.Label exFieldDescriptionLabel;
        private System.Windows.Forms.ListView exAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView exSelectedAttrbListView;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.Button button29;
        private System.Windows.Forms.Button button30;
        private System.Windows.Forms.GroupBox groupBox22;
        private System.Windows.Forms.Button filterManagerExButton;
        private System.Windows.Forms.ListBox exFilterListBox;
        private System.Windows.Forms.Button removeExFilterButton;
        private System.Windows.Forms.ToolStripMenuItem exchangeToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton homeToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton closeToolStripButton;
        private System.Windows.Forms.ToolStripButton closeAllToolStripButton;
        private System.Windows.Forms.GroupBox userDescGroupBox;
        private System.Windows.Forms.TextBox userDescTextBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ContextMenuStrip gridEmailContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem asAttachmentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inCSVFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inXLSXFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inHTMLFormatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asBodyTextToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem taskManagerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem emailResultsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToCSVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToExcelToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToHTMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem asAttachmentToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem asBodyTextToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem inCSVFormatToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem inXLSXFormatToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem inHTMLFormatToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem deleteReportToolStripMenuItem;
        private System.Windows.Forms.GroupBox groupBox23;
        private System.Windows.Forms.TextBox pcDescTextBox;
        private System.Windows.Forms.GroupBox groupBox24;
        private System.Windows.Forms.TextBox groupsDescTextBox;
        private System.Windows.Forms.GroupBox groupBox25;
        private System.Windows.Forms.TextBox exDescTextBox;
        private System.Windows.Forms.GroupBox groupBox26;
        private System.Windows.Forms.TextBox contactsDescTextBox;
        private System.Windows.Forms.GroupBox groupBox27;
        private System.Windows.Forms.TextBox printersDescTextBox;
        private System.Windows.Forms.GroupBox groupBox28;
        private System.Windows.Forms.TextBox gpoDescTextBox;
        private System.Windows.Forms.GroupBox groupBox29;
        private System.Windows.Forms.TextBox ouDescTextBox;
        private System.Windows.Forms.Panel userReportLogPanel;
        private System.Windows.Forms.TextBox userLogNameTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox userLogCreatedByTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox userLogCreatedTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox userLogNotesTextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox userLogRecordsTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button userShowResultsButton;
        private System.Windows.Forms.Button userEmailButton;
        private System.Windows.Forms.Button userExportButton;
        private System.Windows.Forms.Button userDeleteButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ContextMenuStrip exportContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem exportToCSVToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem exportToXLSXToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToHTMLToolStripMenuItem1;
        private System.Windows.Forms.ContextMenuStrip emailContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem asAttachmentToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem inCSVFormatToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem inXLSXFormatToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem inHTMLFormatToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem asBodyTextToolStripMenuItem2;
        private System.Windows.Forms.Panel pcReportLogPanel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button button24;
        private System.Windows.Forms.Button button28;
        private System.Windows.Forms.Button button31;
        private System.Windows.Forms.Button button32;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBox5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel groupsReportLogPanel;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button button33;
        private System.Windows.Forms.Button button34;
        private System.Windows.Forms.Button button35;
        private System.Windows.Forms.Button button36;
        private System.Windows.Forms.TextBox textBox6;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox textBox7;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox textBox8;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox textBox9;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox textBox10;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Panel exReportLogPanel;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button button37;
        private System.Windows.Forms.Button button38;
        private System.Windows.Forms.Button button39;
        private System.Windows.Forms.Button button40;
        private System.Windows.Forms.TextBox textBox11;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox textBox12;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox textBox13;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox textBox14;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBox15;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel contactsReportLogPanel;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Button button41;
        private System.Windows.Forms.Button button42;
        private System.Windows.Forms.Button button43;
        private System.Windows.Forms.Button button44;
        private System.Windows.Forms.TextBox textBox16;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox textBox17;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.TextBox textBox18;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox textBox19;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox textBox20;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Panel printersReportLogPanel;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Button button45;
        private System.Windows.Forms.Button button46;
        private System.Windows.Forms.Button button47;
        private System.Windows.Forms.Button button48;
        private System.Windows.Forms.TextBox textBox21;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TextBox textBox22;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.TextBox textBox23;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox textBox24;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox textBox25;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Panel gpoReportLogPanel;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button button49;
        private System.Windows.Forms.Button button50;
        private System.Windows.Forms.Button button51;
        private System.Windows.Forms.Button button52;
        private System.Windows.Forms.TextBox textBox26;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBox27;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.TextBox textBox28;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TextBox textBox29;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.TextBox textBox30;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Panel ouReportLogPanel;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Button button53;
        private System.Windows.Forms.Button button54;
        private System.Windows.Forms.Button button55;
        private System.Windows.Forms.Button button56;
        private System.Windows.Forms.TextBox textBox31;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TextBox textBox32;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox textBox33;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox textBox34;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox textBox35;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.ToolStripLabel contactToolStripLabel;
        private System.Windows.Forms.ToolStripMenuItem getProVersionToolStripMenuItem;
        private System.Windows.Forms.Splitter reportSplitter;
        private System.Windows.Forms.Splitter fieldAndFilterSplitter;
        private System.Windows.Forms.TableLayoutPanel userFieldTableLayoutPanel;
        private System.Windows.Forms.Label helpLabel;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Splitter splitter2;
        private System.Windows.Forms.Splitter splitter3;
        private System.Windows.Forms.Splitter splitter4;
        private System.Windows.Forms.Splitter splitter5;
        private System.Windows.Forms.Splitter splitter6;
        private System.Windows.Forms.Splitter splitter7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newVersionAvailableToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;

        private System.Windows.Forms.TreeNode SelectedLogNode
        {
            get
            {
                return selectedLogNode;
            }
            set
            {
                selectedLogNode = value;
                if (selectedLogNode != null)
                {
                    reportTypes[reportTabControl.SelectedIndex].ShowReportLogInfo((ADFastReporterLib.ReportLog)selectedLogNode.Tag);
                    runButton.Visible = false;
                }
                else
                {
                    runButton.Visible = true;
                    reportTypes[reportTabControl.SelectedIndex].HideReportLogInfo();
                }
            }
        }

        private ADFastReporterLib.ReportForm selectedReport
        {
            get
            {
                if (this.selectedNode != null && this.selectedNode.Tag is ADFastReporterLib.ReportForm)
                    return (ADFastReporterLib.ReportForm)this.selectedNode.Tag;
                return null;
            }
            set
            {

            }
        }

        private ADFastReporterLib.Connection selectedConnection
        {
            get
            {
                ADFastReporterLib.Connection c

                    = (ADFastReporterLib.Connection)connectionComboBox.SelectedItem;

                if (c == null)
                {
                    MessageBox.Show("No connection selected!\nPlease select or create AD connection.", "No connection", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return null;
                }

                return c;
            }
        }
    }
}
