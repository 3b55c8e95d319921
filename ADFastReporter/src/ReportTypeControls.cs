/*
 * Binds one report type's data to the Windows Forms controls held in a ReportTypeParams: a tree of
 * report forms with their run history, a menu of forms, two grouped list views of available and
 * displayed fields, a filter list, a description box and a log-info panel. Field selection is
 * mirrored in two private lists, openFieldList for the left view and displayFieldList for the
 * right. The text filters rebuild the views from these lists, so every move between views updates
 * both the view and the list. Any change to the displayed fields is written back as a
 * comma-separated ID string through SaveDisplayFieldState. The constructor creates the list-view
 * groups before any field is loaded, because fields find their group by category name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ADFastReporterLib;


namespace ADFastReporter
{
    public class ReportTypeControls
    {
        /// <summary>
        /// Tag values of the two top-level tree nodes; report nodes carry a ReportForm in Tag
        /// instead, so a handler can tell grouping nodes from report nodes.
        /// </summary>
        public const string BUILT_IN_NODE = "BUILTIN";
        public const string CUSTOM_NODE = "CUSTOM";

        public ReportType ReportType { get; private set; }
        public List<ReportForm> ReportList { get; private set; }
        public ReportTypeParams TypeParams { get; private set; }

        /// <summary>
        /// Fields currently offered in the left view; FilterFields rebuilds that view from this
        /// list.
        /// </summary>
        List<ReportField> openFieldList;
        /// <summary>
        /// Fields chosen for display, in the order they were added or loaded; this order is the
        /// order of the saved ID string.
        /// </summary>
        List<ReportField> displayFieldList;

        /// <summary>
        /// Loads and expands the report tree first, then creates the field lists and the category
        /// groups in both list views; fields themselves are only loaded later by LoadFields or
        /// LoadDisplayFieldState.
        /// </summary>
        internal ReportTypeControls(ReportTypeParams reportTypeParams)
        {
            this.TypeParams = reportTypeParams;
            ReportType = new ReportType(TypeParams.ReportTypeId);

            LoadReportForms(true);
            openFieldList = new List<ReportField>();
            displayFieldList = new List<ReportField>();
            SetupCategories(TypeParams.FieldsListView);
            SetupCategories(TypeParams.DisplayFieldsListView);
        }

        /// <summary>
        /// Group keys here are looked up elsewhere by FieldCategory.ToString(), so a key must match
        /// the category value's name exactly for a field to land in its group. Clearing first keeps
        /// repeated calls from adding duplicate groups.
        /// </summary>
        public static void SetupCategories(System.Windows.Forms.ListView listView)
        {
            listView.Groups.Clear();
            listView.Groups.Add(new ListViewGroup("NAMES_CATEGORY", "Names"));
            listView.Groups.Add(new ListViewGroup("ADDRESS_CATEGORY", "Address"));
            listView.Groups.Add(new ListViewGroup("ORGANIZATION_CATEGORY", "Organization"));
            listView.Groups.Add(new ListViewGroup("CONTACT_INFO_CATEGORY", "Contact Info"));
            listView.Groups.Add(new ListViewGroup("MEMBERSHIP_CATEGORY", "Memberships"));
            listView.Groups.Add(new ListViewGroup("MEMBERS_CATEGORY", "Members"));
            listView.Groups.Add(new ListViewGroup("ACCOUNT_STATUS_CATEGORY", "Account Status"));
            listView.Groups.Add(new ListViewGroup("PASSWORD_STATUS_CATEGORY", "Password Status"));
            listView.Groups.Add(new ListViewGroup("PROFILE_CATEGORY", "Profile"));
            listView.Groups.Add(new ListViewGroup("EXHANGE_GENERAL_CATEGORY", "Exchange General"));
            listView.Groups.Add(new ListViewGroup("STORAGE_LIMITS_CATEGORY", "Storage Limits"));
            listView.Groups.Add(new ListViewGroup("DELIVERY_CATEGORY", "Delivery"));
            listView.Groups.Add(new ListViewGroup("EXCHANGE_POLICIES_CATEGORY", "Exchange Policies"));
            listView.Groups.Add(new ListViewGroup("MOBILE_SERVICES_PROTOCOLS_CATEGORY", "Mobile Services/Protocols"));
            listView.Groups.Add(new ListViewGroup("PRINTER_CATEGORY", "Printer Settings"));
            listView.Groups.Add(new ListViewGroup("GPO_CATEGORY", "GPO"));
            listView.Groups.Add(new ListViewGroup("GPO_LINKED_CATEGORY", "GPO Links"));
            listView.Groups.Add(new ListViewGroup("PARENT_CATEGORY", "Parent"));
            listView.Groups.Add(new ListViewGroup("EXCHANGE_EXTENSIONS", "Exchange Extensions"));
            listView.Groups.Add(new ListViewGroup("SKYPE_FOR_BUSINESS", "Skype for Business"));
            listView.Groups.Add(new ListViewGroup("SYSTEM_CATEGORY", "System"));
            listView.ShowGroups = true;
        }

        /// <summary>
        /// Stored in each menu item's Tag so the one shared click handler can tell which report
        /// type and form was picked.
        /// </summary>
        public class ReportItemClickParams
        {
            public int ReportTypeId { get; set; }
            public int ReportFormId { get; set; }
            public ReportItemClickParams(int reportTypeId, int reportId)
            {
                this.ReportTypeId = reportTypeId;
                this.ReportFormId = reportId;
            }
        }

        /// <summary>
        /// Rebuilds the report tree and the menu from scratch on every call. The "Built-in" and
        /// "Custom" parent nodes are created lazily on the first form of each kind, so a kind with
        /// no forms gets no node at all. When expandAll is false only the custom node is expanded.
        /// </summary>
        internal void LoadReportForms(bool expandAll = false)
        {
            ReportList = ReportType.LoadReports();
            TypeParams.ReportView.Nodes.Clear();
            TypeParams.MenuItem.DropDownItems.Clear();
            TreeNode builtInReports = null;
            TreeNode customReports = null;
            foreach (ReportForm reportForm in ReportList)
            {
                // Node text shows the form name and its log count, e.g. a form "Users" with 3 logs
                // reads "Users(3)".
                TreeNode reportTreeNode = new TreeNode(reportForm.Name + "(" + reportForm.LogCount + ")") { Tag = reportForm };
                // A placeholder child gives the node an expand arrow; LoadReportLog clears it and
                // puts the real log nodes in its place.
                if (reportForm.LogCount > 0)
                    reportTreeNode.Nodes.Add("Loading...");

                // Read-only forms are filed under the built-in node, all others under the custom
                // node.
                if (reportForm.ReadOnly == true)
                {
                    if (builtInReports == null)
                    {
                        builtInReports = new TreeNode("Built-in report forms") { Tag = BUILT_IN_NODE };
                        TypeParams.ReportView.Nodes.Add(builtInReports);
                    }
                    builtInReports.Nodes.Add(reportTreeNode);
                }
                else
                {
                    if (customReports == null)
                    {
                        customReports = new TreeNode("Custom report forms") { Tag = CUSTOM_NODE };
                        TypeParams.ReportView.Nodes.Add(customReports);
                    }
                    customReports.Nodes.Add(reportTreeNode);
                }
                ToolStripMenuItem reportMenuItem = new ToolStripMenuItem(reportForm.Name);
                TypeParams.MenuItem.DropDownItems.Add(reportMenuItem);
                reportMenuItem.Tag = new ReportItemClickParams(ReportType.TypeId, reportForm._ID);
                // Every menu item shares TypeParams.ReportItemClick; the Tag set above identifies
                // the form.
                reportMenuItem.Click += TypeParams.ReportItemClick;
            }
            if (expandAll)
            {
                if (builtInReports != null)
                    builtInReports.Expand();
                if (customReports != null)
                    customReports.Expand();
            }
            else
            {
                if (customReports != null)
                    customReports.Expand();
            }
        }
        /// <summary>
        /// Refreshes a single report node in place from the stored form: collapsing and clearing
        /// drop any loaded logs, and the text and placeholder are rebuilt with the new log count,
        /// as in LoadReportForms.
        /// </summary>
        internal void ReloadReportForm(TreeNode reportNode)
        {
            reportNode.Collapse();
            reportNode.Nodes.Clear();
            ReportForm report = ReportType.ReloadReportForm(((ReportForm)reportNode.Tag)._ID);
            reportNode.Tag = report;
            reportNode.Text = report.Name + "(" + report.LogCount + ")";
            if (report.LogCount > 0)
                reportNode.Nodes.Add("Loading...");
        }
        /// <summary>
        /// Fills the left view with every field of the report type and resets openFieldList to
        /// match. It does not touch displayFieldList or the right view, so a caller showing saved
        /// choices must still move those fields over, as LoadDisplayFieldState does.
        /// </summary>
        internal void LoadFields()
        {
            TypeParams.FieldsListView.Items.Clear();
            openFieldList.Clear();
            foreach (ReportField reportField in ReportType.GetFields())
            {
                TypeParams.FieldsListView.Items.Add(new ListViewItem(reportField.DisplayName)
                {
                    Tag = reportField,
                    Group = TypeParams.FieldsListView.Groups[reportField.FieldCategory.ToString()]
                });
                openFieldList.Add(reportField);
            }
        }
        /// <summary>
        /// Case-insensitive substring match on either DisplayName or Name; e.g. filter "MAIL" keeps
        /// a field named "mail" or shown as "E-mail". An empty filter matches every field,
        /// restoring the full list. Only fields in openFieldList are considered, so displayed
        /// fields never reappear on the left.
        /// </summary>
        internal void FilterFields(String filter)
        {
            TypeParams.FieldsListView.Items.Clear();
            foreach (var item in openFieldList.Where(item => ((item.DisplayName.ToLower().Contains(filter.ToLower()))
                                                           || (item.Name.ToLower().Contains(filter.ToLower())))).ToList())
            {
                TypeParams.FieldsListView.Items.Add(new ListViewItem(item.DisplayName)
                {
                    Tag = item,
                    Group = TypeParams.FieldsListView.Groups[item.FieldCategory.ToString()]
                });
            }
        }
        /// <summary>
        /// Same matching as FilterFields, applied to the right view and displayFieldList.
        /// </summary>
        internal void FilterSelectedFields(String filter)
        {
            TypeParams.DisplayFieldsListView.Items.Clear();
            foreach (var item in displayFieldList.Where(item => ((item.DisplayName.ToLower().Contains(filter.ToLower()))
                                                              || (item.Name.ToLower().Contains(filter.ToLower())))).ToList())
            {
                TypeParams.DisplayFieldsListView.Items.Add(new ListViewItem(item.DisplayName)
                {
                    Tag = item,
                    Group = TypeParams.DisplayFieldsListView.Groups[item.FieldCategory.ToString()]
                });
            }
        }
        /// <summary>
        /// Moves each selected field from the left view to the right view and between the backing
        /// lists, then saves the new display state to the form. A ListViewGroup belongs to a single
        /// ListView, so the item is given the same-named group of the target view.
        /// </summary>
        internal void AddFieldToDisplay(ReportForm reportForm)
        {
            if (TypeParams.FieldsListView.SelectedItems != null
                && TypeParams.FieldsListView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in TypeParams.FieldsListView.SelectedItems)
                {
                    String previousCategory = item.Group.Name;
                    TypeParams.FieldsListView.Items.Remove(item);
                    item.Group = TypeParams.DisplayFieldsListView.Groups[previousCategory];
                    TypeParams.DisplayFieldsListView.Items.Add(item);
                    displayFieldList.Add((ReportField)item.Tag);
                    openFieldList.Remove((ReportField)item.Tag);
                }
                // Saved once after all selected fields are moved, so a multi-select move costs one
                // database write.
                SaveDisplayFieldState(reportForm);
                TypeParams.DisplayFieldsListView.SelectedItems.Clear();
            }
            else
            {
                // With nothing selected no change is made and the user is told where to select.
                MessageBox.Show("Select fields from the list on the left."
                , "No fields selected"
                , MessageBoxButtons.OK
                , MessageBoxIcon.Information);
            }

        }
        /// <summary>
        /// Reverse of AddFieldToDisplay: moves selected displayed fields back to the left view,
        /// updates both lists and saves the display state.
        /// </summary>
        internal void RemoveFieldToDisplay(ReportForm reportForm)
        {
            if (TypeParams.DisplayFieldsListView.SelectedItems != null
                && TypeParams.DisplayFieldsListView.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in TypeParams.DisplayFieldsListView.SelectedItems)
                {
                    String previousCategory = item.Group.Name;
                    TypeParams.DisplayFieldsListView.Items.Remove(item);
                    item.Group = TypeParams.FieldsListView.Groups[previousCategory];
                    TypeParams.FieldsListView.Items.Add(item);
                    displayFieldList.Remove((ReportField)item.Tag);
                    openFieldList.Add((ReportField)item.Tag);
                }
                SaveDisplayFieldState(reportForm);
                TypeParams.FieldsListView.SelectedItems.Clear();
            }
            else
            {
                MessageBox.Show("Select fields from the list on the right."
                , "No fields selected"
                , MessageBoxButtons.OK
                , MessageBoxIcon.Information);
            }

        }

        /// <summary>
        /// Joins the IDs of the displayed fields in list order, e.g. fields with IDs 4, 9 and 12
        /// give "4,9,12"; no fields give an empty string. The value is set on the in-memory form
        /// and written to the database for that form ID.
        /// </summary>
        internal void SaveDisplayFieldState(ReportForm reportForm)
        {
            String strIDs = String.Join(",", displayFieldList.Select(f => f._ID));
            reportForm.DisplayAttributes = strIDs;

            ReportType.dbHelper.EditReportFormDisplay(reportForm._ID, string.Join(",", new string[] { strIDs }));
        }

        /// <summary>
        /// Restores a saved selection from a comma-separated ID string. A null or empty string
        /// leaves both views and lists as they are. Otherwise the left view is reloaded with all
        /// fields, then each ID, in string order, is looked up in ReportType.FieldsList and moved
        /// to the right view and displayFieldList. An ID with no matching field is skipped, and a
        /// part that is not an integer makes Convert.ToInt32 throw.
        /// </summary>
        internal void LoadDisplayFieldState(String displayAttributes)
        {
            if (!String.IsNullOrEmpty(displayAttributes))
            {
                displayFieldList.Clear();
                TypeParams.DisplayFieldsListView.Items.Clear();

                LoadFields();
                String[] idArray = displayAttributes.Split(new char[] { ',' });
                foreach (String id in idArray)
                {
                    foreach (ReportField item in ReportType.FieldsList)
                    {
                        if (item._ID == Convert.ToInt32(id))
                        {
                            ListViewItem listItem = new ListViewItem(item.DisplayName)
                            {
                                Tag = item,
                                Group = TypeParams.DisplayFieldsListView.Groups[item.FieldCategory.ToString()]
                            };
                            TypeParams.DisplayFieldsListView.Items.Add(listItem);
                            // The left-view item is found by its display text, not by field ID,
                            // because LoadFields creates new items that are not the ones added on
                            // the right.
                            ListViewItem removeListItem = TypeParams.FieldsListView.FindItemWithText(item.DisplayName);
                            if (removeListItem != null)
                                TypeParams.FieldsListView.Items.Remove(removeListItem);
                            displayFieldList.Add(item);
                            openFieldList.Remove(item);
                            // Stops at the first field with this ID.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the live list, not a copy, so later moves between the views change what a caller
        /// holds.
        /// </summary>
        internal List<ReportField> GetSelectedFields()
        {
            return displayFieldList;
        }

        /// <summary>
        /// A sender whose Tag is null is treated as the left view, any other sender as the right
        /// view. Name and description are shown only when exactly one item is selected; zero or
        /// several selections clear both labels.
        /// </summary>
        internal void DisplaySelectedFieldInfo(object sender)
        {
            if ((((ListView)sender).Tag == null))
            {
                if ((TypeParams.FieldsListView.SelectedItems.Count == 1))
                {
                    TypeParams.FieldLdapNameLabel.Text = "LDAP name: " + ((ReportField)TypeParams.FieldsListView.SelectedItems[0].Tag).Name;
                    TypeParams.FieldDescriptionLabel.Text = ((ReportField)TypeParams.FieldsListView.SelectedItems[0].Tag).Descripton;
                }
                else
                {
                    TypeParams.FieldLdapNameLabel.Text = "";
                    TypeParams.FieldDescriptionLabel.Text = "";
                }
            }
            else
            {
                if ((TypeParams.DisplayFieldsListView.SelectedItems.Count == 1))
                {
                    TypeParams.FieldLdapNameLabel.Text = "LDAP name: " + ((ReportField)TypeParams.DisplayFieldsListView.SelectedItems[0].Tag).Name;
                    TypeParams.FieldDescriptionLabel.Text = ((ReportField)TypeParams.DisplayFieldsListView.SelectedItems[0].Tag).Descripton;
                }
                else
                {
                    TypeParams.FieldLdapNameLabel.Text = "";
                    TypeParams.FieldDescriptionLabel.Text = "";
                }
            }
        }

        /// <summary>
        /// Maps the report type ID to an image key; an ID not in this list gives null.
        /// </summary>
        internal String GetIconKey()
        {
            switch (ReportType.TypeId)
            {
                case 10:
                    return "user_friend.png";
                case 20:
                    return "computer.png";
                case 30:
                    return "friends_group.png";
                case 40:
                    return "email.png";
                case 50:
                    return "id-card-5.png";
                case 60:
                    return "printer.png";
                case 70:
                    return "bag.png";
                case 80:
                    return "trash_box_2.png";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Replaces a report node's children with its logs, first in "Today", "Yesterday" and "This
        /// week" folders, then in a year, month and day tree. A log can therefore appear several
        /// times, e.g. a log from today sits under Today, This week and its day node. Each of the
        /// first three passes breaks at the first log older than its range, which assumes the list
        /// comes newest first.
        /// </summary>
        internal void LoadReportLog(TreeNode node, int imageIndex)
        {
            DateTime weekStart, weekEnd;
            List<ReportLog> reportLogs = ReportType.LoadReportLogs(((ReportForm)node.Tag)._ID);
            // The week range depends on the current culture's first day of the week; see GetWeek.
            GetWeek(DateTime.Now.Date, System.Globalization.CultureInfo.CurrentCulture, out weekStart, out weekEnd);

            node.Nodes.Clear();

            bool todayInitialized = false;
            bool yesterdayInitialized = false;
            bool weekInitialized = false;
            TreeNode todayNode = null;
            TreeNode yesterdayNode = null;
            TreeNode weekNode = null;

            //"TODAY"
            foreach (ReportLog reportLog in reportLogs)
            {
                if (reportLog.Created.Date.Equals(DateTime.Now.Date))
                {
                    if (!todayInitialized)
                    {
                        // Folder nodes are created only when the first matching log is found, so a
                        // period without logs gets no folder.
                        todayNode = node.Nodes.Add("Today");
                        todayNode.ImageIndex = imageIndex;
                        todayInitialized = true;
                    }
                    todayNode.Nodes.Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                }
                else if (reportLog.Created.Date < DateTime.Now.Date)
                {
                    break;
                }
            }

            //"YESTERDAY"
            foreach (ReportLog reportLog in reportLogs)
            {
                if (reportLog.Created.Date.Equals(DateTime.Now.Date.AddDays(-1)))
                {
                    if (!yesterdayInitialized)
                    {
                        yesterdayNode = node.Nodes.Add("Yesterday");
                        yesterdayNode.ImageIndex = imageIndex;
                        yesterdayInitialized = true;
                    }
                    yesterdayNode.Nodes.Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                }
                else if (reportLog.Created.Date < DateTime.Now.Date.AddDays(-1))
                {
                    break;
                }
            }
            //"THIS WEEK"
            foreach (ReportLog reportLog in reportLogs)
            {
                if (reportLog.Created.Date >= weekStart.Date && reportLog.Created.Date <= weekEnd.Date)
                {
                    if (!weekInitialized)
                    {
                        weekNode = node.Nodes.Add("This week(" + weekStart.Date.ToShortDateString() + "-" + weekEnd.Date.ToShortDateString() + ")");
                        weekNode.ImageIndex = imageIndex;
                        weekInitialized = true;
                    }
                    weekNode.Nodes.Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                }
                else if (reportLog.Created.Date < weekStart.Date)
                {
                    break;
                }
            }

            // Every log, in list order, is placed under its year, month and day nodes, creating
            // each level on first use. Node keys are the plain numbers, e.g. a log from the fifth
            // day of the third month gets month key "3" and day key "5", while the month node's
            // text is the month name from the "MMMM" format.
            foreach (ReportLog reportLog in reportLogs)
            {
                if (!node.Nodes.ContainsKey(reportLog.Created.Year.ToString()))
                {
                    TreeNodeCollection monthNodes = node.Nodes
                        .Add(reportLog.Created.Year.ToString(), reportLog.Created.Year.ToString(), imageIndex).Nodes
                        .Add(reportLog.Created.Month.ToString(), reportLog.Created.ToString("MMMM"), imageIndex).Nodes;
                    monthNodes.Add(reportLog.Created.Day.ToString(), reportLog.Created.Day.ToString(), imageIndex).Nodes
                        .Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                }
                else
                {
                    // Find with false searches only direct children, so the year key is matched
                    // among top-level nodes and the month and day keys below are matched within
                    // their parent only.
                    TreeNode yearNode = node.Nodes.Find(reportLog.Created.Year.ToString(), false)[0];
                    if (!yearNode.Nodes.ContainsKey(reportLog.Created.Month.ToString()))
                    {
                        TreeNodeCollection monthNode = yearNode.Nodes.Add(reportLog.Created.Month.ToString(), reportLog.Created.ToString("MMMM"), imageIndex).Nodes;
                        monthNode.Add(reportLog.Created.Day.ToString(), reportLog.Created.Day.ToString(), imageIndex).Nodes.Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                    }
                    else
                    {
                        TreeNode monthNode = yearNode.Nodes.Find(reportLog.Created.Month.ToString(), false)[0];
                        if (!monthNode.Nodes.ContainsKey(reportLog.Created.Day.ToString()))
                        {
                            TreeNodeCollection dayNodes = monthNode.Nodes.Add(reportLog.Created.Day.ToString(), reportLog.Created.Day.ToString(), imageIndex).Nodes;
                            dayNodes.Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                        }
                        else
                        {
                            monthNode.Nodes.Find(reportLog.Created.Day.ToString(), false)[0].Nodes.Add(new TreeNode(reportLog.Created + " - " + reportLog.Name + "(" + reportLog.RecordCount + ")", imageIndex, imageIndex) { Tag = reportLog });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows the selected form's description in the description box.
        /// </summary>
        internal void LoadDescription(ReportForm selectedReport)
        {
            TypeParams.ReportDescription.Text = selectedReport.Description;
        }

        /// <summary>
        /// Computes the week containing now from the culture's first day of the week. offSet is
        /// FirstDayOfWeek minus today's DayOfWeek, where Sunday is 0 and Saturday 6. E.g. with
        /// Monday (1) first and today Wednesday (3), offSet is -2, giving Monday through the
        /// following Sunday.
        /// </summary>
        internal static void GetWeek(DateTime now, System.Globalization.CultureInfo cultureInfo, out DateTime begining, out DateTime end)
        {
            if (cultureInfo == null)
                throw new ArgumentNullException("cultureInfo");
            int offSet = ((int)cultureInfo.DateTimeFormat.FirstDayOfWeek) - ((int)now.DayOfWeek);
            // An offSet of 1 occurs when today is the day before the first day, e.g. Sunday (0)
            // with Monday (1) first. Adding 1 would start the week tomorrow, so the range becomes
            // the six previous days through today instead.
            if (offSet != 1)
            {
                DateTime weekStart = now.AddDays(offSet);
                DateTime weekEnd = weekStart.AddDays(6);
                begining = weekStart;
                end = weekEnd;

            }
            else
            {
                begining = now.AddDays(-6);
                end = now;
            }
        }

        /// <summary>
        /// Lists the form's filters and enables the add and remove buttons only for forms that are
        /// not read-only, so built-in forms cannot have their filters edited here. A null or empty
        /// filter list leaves the list box empty.
        /// </summary>
        internal void ShowFilters(ReportForm selectedReport)
        {
            TypeParams.FilterListBox.Items.Clear();
            if (selectedReport.Filters != null && selectedReport.Filters.Count > 0)
                TypeParams.FilterListBox.Items.AddRange(selectedReport.Filters.ToArray());

            TypeParams.FilterAddBtn.Enabled = !selectedReport.ReadOnly;
            TypeParams.FilterRemoveBtn.Enabled = !selectedReport.ReadOnly;
        }
        /// <summary>
        /// Swaps the setup panel for the log-info panel and fills the panel's text boxes from the
        /// log. Boxes are found by the string in their Tag ("NAME", "CREATED" and so on), not by
        /// control name. A box that is absent from the panel is skipped, and controls that are not
        /// text boxes are ignored.
        /// </summary>
        internal void ShowReportLogInfo(ReportLog reportLog)
        {
            TypeParams.SetupPanel.Visible = false;


            TextBox txtName = null;
            TextBox txtCreated = null;
            TextBox txtCreatedBy = null;
            TextBox txtRecordCount = null;
            TextBox txtNotes = null;

            for (int i = 0; i < TypeParams.LogInfoPanel.Controls.Count; i++)
            {
                if (TypeParams.LogInfoPanel.Controls[i] is TextBox)
                {
                    if (((string)TypeParams.LogInfoPanel.Controls[i].Tag) == "NAME")
                        txtName = (TextBox)TypeParams.LogInfoPanel.Controls[i];
                    if (((string)TypeParams.LogInfoPanel.Controls[i].Tag) == "CREATED")
                        txtCreated = (TextBox)TypeParams.LogInfoPanel.Controls[i];
                    if (((string)TypeParams.LogInfoPanel.Controls[i].Tag) == "CREATEDBY")
                        txtCreatedBy = (TextBox)TypeParams.LogInfoPanel.Controls[i];
                    if (((string)TypeParams.LogInfoPanel.Controls[i].Tag) == "RECORDCOUNT")
                        txtRecordCount = (TextBox)TypeParams.LogInfoPanel.Controls[i];
                    if (((string)TypeParams.LogInfoPanel.Controls[i].Tag) == "NOTES")
                        txtNotes = (TextBox)TypeParams.LogInfoPanel.Controls[i];
                }
            }
            if (txtName != null)
                txtName.Text = reportLog.Name;
            // The created time is shown in the current culture's default date and time format.
            if (txtCreated != null)
                txtCreated.Text = reportLog.Created.ToString();
            if (txtCreatedBy != null)
                txtCreatedBy.Text = reportLog.CreatedBy;
            if (txtRecordCount != null)
                txtRecordCount.Text = reportLog.RecordCount.ToString();
            if (txtNotes != null)
                txtNotes.Text = reportLog.Notes;

            TypeParams.LogInfoPanel.Visible = true;
        }
        /// <summary>
        /// Restores the setup panel hidden by ShowReportLogInfo.
        /// </summary>
        internal void HideReportLogInfo()
        {
            TypeParams.LogInfoPanel.Visible = false;
            TypeParams.SetupPanel.Visible = true;
        }
    }
}
