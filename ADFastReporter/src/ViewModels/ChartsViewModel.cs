/*
 * Turns directory data into chart slices. GenerateChart takes the connection selected in the main
 * window and loads the chart's fields from the catalogue, keeping the order given by GetFieldIds.
 * It then runs the shared Generator on a background thread. Each result record is flattened into
 * an object array in that field order and handed to CountRecords. CountRecords either groups the
 * values, counts a true flag into two slices, or sorts dates into age buckets through CountDates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ADFastReporter.Core;
using ADFastReporter.Database;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;

using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ADFastReporter.ViewModels
{
    /// <summary>
    /// Charts of the directory, as the old dashboard drew them: each kind runs a report of one to
    /// three fields on the main window's connection and counts the records into labelled slices.
    /// </summary>
    public partial class ChartsViewModel : ViewModelBaseWithId
    {
        /// <summary>
        /// Keys of ChartTypes and of every switch below; SelectedChartType holds one of them.
        /// </summary>
        public const int WHEN_CREATED_USER = 1;
        public const int WHEN_CREATED_PC = 2;
        public const int WHEN_CREATED_GROUP = 3;
        public const int ACCOUNT_STATUS = 4;
        public const int LAST_LOGON = 5;
        public const int PASS_CHANGED = 6;
        public const int PASS_CHANGE_REQUIRED = 7;
        public const int PASS_CAN_CHANGE = 8;
        public const int PASS_REQUIRED = 9;
        public const int GROUP_SCOPE = 10;

        private readonly SQLiteDbContext _db;
        private readonly Generator _generator;
        private readonly ILogger<ChartsViewModel> _log;

        public override int ViewModelId => _viewModelId;
        private int _viewModelId = 6;

        /// <summary>
        /// Each title is also used as the name of the report that is run and as ChartTitle.
        /// </summary>
        public Dictionary<int, string> ChartTypes { get; } = new()
        {
            { WHEN_CREATED_USER, "User accounts created" },
            { WHEN_CREATED_PC, "Computer accounts created" },
            { WHEN_CREATED_GROUP, "Groups created" },
            { ACCOUNT_STATUS, "User accounts status" },
            { LAST_LOGON, "User activity" },
            { PASS_CHANGED, "Last password change" },
            { PASS_CHANGE_REQUIRED, "Have password expiration date" },
            { PASS_CAN_CHANGE, "Can change passwords" },
            { PASS_REQUIRED, "Can login without a password" },
            { GROUP_SCOPE, "Group account types" }
        };

        /// <summary>
        /// The first chart is preselected, so GenerateChart works before the user picks a chart.
        /// </summary>
        [ObservableProperty]
        private int selectedChartType = WHEN_CREATED_USER;

        [ObservableProperty]
        private string chartTitle;

        /// <summary>
        /// The slices: a label with its count, e.g. "0 - 30 days (12)", and the count.
        /// </summary>
        [ObservableProperty]
        private List<KeyValuePair<string, int>> chartData;

        [ObservableProperty]
        private string statusText;

        public ChartsViewModel(ILogger<ChartsViewModel> logger, SQLiteDbContext dBContext, Generator generator)
        {
            _log = logger;
            _db = dBContext;
            _generator = generator;
            // A chart is no report of its own, so it is not kept in the report history.
            _generator.NoReportLog = true;
        }

        [RelayCommand]
        private async Task GenerateChart()
        {
            // The service provider is asked on each run, so the chart uses whichever connection is
            // selected at the moment the command runs.
            Connection connection = App.ServiceProvider.GetRequiredService<MainViewModel>().SelectedConnection;
            if (connection == null)
            {
                StatusText = "Please select a connection";
                return;
            }
            // Copied to a local so that a change of selection during the await cannot make the
            // counting use a different chart than the fields that were loaded.
            int chartType = SelectedChartType;
            int[] fieldIds = GetFieldIds(chartType);
            // A single query fetches all the ids; the database does not guarantee the order of the
            // rows it returns.
            List<BaseReportField> storedFields = _db.Fields.AsNoTracking().Where(x => fieldIds.Contains(x.Id)).ToList();
            // Reorders the fields to match GetFieldIds, because CountRecords reads row values by
            // position; First throws if an id is absent from Fields.
            List<BaseReportField> fields = fieldIds.Select(id => storedFields.First(x => x.Id == id)).ToList();
            // The report form is built only for this run and is not added to the database.
            var reportForm = new ReportForm { Name = ChartTypes[chartType], ReportType = GetReportType(chartType) };

            StatusText = "Generating...";
            // Task.Run keeps the long query off the UI thread; the await then resumes on the
            // captured context, where the properties below are set.
            Generator.ReportDoneArgs done = await Task.Run(() => _generator.Generate(connection, reportForm, fields));
            // This is checked before Errors, because in this case Errors carries the Pro-only
            // message, which is passed to OnProVersionOnly instead of being shown as status.
            if (done.ContainsProOnlyFields)
            {
                StatusText = string.Empty;
                OnProVersionOnly(new ProOnlyEventArgs { ProOnlyMessage = done.Errors });
                return;
            }
            // On failure ChartData and ChartTitle keep the values of the previous successful run.
            if (!string.IsNullOrEmpty(done.Errors))
            {
                _log.LogError("Chart failed: " + done.Errors);
                StatusText = done.Errors;
                return;
            }
            ChartTitle = ChartTypes[chartType];
            // A field missing from a record becomes null through GetValueOrDefault; the counters
            // treat null as no date and as not true.
            ChartData = CountRecords(chartType, done.Results.Select(record => fields.Select(field => record.FieldItems.GetValueOrDefault(field.Id)).ToArray()).ToList());
            StatusText = "Last refreshed: " + DateTime.Now.ToLongTimeString() + ". Total: " + done.Results.Count + " records.";
        }

        /// <summary>
        /// The fields each chart reads, by their ids in the field catalogue.
        /// </summary>
        private static int[] GetFieldIds(int chartType)
        {
            // GROUP_SCOPE and any unknown value fall to default.
            switch (chartType)
            {
                case WHEN_CREATED_USER:
                    return [756];
                case WHEN_CREATED_PC:
                    return [791];
                case WHEN_CREATED_GROUP:
                    return [825];
                case ACCOUNT_STATUS:
                    // Account disabled, account locked out, account expires.
                    return [994, 998, 1179];
                case LAST_LOGON:
                    return [758];
                case PASS_CHANGED:
                    // Password last set, must change the password at next logon.
                    return [755, 1235];
                case PASS_CHANGE_REQUIRED:
                    return [1011];
                case PASS_CAN_CHANGE:
                    return [1002];
                case PASS_REQUIRED:
                    return [1000];
                default:
                    return [1099];
            }
        }

        /// <summary>
        /// The report type selects which directory objects are read; only the computer and group
        /// charts differ from users.
        /// </summary>
        private static ReportTypes GetReportType(int chartType)
        {
            switch (chartType)
            {
                case WHEN_CREATED_PC:
                    return ReportTypes.PC_TYPE_ID;
                case WHEN_CREATED_GROUP:
                case GROUP_SCOPE:
                    return ReportTypes.GROUPS_TYPE_ID;
                default:
                    return ReportTypes.USERS_TYPE_ID;
            }
        }

        /// <summary>
        /// Each row holds the values of the chart's fields in the order of GetFieldIds.
        /// </summary>
        private static List<KeyValuePair<string, int>> CountRecords(int chartType, List<object[]> rows)
        {
            // For the two-slice charts, count holds the records whose flag is true and the first
            // slice gets the rest.
            int count;
            switch (chartType)
            {
                case GROUP_SCOPE:
                    // One slice per value, the largest first.
                    return rows.GroupBy(row => Convert.ToString(row[0])).OrderByDescending(group => group.Count())
                        .Select(group => Slice(group.Key, group.Count())).ToList();
                case ACCOUNT_STATUS:
                    // Disabled, locked out or past its expiry date counts as disabled.
                    count = rows.Count(row => row[0] is true || row[1] is true || (row[2] is DateTime expires && expires < DateTime.Now));
                    return [Slice("Active", rows.Count - count), Slice("Disabled", count)];
                case PASS_CHANGE_REQUIRED:
                    count = rows.Count(row => row[0] is true);
                    return [Slice("Passwords with expiration dates", rows.Count - count), Slice("Password never expires", count)];
                case PASS_CAN_CHANGE:
                    count = rows.Count(row => row[0] is true);
                    return [Slice("Allowed to change password", rows.Count - count), Slice("Not allowed to change password", count)];
                case PASS_REQUIRED:
                    count = rows.Count(row => row[0] is true);
                    return [Slice("Password required", rows.Count - count), Slice("Password not required", count)];
                default:
                    // The date charts: the three created charts, LAST_LOGON and PASS_CHANGED.
                    return CountDates(chartType, rows);
            }
        }

        /// <summary>
        /// Days since the date: 0 - 30, 31 - 60, 61 - 90, 91 - 180, 181 - 360, over 360, and for
        /// the logon and password charts the accounts without a date (never, or at next logon).
        /// </summary>
        private static List<KeyValuePair<string, int>> CountDates(int chartType, List<object[]> rows)
        {
            // Ascending upper bounds, so FindIndex returns the smallest bucket that holds the
            // date.
            int[] days = [30, 60, 90, 180, 360];
            // Slots 0 to 4 match the bounds, slot 5 is over 360 days and slot 6 is no date.
            int[] counts = new int[7];
            // Taken once so that every row is measured against the same moment.
            DateTime now = DateTime.Now;
            foreach (object[] row in rows)
            {
                // A value that is not a DateTime, null included, goes to slot 6; in the password
                // chart so does a row flagged to change at next logon, even if it has a date.
                if (row[0] is not DateTime date || (chartType == PASS_CHANGED && row[1] is true))
                {
                    counts[6]++;
                    continue;
                }
                // Example: a date 45 days ago fails the 30-day bound and passes the 60-day bound,
                // giving index 1, "31 - 60 days"; a future date gives 0, and one older than 360
                // days gives -1, which becomes slot 5.
                int index = Array.FindIndex(days, day => date >= now.AddDays(-day));
                counts[index < 0 ? 5 : index]++;
            }
            var slices = new List<KeyValuePair<string, int>>
            {
                Slice("0 - 30 days", counts[0]),
                Slice("31 - 60 days", counts[1]),
                Slice("61 - 90 days", counts[2]),
                Slice("91 - 180 days", counts[3]),
                Slice("181 - 360 days", counts[4]),
                Slice("> 1 year", counts[5])
            };
            // Slot 6 gets a slice only for these two charts; for the created charts, rows without
            // a date are counted but shown in no slice.
            if (chartType == LAST_LOGON)
            {
                slices.Add(Slice("Never", counts[6]));
            }
            else if (chartType == PASS_CHANGED)
            {
                slices.Add(Slice("Next logon", counts[6]));
            }
            return slices;
        }

        private static KeyValuePair<string, int> Slice(string name, int count)
        {
            // Example: Slice("Active", 7) gives the label "Active (7)" with the value 7.
            return new KeyValuePair<string, int>(name + " (" + count + ")", count);
        }
    }
}
