/*
 * Lets the user build a report's filter rows and returns them to the caller as ReportFilter
 * objects. Setup adds one panel per stored filter, or one blank panel, to the top-down
 * controlPanel through AddFilterItem. Each panel holds a field combo, an operation combo and value
 * controls, and every control is found again by its string Tag rather than by a field. Picking a
 * field fills the operation list, and picking an operation builds the value controls for that
 * field's DataType. A DN lookup runs ADHelper.FindObjects on a background thread and writes back
 * through SearchFinished. saveButton_Click reads every panel back by tag, validates it, fills
 * newFilters and sets DialogResult.OK, while deleted stored rows collect their IDs in
 * deleteFilters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using ADFastReporterLib;

namespace ADFastReporter
{
    public partial class FilterManagerForm : Form
    {
        #region Declarations & Constructor
        
        //variables for dynamic layout
        private const int itemHeight = 45, valueWidth = 245, valueItemX = 375;

        //special tags for filter controls Panels
        private const string filterLinkTag = "LINK",
                              fieldTag = "FIELD",
                              operationTag = "OPERATION",
                              valueTag = "VALUE",
                              valueNumericTag = "_NUM",
                              valueDateTag = "_DT",
                              valueMulti1Tag = "_MULTI_1",
                              valueMulti2Tag = "_MULTI_2",
                              valueRelativeTag = "_REL",
                              valueCBTag = "_CB",
                              valueACCTag = "_ACC",
                              valueGSTag = "_INT64",
                              valueUSRACCTag = "_USRACC",
                              valueCNTag = "_CN",
                              progressTag = "PROGRESS",
                              findTag = "FIND",
                              labelTag = "LABELS",
                              infoTag = "INFO";

        //current report form
        private ReportForm reportForm;

        //current report type
        private ReportType reportType;

        //current connection
        private Connection connection;

        //should prevent event handlers from firing during filter object setup
        private bool initializing;

        /// <summary>
        /// Rebuilt from scratch on each Save click, with one ReportFilter for each panel whose
        /// field is chosen, in on-screen order. It is complete only after DialogResult becomes OK;
        /// a failed validation leaves it partly filled.
        /// </summary>
        public List<ReportFilter> newFilters { get; set; }

        /// <summary>
        /// IDs of stored filters whose rows the user removed. It is created by Setup, so Setup must
        /// run before any delete button can be clicked. Rows that were never saved carry no ID and
        /// add nothing here.
        /// </summary>
        public List<int> deleteFilters { get; set; }

        /// <summary>
        /// Bundles everything the background search and its UI callback need, because
        /// ParameterizedThreadStart passes a single object to DoSearch.
        /// </summary>
        private class FindDNParams
        {
            public TextBox dnTextBox;
            public TextBox cnTextBox;
            public ProgressBar progressBar;
            public string filter;
            public Button searchButton;

            /// <summary>
            /// Captures the two text boxes to fill, the progress bar to hide, the finished LDAP
            /// filter and the button to re-enable when the search ends.
            /// </summary>
            public FindDNParams(TextBox DNtextBox, TextBox CNtextBox, ProgressBar pBar, string searchFilter, Button button)
            {
                this.dnTextBox = DNtextBox;
                this.cnTextBox = CNtextBox;
                this.progressBar = pBar;
                this.filter = searchFilter;
                this.searchButton = button;
            }
        }

        /// <summary>
        /// Only builds the designer controls. Setup must be called before the form is shown,
        /// because AddFilterItem reads reportType to fill the field list.
        /// </summary>
        public FilterManagerForm()
        {
            InitializeComponent();
        }

        #endregion

        #region Control Helpers

        //create a text box for value input
        private Control CreateTextBox(string value = null)
        {
            // Free-text value box tagged plain "VALUE", which saveButton_Click reads as
            // TextBox.Text. The DN box of the lookup rows uses the same tag and is read the same
            // way.
            TextBox output = new TextBox();

            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            output.Tag = valueTag;
            if (!String.IsNullOrEmpty(value)) output.Text = value;

            return output;
        }

        //create a check box (combo box) for value input
        private Control CreateBoolCB(string value = null, string tag = null)
        {
            // Boolean value picker built as a drop-down list, so the user can only choose TRUE or
            // FALSE, and an empty Text means nothing was picked.
            ComboBox output = new ComboBox();

            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Items.Add("TRUE");
            output.Items.Add("FALSE");
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            // "VALUE_CB" equals valueTag + valueCBTag, the tag saveButton_Click matches. With
            // valueUSRACCTag appended it becomes "VALUE_CB_USRACC", which is also saved as the
            // displayed text.
            output.Tag = "VALUE_CB";
            if (!String.IsNullOrEmpty(tag)) output.Tag = output.Tag + tag;

            // SelectedItem only matches an item in the list, so a stored value other than exactly
            // TRUE or FALSE leaves the box with no selection.
            if (!String.IsNullOrEmpty(value)) output.SelectedItem = value;

            return output;
        }

        //create a container to hold object type options list
        private Control CreateObjectTypeCB(string value = null)
        {
            // Object type choice. It is tagged "VALUE_CB", so the saved value is the displayed
            // word itself, for example "Group".
            ComboBox output = new ComboBox();

            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Items.Add("User");
            output.Items.Add("Contact");
            output.Items.Add("Group");
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            output.Tag = "VALUE_CB";

            if (!String.IsNullOrEmpty(value)) output.SelectedItem = value;

            return output;
        }

        //create a combos for EN user account dial-in
        private Control CreateDialInCB(string value = null)
        {
            // Dial-in choice. It is also saved by its displayed text, so the whole phrase, for
            // example "Deny access", becomes the filter value.
            ComboBox output = new ComboBox();

            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Items.Add("Allow access");
            output.Items.Add("Deny access");
            output.Items.Add("Control access through NPS Network Policy");
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            output.Tag = "VALUE_CB";

            if (!String.IsNullOrEmpty(value)) output.SelectedItem = value;

            return output;
        }

        //create a combobox for SamAccountTypes
        private Control CreateAccTypeCB(Object value = null)
        {
            // Lists name/number pairs from ReportField.GetSamAccTypes. DisplayMember "key" shows
            // the name, and Save reads the pair's Value, so the number is what gets stored.
            ComboBox output = new ComboBox();
            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            foreach (KeyValuePair<string, int> kvp in ReportField.GetSamAccTypes())
            {
                output.Items.Add(kvp);
            }
            output.DisplayMember = "key";
            output.ValueMember = "value";
            // "VALUE_CB_ACC" makes saveButton_Click cast SelectedItem to KeyValuePair<string,
            // int>. Only int-valued lists can carry this tag, and long-valued lists use
            // "VALUE_CB_INT64" instead.
            output.Tag = "VALUE_CB_ACC";

            // Selection works by pair equality, so callers rebuild a KeyValuePair with the same
            // name and number as the list item, as AddFilterItem does from the stored number.
            if (value != null) output.SelectedItem = value;

            return output;
        }

        //create a combobox for EN group types
        private Control CreateGroupTypeCB(Object value = null)
        {
            // Group type pairs hold long values, so this box is tagged "VALUE_CB_INT64" and is
            // saved through a KeyValuePair<string, long> cast.
            ComboBox output = new ComboBox();
            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            foreach (KeyValuePair<string, long> kvp in ReportField.GetGroupTypes())
            {
                output.Items.Add(kvp);
            }
            output.DisplayMember = "key";
            output.ValueMember = "value";
            output.Tag = "VALUE_CB_INT64";

            if (value != null) output.SelectedItem = value;

            return output;
        }

        //create a combobox for EN group scopes
        private Control CreateGroupScopeCB(Object value = null)
        {
            // Group scope pairs are int-valued, which is why this box reuses the "VALUE_CB_ACC"
            // tag and the int cast in saveButton_Click.
            ComboBox output = new ComboBox();
            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            foreach (KeyValuePair<string, int> kvp in ReportField.GetGroupScopes())
            {
                output.Items.Add(kvp);
            }
            output.DisplayMember = "key";
            output.ValueMember = "value";
            output.Tag = "VALUE_CB_ACC";

            if (value != null) output.SelectedItem = value;

            return output;
        }

        //create a combobox for EN GPO state
        private Control CreateGPOStateCB(Object value = null)
        {
            // GPO state pairs are int-valued as well and share the "VALUE_CB_ACC" tag and save
            // path.
            ComboBox output = new ComboBox();
            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            foreach (KeyValuePair<string, int> kvp in ReportField.GetGPOStates())
            {
                output.Items.Add(kvp);
            }
            output.DisplayMember = "key";
            output.ValueMember = "value";
            output.Tag = "VALUE_CB_ACC";

            if (value != null) output.SelectedItem = value;

            return output;
        }

        //create a combobox for EN System Flags state
        private Control CreateSysFlagsCB(Object value = null)
        {
            // System flag pairs are long-valued, so the box is tagged "VALUE_CB_INT64" like the
            // group type box.
            ComboBox output = new ComboBox();
            output.DropDownStyle = ComboBoxStyle.DropDownList;
            output.Location = new Point(valueItemX, 20);
            output.Size = new Size(valueWidth, 21);
            foreach (KeyValuePair<string, long> kvp in ReportField.GetSysFlags())
            {
                output.Items.Add(kvp);
            }
            output.DisplayMember = "key";
            output.ValueMember = "value";
            output.Tag = "VALUE_CB_INT64";

            if (value != null) output.SelectedItem = value;

            return output;
        }

        //create a text box + find DN button + progress bar combo for searching by value
        private Control[] CreateADOFilter(string value = null)
        {
            // Six controls across two lines: CN box, DN box, two labels, Find DN button and
            // progress bar. Callers set the panel height to 2 * itemHeight = 90 so the second line
            // at y = 45 and the bar at y = 70 are visible.
            Control[] output = new Control[6];

            //CN text box
            TextBox output1 = new TextBox();
            output1.Location = new Point(valueItemX + 20, 20);
            // The CN box starts at 375 + 20 = 395 and is 245 - 105 = 140 wide, so it ends at 535,
            // just left of the Find DN button placed at 375 + 245 - 75 = 545.
            output1.Size = new Size(valueWidth - 105, 21);
            output1.Tag = valueTag + valueCNTag;
            // When editing, the CN box is filled from the stored DN through ADHelper.ProcessDN,
            // and the DN box below holds the full stored value.
            if (!String.IsNullOrEmpty(value)) output1.Text = ADHelper.ProcessDN(value, 2);
            output[0] = output1;
            //DN text box
            TextBox output2 = new TextBox();
            output2.Location = new Point(valueItemX + 20, itemHeight);
            output2.Size = new Size(valueWidth - 20, 21);
            // The DN box carries the plain value tag, so its text is what saveButton_Click stores
            // as the filter value.
            output2.Tag = valueTag;
            if (!String.IsNullOrEmpty(value)) output2.Text = value;
            output[1] = output2;
            //CN label
            Label output3 = new Label();
            output3.Location = new Point(valueItemX - 5, 23);
            output3.AutoSize = true;
            output3.Text = "CN:";
            output3.Tag = labelTag;
            output[2] = output3;
            //DN label
            Label output4 = new Label();
            // The DN caption starts at 375 - 105 = 270 on the second line, to the left of the DN
            // box.
            output4.Location = new Point(valueItemX - 105, itemHeight+3);
            output4.AutoSize = true;
            output4.Text = "DN(Distinguished Name):";
            output4.Tag = labelTag;
            output[3] = output4;
            //find DN button
            Button findDNButton = new Button();
            findDNButton.Location = new Point(valueItemX + valueWidth - 75, 18);
            findDNButton.Text = "Find DN";
            findDNButton.FlatStyle = FlatStyle.Flat;
            // The handler finds this row's CN box, DN box, progress bar and field combo by tag
            // among the button's siblings, so all of them must share one panel.
            findDNButton.Click += new System.EventHandler(this.FindDNButton_Click);
            findDNButton.Tag = findTag;
            output[4] = findDNButton;
            //progress bar
            ProgressBar output5 = new ProgressBar();
            output5.Location = new Point(valueItemX + 20, itemHeight + 25);
            output5.Size = new Size(valueWidth - 20, 21);
            output5.Style = ProgressBarStyle.Marquee;
            output5.Maximum = 50;
            output5.MarqueeAnimationSpeed = 40;
            output5.Hide();
            // Tagged "PROGRESS" so RemoveValueControls and FieldsCB_SelectedIndexChanged clear it
            // along with the other value controls.
            output5.Tag = progressTag;
            output[5] = output5;

            return output;
        }

        //searches for objects based on user provided filter
        private void FindDNButton_Click(object sender, EventArgs e)
        {
            // Raised before the worker starts and cleared by DoSearch. saveButton_Click polls it
            // after starting a lookup itself.
            searchInProgress = true;

            //pointers to elements
            TextBox cnTextBox = null, dnTextBox = null;
            ProgressBar progressBar = null;
            ReportField selectedField = null;

            // Scans this row's panel by tag. The loop breaks once all four controls have been
            // found, but the break only fires on the last of them to be reached.
            foreach (Control child in ((Button)sender).Parent.Controls)
            {
                if (child.Tag != null && child.Tag is string && child.Tag.ToString().Equals(valueTag))
                {
                    dnTextBox = (TextBox)child;
                    if (cnTextBox != null && progressBar != null && selectedField != null) break;
                }
                if (child.Tag != null && child.Tag is string && child.Tag.ToString().Equals(valueTag + valueCNTag))
                {
                    cnTextBox = (TextBox)child;
                    if (dnTextBox != null && progressBar != null && selectedField != null) break;
                }
                if (child.Tag != null && child.Tag is string && child.Tag.ToString().Equals(progressTag))
                {
                    progressBar = (ProgressBar)child;
                    if (dnTextBox != null && cnTextBox != null && selectedField != null) break;
                }
                if (child.Tag != null && child.Tag is string && child.Tag.ToString().Equals(fieldTag))
                {
                    selectedField = (ReportField)((ComboBox)child).SelectedItem;
                    if (dnTextBox != null && cnTextBox != null && progressBar != null) break;
                }
            }

            // The base filter matches any class and is narrowed by the field's DataType:
            // member-type fields look for users, contacts and groups, primary group and membership
            // fields look only for groups, and so on.
            string objectsFilter = "(objectClass=*)";
            if (ReportField.IsMemberType(selectedField.DataType)) objectsFilter = "(|(objectClass=user)(objectClass=contact)(objectClass=group))";
            else if (selectedField.DataType == (int)ReportField.FieldType.PrimaryGroup || ReportField.IsMembershipType(selectedField.DataType)) objectsFilter = "(objectClass=group)";
            else if (selectedField.DataType == (int)ReportField.FieldType.ManagedAccounts) objectsFilter = "(|(objectClass=user)(objectClass=contact)(objectClass=group)(objectClass=computer))";
            else if (selectedField.DataType == (int)ReportField.FieldType.ManagedBy) objectsFilter = "(|(objectClass=user)(objectClass=contact)(objectClass=group))";
            else if (selectedField.DataType == (int)ReportField.FieldType.ForwardTo) objectsFilter = "(&(|(objectClass=user)(objectClass=contact)(objectClass=group))(proxyAddresses=*)(!showInAdvancedViewOnly=TRUE))";

            // The typed CN is escaped so characters the user enters cannot change the filter's
            // structure before the prefix wildcard is appended.
            string searchStrSub = EscapeLdapFilterValue(cnTextBox.Text);
            // Example: CN text "Sales (EU)" with a membership field gives
            // "(&(objectClass=group)(cn=Sales \28EU\29*))". An empty CN gives "(cn=*)", which
            // matches any object that has a cn.
            string filter = objectsFilter.Insert(0, "(&")+"(cn=" + searchStrSub + "*))";

            // The bar stays visible and the button stays disabled until SearchFinished runs on the
            // UI thread.
            progressBar.Show();
            ((Button)sender).Enabled = false;

            Object param = new FindDNParams(dnTextBox, cnTextBox, progressBar, filter, (Button)sender);
            // The search runs on a background thread so the form stays responsive, and
            // IsBackground keeps it from holding the process open when the application exits.
            new Thread(new ParameterizedThreadStart(DoSearch)) { IsBackground = true }.Start(param);
        }

        //escapes the special characters of a value placed into an LDAP filter
        private static string EscapeLdapFilterValue(string value)
        {
            // Null or empty input is returned unchanged.
            if (String.IsNullOrEmpty(value)) return value;

            StringBuilder escaped = new StringBuilder();
            foreach (char c in value)
            {
                // Backslash, asterisk, both parentheses and NUL become a backslash plus two hex
                // digits, the LDAP filter escape form. For example "a*b" becomes "a\2ab", so the
                // star matches literally.
                switch (c)
                {
                    case '\\': escaped.Append("\\5c"); break;
                    case '*': escaped.Append("\\2a"); break;
                    case '(': escaped.Append("\\28"); break;
                    case ')': escaped.Append("\\29"); break;
                    case '\0': escaped.Append("\\00"); break;
                    default: escaped.Append(c); break;
                }
            }
            return escaped.ToString();
        }

        //create a text box + find DN button + progress bar combo for searching by value
        private Control[] CreateContainerFilter(string value = null)
        {
            // Same two-line layout as CreateADOFilter but with five controls: there is no progress
            // bar, and the button opens a container browser instead of searching.
            Control[] output = new Control[5];

            //CN text box
            TextBox output1 = new TextBox();
            output1.Location = new Point(valueItemX + 20, 20);
            output1.Size = new Size(valueWidth-105, 21);
            output1.Tag = valueTag + valueCNTag;
            if (!String.IsNullOrEmpty(value)) output1.Text = ADHelper.ProcessDN(value, 2);
            // Both boxes are read-only, so they can only be filled by BrowseContainer_Click from
            // the dialog.
            output1.ReadOnly = true;
            output[0] = output1;
            //DN text box
            TextBox output2 = new TextBox();
            output2.Location = new Point(valueItemX + 20, itemHeight);
            output2.Size = new Size(valueWidth - 20, 21);
            output2.Tag = valueTag;
            if (!String.IsNullOrEmpty(value)) output2.Text = value;
            output2.ReadOnly = true;
            output[1] = output2;
            //CN label
            Label output3 = new Label();
            output3.Location = new Point(valueItemX - 5, 23);
            output3.AutoSize = true;
            output3.Text = "CN:";
            output3.Tag = labelTag;
            output[2] = output3;
            //DN label
            Label output4 = new Label();
            output4.Location = new Point(valueItemX - 105, itemHeight+3);
            output4.AutoSize = true;
            output4.Text = "DN(Distinguished Name):";
            output4.Tag = labelTag;
            output[3] = output4;
            //find DN button
            Button output5 = new Button();
            output5.Location = new Point(valueItemX + valueWidth - 75, 18);
            output5.Text = "Browse";
            output5.FlatStyle = FlatStyle.Flat;
            // Browse opens a picker. Nothing here sets searchInProgress.
            output5.Click += new System.EventHandler(this.BrowseContainer_Click);
            // The findTag lets value-control removal clear this button too. saveButton_Click also
            // records it as findDNButton, since it matches on the tag alone.
            output5.Tag = findTag;
            output[4] = output5;

            return output;
        }

        //browses the selected domain for a container
        private void BrowseContainer_Click(object sender, EventArgs e)
        {
            //pointers to elements
            TextBox cnTextBox = null, dnTextBox = null;

            // Locates this row's DN and CN boxes by tag among the Browse button's siblings.
            foreach (Control child in ((Button)sender).Parent.Controls)
            {
                if (child.Tag != null && child.Tag is string && child.Tag.ToString().Equals(valueTag))
                {
                    dnTextBox = (TextBox)child;
                    if (cnTextBox != null) break;
                }
                if (child.Tag != null && child.Tag is string && child.Tag.ToString().Equals(valueTag + valueCNTag))
                {
                    cnTextBox = (TextBox)child;
                    if (dnTextBox != null) break;
                }
            }

            // The dialog is disposed when the block ends, whatever the result.
            using(SelectContainer f = new SelectContainer())
            {
                // The dialog receives the form's current connection, the same one the DN search
                // uses.
                f.Setup(this.connection);
                // Only an OK result writes the container's DN and common name. Cancel leaves both
                // boxes as they were.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    dnTextBox.Text = f.SelectedContainer;
                    cnTextBox.Text = f.CommonName;
                }
            }
        }

        //create a calendar/date controls
        private Control[] CreateDateFilter(FilterOperations.Operations operation, string value = null)
        {
            // These operations need no value, so no value controls are created.
            if (new[] { FilterOperations.Operations.Today, FilterOperations.Operations.Yesterday, FilterOperations.Operations.Tomorrow,
                    FilterOperations.Operations.PriorYear, FilterOperations.Operations.BeyondYear, FilterOperations.Operations.IsBeforeToday,
                    FilterOperations.Operations.ThisMonth, FilterOperations.Operations.ThisYear, FilterOperations.Operations.InTheNext3Months,
                    FilterOperations.Operations.InTheNextMonth }.Contains(operation))
                return new Control[] { };

            // Day-count operations get a whole-number box from 1 to 10000 with a "days" caption.
            // The box's "VALUE_NUM" tag makes saveButton_Click store the number as an integer
            // string.
            if ((operation == FilterOperations.Operations.LessThanDaysAgo) || (operation==FilterOperations.Operations.GreaterThanDaysAgo))
            {
                NumericUpDown output1 = new NumericUpDown();
                output1.Tag = "VALUE_NUM";
                output1.Location = new Point(valueItemX, 20);
                output1.Size = new Size(61, 21);
                output1.Minimum = 1;
                output1.Maximum = 10000;
                output1.DecimalPlaces = 0;
                Label output2 = new Label();
                // The "LABELS" tag lets value-control removal clear the caption together with the
                // box.
                output2.Tag = "LABELS";
                output2.Text = "days";
                output2.AutoSize = true;
                output2.Location = new Point(valueItemX + 61, 23);
                if (!String.IsNullOrEmpty(value)) output1.Text = value;
                return new Control[] { output1, output2 };
            }

            // Relative operations pair a count with a before/after combo. Save stores them as
            // "count;BEFORE" or "count;AFTER", and the block below reads that form back.
            if ((operation == FilterOperations.Operations.InTheLast) || (operation == FilterOperations.Operations.NotInTheLast))
            {
                NumericUpDown output1 = new NumericUpDown();
                output1.Tag = "VALUE_NUM";
                output1.Location = new Point(valueItemX, 20);
                output1.Size = new Size(61, 21);
                output1.Minimum = 1;
                output1.Maximum = 10000;
                output1.DecimalPlaces = 0;
                ComboBox output2 = new ComboBox();
                output2.DropDownStyle = ComboBoxStyle.DropDownList;
                output2.Tag = "VALUE_REL";
                output2.Location = new Point(valueItemX + 61 + 5, 20);
                output2.Size = new Size(122, 21);
                output2.Items.Add("before today's date");
                output2.Items.Add("after today's date");
                output2.SelectedIndex = 0;

                if (!String.IsNullOrEmpty(value))
                {
                    // Example: "30;BEFORE" sets the count to 30 and selects index 0. Any second
                    // part other than BEFORE selects index 1, and a value without exactly one ';'
                    // is logged while the controls keep their defaults.
                    string[] values = value.Split(';');
                    if (values.Length == 2)
                    {
                        output1.Text = values[0];
                        if (values[1].Equals("BEFORE")) output2.SelectedIndex = 0;
                        else output2.SelectedIndex = 1;
                    }
                    else ADFastReporterLib.Logger.WriteLog("Error processing relative date values. Value = " + value);
                }

                return new Control[] { output1, output2 };
            }

            // Date-range operations get two pickers tagged MULTI_1 and MULTI_2 with an "and"
            // caption. Save joins the two dates as "first;second".
            if (operation == FilterOperations.Operations.IsBetweenDates || operation == FilterOperations.Operations.IsNotBetweenDatess)
            {
                DateTimePicker output1 = new DateTimePicker();
                output1.Format = DateTimePickerFormat.Short;
                output1.Tag = valueTag + valueDateTag + valueMulti1Tag;
                output1.Location = new Point(valueItemX, 20);
                output1.Size = new Size(107, 21);

                Label output2 = new Label();
                output2.Text = "and";
                output2.Location = new Point(valueItemX + 107 + 3, 23);
                output2.AutoSize = true;
                // "LABELS_DT" still starts with the labels tag, so prefix-based removal clears
                // this caption too.
                output2.Tag = "LABELS_DT";

                DateTimePicker output3 = new DateTimePicker();
                output3.Format = DateTimePickerFormat.Short;
                output3.Location = new Point(valueItemX + 137, 20);
                output3.Size = new Size(107, 21);
                output3.Tag = valueTag + valueDateTag + valueMulti2Tag;

                if (!String.IsNullOrEmpty(value))
                {
                    // A stored range is split on ';'. Anything but two parts is logged and both
                    // pickers keep their default date.
                    string[] values = value.Split(';');
                    if (values.Length == 2)
                    {
                        output1.Text = values[0];
                        output3.Text = values[1];
                    }
                    else ADFastReporterLib.Logger.WriteLog("Error processing multi date values. Value = " + value);
                }
                
                return new Control[] { output1, output2, output3 };
            }

            // Any other date operation gets one picker tagged "VALUE_DT", saved with
            // ToShortDateString. Only the first of the three slots is filled.
            Control[] output = new Control[3];

            //create a calendar control
            DateTimePicker outputItem = new DateTimePicker();
            outputItem.Format = DateTimePickerFormat.Short;
            outputItem.Location = new Point(valueItemX, 20);
            outputItem.Tag = valueTag + valueDateTag;

            outputItem.Size = new Size(valueWidth, 21);
            if (!String.IsNullOrEmpty(value)) outputItem.Text = value;

            output[0] = outputItem;

            return output;
        }
        #endregion

        #region Form Events

        //dynamic form layout helper
        private int filterItemY = 3;

        //initialize filter form controls
        public void Setup(ADFastReporterLib.ReportType reportTypeObj, ADFastReporterLib.Connection connectionObj, ADFastReporterLib.ReportForm reportObj = null)
        {
            // Raised while rows are rebuilt so OperationsCB_SelectedIndexChanged does not add
            // value controls that AddFilterItem adds itself. It is lowered at the end.
            initializing = true;
            // Resets the deletion list every time the form is set up.
            deleteFilters = new List<int>();
            reportForm = reportObj;
            reportType = reportTypeObj;
            connection = connectionObj;

            if (reportForm != null)
            { //edit a report filters
                // Editing: one row per stored filter, each keeping its stored link value and
                // appended at the end (childIndex -1).
                foreach (ReportFilter filter in reportForm.Filters)
                {
                    AddFilterItem(filter, filter.FilterLink, -1);
                }
                // A report with no filters still starts with one blank row.
                if (reportForm.Filters.Count == 0) AddFilterItem(null);
            }
            else AddFilterItem(null); //create a filter for new report
            // Keeps Save focused so pressing Enter saves.
            saveButton.Focus();
            initializing = false;
        }

        //clicking the add button
        private void addButton_Click(object sender, EventArgs e)
        {
            try
            {
                // filterItemY is still at its start value 3 only when no row exists. The first row
                // then gets no link label, and later rows get an AND link (0).
                AddFilterItem(null, (filterItemY == 3) ? -1 : 0);
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user instead of escaping the click handler.
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Filter manager - add new filter"), false);
            }
        }
        #endregion

        #region Other fillter form events
        //adding new filter item
        private void AddFilterItem(ADFastReporterLib.ReportFilter filter, int filterLink = -1, int childIndex=-1)
        {
            // One panel per filter row, 730 wide and 45 high. DN and container rows are doubled to
            // 90.
            Panel panelFilterItem = new Panel();
            panelFilterItem.Location = new Point(3, filterItemY);
            panelFilterItem.Size = new Size(730, itemHeight);
            // The tag holds the stored filter's ID, or null for a new row. saveButton_Click turns
            // null into -1.
            panelFilterItem.Tag = (filter != null) ? filter._ID : (object)null;
            panelFilterItem.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            
            Label lblLink = null, lblLinkLine = null;
            // Link value 0 draws a bold AND label and a sunken line across the row. Their tags
            // "LINK" and "LINK_LABELS" both start with the link tag, so DeleteBtn_Click can strip
            // them from whichever row becomes first.
            if (filterLink == 0)
            {
                lblLink = new Label();
                lblLink.Text = "AND";
                lblLink.AutoSize = false;
                lblLink.Size = new Size(40, 20);
                lblLink.Padding = new Padding(5, 0, 0, 0);
                lblLink.Font = new Font(lblLink.Font, FontStyle.Bold);
                lblLink.Location = new Point(0, 0);
                lblLink.Tag = filterLinkTag;

                lblLinkLine = new Label();
                lblLinkLine.Text = "";
                lblLinkLine.BorderStyle = BorderStyle.Fixed3D;
                lblLinkLine.AutoSize = false;
                lblLinkLine.Size = new Size(panelFilterItem.Size.Width - 30, 2);
                lblLinkLine.Location = new Point(40, 5);
                lblLinkLine.Tag = "LINK_LABELS";
            }
            // Link value 1 draws only a plain OR label. Any other value, such as -1, draws no
            // connector.
            if (filterLink == 1)
            {
                lblLink = new Label();
                lblLink.Text = "OR";
                lblLink.AutoSize = false;
                lblLink.Size = new Size(40, 20);
                lblLink.Padding = new Padding(5, 0, 0, 0);
                lblLink.Location = new Point(0, 0);
                lblLink.Tag = filterLinkTag;
            }

            Button deleteBtn = new Button();
            deleteBtn.Click += new EventHandler(this.DeleteBtn_Click);
            deleteBtn.Location = new Point(625 + 5, 18);
            deleteBtn.Size = new Size(20, 23);
            deleteBtn.Text = "-";
            deleteBtn.FlatStyle = FlatStyle.Flat;
            // The delete button carries the same ID as its panel, so DeleteBtn_Click can record
            // the stored filter for deletion.
            deleteBtn.Tag = (filter != null) ? filter._ID : (object)null;
            mainToolTip.SetToolTip(deleteBtn, "Remove this filter?");

            Button orBtn = new Button();
            // OR and AND insert a new linked row directly below this one.
            orBtn.Click += new EventHandler(this.OrBtn_Click);
            orBtn.Location = new Point(649, 18);
            orBtn.Size = new Size(33, 23);
            orBtn.Text = "OR";
            orBtn.FlatStyle = FlatStyle.Flat;

            Button andBtn = new Button();
            andBtn.Click += new EventHandler(this.AndBtn_Click);
            andBtn.Location = new Point(681, 18);
            andBtn.Size = new Size(40, 23);
            andBtn.Text = "AND";
            andBtn.FlatStyle = FlatStyle.Flat;

            ComboBox cbFields = new ComboBox();
            cbFields.FlatStyle = FlatStyle.Flat;
            // Only fields whose NoFilter flag is false can be chosen.
            cbFields.Items.AddRange(reportType.FieldsList.FindAll(s => !s.NoFilter).ToArray());
            cbFields.Location = new Point(5, 20);
            cbFields.Size = new Size(250, 21);
            cbFields.Tag = fieldTag;
            // A field change refills the operation list and clears the row's value controls.
            cbFields.SelectedIndexChanged += new EventHandler(this.FieldsCB_SelectedIndexChanged);
            cbFields.MouseEnter += new EventHandler(this.FieldsCB_MouseEnter);

            ComboBox cbOperations = new ComboBox();
            cbOperations.FlatStyle = FlatStyle.Flat;
            cbOperations.Location = new Point(260, 20);
            cbOperations.Size = new Size(110, 21);
            cbOperations.DropDownWidth = 150;
            cbOperations.Tag = operationTag;
            cbOperations.SelectedIndexChanged += new EventHandler(this.OperationsCB_SelectedIndexChanged);
            // The operation combo stays hidden, and for new rows also disabled, until a field is
            // chosen.
            cbOperations.Hide();

            panelFilterItem.Controls.Add(deleteBtn);
            panelFilterItem.Controls.Add(orBtn);
            panelFilterItem.Controls.Add(andBtn);
            if (lblLink != null)
            {
                panelFilterItem.Controls.Add(lblLink);
                panelFilterItem.Controls.Add(lblLinkLine);
            }
            panelFilterItem.Controls.Add(cbFields);
            panelFilterItem.Controls.Add(cbOperations);
            controlPanel.Controls.Add(panelFilterItem);
            // The new panel is moved just below the panel whose OR/AND button was clicked.
            // Example: a click on the row at index 2 places the new row at index 3.
            if (childIndex > -1)
            {
                controlPanel.Controls.SetChildIndex(panelFilterItem, childIndex+1);
                panelFilterItem.TabIndex = childIndex+1;
            }

            // The field is set before the operation because the field handler, which initializing
            // does not suppress, refills the operation list. The operation can only be selected
            // once that list exists.
            if (filter != null) cbFields.SelectedItem = filter.Field;
            if (filter != null) cbOperations.SelectedItem = filter.Operation;
            else cbOperations.Enabled = false;

            //add value controls
            if (filter!=null 
                && (filter.Operation.OperatorType!=FilterOperations.Operations.IsEmpty 
                    && filter.Operation.OperatorType != FilterOperations.Operations.IsNotEmpty))
            {
                // Value controls are chosen by the field's DataType in the same way as
                // OperationsCB_SelectedIndexChanged and filled from the stored value. The IsEmpty
                // and IsNotEmpty operations get none.
                if (ReportField.UseTextBoxControls(filter.Field.DataType))
                    panelFilterItem.Controls.Add(CreateTextBox(filter.Value));
                else if (ReportField.UseBoolCB(filter.Field.DataType))
                    panelFilterItem.Controls.Add(CreateBoolCB(filter.Value));
                else if (filter.Field.DataType >= (int)ReportField.FieldType.LogonScript && filter.Field.DataType <= (int)ReportField.FieldType.TrustedToAuthForDelegation)
                    panelFilterItem.Controls.Add(CreateBoolCB(filter.Value, valueUSRACCTag));
                else if (filter.Field.DataType == (int)ReportField.FieldType.SamAccountType)
                    panelFilterItem.Controls.Add(CreateAccTypeCB(new KeyValuePair<string, int>(ReportField.GetSamAccType(Convert.ToInt32(filter.Value)), Convert.ToInt32(filter.Value))));
                else if (ReportField.UseContainerControls(filter.Field.DataType))
                {
                    // DN-style rows need the second line, so the panel doubles to 2 * 45 = 90.
                    panelFilterItem.Height = (itemHeight*2);
                    panelFilterItem.Controls.AddRange(CreateContainerFilter(filter.Value));
                }
                else if (ReportField.UseADOControls(filter.Field.DataType))
                {
                    panelFilterItem.Height = (itemHeight * 2);
                    panelFilterItem.Controls.AddRange(CreateADOFilter(filter.Value));
                }
                else if (filter.Field.DataType == (int)ReportField.FieldType.GroupType)
                    panelFilterItem.Controls.Add(CreateGroupTypeCB(new KeyValuePair<string, long>(ReportField.GetGroupType(Convert.ToInt64(filter.Value)), Convert.ToInt64(filter.Value))));
                else if (filter.Field.DataType == (int)ReportField.FieldType.GroupScope)
                    panelFilterItem.Controls.Add(CreateGroupScopeCB(new KeyValuePair<string, int>(ReportField.GetGroupScope(Convert.ToInt32(filter.Value)), Convert.ToInt32(filter.Value))));
                else if (filter.Field.DataType == (int)ReportField.FieldType.GPOState)
                    panelFilterItem.Controls.Add(CreateGPOStateCB(new KeyValuePair<string, int>(ReportField.GetGPOState(Convert.ToInt32(filter.Value)), Convert.ToInt32(filter.Value))));
                else if (filter.Field.DataType == (int)ReportField.FieldType.SystemFlag)
                    panelFilterItem.Controls.Add(CreateSysFlagsCB(new KeyValuePair<string, long>(ReportField.GetSysFlag(Convert.ToInt64(filter.Value)), Convert.ToInt64(filter.Value))));
                else if (filter.Field.DataType == (int)ReportField.FieldType.ObjectType)
                    panelFilterItem.Controls.Add(CreateObjectTypeCB(filter.Value));
                else if (filter.Field.DataType == (int)ReportField.FieldType.NetworkAccessPermission)
                    panelFilterItem.Controls.Add(CreateDialInCB(filter.Value));
                else if (ReportField.UseDateControls(filter.Field.DataType))
                    panelFilterItem.Controls.AddRange(CreateDateFilter(filter.Operation.OperatorType, filter.Value));
            }

            //hack: when having filter item that is scrolled out of view when expanded
            //the filter manager form scrolls to that filter item
            controlPanel.ScrollControlIntoView(panelFilterItem);

            //update
            filterItemY = filterItemY + itemHeight;
            // Focus returns to Save after every added row.
            saveButton.Focus();
        }

        //clicking 'or' button
        private void OrBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The button's parent is the row panel and the panel's parent is controlPanel. The
                // panel's index there tells AddFilterItem where to insert the new OR row.
                AddFilterItem(null, 1, ((Button)sender).Parent.Parent.Controls.GetChildIndex(((Button)sender).Parent));
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Filter manager - add new filter"), false);
            }
        }

        //clicking 'and' button
        private void AndBtn_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as OrBtn_Click, but the new row is linked with AND.
                AddFilterItem(null, 0, ((Button)sender).Parent.Parent.Controls.GetChildIndex(((Button)sender).Parent));
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Filter manager - add new filter"), false);
            }
        }

        //on mouse ENTER - show tooltip for filed description
        private void FieldsCB_MouseEnter(object sender, EventArgs e)
        {
            // Shows the chosen field's description as a tooltip. The box has no selection before a
            // field is picked, and then no tooltip is set.
            ReportField item = (ReportField)((ComboBox)sender).SelectedItem;

            if (item != null) //should be, unless the combo box is empty :)
                mainToolTip.SetToolTip((Control)sender, item.Descripton);
        }

        //changing operations
        private void OperationsCB_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skipped while Setup is building rows, which add their own value controls.
            if (!initializing)
            {
                ReportField fieldObj = null;
                FilterOperations operationObj = null;
                bool valueControls;

                //flags same value controls as value control
                valueControls = false;

                // One pass over the row notes whether any "VALUE"-prefixed control exists and
                // finds the chosen field and operation.
                foreach (Control ctrl in ((ComboBox)sender).Parent.Controls)
                {
                    if (ctrl.Tag != null && ctrl.Tag is string && ctrl.Tag.ToString().StartsWith(valueTag)) valueControls = true;
                    
                    if (ctrl.Tag != null && ctrl.Tag is string && ctrl.Tag.ToString().Equals(fieldTag))
                        fieldObj = (ReportField)((ComboBox)ctrl).SelectedItem;

                    if (ctrl.Tag != null && ctrl.Tag is string && ctrl.Tag.ToString().Equals(operationTag))
                        operationObj = (FilterOperations)((ComboBox)ctrl).SelectedItem;
                }

                // With no operation, or an empty/not-empty test, the row needs no value, so any
                // existing value controls are removed.
                if (operationObj==null || operationObj.OperatorType == FilterOperations.Operations.IsEmpty || 
                    operationObj.OperatorType == FilterOperations.Operations.IsNotEmpty)
                {
                    //checkbox operator selected or operation is undefined
                    if (valueControls) RemoveValueControls(sender);
                    return;
                }

                //add value controls
                // Non-date value controls depend only on the field, so existing ones are kept.
                if (valueControls && !ReportField.UseDateControls(fieldObj.DataType)) return;
                // Same DataType chain as AddFilterItem, but every control starts empty.
                if (ReportField.UseTextBoxControls(fieldObj.DataType))
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateTextBox());
                }
                else if (ReportField.UseBoolCB(fieldObj.DataType))
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateBoolCB());
                }
                else if (fieldObj.DataType >= (int)ReportField.FieldType.LogonScript && fieldObj.DataType <= (int)ReportField.FieldType.TrustedToAuthForDelegation)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateBoolCB("", valueUSRACCTag));
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.SamAccountType)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateAccTypeCB());
                }
                else if (ReportField.UseADOControls(fieldObj.DataType))
                {
                    ((Panel)((ComboBox)sender).Parent).Height = 2 * itemHeight;
                    ((ComboBox)sender).Parent.Controls.AddRange(CreateADOFilter());
                }
                else if (ReportField.UseContainerControls(fieldObj.DataType))
                {
                    ((Panel)((ComboBox)sender).Parent).Height = 2 * itemHeight;
                    ((ComboBox)sender).Parent.Controls.AddRange(CreateContainerFilter());
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.GroupType)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateGroupTypeCB());
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.GroupScope)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateGroupScopeCB());
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.GPOState)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateGPOStateCB());
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.SystemFlag)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateSysFlagsCB());
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.ObjectType)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateObjectTypeCB());
                }
                else if (fieldObj.DataType == (int)ReportField.FieldType.NetworkAccessPermission)
                {
                    ((ComboBox)sender).Parent.Controls.Add(CreateDialInCB());
                }
                else if (ReportField.UseDateControls(fieldObj.DataType))
                {
                    //remove existing value controls
                    if (valueControls) RemoveValueControls(sender);

                    ((ComboBox)sender).Parent.Controls.AddRange(CreateDateFilter(operationObj.OperatorType));
                }
            }
        }

        //removes all value controls
        private void RemoveValueControls(object sender)
        {
            // Matches are collected first and removed afterwards, because removing controls while
            // enumerating the collection would break the loop.
            List<Control> toRemove = new List<Control>();
            foreach (Control ctrl in ((ComboBox)sender).Parent.Controls)
            {
                // Value, label, progress and find prefixes cover every value control.
                // "LINK_LABELS" starts with "LINK", not "LABELS", so the row's connector line is
                // kept. Panel height is left unchanged here.
                if (ctrl.Tag != null && ctrl.Tag is string)
                    if(ctrl.Tag.ToString().StartsWith(valueTag) || 
                        ctrl.Tag.ToString().StartsWith(labelTag) || 
                        ctrl.Tag.ToString().StartsWith(progressTag) || 
                        ctrl.Tag.ToString().StartsWith(findTag)) toRemove.Add(ctrl);
            }
            foreach (Control ctrl in toRemove)
            {
                ((ComboBox)sender).Parent.Controls.Remove(ctrl);
            }
        }

        //changing fields
        private void FieldsCB_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //get operations list for selected item
            List<FilterOperations> operationList = FilterOperations.GetOperations(((ReportField)((ComboBox)sender).SelectedItem).DataType);

            //fills in operations combobox
            ComboBox cbOperations = null;
            // Finds the operation combo and gathers this row's value controls in one pass, then
            // removes them after the loop.
            List<Control> toRemove = new List<Control>();
            foreach (Control ctrl in ((ComboBox)sender).Parent.Controls)
            {
                if (ctrl.Tag != null && ctrl.Tag is string)
                {
                    if (ctrl.Tag.ToString().Equals(operationTag)) cbOperations = (ComboBox)ctrl;
                    if (ctrl.Tag.ToString().StartsWith(valueTag) || 
                        ctrl.Tag.ToString().StartsWith(labelTag) || 
                        ctrl.Tag.ToString().StartsWith(progressTag) || 
                        ctrl.Tag.ToString().StartsWith(findTag)) toRemove.Add(ctrl);
                }
            }
            if (cbOperations != null)
            {
                // Clearing items, selection and text keeps a previous field's operation from
                // showing. The combo is not a drop-down list, so its text could otherwise remain.
                cbOperations.Items.Clear();
                cbOperations.SelectedItem = null;
                cbOperations.Text = "";
                foreach (FilterOperations op in operationList) cbOperations.Items.Add(op);
                // Enabled and shown, because rows start with the operation combo hidden and new
                // rows also start with it disabled.
                cbOperations.Enabled = true;
                cbOperations.Show();
                //remove any value controls
                foreach (Control ctrl in toRemove)
                {
                    ((ComboBox)sender).Parent.Controls.Remove(ctrl);
                }
                ((Panel)((ComboBox)sender).Parent).Height = itemHeight;
            }
        }

        //user clicking on remove filter button
        private void DeleteBtn_Click(object sender, EventArgs e)
        {
            //delete this filter

            //find which button was clicked on
            Button theButton = (Button)sender;
            // Stays -1 if the button's panel is not found in controlPanel, which skips the link
            // clean-up below.
            int currentControlIndex = -1;
            
            //get the "parent" the filter button is the child of
            foreach (Object kid in this.controlPanel.Controls)
            {
                if ((Control)kid == theButton.Parent)
                {
                    // Only rows loaded from a stored filter carry an ID to delete.
                    if (theButton.Tag != null) deleteFilters.Add((int)theButton.Tag);

                    //1. find which child controlPanel is the parent of the delete button
                    currentControlIndex = this.controlPanel.Controls.GetChildIndex((Control)theButton.Parent);

                    //2. remove found control
                    this.controlPanel.Controls.Remove((Control)theButton.Parent);

                    //3. adjust all children on the right
                    filterItemY = filterItemY - itemHeight;
                    break;
                }
            }
            // Whichever row is now first loses its AND/OR label and line, so the list never starts
            // with a connector.
            if (currentControlIndex > -1 && this.controlPanel.Controls.Count > 0)
            {
                List<Control> toRemove = new List<Control>();
                foreach (Control ctrl in ((Panel)this.controlPanel.Controls[0]).Controls)
                {
                    if (ctrl.Tag != null && ctrl.Tag is string && ctrl.Tag.ToString().StartsWith(filterLinkTag))
                        toRemove.Add(ctrl);
                }

                foreach (Control ctrl in toRemove)
                {
                    ((Panel)this.controlPanel.Controls[0]).Controls.Remove(ctrl);
                }
            }
            saveButton.Focus();
        }

        //when user clicks save button or ENTER
        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The list is rebuilt on each attempt, so a failed attempt leaves no filters
                // behind for the next one.
                newFilters = new List<ReportFilter>();
                // Panels are read in child order, which is the on-screen order, so each filter's
                // link describes how it joins the filter above it.
                foreach (Control panelControl in this.controlPanel.Controls)
                {
                    //field object
                    ReportField field = null;
                    FilterOperations operation = null;
                    string value = "";
                    string valueCN = ""; //only used by DN controls and BrowseContainer_Click
                    string filterLink = "";
                    Button findDNButton = null; //only used by DN controls
                    string value1 = ""; //for between dates
                    string value2 = ""; //for between dates
                    int relative = -1; //for relative dates

                    //find controls (and TAGS)
                    foreach (Control ctrl in panelControl.Controls)
                    {
                        if (ctrl.Tag is string)
                        {
                            // The link is the label text: "AND", "OR", or empty for a row without
                            // a connector.
                            if ((string)ctrl.Tag == filterLinkTag) filterLink = ((Label)ctrl).Text; //get filter link

                            //get field object
                            if ((string)ctrl.Tag == fieldTag) field = (ReportField)((ComboBox)ctrl).SelectedItem;

                            //get operation object
                            if ((string)ctrl.Tag == operationTag) operation = (FilterOperations)((ComboBox)ctrl).SelectedItem;

                            //get value
                            if ((string)ctrl.Tag == valueTag) value = ((TextBox)ctrl).Text;
                            // A tag can equal only one of these strings, so at most one of these
                            // checks fires for each control. The combo kind decides whether the
                            // text, an int pair value or a long pair value is saved.
                            if ((string)ctrl.Tag == valueTag + valueCBTag) value = ((ComboBox)ctrl).Text;
                            if ((string)ctrl.Tag == valueTag + valueCBTag + valueACCTag) value = Convert.ToString(((KeyValuePair<string, int>)((ComboBox)ctrl).SelectedItem).Value);
                            if ((string)ctrl.Tag == valueTag + valueCBTag + valueUSRACCTag) value = ((ComboBox)ctrl).Text;
                            if ((string)ctrl.Tag == valueTag + valueCNTag) valueCN = ((TextBox)ctrl).Text;
                            if ((string)ctrl.Tag == findTag) findDNButton = (Button)ctrl; //used when user enters partial CN into CN textbox and does not press the Find DN button
                            if ((string)ctrl.Tag == valueTag + valueCBTag + valueGSTag) value = Convert.ToString(((KeyValuePair<string, long>)((ComboBox)ctrl).SelectedItem).Value);
                            // Dates are saved with ToShortDateString, so their format follows the
                            // current culture.
                            if ((string)ctrl.Tag == valueTag + valueDateTag) value = ((DateTimePicker)ctrl).Value.ToShortDateString();
                            if ((string)ctrl.Tag == valueTag + valueDateTag + valueMulti1Tag) value1 = ((DateTimePicker)ctrl).Value.ToShortDateString();
                            if ((string)ctrl.Tag == valueTag + valueDateTag + valueMulti2Tag) value2 = ((DateTimePicker)ctrl).Value.ToShortDateString();
                            if ((string)ctrl.Tag == valueTag + valueRelativeTag) relative = ((ComboBox)ctrl).SelectedIndex;
                            // The number box's decimal Value is turned into an integer string, for
                            // example 30 becomes "30".
                            if ((string)ctrl.Tag == valueTag + valueNumericTag) value = Convert.ToInt32(((NumericUpDown)ctrl).Value).ToString();
                        }
                    }

                    //process multi values and relative dates values
                    if (!String.IsNullOrEmpty(value1) && !String.IsNullOrEmpty(value2))
                        value = value1 + ";" + value2;
                    // The count already read into value gets its direction appended. Example: 30
                    // with index 0 becomes "30;BEFORE", the form CreateDateFilter parses back.
                    if (relative > -1) value = value + ";" + ((relative == 0) ? "BEFORE" : "AFTER");

                    //2. validate the values
                    ValidatePanel((Panel)panelControl);
                    // Rows with no field chosen are skipped and produce no filter.
                    if (field!=null)
                    {
                        if (operation == null)
                        {
                            //operations no set
                            InvalidatePanel((Panel)panelControl);
                            MessageBox.Show("No operation selected. Please select an operation.", "No operation", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            // Returning leaves DialogResult unset, so the form stays open for the
                            // user to correct the row.
                            return;
                        }
                        if(operation.OperatorType!=FilterOperations.Operations.IsEmpty 
                            && operation.OperatorType!=FilterOperations.Operations.IsNotEmpty) //empty value requires different control check
                        {
                            // Checks the value against the field's raw DataType number. Only
                            // operations that take a value are checked.
                            switch (field.DataType)
                            {
                                case 2:
                                case 58:
                                case 61:
                                case 79:
                                case 80:
                                case 81:
                                case 82:
                                case 83:
                                    // Integer fields need a value Int32.TryParse accepts. An empty
                                    // value fails this check.
                                    int i;
                                    if (!Int32.TryParse(value, out i))
                                    {
                                        InvalidatePanel((Panel)panelControl);
                                        MessageBox.Show("'" + value + "' - invalid integer value!", "Invalid filter value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                    break;
                                case 3:
                                case 13:
                                case 21:
                                case 22:
                                case 23:
                                case 24:
                                case 25:
                                case 26:
                                case 27:
                                case 28:
                                case 30:
                                case 31:
                                case 32:
                                case 33:
                                case 35:
                                case 36:
                                case 37:
                                case 38:
                                case 39:
                                case 40:
                                case 41:
                                case 67:
                                case 68:
                                case 69:
                                case 70:
                                case 76:
                                case 77:
                                case 85:
                                case 86:
                                case 88:
                                case 89:
                                case 90:
                                case 91:
                                case 92:
                                    // Boolean fields need a non-empty value Boolean.TryParse
                                    // accepts. The TRUE/FALSE combo text passes, and an unpicked
                                    // combo gives empty text and fails.
                                    bool b;
                                    if (String.IsNullOrEmpty(value) || !Boolean.TryParse(value, out b))
                                    {
                                        InvalidatePanel((Panel)panelControl);
                                        MessageBox.Show("'" + value + "' - invalid boolean value!", "Invalid filter value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                    break;
                                case 19:
                                case 29:
                                    // Short fields need a value Int16.TryParse accepts, so numbers
                                    // outside -32768 to 32767 are refused.
                                    short s;
                                    if (!Int16.TryParse(value, out s))
                                    {
                                        InvalidatePanel((Panel)panelControl);
                                        MessageBox.Show("'" + value + "' - invalid short value!", "Invalid filter value", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                        return;
                                    }
                                    break;
                                //distinguned names filters validation check
                                case 4:
                                case 6:
                                case 7:
                                case 8:
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                case 14:
                                case 16:
                                case 17:
                                case 18:
                                case 20:
                                case 34:
                                case 42:
                                case 44:
                                case 45:
                                case 46:
                                case 47:
                                case 48:
                                case 49:
                                case 50:
                                case 51:
                                case 52:
                                case 53:
                                case 54:
                                case 55:
                                case 56:
                                case 57:
                                case 59:
                                case 60:
                                case 62:
                                case 64:
                                case 65:
                                case 66:
                                case 71:
                                case 73:
                                case 74:
                                case 75:
                                case 78:
                                case 84:
                                case 87:
                                // The cases listed above share the default branch, which only
                                // checks member and membership fields. All other DataTypes are
                                // accepted as they are.
                                default:
                                    //check for matching CN or DN
                                    if (ReportField.IsMembershipType(field.DataType) ||
                                        ReportField.IsMemberType(field.DataType))
                                    {
                                        //condition double check - in theory should not be as field.DataType corresponds to group membership type
                                        if (String.IsNullOrEmpty(value) && (String.IsNullOrEmpty(valueCN)))
                                        {
                                            InvalidatePanel((Panel)panelControl);
                                            MessageBox.Show("Distinguished names filter value is empty!\nPlease fill in DN or delete this filter.", "Invalid filter value",
                                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                        else if (String.IsNullOrEmpty(value) && !String.IsNullOrEmpty(valueCN))
                                        {
                                            //DN value is empty and CN value is not, need to find a matching DN value
                                            //if DN is empty user probably forgot to press SEARCH
                                            if (findDNButton != null)
                                            {
                                                // A CN without a DN starts the lookup on the user's
                                                // behalf, blocks the UI thread until the worker
                                                // clears searchInProgress, and then returns. The DN
                                                // is filled in afterwards by SearchFinished, so Save
                                                // must be pressed again.
                                                FindDNButton_Click(findDNButton, null);
                                                while (searchInProgress) Thread.Sleep(1000);
                                                return;
                                            }
                                            MessageBox.Show("Distinguished names filter value is empty!\nPlease fill in DN or delete this filter.", "Invalid filter value",
                                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                            return;
                                        }
                                    }
                                    break;
                            }
                        }
                        // The filter gets the panel's stored ID or -1, the report's ID or -1 for a
                        // new report, the field's ID, the operation, the composed value, the link
                        // text and the field itself.
                        this.newFilters.Add(new ADFastReporterLib.ReportFilter((panelControl.Tag == null) ? 
                                    -1 : (int)panelControl.Tag, (reportForm != null) ? reportForm._ID : -1, field._ID, 
                                    operation, value, filterLink, field));
                    }
                }
                // Setting DialogResult closes the modal form and tells the caller that newFilters
                // is complete.
                this.DialogResult = DialogResult.OK;
            }
            catch(Exception err)
            {
                // Any exception is logged and shown, and the form stays open.
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(err, "Filter manager - save."), false);
            }
        }

        //change invalid panel back color
        private void InvalidatePanel(Panel panel)
        {
            // Marks a row that failed validation with a light red background.
            panel.BackColor = Color.FromArgb(255, 205, 210);
        }

        //restore valid color
        private void ValidatePanel(Panel panel)
        {
            // Puts back the form's own background color.
            panel.BackColor = this.BackColor;
        }

        //true as long as an LDAP search is in progress
        private bool searchInProgress;

        //AD Search CN
        private const string ADOSearchCNField = "cn";

        //AD Search Distinguished Name
        private const string ADOSearchKeyField = "distinguishedname";

        //AD Search Description
        private const string ADOSearchDescField = "description";

        //Performs an LDAP search against current connection
        private void DoSearch(object param)
        {
            // Runs on the worker thread started by FindDNButton_Click and touches no controls
            // itself.
            if(connection!=null)
            {
                Dictionary<string, Dictionary<string, string>> adoResults = null;
                string ADOError = string.Empty;
                try
                {
                    // Each result is a dictionary whose keys include cn, distinguishedname and
                    // description, as SearchFinished reads them.
                    adoResults = ADHelper.FindObjects(connection, ((FindDNParams)param).filter);
                }
                catch (Exception ex)
                {
                    // The exception message is passed to the UI as the error text, and the full
                    // exception goes to the log.
                    ADOError = ex.Message;
                    ADFastReporterLib.ExceptionHelperLog.Log(ex, "Failed ADO filter search");
                }
                finally
                {
                    // The flag is cleared before SearchFinished. saveButton_Click may be blocking
                    // the UI thread on this flag, and SearchFinished needs that thread through
                    // Invoke, so clearing it later would leave both sides waiting.
                    searchInProgress = false;
                    SearchFinished(ADOError, adoResults, (FindDNParams)param);
                }
            }
            else
            {
                searchInProgress = false;
                // Reported on the UI thread, which also turns the search button back on.
                SearchFinished("No AD connection set.\nUse connection manager to create new default connection.", null, (FindDNParams)param);
            }
        }

        //Update the UI after search completion
        private void SearchFinished(String ErrorMessage, Dictionary<string, Dictionary<string, string>> Results, FindDNParams param)
        {
            // Called from the worker, it re-enters itself on the UI thread with Invoke and waits
            // there. The disposed check skips UI updates if the form has closed in the meantime.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<String, Dictionary<string, Dictionary<string, string>>, FindDNParams>(SearchFinished),
                            ErrorMessage, Results, param);
            }
            else if (!this.IsDisposed)
            {
                // The progress bar is hidden on every completed search, including errors.
                param.progressBar.Hide();
                if (String.IsNullOrEmpty(ErrorMessage))
                {
                    if (Results != null)
                    {
                        // With no match the user is told, and the method returns right away.
                        if (Results.Count == 0)
                        {
                            MessageBox.Show("No objects found.", "No results", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                            searchInProgress = false;
                            return;
                        }
                        else if (Results.Count > 1)
                        {
                            // Several matches fill a picker grid with DN, CN and description. Only
                            // an OK choice writes back to the row.
                            using (FilterSelectDNForm f = new FilterSelectDNForm())
                            {
                                foreach (Dictionary<string, string> dict in Results.Values)
                                {
                                    f.selectDataGridView.Rows.Add();
                                    f.selectDataGridView.Rows[f.selectDataGridView.RowCount - 1].Cells["DN"].Value = dict[ADOSearchKeyField];
                                    f.selectDataGridView.Rows[f.selectDataGridView.RowCount - 1].Cells["CN"].Value = dict[ADOSearchCNField];
                                    f.selectDataGridView.Rows[f.selectDataGridView.RowCount - 1].Cells["DESC"].Value = dict[ADOSearchDescField];
                                }
                                if (f.ShowDialog() == DialogResult.OK)
                                {
                                    param.dnTextBox.Text = f.SelectedDN;
                                    param.cnTextBox.Text = f.SelectedCN;
                                    searchInProgress = false;
                                }
                            }
                        }
                        else if (Results.Count == 1)
                        {
                            // A single match fills both boxes directly without asking.
                            param.dnTextBox.Text = Results.FirstOrDefault().Value[ADOSearchKeyField];
                            param.cnTextBox.Text = Results.FirstOrDefault().Value[ADOSearchCNField];
                            searchInProgress = false;
                        }
                    }
                }
                else
                {
                    // Errors from the search, or the missing-connection message, are shown as they
                    // are.
                    MessageBox.Show("Unexpected error during domain search: " + ErrorMessage, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                // The button is enabled again after any outcome that reaches this line.
                param.searchButton.Enabled = true;
            }
        }

        //on form show event
        private void FilterManagerForm_Shown(object sender, EventArgs e)
        {
            //set focus to save button
            saveButton.Focus();
        }
        #endregion
    }
}
