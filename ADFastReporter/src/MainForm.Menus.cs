/*
 * Menu, toolbar and context-menu handlers of the main window: they edit report filters and report
 * forms through modal dialogs, switch and close result tabs, open, export, email and delete saved
 * report logs, and check for a newer version. Most handlers work on shared form state:
 * selectedReport, selectedConnection, SelectedLogNode and the selected index of reportTabControl,
 * which picks the entry of reportTypes to act on. Email text or a file is built either from the
 * DataGridView on the selected results tab or from a saved report log, then handed to SendEmail,
 * which asks for recipients and passes everything to EmailHelper. Most handlers catch every
 * exception, log it and show an apology dialog, so a failure ends only that action. The drop-down
 * and context-menu opening handlers disable and relabel some items each time they open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.DirectoryServices;
using ADFastReporterLib;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Collections.Specialized;
using System.Data.Common;

namespace ADFastReporter
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Opens the filter manager for the selected report form and does nothing when none is
        /// selected. On OK the handler applies the dialog's two result lists: deletions run first,
        /// new filters are saved next, and only then are filters re-read and redrawn, so the list
        /// shows what was stored.
        /// </summary>
        private void filterManagerButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedReport != null)
                {
                    using (FilterManagerForm f = new FilterManagerForm())
                    {
                        // The dialog gets the report type of the current tab, the connection and
                        // the report form; after it closes, deleteFilters holds ids to remove and
                        // newFilters holds filters to add.
                        f.Setup(reportTypes[reportTabControl.SelectedIndex].ReportType, selectedConnection, selectedReport);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            //delete
                            foreach (int filterId in f.deleteFilters)
                            {
                                // Ids are deleted one by one; if one delete throws, the earlier
                                // ones stay deleted, the new filters are not saved and the catch
                                // below reports the error.
                                ReportFilter.Delete(filterId);
                            }
                            dbHelper.SaveReportFilter(f.newFilters);
                            // Filters are re-read with the FieldsList of the current tab's report
                            // type before ShowFilters redraws the tab.
                            dbHelper.RefreshReportFilters(selectedReport, reportTypes[reportTabControl.SelectedIndex].ReportType.FieldsList);
                            reportTypes[reportTabControl.SelectedIndex].ShowFilters(selectedReport);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The value returned by Log, which also records the context text, is handed to
                // DisplaySorry; most handlers below end with this same pattern.
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - filter manager open."));
            }
        }

        private void removeFilterButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Deletes the filter selected in the list, then reloads and redraws the list as
                // the filter manager does.
                ReportFilter filter = (ReportFilter)reportTypes[reportTabControl.SelectedIndex].TypeParams.FilterListBox.SelectedItem;
                // Both a selected report form and a selected list item are needed; with either
                // missing the click does nothing.
                if (selectedReport != null && filter != null)
                {
                    // The filter is removed by its _ID, then the same refresh-and-redraw steps as
                    // the filter manager keep the list in step with storage.
                    ReportFilter.Delete(filter._ID);
                    dbHelper.RefreshReportFilters(selectedReport, reportTypes[reportTabControl.SelectedIndex].ReportType.FieldsList);
                    reportTypes[reportTabControl.SelectedIndex].ShowFilters(selectedReport);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - remove filter."));
            }
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            // Mono raises Shown even when Program closed the window in Load because Exit was set;
            // there is nothing loaded to show then.
            if (Exit)
            {
                return;
            }
            try
            {
                // The connection manager opens by itself only when no connection is loaded.
                if (connections.Count == 0)
                {
                    // LoadConnections runs whatever the dialog result is, so any connection added
                    // in the dialog becomes visible to this form.
                    using (ConnectionManagerForm f = new ConnectionManagerForm())
                    {
                        f.ShowDialog();
                        //load connections
                        LoadConnections();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form show - load connection manager."));
            }
        }

        private void newReportFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (ReportFormManagerForm f = new ReportFormManagerForm())
                {
                    // A null report form and a false last argument open the dialog for a new form,
                    // starting from the current tab's type id; the whole reportTypes list is
                    // passed so another type can be chosen.
                    f.Setup(reportTypes, selectedConnection, reportTypes[reportTabControl.SelectedIndex].ReportType.TypeId, null, false);
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        // Report type ids are 10, 20 ... 80 and tab indexes start at 0, so type 20
                        // selects tab 1. This relies on the tabs being in type-id order.
                        reportTabControl.SelectedIndex = f.SelectedReportType / 10 - 1;
                        // The tab was already switched to the chosen type, so this reloads that
                        // tab's form list, not the one that was open before.
                        reportTypes[reportTabControl.SelectedIndex].LoadReportForms(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - new report form."));
            }
        }

        private void editReportFormToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedReport == null)
                {
                    MessageBox.Show("No report form selected!", "No report form", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    using (ReportFormManagerForm f = new ReportFormManagerForm())
                    {
                        // Same dialog as for a new form, but with the selected report form and
                        // false as the last argument.
                        f.Setup(reportTypes, selectedConnection, reportTypes[reportTabControl.SelectedIndex].ReportType.TypeId, selectedReport, false);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            // After an edit both the form list and the description are reloaded,
                            // because the name and description may have changed.
                            reportTypes[reportTabControl.SelectedIndex].LoadReportForms(false);
                            //show report description
                            reportTypes[reportTabControl.SelectedIndex].LoadDescription(selectedReport);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - edit report form."));
            }
        }

        private void dublicateThisReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedReport == null)
                {
                    MessageBox.Show("No report form selected!", "No report form", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    using (ReportFormManagerForm f = new ReportFormManagerForm())
                    {
                        // The only difference from the edit call is true as the last argument;
                        // after OK only the form list is reloaded.
                        f.Setup(reportTypes, selectedConnection, reportTypes[reportTabControl.SelectedIndex].ReportType.TypeId, selectedReport, true);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                            reportTypes[reportTabControl.SelectedIndex].LoadReportForms(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - duplicate report form."));
            }
        }

        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedReport == null)
                {
                    MessageBox.Show("No report form selected!", "No report form", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    // Only a Yes answer deletes; any other answer leaves the form untouched.
                    if (MessageBox.Show("Are You sure want to delete this report form?\nBy deleting this report form all related data will be lost.", "Delete confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The form is deleted by its _ID, then the current tab's list is reloaded
                        // so it no longer shows it.
                        dbHelper.DeleteReportForm(selectedReport._ID);
                        reportTypes[reportTabControl.SelectedIndex].LoadReportForms(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - delete report form."));
            }
        }

        private void homeToolStripButton_Click(object sender, EventArgs e)
        {
            // Tab 0 is the home page; every other tab is a results tab.
            mainTabControl.SelectedIndex = 0;
        }

        private void closeToolStripButton_Click(object sender, EventArgs e)
        {
            // The home tab is never removed, even if this button is clicked while it is selected.
            if (mainTabControl.SelectedIndex > 0)
            {
                mainTabControl.TabPages.Remove(mainTabControl.SelectedTab);
            }
        }

        private void closeAllToolStripButton_Click(object sender, EventArgs e)
        {
            // Tabs are removed from the last one down to index 1, so removing a tab never shifts
            // the index of a tab still to be removed and tab 0 stays.
            for (int i = mainTabControl.TabCount - 1; i > 0; i--)
            {
                mainTabControl.TabPages.RemoveAt(i);
            }
            // Only the home tab is left, so the close-all button is hidden here.
            closeAllToolStripButton.Visible = false;
        }

        private void mainTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Close is offered only while a results tab is selected, and close-all only while at
            // least one results tab exists.
            closeToolStripButton.Visible = (mainTabControl.SelectedIndex > 0);
            closeAllToolStripButton.Visible = (mainTabControl.TabCount > 1);
        }

        /// <summary>
        /// The menu serves two kinds of tree node: items 0 to 5 belong to report forms and items 6
        /// to 10 to saved report logs. On every opening, items 0, 2, 3 and 5 are disabled and get a
        /// "(Pro only)" label. All of this depends on the item order in the designer; inserting an
        /// item shifts every index used here.
        /// </summary>
        private void reportContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //duplicate this report
            reportContextMenuStrip.Items[0].Enabled = false;
            reportContextMenuStrip.Items[0].Text = "Duplicate Report Form(Pro only)";

            //separator
            //new report form
            reportContextMenuStrip.Items[2].Enabled = false;
            reportContextMenuStrip.Items[2].Text = "New Report Form(Pro only)";

            //edit report form
            reportContextMenuStrip.Items[3].Enabled = false;
            reportContextMenuStrip.Items[3].Text = "Edit Report Form(Pro only)";

            //delete report form
            reportContextMenuStrip.Items[5].Enabled = false;
            reportContextMenuStrip.Items[5].Text = "Delete Report Form(Pro only)";

            // A ReportLog tag shows the five log items and hides the six form items; any other
            // tag, no tag or no selected node shows the reverse.
            if (SelectedLogNode != null && SelectedLogNode.Tag != null && SelectedLogNode.Tag is ReportLog)
            {
                reportContextMenuStrip.Items[0].Visible = false;
                reportContextMenuStrip.Items[1].Visible = false;
                reportContextMenuStrip.Items[2].Visible = false;
                reportContextMenuStrip.Items[3].Visible = false;
                reportContextMenuStrip.Items[4].Visible = false;
                reportContextMenuStrip.Items[5].Visible = false;
                reportContextMenuStrip.Items[6].Visible = true;
                reportContextMenuStrip.Items[7].Visible = true;
                reportContextMenuStrip.Items[8].Visible = true;
                reportContextMenuStrip.Items[9].Visible = true;
                reportContextMenuStrip.Items[10].Visible = true;
            }
            else
            {
                reportContextMenuStrip.Items[0].Visible = true;
                reportContextMenuStrip.Items[1].Visible = true;
                reportContextMenuStrip.Items[2].Visible = true;
                reportContextMenuStrip.Items[3].Visible = true;
                reportContextMenuStrip.Items[4].Visible = true;
                reportContextMenuStrip.Items[5].Visible = true;
                reportContextMenuStrip.Items[6].Visible = false;
                reportContextMenuStrip.Items[7].Visible = false;
                reportContextMenuStrip.Items[8].Visible = false;
                reportContextMenuStrip.Items[9].Visible = false;
                reportContextMenuStrip.Items[10].Visible = false;

            }
        }

        /// <summary>
        /// Each time the Reports menu drops down, its new, edit and delete items are disabled and
        /// get a "(Pro only)" label.
        /// </summary>
        private void reportsToolStripMenuItem_DropDownOpening(object sender, System.EventArgs e)
        {
            newReportFormToolStripMenuItem.Enabled = false;
            newReportFormToolStripMenuItem.Text = "New Report Form(Pro only)";
            editReportFormToolStripMenuItem.Enabled = false;
            editReportFormToolStripMenuItem.Text = "Edit Report Form(Pro only)";
            deleteReportFormToolStripMenuItem.Enabled = false;
            deleteReportFormToolStripMenuItem.Text = "Delete Report Form(Pro only)";
        }

        private void asBodyTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Options.HaveValidEmailSettings())
                {
                    DataGridView dataGridView = null;
                    // Only direct child controls of the selected tab are searched, and if several
                    // grids exist the last one wins; the home tab normally has none, which ends in
                    // the message below.
                    foreach (DataGridView grv in mainTabControl.SelectedTab.Controls.OfType<DataGridView>())
                    {
                        dataGridView = grv;
                    }
                    if (dataGridView == null)
                    {
                        MessageBox.Show("Could not find anything to export!", "No results", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    // A grid with no rows is refused before any text is built.
                    if (dataGridView.RowCount < 1)
                    {
                        MessageBox.Show("There are no results to be exported!", "No results", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                        return;
                    }

                    //get report as text
                    string body = GetReportAsText((DataTable)dataGridView.DataSource);
                    // Text is built from the grid's DataTable and passed to SendEmail, which asks
                    // for recipients before anything is sent.
                    if (!string.IsNullOrEmpty(body))
                    {
                        SendEmail(body);
                    }
                    else
                    {
                        MessageBox.Show("Could not create message text for this report!", "Nothing to email", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    MessageBox.Show("No valid email settings found. Please check all settings in Tools/Options/Email.", "Invalid email settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - send as body text."));
            }
        }

        /// <summary>
        /// Picks one of three data sources by its arguments. With neither records nor a table it
        /// loads the saved log of SelectedLogNode through GetReportData. With records it builds
        /// rows from reportFields. Otherwise it uses the given table. The result is a count line,
        /// then for each record a row of asterisks and one "Name: value" line per column followed
        /// by a blank line. For example, 2 rows with columns Name and Mail give the count line and
        /// two blocks of four lines each.
        /// </summary>
        private string GetReportAsText(DataTable dataTable = null, List<ReportRecord> records = null, List<ReportField> reportFields = null)
        {
            //get report as text
            List<string> reportFieldsStrings = new List<string>();
            List<List<object>> reportRecordsObjects = new List<List<object>>();
            // This path needs SelectedLogNode to hold a ReportLog, because its Tag is cast before
            // the data is loaded.
            if (records == null && dataTable == null)
            {
                dataTable = GetReportData(((ReportLog)SelectedLogNode.Tag)._ID);
            }
            else if (records != null)
            {
                // reportFields must be given with records; it fixes both the captions and the
                // column order.
                foreach (ReportField field in reportFields)
                {
                    reportFieldsStrings.Add(field.DisplayName);
                }

                foreach (ReportRecord rr in records)
                {
                    List<object> li = new List<object>();
                    foreach (ReportField field in reportFields)
                    {
                        // Values are read from each record's FieldItems by field _ID, in
                        // reportFields order, so column j of every row matches caption j.
                        li.Add(rr.FieldItems[field._ID]);
                    }
                    reportRecordsObjects.Add(li);
                }
            }
            StringBuilder sb = new StringBuilder();

            // A null table here means the records path was used, or the log load was not
            // confirmed; in the second case both lists are empty and the text is only "Total
            // record count: 0".
            if (dataTable == null)
            {
                sb.AppendLine("Total record count: " + reportRecordsObjects.Count);
                for (int i = 0; i < reportRecordsObjects.Count; i++)
                {
                    sb.AppendLine("********************");
                    for (int j = 0; j < reportFieldsStrings.Count; j++)
                    {
                        string val = Convert.ToString(reportRecordsObjects[i][j]);
                        // An empty value becomes a single space so that every line has text after
                        // the colon.
                        if (string.IsNullOrEmpty(val))
                        {
                            val = " ";
                        }
                        else
                        {
                            // Multi-line values are flattened to one line; only the platform's
                            // Environment.NewLine sequence is replaced.
                            val = val.Replace(Environment.NewLine, " ");
                        }
                        // The added "\r\n" plus AppendLine's own line end leaves a blank line
                        // after each field.
                        sb.AppendLine(reportFieldsStrings[j] + ": " + val + "\r\n");
                    }
                }
            }
            else
            {
                sb.AppendLine("Total record count: " + dataTable.Rows.Count);
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    sb.AppendLine("********************");
                    for (int j = 0; j < dataTable.Columns.Count; j++)
                    {
                        string val = Convert.ToString(dataTable.Rows[i][j]);
                        if (string.IsNullOrEmpty(val))
                        {
                            val = " ";
                        }
                        else
                        {
                            val = val.Replace(Environment.NewLine, " ");
                        }
                        // Caption equals ColumnName unless it was set, so columns renamed by
                        // GetReportData show their display names.
                        sb.AppendLine(dataTable.Columns[j].Caption + ": " + val + "\r\n");
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// format is "CSV", "EXCEL" or "HTML", optionally prefixed with "CTX_" by the log context
        /// menu. A CTX format exports the saved log through ReportExportForm. Without records the
        /// grid on the current tab is exported through the same dialog. Given records, the exporter
        /// classes write the file directly. A successful export is attached, sent and then deleted
        /// from the temp folder.
        /// </summary>
        private void EmailAsAttachment(string format, List<ReportRecord> records = null, List<ReportField> reportFields = null)
        {
            try
            {
                if (Options.HaveValidEmailSettings())
                {
                    string fileName = "";
                    DataGridView dataGridView = null;
                    List<string> reportFieldsStrings = new List<string>();
                    List<List<object>> reportRecordsObjects = new List<List<object>>();
                    // The prefix marks the saved-log case and is removed, e.g. "CTX_HTML" becomes
                    // "HTML"; the attachment is then named after the log.
                    if (format.StartsWith("CTX_"))
                    {
                        format = format.Replace("CTX_", "");
                        // The log path keeps dataGridView and records null, which sends it to the
                        // dialog branch below with the log id.
                        fileName = ((ReportLog)selectedLogNode.Tag).Name;
                    }
                    else
                    {
                        // Without records the grid on the selected tab is the source, with the
                        // same checks as the body-text handler.
                        if (records == null)
                        {
                            foreach (DataGridView grv in mainTabControl.SelectedTab.Controls.OfType<DataGridView>())
                            {
                                dataGridView = grv;
                            }
                            if (dataGridView == null)
                            {
                                MessageBox.Show("Could not find anything to export!", "No results", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return;
                            }
                            if (dataGridView.RowCount < 1)
                            {
                                MessageBox.Show("There are no results to be exported!", "No results", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                return;
                            }
                            fileName = selectedReport.Name;
                        }
                    }

                    // Rows are built from the records the same way GetReportAsText builds them,
                    // and the attachment is named after the selected report form.
                    if (records != null)
                    {
                        //get data from results
                        foreach (ReportField field in reportFields)
                        {
                            reportFieldsStrings.Add(field.DisplayName);
                        }

                        foreach (ReportRecord rr in records)
                        {
                            List<object> li = new List<object>();
                            foreach (ReportField field in reportFields)
                            {
                                li.Add(rr.FieldItems[field._ID]);
                            }
                            reportRecordsObjects.Add(li);
                        }
                        fileName = selectedReport.Name;
                    }

                    // The extension and the temp path come from the same format string, so the
                    // attachment name and the written file agree for the three known formats.
                    string fileExt = GetFileExt(format);
                    string pathToFile = GetTempFilePath(format);
                    bool flag = false;

                    // The dialog branch covers the saved-log and grid cases; only the records case
                    // uses the exporter classes below.
                    if (records == null || dataGridView != null)
                    {
                        using (ReportExportForm f = new ReportExportForm())
                        {
                            if (dataGridView == null)
                            {
                                // The saved-log case passes the log id and the current tab's
                                // FieldsList and lets the dialog load the data itself.
                                f.Setup(format, ((ReportLog)SelectedLogNode.Tag)._ID, pathToFile, reportTypes[reportTabControl.SelectedIndex].ReportType.FieldsList);
                            }
                            else
                            {
                                // The grid case passes -1 in place of a log id together with the
                                // grid's DataTable.
                                f.Setup(format, -1, pathToFile, reportTypes[reportTabControl.SelectedIndex].ReportType.FieldsList, (DataTable)dataGridView.DataSource);
                            }
                            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                flag = true;
                            }
                            else
                            {
                                flag = false;
                            }
                        }
                    }
                    else
                    {
                        // The format checks are exact and case-sensitive; any other value leaves
                        // flag false, so nothing is written or sent.
                        if (format.Equals("CSV"))
                        {
                            flag = new ReportCSVExporter(reportFieldsStrings, reportRecordsObjects, pathToFile).Export();
                        }
                        if (format.Equals("EXCEL"))
                        {
                            flag = new ReportExcelExporter(reportFieldsStrings, reportRecordsObjects, pathToFile).Export();
                        }
                        if (format.Equals("HTML"))
                        {
                            flag = new ReportHTMLExporter(reportFieldsStrings, reportRecordsObjects, pathToFile).Export();
                        }
                    }

                    // Only a confirmed export is attached; a cancelled dialog or a failed exporter
                    // ends the method without an email.
                    if (flag)
                    {
                        try
                        {
                            // The stream is disposed before the finally block runs, so this handle
                            // no longer holds the file when it is deleted.
                            using (Stream stream = new FileStream(pathToFile, FileMode.Open))
                            {
                                // The attachment name is the report name, the date as yyyyMMdd and
                                // the extension; a report named Users exported as EXCEL gets
                                // Users, eight date digits, then .xlsx.
                                SendEmail("Please find attached report results.", stream, fileName + DateTime.Now.ToString("yyyyMMdd") + "." + fileExt);
                            }
                        }
                        finally
                        {
                            // A failed delete is logged and shown in the status bar but not
                            // rethrown, so a leftover temp file is not reported as a failed email.
                            try
                            {
                                if (File.Exists(pathToFile))
                                {
                                    File.Delete(pathToFile);
                                }
                            }
                            catch (Exception ex)
                            {
                                // The same text goes to the log and to the status bar.
                                ExceptionHelperLog.Log(ex, "Unexpected error while deleting temp file - " + pathToFile);
                                AddStatus("Unexpected error while deleting temp file - " + pathToFile);
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("No valid email settings found. Please check all settings in Tools/Options/Email.", "Invalid email settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - send as attachment."));
                AddStatus("Unexpected error while creating and sending report as file attachment.");
            }
        }

        /// <summary>
        /// Maps CSV to csv, EXCEL to xlsx and HTML to html, comparing exactly; any other string
        /// gives an empty extension.
        /// </summary>
        private string GetFileExt(string format)
        {
            string result = "";

            if (format == "CSV")
            {
                result = "csv";
            }
            else
            {
                if (format == "EXCEL")
                {
                    result = "xlsx";
                }
                else
                {
                    if (format == "HTML")
                    {
                        result = "html";
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Builds a file name in the user's temp folder from a fixed prefix, a time stamp down to
        /// the second and the format's extension; the name is unique only to the second.
        /// </summary>
        private string GetTempFilePath(string format)
        {
            // Starting at CSV means any format other than EXCEL or HTML gets a .csv path.
            ExportFormats exportFormat = ExportFormats.CSV;
            if (format.Equals("CSV"))
            {
                exportFormat = ExportFormats.CSV;
            }
            if (format.Equals("EXCEL"))
            {
                exportFormat = ExportFormats.Excel;
            }
            if (format.Equals("HTML"))
            {
                exportFormat = ExportFormats.HTML;
            }

            switch (exportFormat)
            {
                case ExportFormats.CSV:
                    return Path.Combine(Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".csv");
                case ExportFormats.Excel:
                    return Path.Combine(Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".xlsx");
                case ExportFormats.HTML:
                    return Path.Combine(Path.GetTempPath(), "ADFastReporter_" + DateTime.Now.ToString("yyyyMMddhhmmss") + ".html");
            }
            return "";
        }

        private void sendAsAttachmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The format string comes from the clicked item's Tag, so every attachment menu item
            // must carry one of the format strings, with or without the CTX_ prefix.
            EmailAsAttachment((string)((ToolStripItem)sender).Tag);
        }

        /// <summary>
        /// Sends only when email settings are valid and the message is not empty. The recipient
        /// dialog starts with the default recipient, an empty CC, a fixed subject and the message;
        /// after OK its edited values replace all four. The optional attachment stream and name are
        /// passed on unchanged.
        /// </summary>
        private void SendEmail(string message, Stream attachment = null, string attachmentName = null)
        {
            try
            {
                if (Options.HaveValidEmailSettings())
                {
                    // An empty message ends the method silently.
                    if (!string.IsNullOrEmpty(message))
                    {
                        string emailSubject = "Report results from AD FastReporter";
                        string emailTo = string.Empty;
                        string emailCC = string.Empty;
                        string emailMessage = message;
                        // emailTo is set only on OK, so cancelling the dialog leaves it empty and
                        // nothing is sent.
                        using (EmailToAddress f = new EmailToAddress())
                        {
                            f.Setup(Options.SMTPDefaultEmailRecipient, emailCC, emailSubject, message);
                            if (f.ShowDialog() == DialogResult.OK)
                            {
                                emailTo = f.EmailTo;
                                emailSubject = f.EmailSubject;
                                emailCC = f.EmailCC;
                                emailMessage = f.EmailMessage;
                            }
                        }

                        // An empty recipient, whether from a cancel or from an empty field, skips
                        // sending without a message.
                        if (!string.IsNullOrEmpty(emailTo))
                        {
                            AddStatus("Sending message.");

                            // On success the user gets a status line and a dialog; on failure only
                            // a status line with advice.
                            if (EmailHelper.SendEmail(Options.GetEmailSettings(), emailTo, emailCC, emailSubject, emailMessage, attachment, attachmentName))
                            {
                                AddStatus("Message sent.");
                                MessageBox.Show("Message sent successfully.", "Message sent", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                AddStatus("Could not send message. Check message settings and try 'Test message'. If the problem persists, then contact support@syverio.com.");
                            }
                        }
                    }
                }
                else
                {
                    MessageBox.Show("No valid email settings found. Please check all settings in Tools/Options/Email.", "Invalid email settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - send email."));
            }
        }

        private void taskManagerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Both lists are set before LoadTasks runs, and the dialog is modal, so the main
                // form waits until it closes.
                using (TaskManagerForm f = new TaskManagerForm())
                {
                    f.ReportTypesList = reportTypes;
                    f.Connections = connections;
                    f.LoadTasks();
                    f.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - task manager open."));
            }
        }

        /// <summary>
        /// Shows a loading dialog for the given log id. On OK it takes the dialog's table and
        /// renames each column from a numeric field id to that field's display name in the current
        /// tab's report type; e.g. a column named 12 whose field has DisplayName Mail becomes Mail.
        /// Any other result shows a message and returns null.
        /// </summary>
        private DataTable GetReportData(int reportLogId)
        {
            DataTable reportData = null;
            using (LoadReportLogForm f = new LoadReportLogForm())
            {
                f.Setup(reportLogId);
                // Only OK counts as loaded; the table is not read on any other result.
                if (f.ShowDialog() == DialogResult.OK)
                {
                    reportData = f.Data;

                    //replace column names
                    for (int i = 0; i < reportData.Columns.Count; i++)
                    {
                        // Every column name must parse as an int, or int.Parse throws to the
                        // caller; ids with no matching field keep their numeric name.
                        ReportField rf = reportTypes[reportTabControl.SelectedIndex].ReportType.GetFieldById(int.Parse(reportData.Columns[i].ColumnName));
                        if (rf != null)
                        {
                            reportData.Columns[i].ColumnName = rf.DisplayName;
                        }
                    }
                }
                else
                {
                    // The null returned after this message is passed on by the caller.
                    MessageBox.Show("Could not load report data!", "Load error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            return reportData;
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedLogNode != null)
                {
                    AddStatus("Loading report in table view.");
                    // The data is loaded through the loading dialog, then shown in a results tab
                    // titled with the log's name and notes.
                    DataTable reportData = GetReportData(((ReportLog)SelectedLogNode.Tag)._ID);
                    ShowResults(reportData, (ReportLog)SelectedLogNode.Tag);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - open report."));
            }
        }

        /// <summary>
        /// Passes the log's Name and Notes with the table and null for the first two arguments of
        /// the other overload.
        /// </summary>
        private void ShowResults(DataTable data, ReportLog reportLog)
        {
            ShowResults(null, null, reportLog.Name, reportLog.Notes, data);
        }

        private void usersTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The check looks at SelectedLogNode, not at the clicked e.Node, and only a ReportLog
            // tag opens the report.
            if (SelectedLogNode != null && SelectedLogNode.Tag != null && SelectedLogNode.Tag is ReportLog)
            {
                openToolStripMenuItem_Click(sender, e);
            }
        }

        private void exportToCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag holds the format; a status of 1 adds a status line, 0 shows an
            // error dialog, and any other value does nothing.
            int status = DoExportToFile((string)(((ToolStripMenuItem)sender).Tag), null);
            if (status == 1)
            {
                AddStatus("Report exported successfully.");
            }
            else
            {
                if (status == 0)
                {
                    MessageBox.Show("Export unsuccessful. Please, contact support@syverio.com.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void deleteReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only a saved report log can be deleted here, and only after a Yes answer.
                if (SelectedLogNode != null && SelectedLogNode.Tag != null && SelectedLogNode.Tag is ReportLog)
                {
                    if (MessageBox.Show("Are You sure want to delete this report?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                    {
                        // The tree node is removed only when the database reports success, so the
                        // tree never drops a log that still exists.
                        if (dbHelper.DeleteReportLog(((ReportLog)SelectedLogNode.Tag)._ID))
                        {
                            SelectedLogNode.Remove();
                            AddStatus("Report deleted successfully.");
                        }
                        else
                        {
                            AddStatus("Cannot delete report log.");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - delete report log."));
            }
        }

        private void asBodyTextToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                if (Options.HaveValidEmailSettings())
                {
                    //get report as text
                    string body = GetReportAsText();
                    if (!string.IsNullOrEmpty(body))
                    {
                        SendEmail(body);
                    }
                    else
                    {
                        MessageBox.Show("Could not create message text for this report!", "Nothing to email", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    MessageBox.Show("No valid email settings found. Please check all settings in Tools/Options/Email.", "Invalid email settings", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Main form - send as text."));
            }
        }

        private void userExportButton_Click(object sender, EventArgs e)
        {
            // The button is cast from sender, so this handler is meant only for Button controls.
            Button btn = (Button)sender;
            Point PointToShowMenu = new Point(0, btn.Height); //get control's lower left corner
            // ContextMenuStrip.Show(Point) takes screen coordinates, so the corner is converted
            // from the button's client coordinates and the menu opens right below the button.
            PointToShowMenu = btn.PointToScreen(PointToShowMenu);
            exportContextMenuStrip.Show(PointToShowMenu);
        }

        private void userEmailButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            Point PointToShowMenu = new Point(0, btn.Height); //get control's lower left corner
            PointToShowMenu = btn.PointToScreen(PointToShowMenu);
            emailContextMenuStrip.Show(PointToShowMenu);
        }

        private void fAQToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Process.Start with a web address opens it through the shell's default handler.
            System.Diagnostics.Process.Start("https://syverio.com/support.php");
        }

        private void contactToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://syverio.com/contact.php");
        }

        private void contactToolStripLabel_Click(object sender, EventArgs e)
        {
            // A mailto address opens the default mail client with the recipient filled in.
            System.Diagnostics.Process.Start("mailto:support@syverio.com");
        }
        private void toolsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Disabled and labelled each time the Tools menu drops down, so the task manager
            // handler is not reachable from this menu.
            taskManagerToolStripMenuItem.Enabled = false;
            taskManagerToolStripMenuItem.Text = "Task manager(Pro only)";
        }
        private void getProVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("https://syverio.com/ADFastReporterPro.php");
        }

        private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The upgrade item is made visible each time the Help menu drops down.
            getProVersionToolStripMenuItem.Visible = true;
        }

        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // A null result covers both "no newer version" and an empty server reply, so a
                // network error also ends in the up-to-date message.
                NewVersionInfo newVersion = GetVersionUpdates();

                if (newVersion != null)
                {
                    using (UpdateForm f = new UpdateForm())
                    {
                        f.Setup(newVersion.Version, newVersion.Changelog);
                        f.ShowDialog();
                    }
                }
                else
                {
                    // A missing update server setting or an unreadable version throws instead and
                    // reaches the catch below.
                    MessageBox.Show("Your application version (" + CurrentVersion + ") is up to date.", "Information", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Check for updates button."), true);
            }
        }

        /// <summary>
        /// Asks the server for the newest version and returns it only when it is strictly newer
        /// than CurrentVersion; an equal or older version or an empty reply gives null.
        /// </summary>
        private NewVersionInfo GetVersionUpdates()
        {
            string q = SendRequest();

            if (!string.IsNullOrEmpty(q))
            {
                string[] data = q.Split(';');

                // The reply is split on ';' and its first part must start with version.
                if (data != null && data[0].StartsWith("version"))
                {
                    // The first 8 characters, the 7 letters of version plus one separator, are
                    // dropped; e.g. version=2.10 gives 2.10.
                    string lastVersion = data[0].Remove(0, 8);
                    // The first 10 characters of the second part are dropped and each <br> in the
                    // rest becomes a line break.
                    string changelog = data[1].Remove(0, 10).Replace("<br>", Environment.NewLine);
                    // System.Version compares part by part as numbers, so 2.10 is newer than 2.9,
                    // unlike a string comparison; text that is not a version throws.
                    Version a = new Version(lastVersion);
                    Version b = new Version(CurrentVersion);

                    if (a > b)
                    {
                        return new NewVersionInfo(lastVersion, changelog);
                    }
                }
            }
            return null;
        }

        private void versionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                NewVersionInfo newVersion = (NewVersionInfo)((ToolStripMenuItem)sender).Tag;
                using (UpdateForm f = new UpdateForm())
                {
                    f.Setup(newVersion.Version, newVersion.Changelog);
                    f.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelperDisplay.DisplaySorry(ExceptionHelperLog.Log(ex, "Have updates, setup update form"), true);
            }
        }

        /// <summary>
        /// Posts the edition name and the running version as form fields to the update server
        /// named by the ADFR_UPDATE_SERVER environment variable and returns the reply decoded as
        /// UTF-8. A WebException is logged and turned into an empty string, which
        /// GetVersionUpdates treats as "no update". Any other exception reaches the caller's catch.
        /// </summary>
        private string SendRequest()
        {

            string app = "ADFastReporterFree";
            // The server address is read from the environment on every call, so it can change
            // without restarting.
            string url = Environment.GetEnvironmentVariable("ADFR_UPDATE_SERVER");
            if (string.IsNullOrEmpty(url))
            {
                // Throwing here instead of returning an empty string keeps a missing setting from
                // looking like "no update".
                throw new InvalidOperationException("No update server is set (ADFR_UPDATE_SERVER).");
            }

            try
            {
                using (WebClient client = new WebClient())
                {
                    NameValueCollection myNameValueCollection = new NameValueCollection
                    {
                        {"app",app},
                        {"version",CurrentVersion}
                    };
                    // The WebClient is disposed as soon as the reply bytes have been read and
                    // decoded.
                    Byte[] pagedata = client.UploadValues(url, myNameValueCollection);
                    return Encoding.UTF8.GetString(pagedata);
                }
            }
            catch (WebException ex)
            {
                ExceptionHelperLog.Log(ex, "Error while receiving data from the server.");
                return string.Empty;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; they are disposed only on an
            // explicit Dispose, while base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
