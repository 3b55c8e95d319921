/*
 * Runs a configured dashboard report on a background thread and turns the returned records into a
 * two-column Name/Count table that is bound to a chart. Start sets IsRunning and launches the
 * worker. DoWork loads the configuration's report form and field list and runs a Generator.
 * RunWorkerCompleted then shows the outcome on the status label, stores the records and calls
 * ProcessResults, which picks a counting scheme from the dashboard type ID. The field list from
 * DoWork and the records from the completion handler are shared through instance fields, so
 * ProcessResults depends on both having run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient; 
using SpreadsheetLight;

namespace ADFastReporterLib
{
    /// <summary>
    /// Each instance serves one dashboard configuration, one status label and one chart.
    /// </summary>
    public class DashboardWorker
    {
        /// <summary>
        /// Runs DoWork off the calling thread and raises RunWorkerCompleted through the
        /// synchronization context that was current when RunWorkerAsync was called.
        /// </summary>
        private BackgroundWorker worker;
        private Label statusLabel;
        private DashboardConfiguration dashboardConfiguration;
        private Connection connection;
        private Chart chartControl;
        /// <summary>
        /// Set by DoWork and read by ProcessResults. The position of each field matters: each
        /// dashboard type reads its values from fixed indexes of this list.
        /// </summary>
        private List<ReportField> selectedFields;


        /// <summary>
        /// Holds the records from the most recent successful run. It is not cleared when a later
        /// run fails, so ProcessResults may redraw from earlier data.
        /// </summary>
        private List<ReportRecord> resultItems;
        private string errors;
        private string ReportLogNotes;
        /// <summary>
        /// Lets callers see whether a run is in flight before calling Start again, since
        /// RunWorkerAsync throws while the worker is still busy.
        /// </summary>
        public bool IsRunning { get; set; }
        /// <summary>
        /// Copied once from the configuration at construction and not refreshed afterwards.
        /// </summary>
        public int ChartID { get; set; }

        public DashboardWorker(DashboardConfiguration configuration, Label label, Connection selectedConnection, Chart chart)
        {
            worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(this.DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RunWorkerCompleted);
            // With progress and cancellation both off, a run cannot report partial results or be
            // stopped once started; it ends only through RunWorkerCompleted.
            worker.WorkerReportsProgress = false;
            worker.WorkerSupportsCancellation = false;
            statusLabel = label;
            dashboardConfiguration = configuration;
            connection = selectedConnection;
            chartControl = chart;
            IsRunning = false;
            ChartID = dashboardConfiguration.ChartID; 
        }

        public void Start()
        {
            IsRunning = true;
            // Returns at once. The report runs on a thread-pool thread and the results arrive
            // later in RunWorkerCompleted.
            worker.RunWorkerAsync();
        }

        private void RunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            // Error must be checked first, because reading Result when the work threw raises an
            // exception instead of returning a value. An exception thrown inside DoWork or the
            // Generator arrives here as e.Error.
            if (e.Error != null)
                statusLabel.Text = e.Error.Message;
            else if (e.Result is Generator.ReportDoneArgs)
            {
                // The records and the errors text are kept in fields so ProcessResults can read
                // them without parameters.
                resultItems = ((Generator.ReportDoneArgs)e.Result).Results;
                errors = ((Generator.ReportDoneArgs)e.Result).Errors;
                ReportLogNotes = ((Generator.ReportDoneArgs)e.Result).Notes;

                Logger.WriteLog(DateTime.Now.ToLongTimeString() + ": Done. Found: " + resultItems.Count + " records. Errors: " + errors);
                statusLabel.Text = "Last refreshed: " + DateTime.Now.ToLongTimeString() + ". Total: " + resultItems.Count + " records.";
            }
            else if (e.Result is string)
                statusLabel.Text = (string)e.Result;

            // This runs after an error or an error string too. In that case ProcessResults works
            // from whatever an earlier run stored in resultItems, or does nothing if no run has
            // succeeded yet.
            try
            {
                ProcessResults();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Failed to process results to dashboard chart!", ex);
            }
            finally
            {
                // The finally block ensures IsRunning is cleared and LastUpdated is stamped even
                // when building the chart throws, so the worker can be started again.
                IsRunning = false;
                dashboardConfiguration.LastUpdated = DateTime.Now; 
            }
        }

        private class DateRanges
        {
            public DateTime Start { get; set; }
            public DateTime End { get; set; }

            public DateRanges(DateTime start, DateTime end)
            {
                this.Start = start;
                this.End = end;
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            ReportForm reportForm = dashboardConfiguration.GetReportForm();
            selectedFields = dashboardConfiguration.GetReportFields(); 

            // A null or empty field list means the configuration could not supply the fields.
            // Every chart type reads at least selectedFields[0], so no report is run.
            if (selectedFields != null && selectedFields.Count > 0)
            {
                Generator generator = new Generator(connection, reportForm, selectedFields, true, Options.DNFormat);
                // The ReportDoneArgs returned here becomes e.Result in RunWorkerCompleted.
                e.Result = generator.Generate();
            }
            else
            {
                // A plain string result is shown on the status label as is by RunWorkerCompleted.
                e.Result = "Error: configuration problems";
            }
        }

        private void OnReportDone(object sender, Generator.ReportDoneArgs e)
        {
            resultItems = e.Results;
            errors = e.Errors;
            ReportLogNotes = e.Notes;

            Logger.WriteLog(DateTime.Now.ToLongTimeString() + ": Done. Found: " + resultItems.Count + " records. Errors: " + errors);

            try
            {
                ProcessResults();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Failed to process results to dashboard chart!", ex);
            }
            finally
            {
                IsRunning = false;
            }
        }

        private void ProcessResults()
        {
            // Stays null until the first successful run, in which case neither the chart nor its
            // title is changed.
            if (resultItems != null)
            {
                DataTable set = null;

                // Each case fills a table with a string Name column, used as the X value and
                // holding a label with its count, and an int Count column, used as the Y value. A
                // type ID with no case leaves set null and the chart unchanged.
                switch (dashboardConfiguration.DashboardTypeID)
                {
                    case 10: //drilldown distribution
                        set = new DataTable();

                        List<string> items = new List<string>();
                        foreach (ReportRecord record in resultItems)
                        {
                            // Groups on the text form of the first field. A null value becomes an
                            // empty string and forms its own group.
                            items.Add(Convert.ToString(record.FieldItems[selectedFields[0]._ID])); 
                        }

                        //Add columns
                        set.Columns.Add(new DataColumn("Name", typeof(string)));
                        set.Columns.Add(new DataColumn("Count", typeof(int)));



                        // Counts each distinct value and orders the groups by size, largest first.
                        // For the items A, B, A this gives A with 2, then B with 1.
                        var query = from s in items
                                    group s by s into g
                                    select new { g, count = g.Count() } into e
                                    orderby e.count descending
                                    select new { Value = e.g.Key, Count = e.count };

                        foreach (var result in query)
                        {
                            Console.WriteLine("Value: " + result.Value + " Count: " + result.Count);
                            DataRow row = set.NewRow();
                            // The label carries its count, so with the example above the chart
                            // shows "A(2)" and "B(1)".
                            row[0] = result.Value + "(" + result.Count + ")";
                            row[1] = result.Count;

                            set.Rows.Add(row);
                        }
                        //Misc
                        chartControl.Series["ChartSeries"].XValueMember = "Name";
                        // The chart must already have a series named ChartSeries, because every
                        // case binds through that name.
                        chartControl.Series["ChartSeries"].YValueMembers = "Count";
                        
                        break;

                    case 1: //last logon distribution 0 - 30 days, 31 - 60, 61 - 90, 91 - 180, 181 - 360, > 360
                    case 2: //date created
                    case 3: //date modified
                    case 5: //password last changed with never category
                    case 6: //last logon with next logon case

                        set = new DataTable();

                        //Add columns
                        set.Columns.Add(new DataColumn("Name", typeof(string)));
                        set.Columns.Add(new DataColumn("Count", typeof(int)));

                        // Bucket indexes: 0 for 0–30 days, 1 for 31–60, 2 for 61–90, 3 for 91–180,
                        // 4 for 181–360, 5 for more than 360, and 6 for an empty date or the
                        // "never"/"next logon" flag.
                        List<int> datesCount = new List<int>() { 0, 0, 0, 0, 0, 0, 0 };

                        // Read once, so every record is measured against the same instant.
                        DateTime now = DateTime.Now;
                        
                        //0 - 30, 31 - 60, 61 - 90, 91 - 180, 181 - 360, > 360, 0 (null)
                        foreach (ReportRecord record in resultItems)
                        {
                            bool neverValue = false; 
                            if (dashboardConfiguration.DashboardTypeID == 6)
                            {
                                // Only type 6 reads a second field, so its configuration must
                                // supply at least two. A null value converts to false.
                                neverValue = Convert.ToBoolean(record.FieldItems[selectedFields[1]._ID]); 
                            }
                            DateTime comparisonDate = DateTime.MinValue;
                            // An empty or null date leaves comparisonDate at DateTime.MinValue,
                            // which skips every range bucket and lands in bucket 6.
                            if (!String.IsNullOrEmpty(Convert.ToString(record.FieldItems[selectedFields[0]._ID]))) 
                            {
                                comparisonDate = Convert.ToDateTime(record.FieldItems[selectedFields[0]._ID]); 
                            }
                           

                            // The lower bounds are inclusive: a date exactly 30 days ago counts in
                            // bucket 0, and one 45 days ago fails this test but passes the next,
                            // landing in bucket 1.
                            if (comparisonDate >= now.AddDays(-30))
                            {
                                datesCount[0]++;
                            }
                            else if (comparisonDate < now.AddDays(-30) && comparisonDate >= now.AddDays(-60))
                            {
                                datesCount[1]++; 
                            }
                            else if (comparisonDate < now.AddDays(-60) && comparisonDate >= now.AddDays(-90))
                            {
                                datesCount[2]++;
                            }
                            else if (comparisonDate < now.AddDays(-90) && comparisonDate >= now.AddDays(-180))
                            {
                                datesCount[3]++;
                            }
                            else if (comparisonDate < now.AddDays(-180) && comparisonDate >= now.AddDays(-360))
                            {
                                datesCount[4]++;
                            }
                            else if (comparisonDate < now.AddDays(-360) && comparisonDate > DateTime.MinValue)
                            {
                                datesCount[5]++;
                            }
                            else if (comparisonDate == DateTime.MinValue || neverValue)
                            {
                                // The flag only counts when the date matched none of the ranges. A
                                // flagged record with a 45-day-old date still goes to bucket 1,
                                // and a flagged record older than 360 days goes to bucket 5.
                                datesCount[6]++;
                            }
                        }

                        DataRow row0 = set.NewRow();
                        row0[0] = "0 - 30 days (" + datesCount[0] + ")";
                        row0[1] = datesCount[0];
                        set.Rows.Add(row0);

                        DataRow row1 = set.NewRow();
                        row1[0] = "31 - 60 days (" + datesCount[1] + ")";
                        row1[1] = datesCount[1];
                        set.Rows.Add(row1);

                        DataRow row2 = set.NewRow();
                        row2[0] = "61 - 90 days (" + datesCount[2] + ")";
                        row2[1] = datesCount[2];
                        set.Rows.Add(row2);

                        DataRow row3 = set.NewRow();
                        row3[0] = "91 - 180 days (" + datesCount[3] + ")";
                        row3[1] = datesCount[3];
                        set.Rows.Add(row3);

                        DataRow row4 = set.NewRow();
                        row4[0] = "181 - 360 days (" + datesCount[4] + ")";
                        row4[1] = datesCount[4];
                        set.Rows.Add(row4);
                        
                        //password last changed has a never options
                        if (dashboardConfiguration.DashboardTypeID == 5)
                        {
                            // Only one of the last two buckets is shown. Types 5 and 6 show bucket
                            // 6 and drop the count for dates over 360 days. Types 1 to 3 show
                            // bucket 5 and drop the count for empty dates.
                            DataRow rowF = set.NewRow();
                            rowF[0] = "Never (" + datesCount[6] + ")";
                            rowF[1] = datesCount[6];
                            set.Rows.Add(rowF);
                        }
                        else if (dashboardConfiguration.DashboardTypeID == 6) //last login with next login case
                        {
                            DataRow rowF = set.NewRow();
                            rowF[0] = "Next logon (" + datesCount[6] + ")";
                            rowF[1] = datesCount[6];
                            set.Rows.Add(rowF);
                        }
                        else // last logon, date modified, & date created
                        {
                            DataRow rowF = set.NewRow();
                            rowF[0] = " > 1 year (" + datesCount[5] + ")";
                            rowF[1] = datesCount[5];
                            set.Rows.Add(rowF);
                        }

                        //Misc
                        chartControl.Series["ChartSeries"].XValueMember = "Name";
                        chartControl.Series["ChartSeries"].YValueMembers = "Count";

                        break;

                    case 4: //account status

                        set = new DataTable();

                        //Add columns
                        set.Columns.Add(new DataColumn("Name", typeof(string)));
                        set.Columns.Add(new DataColumn("Count", typeof(int)));

                        // Type 4 needs three fields, in this order: the disabled flag, the expired
                        // flag, and a text value.
                        List<int> accountCounts = new List<int>() { 0, 0 }; //0: Active - enabled and not expired;  1: Disabled - disabled or expired account

                        foreach (ReportRecord record in resultItems)
                        {
                            bool disabled = Convert.ToBoolean(record.FieldItems[selectedFields[0]._ID]);
                            bool expiredAccountFlag = Convert.ToBoolean(record.FieldItems[selectedFields[1]._ID]);
                            string expiredDateText = Convert.ToString(record.FieldItems[selectedFields[2]._ID]);

                            // Any one of the three conditions marks the account as disabled. A
                            // null text converts to an empty string, so Equals does not throw.
                            if (disabled || expiredAccountFlag || expiredDateText.Equals("Expired"))
                            {
                                accountCounts[1]++;
                            }
                            else 
                            {
                                accountCounts[0]++; 
                            }

                        }

                        DataRow row0B = set.NewRow();
                        row0B[0] = "Active (" + accountCounts[0] + ")";
                        row0B[1] = accountCounts[0];
                        set.Rows.Add(row0B);

                        DataRow row1B = set.NewRow();
                        row1B[0] = "Disabled (" + accountCounts[1] + ")";
                        row1B[1] = accountCounts[1];
                        set.Rows.Add(row1B);

                        //Misc
                        chartControl.Series["ChartSeries"].XValueMember = "Name";
                        chartControl.Series["ChartSeries"].YValueMembers = "Count";

                        break;

                    case 7: //password never expires

                        set = new DataTable();

                        //Add columns
                        set.Columns.Add(new DataColumn("Name", typeof(string)));
                        set.Columns.Add(new DataColumn("Count", typeof(int)));

                        List<int> neverCounts = new List<int>() { 0, 0 }; //0: Has password expiration;  1: Never expires

                        foreach (ReportRecord record in resultItems)
                        {
                            // True counts as "never expires", at index 1. False and null count at
                            // index 0.
                            if (Convert.ToBoolean(record.FieldItems[selectedFields[0]._ID]))
                            {
                                neverCounts[1]++;
                            }
                            else 
                            {
                                neverCounts[0]++; 
                            }
                        }

                        DataRow row0C = set.NewRow();
                        row0C[0] = "Passwords with expiration dates (" + neverCounts[0] + ")";
                        row0C[1] = neverCounts[0];
                        set.Rows.Add(row0C);

                        DataRow row1C = set.NewRow();
                        row1C[0] = "Password never expires (" + neverCounts[1] + ")";
                        row1C[1] = neverCounts[1];
                        set.Rows.Add(row1C);

                        //Misc
                        chartControl.Series["ChartSeries"].XValueMember = "Name";
                        chartControl.Series["ChartSeries"].YValueMembers = "Count";

                        break;

                    case 8: //change password

                        set = new DataTable();

                        //Add columns
                        set.Columns.Add(new DataColumn("Name", typeof(string)));
                        set.Columns.Add(new DataColumn("Count", typeof(int)));

                        List<int> pwChangeCounts = new List<int>() { 0, 0 }; //0: Allowed to change password;  1: Not allowed to change password
                        
                        foreach (ReportRecord record in resultItems)
                        {
                            // True counts as "not allowed to change", at index 1. False and null
                            // count at index 0.
                            if (Convert.ToBoolean(record.FieldItems[selectedFields[0]._ID]))
                            {
                                pwChangeCounts[1]++;
                            }
                            else 
                            {
                                pwChangeCounts[0]++;  
                            }
                        }

                        DataRow row0D = set.NewRow();
                        row0D[0] = "Allowed to change password (" + pwChangeCounts[0] + ")";
                        row0D[1] = pwChangeCounts[0];
                        set.Rows.Add(row0D);

                        DataRow row1D = set.NewRow();
                        row1D[0] = "Not allowed to change password (" + pwChangeCounts[1] + ")";
                        row1D[1] = pwChangeCounts[1];
                        set.Rows.Add(row1D);

                        //Misc
                        chartControl.Series["ChartSeries"].XValueMember = "Name";
                        chartControl.Series["ChartSeries"].YValueMembers = "Count";

                        break;

                    case 9: //password required

                        set = new DataTable();

                        //Add columns
                        set.Columns.Add(new DataColumn("Name", typeof(string)));
                        set.Columns.Add(new DataColumn("Count", typeof(int)));

                        List<int> pwRequiredCounts = new List<int>() { 0, 0 }; //0: Password required;  1: Password not required
                        

                        foreach (ReportRecord record in resultItems)
                        {
                            // True counts as "not required", at index 1. False and null count at
                            // index 0.
                            if (Convert.ToBoolean(record.FieldItems[selectedFields[0]._ID]))
                            {
                                pwRequiredCounts[1]++;
                            }
                            else 
                            {
                                pwRequiredCounts[0]++;
                            }
                        }

                        DataRow row0E = set.NewRow();
                        row0E[0] = "Password required (" + pwRequiredCounts[0] + ")";
                        row0E[1] = pwRequiredCounts[0];
                        set.Rows.Add(row0E);

                        DataRow row1E = set.NewRow();
                        row1E[0] = "Password not required (" + pwRequiredCounts[1] + ")";
                        row1E[1] = pwRequiredCounts[1];
                        set.Rows.Add(row1E); 

                        //Misc
                        chartControl.Series["ChartSeries"].XValueMember = "Name";
                        chartControl.Series["ChartSeries"].YValueMembers = "Count";

                        break;
                }

                //Update Chart with result
                if (set != null)
                {
                    // The title is cleared first so that repeated refreshes replace the
                    // configuration name rather than adding another title.
                    chartControl.Titles.Clear();
                    chartControl.Titles.Add(dashboardConfiguration.Name);
                    chartControl.DataSource = set;

                    try
                    {
                        // A binding failure is only logged. The chart keeps the new data source,
                        // and RunWorkerCompleted still clears IsRunning.
                        chartControl.DataBind();
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLog("DataBind failed!", ex);
                    }
                }
            }
        }
    }
}
