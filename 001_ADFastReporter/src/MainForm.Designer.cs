using System.Windows.Forms;

namespace ADFastReporter
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components;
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
