using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ADFastReporterLib
{
    /// <summary>
    /// Owns one SQLite connection and opens and closes it around each call, so one instance should
    /// not serve two calls at the same time; Init also brings the schema and the built-in reports
    /// up to DB_VERSION.
    /// </summary>
    public class DBHelper
    {
        /// <summary>
        /// Schema version the code expects. Init runs every upgrade step numbered below this and
        /// then writes this number into SETTINGS, so raising it needs a matching "dbVersion &lt; n"
        /// block.
        /// </summary>
        private const Int32 DB_VERSION = 23;
        /// <summary>
        /// Timestamp layout stored in REPORT_LOG.CREATED, e.g. 2:05:09 PM on 3 Jan 2021 is stored
        /// as "20210103140509". These strings sort in time order.
        /// </summary>
        public const string DTFormat = "yyyyMMddHHmmss";

        private SQLiteConnection dbConnection;
        /// <summary>
        /// Filled by Init with the file name the connection actually opened, so it stays empty if
        /// Init fails before that point.
        /// </summary>
        public string DBLocationInfo = "";
        /// <summary>
        /// Static and shared by all instances; Init overwrites it with the engine version on each
        /// successful open.
        /// </summary>
        public static string DBEngineVersion = String.Empty;

        /// <summary>
        /// The placeholder is the file path. The database is a plain SQLite file, opened without a
        /// password (the SQLite build in use has no encryption codec).
        /// </summary>
        private const string ConnectionString = "Data Source={0};Version=3";                
        private const string DBFilePath = "ADFastReporterFreeDB.db";
        private const string PassCrypted = "kPz1LVYtW9d4EnFmYtsnt3/n1LZTNVl1gdJv7QsBeElqgoXZEd5ynmtwaJAqb0YDw7qARGo1bfQaraVm8Ceyk2C5lyEp1hmErcClez0W/qSDSELnn7Ex3RWYQ8Sn8Itd9bynSY13uI+Sa/cEw3pGRXiKfBWChayOSsm1+PzPqieXbzxDvWK/wTfgr61J+cjN";

        /// <summary>
        /// Turns an ASCII code of a hex digit back into its value: '7' (55) gives 55 - 48 = 7, 'C'
        /// (67) gives 67 - 55 = 12. Only upper-case letters map into 10..15.
        /// </summary>
        private static int GetRealPartValue(int value)
        {
            if (value < 65)
            {
                return value - 48;
            }
            else
            {
                return value - 55;
            }
        }

        /// <summary>
        /// Inverse of GetRealPartValue: 7 gives 7 + 48 = 55 ('7'), 12 gives 12 + 55 = 67 ('C').
        /// Inputs are expected in 0..15.
        /// </summary>
        private static int GetPartValue(int value)
        {
            if (value < 10)
            {
                return value + 48;
            }
            else
            {
                return value + 55;
            }
        }

        /// <summary>
        /// Per-user folder under the local application data folder; every appdata lookup and the
        /// copy target in GetDBPath build on this path.
        /// </summary>
        public static string GetLocalAppDataFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyveRio\\ADFastReporterFree");
        }

        /// <summary>
        /// Resolves the database file in this order: the user-set Options.DBLocation, the per-user
        /// appdata copy, a first-run copy from the install folder into appdata, and finally a file
        /// beside the executable. Returns an empty string when none of them exists.
        /// </summary>
        public static string GetDBPath()
        {
            Boolean dbExists = false;
            string appDataFolder = Path.Combine(GetLocalAppDataFolder(), DBFilePath);
            string dbPath = String.Empty;
            string userPath = Options.DBLocation;

            // A configured path that no longer exists is not an error; the search falls through to
            // the other locations.
            if (!String.IsNullOrEmpty(userPath))
            {
                dbExists = File.Exists(userPath);
                dbPath = userPath;
            }

            if (!dbExists)
            {
                // search in appdata
                dbExists = File.Exists(appDataFolder);
                // The install-folder copy is made only when appdata has no database, so an
                // existing per-user database is never overwritten.
                if (!dbExists)
                {
                    // lookup if we have the db in installation folder(installed version)
                    string appPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Database", DBFilePath);
                    if (File.Exists(appPath))
                    {
                        // if so clone the db to appdata folder and user will have his own db
                        try
                        {
                            string appPathFolder = GetLocalAppDataFolder();
                            // File.Copy does not create missing folders, so on first run the
                            // folder has to be made first.
                            if (!Directory.Exists(appPathFolder))
                            {
                                Directory.CreateDirectory(appPathFolder);
                            }
                            // Without the overwrite flag, File.Copy throws if the target already
                            // exists, which the check above rules out unless another process
                            // creates it in between.
                            File.Copy(appPath, appDataFolder);
                            dbExists = File.Exists(appDataFolder);
                        }
                        catch (Exception ex)
                        {
                            // A failed copy is raised rather than falling through to the portable
                            // lookup, so a broken install is reported instead of being masked.
                            throw new ApplicationException("Cannot copy database from " + appPath + " to " + appDataFolder, ex);
                        }
                    }
                }
                // From here on the appdata path is reported even when the database came from the
                // install folder, because that file was just copied there.
                dbPath = Path.Combine(GetLocalAppDataFolder(), DBFilePath);

                if (!dbExists)
                {
                    // this is the end ... we have portable version
                    dbPath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), DBFilePath);
                    dbExists = File.Exists(dbPath);
                }
            }
            
            // Callers get an empty string, never a path to a file that was not found.
            return dbExists ? dbPath : String.Empty;
        }

        /// <summary>
        /// Throws when no database is found. The message always shows the appdata location, even
        /// when a user-set path or the portable location was checked.
        /// </summary>
        public static string GetConnectionString()
        {
            string dbPath = GetDBPath();
            // File.Exists returns false for the empty string that GetDBPath returns on a miss, so
            // that case lands in the else branch.
            if (File.Exists(dbPath))
            {
                return String.Format(ConnectionString, dbPath);
            }
            else
            {
                throw new ApplicationException("DB could not be found! (" + Path.Combine(GetLocalAppDataFolder(), DBFilePath) + ")");
            }
        }

        /// <summary>
        /// Only builds the connection. Nothing is opened here, but the constructor already throws
        /// when no database file can be found.
        /// </summary>
        public DBHelper()
        {
            this.dbConnection = new SQLiteConnection(GetConnectionString());            
        }

        /// <summary>
        /// Inserts a saved directory connection under its GUID. Any failure is logged with the SQL
        /// and raised again as ApplicationException.
        /// </summary>
        public void AddConnection(Connection newConnection)
        {
            string sqlInsert = "";
            try
            {
                this.dbConnection.Open();                
                sqlInsert = "insert into CONNECTIONS (ID, NAME, SERVER, USE_CURRENT_USER, USERNAME, PASS, SAVE_PASS, USE_CURRENT_DOMAIN, CONTAINER, DOMAIN_CONTROLLERS) values (@id, @name, @server, @use_current_user, @username, @pass, @save_pass, @use_current_domain, @container, @domain_controllers)";
                using (SQLiteCommand commandInsert = new SQLiteCommand(sqlInsert, this.dbConnection))
                {
                    commandInsert.Parameters.Add(new SQLiteParameter("@id", newConnection._GUID));
                    commandInsert.Parameters.Add(new SQLiteParameter("@name", newConnection.Name));
                    commandInsert.Parameters.Add(new SQLiteParameter("@server", newConnection.Server));
                    commandInsert.Parameters.Add(new SQLiteParameter("@use_current_user", newConnection.UseCurrentUser?1:0));
                    commandInsert.Parameters.Add(new SQLiteParameter("@username", newConnection.Username));
                    // The password column holds the encrypted password only when saving is
                    // requested; otherwise an empty string is stored, never null.
                    commandInsert.Parameters.Add(new SQLiteParameter("@pass", newConnection.SavePass?newConnection.PasswordCrypted:""));
                    commandInsert.Parameters.Add(new SQLiteParameter("@save_pass", newConnection.SavePass ? 1 : 0));
                    commandInsert.Parameters.Add(new SQLiteParameter("@use_current_domain", newConnection.UseCurrentDomain ? 1 : 0));
                    commandInsert.Parameters.Add(new SQLiteParameter("@container", newConnection.Container));
                    commandInsert.Parameters.Add(new SQLiteParameter("@domain_controllers", newConnection.DomainControllers));
                    commandInsert.ExecuteNonQuery();
                }                
                // The default connection is kept in Options, not in this table. It is set only
                // after the insert succeeds, and an insert with the flag off leaves any earlier
                // default in place.
                if (newConnection.UseAsDefault)
                {
                    Options.DefaultConnection = newConnection._GUID;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while adding a new connection. SQL: "+sqlInsert);
                throw new ApplicationException("Unexpected database error!", ex) ;
            }
        }

        /// <summary>
        /// Opens the database, refuses read-only files, runs every pending upgrade step in order
        /// and records the new version. Returns false on any failure after logging it and closes
        /// the connection in every case. The console argument is not read here.
        /// </summary>
        public Boolean Init(Boolean console = false)
        {
            try
            {
                this.dbConnection.Open();
                DBEngineVersion = this.dbConnection.ServerVersion;
                // Upgrades write to the file, so a read-only database stops here with false before
                // any step runs.
                if (this.dbConnection.IsReadOnly(null))
                {
                    Logger.WriteLog("Database is in ReadOnly mode.");
                    return false;
                }                

                // A missing DB_VERSION row leaves this at 0, which runs every step from the first
                // one.
                Int32 dbVersion = 0;
                String sqlSelect = "select VALUE from SETTINGS where NAME=@name";
                // DoUpgrade returns true or throws, so this flag stays true unless a step throws,
                // and a throw skips the version write below.
                Boolean upgrade = true;

                using (SQLiteCommand command = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    command.Parameters.Add(new SQLiteParameter("@name", "DB_VERSION"));
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            dbVersion = Convert.ToInt32(reader["VALUE"]);
                        }
                    }
                }

                // Steps are cumulative. A database at version 9 runs the blocks for 10 through 23
                // in order, and later steps rely on rows and columns added by earlier ones.
                if (dbVersion < DB_VERSION)
                {
                    // One transaction wraps the steps and the version write. If one throws, the
                    // statements already run are rolled back with it, so the next start repeats
                    // the steps on the file as it was.
                    SQLiteTransaction sqlTransaction = this.dbConnection.BeginTransaction();
                    try
                    {
                        if (dbVersion < 4)
                        {
                            //Upgrade to Version #4
                            //Memory object predefined reports and filters/criteria
                            //Filed order change
                            upgrade = DoUpgrade("ALTER TABLE REPORTS ADD COLUMN CODE TEXT");
                            // The CODE columns added here give built-in reports and filters stable
                            // keys. Later steps find rows by code instead of by autoincrement ids,
                            // which can differ between databases.
                            upgrade = DoUpgrade("ALTER TABLE REPORT_FILTER ADD COLUMN CODE TEXT");
                            // Codes are derived from the current ids, e.g. read-only report 95
                            // becomes 'REPORT_95'. The later steps depend on this form.
                            upgrade = DoUpgrade("update reports set code = 'REPORT_' || report_id where read_only = 1");
                            // A filter gets a code only when its parent report is read-only, so
                            // user-made filters keep a null code.
                            upgrade = DoUpgrade("update report_filter set code = 'FILTER_' || id where (select r.read_only from reports r where r.report_id = report_filter.report_id) = 1");
                            upgrade = DoUpgrade("update report_filter set filter_link = '0' where id in (235, 207, 79, 67, 69, 91, 86, 88, 60, 62, 64, 252, 253, 173, 171, 134, 144, 140, 141, 137, 138, 132, 135, 254, 255, 165, 163, 169, 167, 194, 195, 200, 201, 197, 198)");
                            upgrade = DoUpgrade("insert into report_filter (report_id, field_id, operation_id, value, filter_link, code) values(178, 818, 4, 'Windows', 0, 'FILTER_300')");
                        }
                        if (dbVersion < 5)
                        {
                            // New built-in reports are created with read_only = 1 and a fixed
                            // code, and their filters look the report up by that code in a
                            // subquery. The report insert must run before its filters.
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users that require to change password in next 7 days.', 10, 'Get users that require to change password in next 7 days', 1, 'REPORT_310', '1180,1181,753,1027,755')");
                            // If no report carries the code, the subquery yields null and the
                            // filter row is left without a report id.
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_310'), 1027, 23, 'FILTER_320')");
                        }
                        if (dbVersion < 6)
                        {
                            // Each inactive-computers report gets a pair of filters on field 794.
                            // The value holds a day count and a direction separated by ';', e.g.
                            // '30;BEFORE'.
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Inactive computers for 30 days', 20, 'Find computers that have not logged on in the last 30 days.', 1, 'REPORT_330', '819,787,818,960,799,1233,794')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_330'), 794, 33, 'FILTER_340', '30;BEFORE')");
                            // Filters inserted without filter_link take the column default; the
                            // second filter of each pair sets '0' explicitly.
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_330'), 794, 3, 'FILTER_341', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Inactive computers for 60 days', 20, 'Find computers that have not logged on in the last 60 days.', 1, 'REPORT_350', '819,787,818,960,799,1233,794')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_350'), 794, 33, 'FILTER_360', '60;BEFORE')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_350'), 794, 3, 'FILTER_361', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Inactive computers for 90 days', 20, 'Find computers that have not logged on in the last 90 days.', 1, 'REPORT_370', '819,787,818,960,799,1233,794')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_370'), 794, 33, 'FILTER_380', '90;BEFORE')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_370'), 794, 3, 'FILTER_381', '0')");
                        }
                        // Remaps old fixed-period operations onto the interval operations, moving
                        // the period into the value. For example operation 16 becomes operation 30
                        // with value '30', and operation 24 becomes operation 31 with value '30'.
                        if (dbVersion < 7)
                        {
                            //change fixed days filters for days interval filters
                            //add max interval filter
                            upgrade = DoUpgrade("update report_filter set operation_id = 30, value = '7' where operation_id = 15");
                            // Each statement touches only its own old operation id and the new ids
                            // are not among the old ones, so the order of these updates does not
                            // change the result.
                            upgrade = DoUpgrade("update report_filter set operation_id = 30, value = '30' where operation_id = 16");
                            upgrade = DoUpgrade("update report_filter set operation_id = 30, value = '60' where operation_id = 17");
                            upgrade = DoUpgrade("update report_filter set operation_id = 30, value = '90' where operation_id = 18");
                            upgrade = DoUpgrade("update report_filter set operation_id = 31, value = '7' where operation_id = 23");
                            upgrade = DoUpgrade("update report_filter set operation_id = 31, value = '30' where operation_id = 24");
                            upgrade = DoUpgrade("update report_filter set operation_id = 31, value = '60' where operation_id = 25");
                            upgrade = DoUpgrade("update report_filter set operation_id = 31, value = '90' where operation_id = 26");
                        }

                        if (dbVersion < 8)
                        {
                            //add 365 days report
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Inactive computers for 365 days', 20, 'Find computers that have not logged on in the last 365 days.', 1, 'REPORT_390', '819,787,818,960,799,1233,794')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_390'), 794, 33, 'FILTER_400', '365;BEFORE')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_390'), 794, 3, 'FILTER_401', '0')");
                        }

                        if (dbVersion < 9)
                        {
                            // ** Security groups and distribution groups
                            upgrade = DoUpgrade("update reports set name='All security groups', description='Get all security groups.' where code='REPORT_95'");
                            upgrade = DoUpgrade("update reports set name='All distribution groups', description='Get all distribution groups.' where code='REPORT_96'");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Built-in security groups', 30, 'Get built-in security groups.', 1, 'REPORT_410', '826,836,1099,828')");
                            // The security and distribution group reports share field 828 and
                            // differ in the value it is compared with: '-2147483648' for the
                            // security variants, '0' for the distribution ones. The second filter
                            // then narrows by field 1099.
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_410'), 828, 19, 'FILTER_420', '-2147483648')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_410'), 1099, 19, 'FILTER_421', '1', '0')");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Local security groups', 30, 'Get local security groups.', 1, 'REPORT_430', '826,836,1099,828')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_430'), 828, 19, 'FILTER_440', '-2147483648')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_430'), 1099, 19, 'FILTER_441', '4', '0')");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Global security groups', 30, 'Get global security groups.', 1, 'REPORT_450', '826,836,1099,828')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_450'), 828, 19, 'FILTER_460', '-2147483648')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_450'), 1099, 19, 'FILTER_461', '2', '0')");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Universal security groups', 30, 'Get universal security groups.', 1, 'REPORT_470', '826,836,1099,828')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_470'), 828, 19, 'FILTER_480', '-2147483648')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_470'), 1099, 19, 'FILTER_481', '8', '0')");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Local distribution groups', 30, 'Get local distribution groups.', 1, 'REPORT_490', '826,836,1099,828')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_490'), 828, 19, 'FILTER_500', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_490'), 1099, 19, 'FILTER_501', '4', '0')");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Global distribution groups', 30, 'Get global distribution groups.', 1, 'REPORT_510', '826,836,1099,828')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_510'), 828, 19, 'FILTER_520', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_510'), 1099, 19, 'FILTER_521', '2', '0')");
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Universal distribution groups', 30, 'Get universal distribution groups.', 1, 'REPORT_530', '826,836,1099,828')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_530'), 828, 19, 'FILTER_540', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_530'), 1099, 19, 'FILTER_541', '8', '0')");


                            // ** Mail enabled users, groups and contacts
                            upgrade = DoUpgrade("update reports set description='Get all mail enabled users. Mail enabled users can receive messages only at an external mail address, they have no mail boxes in exchange server but still their names will be listed in the global address list.' where code='REPORT_133'");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Mail enabled contacts', 40, 'Get all mail enabled contacts. Mail enabled contacts can receive messages only at an external mail address, they have no mail boxes in exchange server but still their names will be listed in the global address list.', 1, 'REPORT_550', '1178,1152,1154,1155')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_550'), 1152, 3, 'FILTER_560')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_550'), 1155, 3, 'FILTER_561', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_550'), 1154, 19, 'FILTER_562', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Mail enabled groups', 40, 'Get all mail enabled groups. Mail enabled groups can receive messages only at an external mail address, they have no mail boxes in exchange server but still their names will be listed in the global address list.', 1, 'REPORT_570', '1178,1152,1154,1155')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_570'), 1152, 3, 'FILTER_580')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_570'), 1154, 19, 'FILTER_582', 'Group', '0')");

                            // ** Email proxy addresses
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with email proxy enabled', 40, 'Get all users with email proxy enabled.', 1, 'REPORT_590', '1178,1152,1154,1161')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_590'), 1152, 3, 'FILTER_600')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_590'), 1161, 3, 'FILTER_601', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_590'), 1154, 19, 'FILTER_602', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with email proxy disabled', 40, 'Get all users with email proxy disabled.', 1, 'REPORT_610', '1178,1152,1154,1161')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_610'), 1152, 3, 'FILTER_620')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_610'), 1161, 2, 'FILTER_621', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_610'), 1154, 19, 'FILTER_622', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with email proxy enabled', 40, 'Get all contacts with email proxy enabled.', 1, 'REPORT_630', '1178,1152,1154,1161')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_630'), 1152, 3, 'FILTER_640')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_630'), 1161, 3, 'FILTER_641', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_630'), 1154, 19, 'FILTER_642', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with email proxy disabled', 40, 'Get all contacts with email proxy disabled.', 1, 'REPORT_650', '1178,1152,1154,1161')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_650'), 1152, 3, 'FILTER_660')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_650'), 1161, 2, 'FILTER_661', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_650'), 1154, 19, 'FILTER_662', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with email proxy enabled', 40, 'Get all groups with email proxy enabled.', 1, 'REPORT_670', '1178,1152,1154,1161')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_670'), 1152, 3, 'FILTER_680')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_670'), 1161, 3, 'FILTER_681', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_670'), 1154, 19, 'FILTER_682', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with email proxy disabled', 40, 'Get all groups with email proxy disabled.', 1, 'REPORT_690', '1178,1152,1154,1161')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_690'), 1152, 3, 'FILTER_700')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_690'), 1161, 2, 'FILTER_701', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_690'), 1154, 19, 'FILTER_702', 'Group', '0')");
                            
                            // ** Default message receiving size reports
                            upgrade = DoUpgrade("update reports set name='Users with default receiving size', description='Get users who can receive messages of default size.' where code='REPORT_140'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_140'), 1152, 3, 'FILTER_720', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_140'), 1156, 3, 'FILTER_721', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_140'), 1154, 19, 'FILTER_722', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with default receiving size', 40, 'Get contacts who can receive messages of default size.', 1, 'REPORT_730', '1178,1152,1154,1165')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_730'), 1165, 2, 'FILTER_740')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_730'), 1152, 3, 'FILTER_741', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_730'), 1156, 3, 'FILTER_742', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_730'), 1154, 19, 'FILTER_743', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with default receiving size', 40, 'Get groups who can receive messages of default size.', 1, 'REPORT_750', '1178,1152,1154,1165')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_750'), 1165, 2, 'FILTER_760')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_750'), 1152, 3, 'FILTER_761', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_750'), 1156, 3, 'FILTER_762', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_750'), 1154, 19, 'FILTER_763', 'Group', '0')");
                                                                                    
                            // custom message receiving size reports
                            upgrade = DoUpgrade("update reports set name='Users with restricted receiving size', description='Get users who have custom restriction on the size of receiving messages.' where code='REPORT_141'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_141'), 1152, 3, 'FILTER_780', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_141'), 1156, 3, 'FILTER_781', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_141'), 1154, 19, 'FILTER_782', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with restricted receiving size', 40, 'Get contacts who have custom restriction on size of receiving messages.', 1, 'REPORT_790', '1178,1152,1154,1165')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_790'), 1165, 3, 'FILTER_800')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_790'), 1152, 3, 'FILTER_801', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_790'), 1156, 3, 'FILTER_802', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_790'), 1154, 19, 'FILTER_803', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with restricted receiving size', 40, 'Get groups who have custom restriction on size of receiving messages.', 1, 'REPORT_810', '1178,1152,1154,1165')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_810'), 1165, 3, 'FILTER_820')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_810'), 1152, 3, 'FILTER_821', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_810'), 1156, 3, 'FILTER_822', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_810'), 1154, 19, 'FILTER_823', 'Group', '0')");
                        }

                        if (dbVersion < 10)
                        {
                            //validate sequences
                            if (DoCheck("select 1 from sqlite_sequence where name='ATTRIBUTES' and seq=1287"))
                            {
                                //add attributes
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, report_type_id, description, data_type, category_id) values (1288,'Accept messages from everyone',40,'Calculate if object accepts messages from everyone by checking authOrig and unauthOrig attributes.',102,12)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1289,'publicDelegates','Permission to send on behalf',40,'This attribute stores the user that was configured as a Delegate. (e.g. the secretary).',10,12)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1290,'publicDelegatesBL','Granted permission to send on behalf',40,'This attribute stores which mailbox this user is a Delegate of. (e.g. the manager).',10,12)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1291,'msExchOmaAdminWirelessEnable','OMA Enabled',40,'Get Outlook Mobile Access (OMA) state.',103,14)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1292,'msExchPoliciesExcluded','E-mail address policy enabled',40,'Automatically update e-mail addresses based on e-mail address policy.',104,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1293,'dLMemSubmitPerms','Accept Messages From',40,'If specified, then accept messages only from these senders.',10,12)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1294,'dLMemRejectPerms','Reject Messages From',40,'If specified, then reject messages only from these senders.',10,12)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1295,'oOFReplyToOriginator','Send Out-Of-Office message to originator',40,'Governs whether or not Out-Of-Office notifications should be sent to originator.',3,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1296,'reportToOwner','Send delivery reports to group manager',40,'Send delivery reports to group manager.',3,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, name, display_name, report_type_id, description, data_type, category_id) values (1297,'reportToOriginator','Send delivery reports to message originator',40,'Send delivery reports to message originator.',3,10)");

                                // The counter is moved past the last fixed id, so the next
                                // automatic id starts at 1298 and not inside this block.
                                upgrade = DoUpgrade("update sqlite_sequence set seq='1297' where name='ATTRIBUTES' and seq='1287'");
                                
                            }
                            else
                            {
                                // Stops the whole upgrade when the counter is elsewhere. The
                                // version is not written, so the next start tries again from this
                                // state.
                                throw new Exception("Step 10 validation failed!");
                            }
                        }

                        if (dbVersion < 11)
                        {
                            // Renames by fixed attribute ids, so these ids must mean the same rows
                            // in every database that reaches this step.
                            upgrade = DoUpgrade("update ATTRIBUTES set display_name='Mailbox Database Server' where attribute_id=1156");
                            upgrade = DoUpgrade("update ATTRIBUTES set display_name='Mailbox Database' where attribute_id=1157");
                        }

                        if (dbVersion < 12)
                        {
                            // ** accept messages flag
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with accept messages from everyone', 40, 'Get users with accept messages from everyone.', 1, 'REPORT_830', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_830'), 1152, 3, 'FILTER_840')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_830'), 1288, 19, 'FILTER_841', 'TRUE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_830'), 1154, 19, 'FILTER_842', 'User', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_830'), 1157, 3, 'FILTER_843', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_830'), 1156, 3, 'FILTER_844', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_830'), 1155, 3, 'FILTER_845', '1')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with accept messages restricted', 40, 'Get users with accept messages restricted.', 1, 'REPORT_850', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_850'), 1152, 3, 'FILTER_860')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_850'), 1288, 19, 'FILTER_861', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_850'), 1154, 19, 'FILTER_862', 'User', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_850'), 1157, 3, 'FILTER_863', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_850'), 1156, 3, 'FILTER_864', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_850'), 1155, 3, 'FILTER_865', '1')");

                            upgrade = DoUpgrade("update reports set name='Users who require that all senders are authenticated', description='Get users who accept messages from authenticated users only.' where code='REPORT_145'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_145'), 1152, 3, 'FILTER_870', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_145'), 1154, 19, 'FILTER_871', 'User', '0')");
                            
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with accept messages from everyone', 40, 'Get contacts with accept messages from everyone.', 1, 'REPORT_880', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_880'), 1152, 3, 'FILTER_890')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_880'), 1288, 19, 'FILTER_891', 'TRUE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_880'), 1154, 19, 'FILTER_892', 'Contact', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_880'), 1157, 3, 'FILTER_893', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_880'), 1156, 3, 'FILTER_894', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_880'), 1155, 3, 'FILTER_895', '1')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with accept messages restricted', 40, 'Get contacts with accept messages restricted.', 1, 'REPORT_900', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_900'), 1152, 3, 'FILTER_910')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_900'), 1288, 19, 'FILTER_911', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_900'), 1154, 19, 'FILTER_912', 'Contact', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_900'), 1157, 3, 'FILTER_913', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_900'), 1156, 3, 'FILTER_914', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_900'), 1155, 3, 'FILTER_915', '1')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts who require that all senders are authenticated', 40, 'Get contacts who accept messages from authenticated users only.', 1, 'REPORT_920', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_920'), 1176, 0, 'FILTER_930', 'TRUE')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_920'), 1152, 3, 'FILTER_931', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_920'), 1154, 19, 'FILTER_932', 'Contact', '0')");

                            //Groups
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with accept messages from everyone', 40, 'Get groups with accept messages from everyone.', 1, 'REPORT_940', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_940'), 1152, 3, 'FILTER_950')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_940'), 1288, 19, 'FILTER_951', 'TRUE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_940'), 1154, 19, 'FILTER_952', 'Group', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_940'), 1157, 3, 'FILTER_953', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_940'), 1156, 3, 'FILTER_954', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_940'), 1155, 3, 'FILTER_955', '1')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with accept messages restricted', 40, 'Get groups with accept messages restricted.', 1, 'REPORT_960', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_960'), 1152, 3, 'FILTER_970')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_960'), 1288, 19, 'FILTER_971', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_960'), 1154, 19, 'FILTER_972', 'Group', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_960'), 1157, 3, 'FILTER_973', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_960'), 1156, 3, 'FILTER_974', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_960'), 1155, 3, 'FILTER_975', '1')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups who require that all senders are authenticated', 40, 'Get groups who accept messages from authenticated users only.', 1, 'REPORT_980', '1178,1152,1154,1288')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_980'), 1176, 0, 'FILTER_990', 'TRUE')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_980'), 1152, 3, 'FILTER_991', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_980'), 1154, 19, 'FILTER_992', 'Group', '0')");
                            
                            // All exchange attributes for users and contacts
                            // for users
                            upgrade = DoUpgrade("update reports set name='Users with default storage limit', description='Get users with default storage limit.' where code='REPORT_142'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_142'), 1152, 3, 'FILTER_1000', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_142'), 1156, 3, 'FILTER_1001', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_142'), 1154, 19, 'FILTER_1002', 'User', '0')");
                            
                            upgrade = DoUpgrade("update reports set name='Users with mailbox size limit', description='Get users with mailbox size limit.' where code='REPORT_143'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_143'), 1152, 3, 'FILTER_1010', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_143'), 1156, 3, 'FILTER_1011', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_143'), 1154, 19, 'FILTER_1012', 'User', '0')");

                            upgrade = DoUpgrade("update reports set name='Users that are hidden from exchange address list', description='Get users that are hidden from exchange address list.' where code='REPORT_144'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_144'), 1152, 3, 'FILTER_1020', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_144'), 1156, 3, 'FILTER_1021', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_144'), 1154, 19, 'FILTER_1022', 'User', '0')");

                            upgrade = DoUpgrade("update reports set name='Users whose mail is forwarded to another address', description='Get users whose mail is forwarded to another address.' where code='REPORT_146'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_146'), 1152, 3, 'FILTER_1030', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_146'), 1156, 3, 'FILTER_1031', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_146'), 1154, 19, 'FILTER_1032', 'User', '0')");
                            
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users who are delegates', 40, 'Get users with permission to send on behalf.', 1, 'REPORT_1040', '1178,1152,1154,1290')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1040'), 1152, 3, 'FILTER_1050')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1040'), 1290, 3, 'FILTER_1051', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1040'), 1154, 19, 'FILTER_1052', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with delegates', 40, 'Get users who granted permission to send on behalf.', 1, 'REPORT_1060', '1178,1152,1154,1289')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1060'), 1152, 3, 'FILTER_1070')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1060'), 1289, 3, 'FILTER_1071', '0')");           
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1060'), 1154, 19, 'FILTER_1072', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('OMA enabled users', 40, 'Get Outlook Mobile Access (OMA) enabled users.', 1, 'REPORT_1080', '1178,1152,1154,1291')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1080'), 1152, 3, 'FILTER_1090')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1080'), 1156, 3, 'FILTER_1091', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1080'), 1291, 0, 'FILTER_1092', 'TRUE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1080'), 1154, 19, 'FILTER_1093', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('OMA disabled users', 40, 'Get Outlook Mobile Access (OMA) disabled users.', 1, 'REPORT_1100', '1178,1152,1154,1291')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1100'), 1152, 3, 'FILTER_1110')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1100'), 1156, 3, 'FILTER_1111', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1100'), 1291, 0, 'FILTER_1112', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1100'), 1154, 19, 'FILTER_1113', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with enabled e-mail address policy', 40, 'Get users who automatically update e-mail addresses based on e-mail address policy.', 1, 'REPORT_1120', '1178,1152,1154,1292')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1120'), 1152, 3, 'FILTER_1130')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1120'), 1292, 0, 'FILTER_1131', 'TRUE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1120'), 1154, 19, 'FILTER_1132', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with disabled e-mail address policy', 40, 'Get users who do not update e-mail addresses based on e-mail address policy.', 1, 'REPORT_1140', '1178,1152,1154,1292')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1140'), 1152, 3, 'FILTER_1150')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1140'), 1292, 0, 'FILTER_1151', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1140'), 1154, 19, 'FILTER_1152', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users that accept messages from all distribution groups', 40, 'Get users that accept messages from all distribution groups.', 1, 'REPORT_1160', '1178,1152,1154,1293,1294')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1160'), 1152, 3, 'FILTER_1170')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1160'), 1293, 2, 'FILTER_1171', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1160'), 1294, 2, 'FILTER_1172', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1160'), 1154, 19, 'FILTER_1173', 'User', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Users with limited access to receive messages from all distribution groups', 40, 'Get users with limited access to receive messages from all distribution groups.', 1, 'REPORT_1180', '1178,1152,1154,1293,1294')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1180'), 1152, 3, 'FILTER_1190')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1180'), 1293, 3, 'FILTER_1191', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1180'), 1294, 3, 'FILTER_1192', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1180'), 1154, 19, 'FILTER_1193', 'User', '0')");

                            //for contacts
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts that are hidden from exchange address list', 40, 'Get contacts that are hidden from exchange address list.', 1, 'REPORT_1200', '1178,1152,1154,1167')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1200'), 1152, 3, 'FILTER_1210')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1200'), 1156, 3, 'FILTER_1211', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1200'), 1167, 0, 'FILTER_1212', 'TRUE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1200'), 1154, 19, 'FILTER_1213', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with enabled e-mail address policy', 40, 'Get contacts who automatically update e-mail addresses based on e-mail address policy.', 1, 'REPORT_1220', '1178,1152,1154,1292')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1220'), 1152, 3, 'FILTER_1230')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1220'), 1292, 0, 'FILTER_1231', 'TRUE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1220'), 1154, 19, 'FILTER_1232', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with disabled e-mail address policy', 40, 'Get contacts who do not update e-mail addresses based on e-mail address policy.', 1, 'REPORT_1240', '1178,1152,1154,1292')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1240'), 1152, 3, 'FILTER_1250')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1240'), 1292, 0, 'FILTER_1251', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1240'), 1154, 19, 'FILTER_1252', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts that accept messages from all distribution groups', 40, 'Get contacts that accept messages from all distribution groups.', 1, 'REPORT_1260', '1178,1152,1154,1293,1294')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1260'), 1152, 3, 'FILTER_1270')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1260'), 1293, 2, 'FILTER_1271', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1260'), 1294, 2, 'FILTER_1272', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1260'), 1154, 19, 'FILTER_1273', 'Contact', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Contacts with limited access to receive messages from all distribution groups', 40, 'Get contacts with limited access to receive messages from all distribution groups.', 1, 'REPORT_1280', '1178,1152,1154,1293,1294')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1280'), 1152, 3, 'FILTER_1290')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1280'), 1293, 3, 'FILTER_1291', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1280'), 1294, 3, 'FILTER_1292', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1280'), 1154, 19, 'FILTER_1293', 'Contact', '0')");

                            //for groups
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups that are hidden from exchange address list', 40, 'Get groups that are hidden from exchange address list.', 1, 'REPORT_1300', '1178,1152,1154,1167')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1300'), 1152, 3, 'FILTER_1310')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1300'), 1156, 3, 'FILTER_1311', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1300'), 1167, 0, 'FILTER_1312', 'TRUE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1300'), 1154, 19, 'FILTER_1313', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with enabled out-of-office messages to the originator', 40, 'Get groups with enabled out-of-office messages to the originator.', 1, 'REPORT_1320', '1178,1152,1154,1295')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1320'), 1152, 3, 'FILTER_1330')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1320'), 1295, 0, 'FILTER_1331', 'TRUE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1320'), 1154, 19, 'FILTER_1332', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups that send delivery reports to the group manager', 40, 'Get groups that send delivery reports to the group manager.', 1, 'REPORT_1340', '1178,1152,1154,1296')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1340'), 1152, 3, 'FILTER_1350')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1340'), 1296, 0, 'FILTER_1351', 'TRUE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1340'), 1154, 19, 'FILTER_1352', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups that send delivery reports to the originator', 40, 'Get groups that send delivery reports to the originator.', 1, 'REPORT_1360', '1178,1152,1154,1297')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1360'), 1152, 3, 'FILTER_1370')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1360'), 1297, 0, 'FILTER_1371', 'TRUE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1360'), 1154, 19, 'FILTER_1372', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups that do not send delivery reports', 40, 'Get groups that do not send delivery reports to the originator or the group manager.', 1, 'REPORT_1380', '1178,1152,1154,1296,1297')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1380'), 1152, 3, 'FILTER_1390')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1380'), 1296, 0, 'FILTER_1391', 'FALSE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1380'), 1297, 0, 'FILTER_1392', 'FALSE', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1380'), 1154, 19, 'FILTER_1393', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with enabled e-mail address policy', 40, 'Get groups who automatically update e-mail addresses based on e-mail address policy.', 1, 'REPORT_1400', '1178,1152,1154,1292')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1400'), 1152, 3, 'FILTER_1410')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1400'), 1292, 0, 'FILTER_1411', 'TRUE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1400'), 1154, 19, 'FILTER_1412', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with disabled e-mail address policy', 40, 'Get groups who do not update e-mail addresses based on e-mail address policy.', 1, 'REPORT_1420', '1178,1152,1154,1292')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1420'), 1152, 3, 'FILTER_1430')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1420'), 1292, 0, 'FILTER_1431', 'FALSE', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1420'), 1154, 19, 'FILTER_1432', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups that accept messages from all distribution groups', 40, 'Get groups that accept messages from all distribution groups.', 1, 'REPORT_1440', '1178,1152,1154,1293,1294')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1440'), 1152, 3, 'FILTER_1450')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1440'), 1293, 2, 'FILTER_1451', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1440'), 1294, 2, 'FILTER_1452', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1440'), 1154, 19, 'FILTER_1453', 'Group', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes) values('Groups with limited access to receive messages from all distribution groups', 40, 'Get groups with limited access to receive messages from all distribution groups.', 1, 'REPORT_1460', '1178,1152,1154,1293,1294')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1460'), 1152, 3, 'FILTER_1470')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1460'), 1293, 3, 'FILTER_1471', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1460'), 1294, 3, 'FILTER_1472', '1')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1460'), 1154, 19, 'FILTER_1473', 'Group', '0')");

                            //Filter flag
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_149'), 1152, 3, 'FILTER_1480', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_149'), 1156, 3, 'FILTER_1481', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_150'), 1152, 3, 'FILTER_1482', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_150'), 1156, 3, 'FILTER_1483', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_151'), 1152, 3, 'FILTER_1484', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_151'), 1156, 3, 'FILTER_1485', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_152'), 1152, 3, 'FILTER_1486', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_152'), 1156, 3, 'FILTER_1487', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_153'), 1152, 3, 'FILTER_1488', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_153'), 1156, 3, 'FILTER_1489', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_154'), 1152, 3, 'FILTER_1490', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_154'), 1156, 3, 'FILTER_1491', '0')");

                            upgrade = DoUpgrade("update reports set name='Users with default sending size', description='Get users who have assigned a default size for the messages they send.' where code='REPORT_136'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_136'), 1152, 3, 'FILTER_1500', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_136'), 1156, 3, 'FILTER_1501', '0')");                            
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_136'), 1154, 19, 'FILTER_1502', 'User', '0')");
                                                        
                            upgrade = DoUpgrade("update reports set name='Users with restricted sending size', description='Get users who have custom restrictions on the size of the message they can send.' where code='REPORT_137'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_137'), 1152, 3, 'FILTER_1510', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_137'), 1156, 3, 'FILTER_1511', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_137'), 1154, 19, 'FILTER_1512', 'User', '0')");

                            upgrade = DoUpgrade("update reports set name='Users with default recipient size', description='Get users who can send messages to default number of recipients.' where code='REPORT_138'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_138'), 1152, 3, 'FILTER_1520', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_138'), 1156, 3, 'FILTER_1521', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_138'), 1154, 19, 'FILTER_1522', 'User', '0')");

                            upgrade = DoUpgrade("update reports set name='Users with restricted recipient size', description='Get users who can send messages to custom number of recipients.' where code='REPORT_139'");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_139'), 1152, 3, 'FILTER_1530', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_139'), 1156, 3, 'FILTER_1531', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_139'), 1154, 19, 'FILTER_1532', 'User', '0')");
                        }

                        // Adds the column that places built-in reports into sub-groups. Reports
                        // not listed in any update below keep a null SUB_GROUP_ID.
                        if (dbVersion < 13)
                        {
                            // Add SubGroup column to reports
                            upgrade = DoUpgrade("ALTER TABLE REPORTS ADD COLUMN SUB_GROUP_ID INTEGER");

                            //Set Folder values in REPORT TABLE (for DEFAULT reports only)
                            //General subgroup 1
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_1', 'REPORT_30', 'REPORT_7', 'REPORT_8', 'REPORT_22', 'REPORT_23', 'REPORT_5', 'REPORT_6', 'REPORT_196', 'REPORT_197', 'REPORT_29', 'REPORT_181', 'REPORT_38', 'REPORT_39')");
                            //General subgroup 2
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 2 where code in ('REPORT_2', 'REPORT_3', 'REPORT_166', 'REPORT_192', 'REPORT_21', 'REPORT_191', 'REPORT_193', 'REPORT_36', 'REPORT_14', 'REPORT_15', 'REPORT_16', 'REPORT_17', 'REPORT_18', 'REPORT_19', 'REPORT_9', 'REPORT_20')");
                            //General subgroup 3
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 3 where code in ('REPORT_194', 'REPORT_24', 'REPORT_25', 'REPORT_26', 'REPORT_27', 'REPORT_199', 'REPORT_200', 'REPORT_31', 'REPORT_198')");
                            //General subgroup 4
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 4 where code in ('REPORT_10', 'REPORT_12', 'REPORT_13', 'REPORT_175', 'REPORT_28', 'REPORT_11', 'REPORT_310', 'REPORT_169', 'REPORT_168')");
                            //General subgroup 8
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 8 where code in ('REPORT_179', 'REPORT_180', 'REPORT_35', 'REPORT_34')");

                            //Computers subgroup 1
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_47', 'REPORT_177', 'REPORT_53', 'REPORT_60', 'REPORT_61', 'REPORT_49', 'REPORT_48', 'REPORT_54', 'REPORT_55', 'REPORT_56', 'REPORT_57', 'REPORT_58', 'REPORT_59', 'REPORT_50', 'REPORT_178', 'REPORT_62')");
                            //Computers subgroup 2
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 2 where code in ('REPORT_195', 'REPORT_74', 'REPORT_75', 'REPORT_76', 'REPORT_77', 'REPORT_330', 'REPORT_350', 'REPORT_370', 'REPORT_390', 'REPORT_201')");
                            //Computers subgroup 3
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 3 where code in ('REPORT_64', 'REPORT_68', 'REPORT_69', 'REPORT_70', 'REPORT_83', 'REPORT_84', 'REPORT_85', 'REPORT_86', 'REPORT_87', 'REPORT_88', 'REPORT_89', 'REPORT_90', 'REPORT_91', 'REPORT_63', 'REPORT_78', 'REPORT_79', 'REPORT_80', 'REPORT_81', 'REPORT_82', 'REPORT_71', 'REPORT_65', 'REPORT_66', 'REPORT_67')");
                            //Computers subgroup 4
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 4 where code in ('REPORT_186', 'REPORT_72', 'REPORT_187', 'REPORT_73')");

                            //Groups subgroup 1
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_92', 'REPORT_170', 'REPORT_171', 'REPORT_94', 'REPORT_93', 'REPORT_98', 'REPORT_99', 'REPORT_100', 'REPORT_101', 'REPORT_102', 'REPORT_103', 'REPORT_97')");
                            //Groups subgroup 2
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 2 where code in ('REPORT_95', 'REPORT_410', 'REPORT_430', 'REPORT_450', 'REPORT_470')");
                            //Groups subgroup 3
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 3 where code in ('REPORT_96', 'REPORT_490', 'REPORT_510', 'REPORT_530')");
                            //Groups subgroup 4
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 4 where code in ('REPORT_185', 'REPORT_184')");

                            //Users subgroup 1
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_133', 'REPORT_132', 'REPORT_149', 'REPORT_150', 'REPORT_151', 'REPORT_152', 'REPORT_153', 'REPORT_154', 'REPORT_142', 'REPORT_143', 'REPORT_144', 'REPORT_146', 'REPORT_590', 'REPORT_610', 'REPORT_710', 'REPORT_770', 'REPORT_830', 'REPORT_850', 'REPORT_1040', 'REPORT_1060', 'REPORT_1080', 'REPORT_1100', 'REPORT_1120', 'REPORT_1140', 'REPORT_1160', 'REPORT_1180', 'REPORT_145', 'REPORT_136', 'REPORT_137', 'REPORT_138', 'REPORT_139', 'REPORT_140', 'REPORT_141')");
                            //Contacts
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 2 where code in ('REPORT_135', 'REPORT_550', 'REPORT_630', 'REPORT_650', 'REPORT_730', 'REPORT_790', 'REPORT_880', 'REPORT_900', 'REPORT_920', 'REPORT_1200', 'REPORT_1220', 'REPORT_1240', 'REPORT_1260', 'REPORT_1280')");
                            //Groups
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 3 where code in ('REPORT_134', 'REPORT_570', 'REPORT_670', 'REPORT_690', 'REPORT_750', 'REPORT_810', 'REPORT_940', 'REPORT_960', 'REPORT_980', 'REPORT_1300', 'REPORT_1320', 'REPORT_1340', 'REPORT_1360', 'REPORT_1380', 'REPORT_1400', 'REPORT_1420', 'REPORT_1440', 'REPORT_1460')");
                            //Users subgroup 4
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 4 where code in ('REPORT_208', 'REPORT_209')");

                            //Contacts subgroup 1
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_40', 'REPORT_158', 'REPORT_159', 'REPORT_43', 'REPORT_44', 'REPORT_45', 'REPORT_46', 'REPORT_42', 'REPORT_157')");
                            //Contacts subgroup 2
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 2 where code in ('REPORT_155', 'REPORT_156')");
                            //Contacts subgroup 3
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 3 where code in ('REPORT_183', 'REPORT_182')");

                            //Exchange subgroup 1
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_104', 'REPORT_110', 'REPORT_111', 'REPORT_112', 'REPORT_113', 'REPORT_114', 'REPORT_115', 'REPORT_106', 'REPORT_107', 'REPORT_108', 'REPORT_109', 'REPORT_105', 'REPORT_116')");
                            // These two statements also assign sub-group 1 and run after the list
                            // above, so their codes end up in the same sub-group.
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_117', 'REPORT_124', 'REPORT_123', 'REPORT_126', 'REPORT_125', 'REPORT_204', 'REPORT_205', 'REPORT_203', 'REPORT_202', 'REPORT_119', 'REPORT_120', 'REPORT_121', 'REPORT_122', 'REPORT_118')");
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 1 where code in ('REPORT_127', 'REPORT_206', 'REPORT_207', 'REPORT_161', 'REPORT_160', 'REPORT_173', 'REPORT_172', 'REPORT_174', 'REPORT_128', 'REPORT_129', 'REPORT_130', 'REPORT_131', 'REPORT_164', 'REPORT_162', 'REPORT_163')");
                            //Exchange subgroup 3
                            upgrade = DoUpgrade("update reports set SUB_GROUP_ID = 3 where code in ('REPORT_189', 'REPORT_188')");
                        }

                        if (dbVersion < 14)
                        {
                            // From this version on, reports can be inserted with sub_group_id
                            // directly, because step 13 already added the column.
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Contacts without phone', 50, 'Get contacts without phone information.', 1, 'REPORT_1540', '1076,853,842,1197,1070,1206,1208,1210', 2)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1540'), 1197, 2, 'FILTER_1550')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1540'), 1070, 2, 'FILTER_1551', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1540'), 1206, 2, 'FILTER_1552', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1540'), 1208, 2, 'FILTER_1553', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1540'), 1210, 2, 'FILTER_1554', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Contacts without address', 50, 'Get contacts without address information.', 1, 'REPORT_1560', '1076,853,842,1184,1193,1060,1188,1190,1088', 2)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1560'), 1184, 2, 'FILTER_1570')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1560'), 1193, 2, 'FILTER_1571', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1560'), 1060, 2, 'FILTER_1572', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1560'), 1188, 2, 'FILTER_1573', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1560'), 1190, 2, 'FILTER_1574', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1560'), 1088, 2, 'FILTER_1575', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Contacts without organization', 50, 'Get contacts without organization information.', 1, 'REPORT_1580', '1076,853,842,1195,1201,1082,1085', 2)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1580'), 1195, 2, 'FILTER_1590')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1580'), 1201, 2, 'FILTER_1591', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1580'), 1082, 2, 'FILTER_1592', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1580'), 1085, 2, 'FILTER_1593', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Contacts without description', 50, 'Get contacts without description.', 1, 'REPORT_1600', '1076,853,842,1202', 2)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1600'), 1202, 2, 'FILTER_1610')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Contacts without full name', 50, 'Get contacts without first or last name.', 1, 'REPORT_1620', '1076,853,842', 2)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code) values((select report_id from reports where code='REPORT_1620'), 842, 2, 'FILTER_1630')");
                            // filter_link '1' here, where the filters before it use '0', marks
                            // this filter as linked differently from them; the link rule itself is
                            // applied where filters are evaluated.
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, filter_link) values((select report_id from reports where code='REPORT_1620'), 853, 2, 'FILTER_1631', '1')");
                        }

                        if (dbVersion < 15)
                        {
                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Security groups without members', 30, 'Get security groups without any members.', 1, 'REPORT_1640', '826,836,1099,828,1127', 2)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_1640'), 828, 19, 'FILTER_1650', '-2147483648')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1640'), 1127, 0, 'FILTER_1651', '0', '0')");

                            upgrade = DoUpgrade("insert into reports(name, report_type_id, description, read_only, code, display_attributes, sub_group_id) values('Distribution groups without members', 30, 'Get distribution groups without any members.', 1, 'REPORT_1660', '826,836,1099,828,1127', 3)");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value) values((select report_id from reports where code='REPORT_1660'), 828, 19, 'FILTER_1670', '0')");
                            upgrade = DoUpgrade("insert into report_filter(report_id, field_id, operation_id, code, value, filter_link) values((select report_id from reports where code='REPORT_1660'), 1127, 0, 'FILTER_1671', '0', '0')");
                        }

                        if (dbVersion < 16)
                        {
                            //validate sequences
                            if (DoCheck("select 1 from sqlite_sequence where name='ATTRIBUTES' and seq=1297"))
                            {
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1298,'Custom Attribute 1','extensionAttribute1',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1299,'Custom Attribute 2','extensionAttribute2',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1300,'Custom Attribute 3','extensionAttribute3',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1301,'Custom Attribute 4','extensionAttribute4',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1302,'Custom Attribute 5','extensionAttribute5',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1303,'Custom Attribute 6','extensionAttribute6',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1304,'Custom Attribute 7','extensionAttribute7',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1305,'Custom Attribute 8','extensionAttribute8',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1306,'Custom Attribute 9','extensionAttribute9',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1307,'Custom Attribute 10','extensionAttribute10',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1308,'Custom Attribute 11','extensionAttribute11',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1309,'Custom Attribute 12','extensionAttribute12',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1310,'Custom Attribute 13','extensionAttribute13',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1311,'Custom Attribute 14','extensionAttribute14',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1312,'Custom Attribute 15','extensionAttribute15',40,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1313,'Extension Custom Attribute 1','msExchExtensionCustomAttribute1',40,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1314,'Extension Custom Attribute 2','msExchExtensionCustomAttribute2',40,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1315,'Extension Custom Attribute 3','msExchExtensionCustomAttribute3',40,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1316,'Extension Custom Attribute 4','msExchExtensionCustomAttribute4',40,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1317,'Extension Custom Attribute 5','msExchExtensionCustomAttribute5',40,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                // These rows set replicated, global_catalog and no_filter
                                // explicitly. The other inserts leave them to the column defaults.
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1318,'Email Addresses','mail',1,10,'The list of email addresses.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1319,'Email Alias','mailNickname',1,10,'Email alias.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1320,'External e-mail addresses','targetaddress',1,10,'External e-mail addresses.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1321,'Mailbox Database Server','msExchHomeServerName',71,10,'Microsoft Exchange Home Server Name.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1322,'Mailbox Database','homeMDB',1,10,'Home mailbox database.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1323,'Home MTA','homeMTA',1,10,'Home MTA.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1324,'Legacy Exchange DN','legacyExchangeDN',1,10,'Legacy Exchange DN.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1325,'Email Proxy Addresses','proxyAddresses',1,10,'A proxy address is the address by which a Microsoft Exchange Server recipient object is recognized in a foreign mail system. Proxy addresses are required for all recipient objects, such as custom recipients and distribution lists.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1326,'Use Default Storage Limits','mDBUseDefaults',3,10,'Indicates whether the store should use the default quota, rather than the per-mailbox quota.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1327,'Hidden From Address Lists','msExchHideFromAddressLists',3,10,'Determines if the recipient appears in address lists.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1328,'E-mail address policy enabled','msExchPoliciesExcluded',104,10,'Automatically update e-mail addresses based on e-mail address policy.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1329,'Send Out-Of-Office message to originator','oOFReplyToOriginator',3,10,'Governs whether or not Out-Of-Office notifications should be sent to originator.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1330,'Send delivery reports to group manager','reportToOwner',3,10,'Send delivery reports to group manager.',1,0,0,10)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, data_type, report_type_id, description, replicated, global_catalog, no_filter, category_id)values(1331,'Send delivery reports to message originator','reportToOriginator',3,10,'Send delivery reports to message originator.',1,0,0,10)");

                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1332,'Custom Attribute 1','extensionAttribute1',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1333,'Custom Attribute 2','extensionAttribute2',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1334,'Custom Attribute 3','extensionAttribute3',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1335,'Custom Attribute 4','extensionAttribute4',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1336,'Custom Attribute 5','extensionAttribute5',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1337,'Custom Attribute 6','extensionAttribute6',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1338,'Custom Attribute 7','extensionAttribute7',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1339,'Custom Attribute 8','extensionAttribute8',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1340,'Custom Attribute 9','extensionAttribute9',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1341,'Custom Attribute 10','extensionAttribute10',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1342,'Custom Attribute 11','extensionAttribute11',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1343,'Custom Attribute 12','extensionAttribute12',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1344,'Custom Attribute 13','extensionAttribute13',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1345,'Custom Attribute 14','extensionAttribute14',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1346,'Custom Attribute 15','extensionAttribute15',10,'You can use this attribute to store additional information.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1347,'Extension Custom Attribute 1','msExchExtensionCustomAttribute1',10,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1348,'Extension Custom Attribute 2','msExchExtensionCustomAttribute2',10,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1349,'Extension Custom Attribute 3','msExchExtensionCustomAttribute3',10,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1350,'Extension Custom Attribute 4','msExchExtensionCustomAttribute4',10,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1351,'Extension Custom Attribute 5','msExchExtensionCustomAttribute5',10,'You can use this attribute to store additional information. You can specify multiple values for these parameters as a comma delimited list. Each ExtensionCustomAttribute parameter can hold up to 1,300 values.',1,19)");
                                //update Attribute: mail
                                upgrade = DoUpgrade("update ATTRIBUTES set description='The list of email addresses.' where attribute_id=1151");
                                
                                // Moves the counter to the last fixed id of this step so later
                                // automatic ids start at 1352.
                                upgrade = DoUpgrade("update sqlite_sequence set seq='1351' where name='ATTRIBUTES' and seq='1297'");
                            }
                            else
                            {
                                throw new Exception("Step 16 validation failed!");
                            }
                        }

                        if (dbVersion < 17)
                        {
                            // ADD PRO ONLY FIELD
                            upgrade = DoUpgrade("ALTER TABLE ATTRIBUTES ADD COLUMN PRO_ONLY INTEGER DEFAULT 0");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1289, 1290, 1293, 1294)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (766, 802, 829)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id=1123");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id=1004");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (785, 1026)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (921, 1122)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1103, 1104, 1130)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1107, 1108)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1109, 1162)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1111, 1112)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1113, 1114)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1115, 1116)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id=1125");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1228, 1229, 1230)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1245, 1246, 1247, 1248, 1249, 1252)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1255, 1256, 1257)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1261, 1262)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1264, 1265, 1266, 1267, 1268, 1269, 1270, 1271)");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id in (1272, 1273, 1274, 1275, 1276, 1277, 1278, 1279)");
                        }

                        if (dbVersion < 18)
                        {
                            //Exchange extended attributes for Groups and Contacts.
                            
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id >= 1298 and attribute_id<=1317");
                            upgrade = DoUpgrade("update ATTRIBUTES set PRO_ONLY=1 where attribute_id >= 1332 and attribute_id<=1351");
                        }

                        if (dbVersion < 19)
                        {
                            // Both rows use the same directory attribute name and differ only in
                            // data_type (105 and 106). That value, not the name, tells the two
                            // apart.
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1352,'RDS Profile Path','userParameters',10,'This attribute specifies a roaming or mandatory profile path to use when the user logs on to the terminal server. The profile path is in the following network path format: \\\\servername\\profiles folder name\\username.',105,9)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1353,'RDS Home Folder','userParameters',10,'This attribute specifies the home directory for the user. Each user on a terminal server has a unique home directory. This ensures that application information is stored separately for each user in a multi-user environment.',106,9)");
                            
                        }

                        if (dbVersion < 20)
                        {
                            // Create chart table for dashboard
                            upgrade = DoUpgrade("CREATE TABLE DASHBOARDS (ID INTEGER PRIMARY KEY AUTOINCREMENT,DASHBOARD_TYPE_ID INTEGER,REFRESH_RATE INTEGER, CHART_ID INTEGER)");
                            upgrade = DoUpgrade("INSERT INTO DASHBOARDS (DASHBOARD_TYPE_ID,REFRESH_RATE,CHART_ID) VALUES (1,15,1)");
                            upgrade = DoUpgrade("INSERT INTO DASHBOARDS (DASHBOARD_TYPE_ID,REFRESH_RATE,CHART_ID) VALUES (4,15,2)");
                            upgrade = DoUpgrade("INSERT INTO DASHBOARDS (DASHBOARD_TYPE_ID,REFRESH_RATE,CHART_ID) VALUES (3,15,3)");
                            upgrade = DoUpgrade("INSERT INTO DASHBOARDS (DASHBOARD_TYPE_ID,REFRESH_RATE,CHART_ID) VALUES (10,15,4)");
                        }

                        if (dbVersion < 21)
                        {
                            // Add Skype attributes
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1354,'Primary User Address','msRTCSIP-PrimaryUserAddress',10,'This attribute contains the SIP address of a given user.',1,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1355,'Deployment Locator','msRTCSIP-DeploymentLocator',10,'This attribute is used in a split domain topology and contains a fully qualified domain name (FQDN).',1,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1356,'Federation Enabled','msRTCSIP-FederationEnabled',10,'This attribute controls whether a single user is enabled for federation. It is enforced by the Enterprise Services layer. It is marked for global catalog replication. The valid values are TRUE or FALSE.',3,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1357,'Internet Access Enabled','msRTCSIP-InternetAccessEnabled',10,'This attribute controls whether a single user is enabled for outside user access. It is enforced by the Enterprise Services layer. It is marked for global catalog replication. The valid values are TRUE or FALSE.',3,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1358,'Option Flags','msRTCSIP-OptionFlags',10,'This attribute specifies the options that are enabled for the user or contact object. This attribute is a bit-mask value of type integer. Each option is represented by a bit. This attribute is marked for global catalog replication.',2,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1359,'Primary Home Server','msRTCSIP-PrimaryHomeServer',10,'This attribute enables a user or contact for SIP messaging. It is added to the contact class because in the central forest topology, contact objects, not user objects, are SIP enabled. The valid value is the DN of the Standard Edition server or Enterprise Edition Front End pool where a user is homed.',9,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1360,'User Enabled','msRTCSIP-UserEnabled',10,'This attribute determines whether the user is currently enabled for Skype for Business Server.',3,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1361,'User Policies','msRTCSIP-UserPolicies',10,'This attribute stores name-value pairs for user policies.',1,20)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1362,'Originator Sid','msRTCSIP-OriginatorSid',10,'This attribute is used in resource and central forest topologies to enable single sign-on when a user’s ObjectSID from the Windows NT Server principal account is copied into this attribute of the corresponding user or contact object in the resource or central forest. Skype for Business Server searches for a user in AD DS using this attribute or the user’s ObjectSID. This attribute is marked for global catalog replication.',7,20)");
                            // Unlike steps 10 and 16 there is no guard here; the counter is set to
                            // 1362 whatever its previous value.
                            upgrade = DoUpgrade("update sqlite_sequence set seq='1362' where name='ATTRIBUTES'");

                            // Atribute update display name and description '1200', '1201'
                            upgrade = DoUpgrade("update ATTRIBUTES set display_name='Job Title', description='Contains the user''s job title. This property is commonly used to indicate the formal job title, such as Senior Programmer, rather than occupational class, such as programmer. It is not typically used for suffix titles such as Esq. or DDS.' where attribute_id=1200");
                            upgrade = DoUpgrade("update ATTRIBUTES set display_name='Job Title', description='Contains the user''s job title. This property is commonly used to indicate the formal job title, such as Senior Programmer, rather than occupational class, such as programmer. It is not typically used for suffix titles such as Esq. or DDS.' where attribute_id=1201");

                            // Raise report log item attributes columns
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_111 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_112 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_113 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_114 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_115 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_116 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_117 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_118 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_119 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_120 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_121 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_122 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_123 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_124 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_125 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_126 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_127 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_128 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_129 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_130 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_131 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_132 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_133 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_134 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_135 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_136 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_137 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_138 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_139 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_140 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_141 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_142 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_143 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_144 INTEGER");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEM_ATTRIBUTES ADD COLUMN COL_ATRB_145 INTEGER");

                            // Raise report log items attributes coluns
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_111 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_112 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_113 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_114 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_115 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_116 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_117 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_118 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_119 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_120 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_121 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_122 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_123 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_124 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_125 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_126 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_127 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_128 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_129 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_130 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_131 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_132 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_133 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_134 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_135 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_136 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_137 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_138 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_139 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_140 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_141 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_142 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_143 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_144 TEXT");
                            upgrade = DoUpgrade("ALTER TABLE REPORT_LOG_ITEMS ADD COLUMN COL_145 TEXT");

                        }

                        if (dbVersion < 22)
                        {
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1363,'Notes','info',20,'Computer notes.',1,1)");
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id) values (1364,'Notes','info',30,'Group notes.',1,1)");
                            upgrade = DoUpgrade("update sqlite_sequence set seq='1364' where name='ATTRIBUTES'");

                        }
                        // Final step, tied to DB_VERSION itself. When the version is raised, this
                        // block needs its own fixed number and a new one added for the new
                        // version.
                        if (dbVersion < DB_VERSION)
                        {
                            upgrade = DoUpgrade("insert into ATTRIBUTES (attribute_id, display_name, name, report_type_id, description, data_type, category_id, pro_only) values (1365,'Gecos','gecos',10,'Contains the information that is stored in the GECOS field.',1,100,1)");
                            upgrade = DoUpgrade("update sqlite_sequence set seq='1365' where name='ATTRIBUTES'");
                        }

                        // Writes the target version only after every step has run. An UPDATE
                        // changes nothing when the DB_VERSION row is missing, so such a database
                        // runs all steps again on the next start.
                        if (upgrade)
                        {
                            using (SQLiteCommand commandUpdate = new SQLiteCommand("update SETTINGS set VALUE = @dbversion where NAME=@name", this.dbConnection))
                            {
                                commandUpdate.Parameters.Add(new SQLiteParameter("@dbversion", DB_VERSION.ToString()));
                                commandUpdate.Parameters.Add(new SQLiteParameter("@name", "DB_VERSION"));
                                commandUpdate.ExecuteNonQuery();
                            }                            
                        }
                        sqlTransaction.Commit();
                    }
                    catch (Exception ex)
                    {
                        sqlTransaction.Rollback();
                        ExceptionHelperLog.Log(ex, "DB Upgrade failed.");
                        throw new ApplicationException("Unexpected database error!", ex);
                    }                    
                }
                // Reached only on success, including when no upgrade was needed.
                DBLocationInfo = this.dbConnection.FileName;
            }
            catch (Exception ex)
            {
                // Any failure, including an upgrade error rethrown above, ends up here: Init logs
                // it and returns false instead of throwing.
                Logger.WriteLog("Cannot open database.", ex);
                return false;
            }
            finally
            {
                // Runs on the read-only early return and on failures too, so the connection is
                // never left open by Init.
                this.dbConnection.Close();
            }
            return true;
        }

        /// <summary>
        /// Returns true when the first column of the first row converts to true. Step checks select
        /// 1. ExecuteScalar gives null on no rows, which Convert.ToBoolean turns into false.
        /// </summary>
        private Boolean DoCheck(String sqlCheck)
        {
            using (SQLiteCommand commandUpgrade = new SQLiteCommand(sqlCheck, this.dbConnection))
            {
                return Convert.ToBoolean(commandUpgrade.ExecuteScalar());
            }
        }

        /// <summary>
        /// Runs one statement on the already open connection and returns true. Errors come out as
        /// exceptions, never as a false result.
        /// </summary>
        private Boolean DoUpgrade(String sqlUpgrade)
        {
            using (SQLiteCommand commandUpgrade = new SQLiteCommand(sqlUpgrade, this.dbConnection))
            {
                commandUpgrade.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Same as the other overload but with bound parameters. Parameter objects are added to
        /// this command, so a set should not be reused on another one.
        /// </summary>
        private Boolean DoUpgrade(String sqlUpgrade, SQLiteParameter[] sqlParams)
        {
            using (SQLiteCommand commandUpgrade = new SQLiteCommand(sqlUpgrade, this.dbConnection))
            {
                commandUpgrade.Parameters.AddRange(sqlParams);
                commandUpgrade.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>
        /// Updates every stored field of the connection row with the given GUID. A GUID that
        /// matches no row changes nothing and raises no error.
        /// </summary>
        public void EditConnection(Connection editConnection)
        {
            string sqlUpdate = "";
            try
            {
                this.dbConnection.Open();                
                // The password column is overwritten on every edit, so turning SavePass off clears
                // a stored password.
                sqlUpdate = "update CONNECTIONS set NAME = @name,SERVER = @server,USE_CURRENT_USER = @use_current_user,USERNAME = @username,PASS = @pass,SAVE_PASS = @save_pass,USE_CURRENT_DOMAIN = @use_current_domain,CONTAINER = @container, DOMAIN_CONTROLLERS = @domain_controllers where ID = @id";
                using (SQLiteCommand commandUpdate = new SQLiteCommand(sqlUpdate, this.dbConnection))
                {
                    commandUpdate.Parameters.Add(new SQLiteParameter("@name", editConnection.Name));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@server", editConnection.Server));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@use_current_user", editConnection.UseCurrentUser?1:0));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@username", editConnection.Username));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@pass", editConnection.SavePass?editConnection.PasswordCrypted:""));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@save_pass", editConnection.SavePass ? 1 : 0));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@use_current_domain", editConnection.UseCurrentDomain ? 1 : 0));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@container", editConnection.Container));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@domain_controllers", editConnection.DomainControllers));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@id", editConnection._GUID));
                    commandUpdate.ExecuteNonQuery();
                }
                if (editConnection.UseAsDefault)
                {
                    Options.DefaultConnection = editConnection._GUID;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while updating a connection. SQl: " + sqlUpdate);
                throw new ApplicationException("Unexpected database error!", ex) ;
            }
        }

        /// <summary>
        /// Rewrites every stored column of the task row. The catch closes the connection only when
        /// Open succeeded, so a failed Open is not followed by a Close.
        /// </summary>
        public void EditTask(Task editTask)
        {
            string sqlUpdate = "";
            Boolean dbOpened = false;
            try
            {
                this.dbConnection.Open();
                dbOpened = true;
                sqlUpdate = "update TASKS set REPORT_ID = @report_id,EXPORT_TO_FILE = @export_to_file,EXPORT_FORMAT = @export_format,SEND_EMAIL = @send_email,EMAIL_FORMAT = @email_format,EMAIL_TO = @email_to,EMAIL_CC = @email_cc,EMAIL_SUBJECT = @email_subject,EMAIL_BODY = @email_body,SAVE_IN_DB = @save_in_db,CONNECTION_ID = @connection_id, FILE_NAME_MASK = @file_name_mask, DISPLAY_ATTRIBUTES = @display_attributes, EXPORT_PATH = @export_path where ID = @id";

                using (SQLiteCommand commandUpdate = new SQLiteCommand(sqlUpdate, this.dbConnection))
                {
                    commandUpdate.Parameters.Add(new SQLiteParameter("@report_id", editTask.ReportFormId));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@export_to_file", editTask.ExportToFile ? 1 : 0));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@export_format", editTask.ExportFormat));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@send_email", editTask.SendEmail ? 1 : 0));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@email_format", editTask.EmailFormat));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@email_to", editTask.EmailTo));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@email_cc", editTask.EmailCC));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@email_subject", editTask.EmailSubject));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@email_body", editTask.EmailBody));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@save_in_db", editTask.SaveInDB ? 1 : 0));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@connection_id", editTask.ConnectionId));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@export_path", editTask.ExportPath));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@file_name_mask", editTask.FileNameMask));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@display_attributes", editTask.DisplayAttributes));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@id", editTask._ID));
                    commandUpdate.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while updating a task. SQl: " + sqlUpdate);
                if (dbOpened)
                {
                    this.dbConnection.Close();
                }
                throw new ApplicationException("Unexpected database error!", ex) ;
            }
        }

        /// <summary>
        /// Returns all connections sorted by name, ignoring case. Each one's default flag is true
        /// when its ID string equals Options.DefaultConnection exactly.
        /// </summary>
        public List<Connection> ReadConnections()
        {
            List<Connection> connList = new List<Connection>();
            string sqlSelect = "";
            try
            {
                // Read before the loop, so every row is compared with the same value.
                string defaultConn = Options.DefaultConnection;
                Boolean isDefault = false;
                this.dbConnection.Open();
                sqlSelect = "select ID, NAME, SERVER, USE_CURRENT_USER, USERNAME, PASS, SAVE_PASS, USE_CURRENT_DOMAIN, CONTAINER, DOMAIN_CONTROLLERS from CONNECTIONS order by NAME COLLATE NOCASE";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            isDefault = defaultConn.Equals(Convert.ToString(reader["ID"]));
                            connList.Add(new Connection(reader["ID"], reader["NAME"], reader["SERVER"], reader["USE_CURRENT_USER"], reader["USERNAME"], reader["PASS"], reader["SAVE_PASS"], isDefault, reader["USE_CURRENT_DOMAIN"], reader["CONTAINER"], reader["DOMAIN_CONTROLLERS"]));
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while reading connections from DB. SQl: " + sqlSelect);
                throw new ApplicationException("Unexpected database error!", ex);
            }
            return connList;
        }

        /// <summary>
        /// Returns true only when exactly one row was removed. An unknown id returns false; an id
        /// of a connection that tasks still use is not checked here.
        /// </summary>
        public Boolean DeleteConnection(string id)
        {
            Boolean deleted = false;
            string sqlDelete = "";
            try
            {
                this.dbConnection.Open();
                sqlDelete = "delete from CONNECTIONS where ID = @id";
                using (SQLiteCommand commandDelete = new SQLiteCommand(sqlDelete, this.dbConnection))
                {
                    commandDelete.Parameters.Add(new SQLiteParameter("@id", id));
                    deleted = commandDelete.ExecuteNonQuery() == 1;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems on connection delete. SQL: "+ sqlDelete);
                throw new ApplicationException("Unexpected database error!", ex);
            }

            return deleted;
        }

        /// <summary>
        /// Re-reads one report and its filters. Each filter gets the field from fieldList with the
        /// same id, or null when the list has none.
        /// </summary>
        public ReportForm ReloadReportForm(int reportFormId, List<ReportField> fieldList)
        {
            ReportForm reportForm = null;
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                // CHILD_COUNT is the number of saved results for the report, counted in the same
                // query.
                sqlSelect = "select r.REPORT_ID, r.NAME, r.REPORT_TYPE_ID, r.DESCRIPTION, r.DISPLAY_ATTRIBUTES, r.READ_ONLY, r.SUB_GROUP_ID, (select count(rl.REPORT_LOG_ID) from REPORT_LOG rl where rl.REPORT_ID = r.REPORT_ID) CHILD_COUNT from REPORTS r where r.REPORT_ID = " + reportFormId;
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            reportForm = new ReportForm(reader["REPORT_ID"], reader["NAME"], reader["REPORT_TYPE_ID"], reader["CHILD_COUNT"], reader["DESCRIPTION"], reader["DISPLAY_ATTRIBUTES"], reader["READ_ONLY"], reader["SUB_GROUP_ID"]);
                        }
                    }
                }
                // The filter query runs even when no report row was found. reportForm is then null
                // and the first filter row throws, which ends up as ApplicationException.
                sqlSelect = "select ID, REPORT_ID, FIELD_ID, OPERATION_ID, VALUE, FILTER_LINK from REPORT_FILTER where REPORT_ID = " + reportFormId;
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            reportForm.Filters.Add(new ReportFilter(reader["ID"], reader["REPORT_ID"], reader["FIELD_ID"], reader["OPERATION_ID"], reader["VALUE"], reader["FILTER_LINK"], fieldList.Find(x => x._ID.Equals(Convert.ToInt32(reader["FIELD_ID"])))));
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "ReloadReportForm error. SQL: " + sqlSelect);
                throw new ApplicationException("Unexpected database error!");
            }
            return reportForm;
        }

        /// <summary>
        /// Loads all reports of one type, sorted by name ignoring case, and attaches their filters.
        /// </summary>
        public List<ReportForm> LoadReports(int reportTypeId, List<ReportField> fieldList)
        {
            // Keyed by report id so each filter row can be routed to its report. Values come back
            // in insertion order of the dictionary, which keeps the name order in practice but is
            // not guaranteed by the type.
            Dictionary<int, ReportForm> reports = new Dictionary<int, ReportForm>();
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select r.REPORT_ID, r.NAME, r.REPORT_TYPE_ID, r.DESCRIPTION, r.DISPLAY_ATTRIBUTES, r.READ_ONLY, r.SUB_GROUP_ID, (select count(rl.REPORT_LOG_ID) from REPORT_LOG rl where rl.REPORT_ID = r.REPORT_ID) CHILD_COUNT from REPORTS r where r.REPORT_TYPE_ID = " + reportTypeId + " order by r.NAME COLLATE NOCASE";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            reports.Add(Convert.ToInt32(reader["REPORT_ID"]), new ReportForm(reader["REPORT_ID"], reader["NAME"], reader["REPORT_TYPE_ID"], reader["CHILD_COUNT"], reader["DESCRIPTION"], reader["DISPLAY_ATTRIBUTES"], reader["READ_ONLY"], reader["SUB_GROUP_ID"]));
                        }
                    }
                }
                // All filters of every report are read; those of other report types are skipped by
                // the ContainsKey check below.
                sqlSelect = "select ID, REPORT_ID, FIELD_ID, OPERATION_ID, VALUE, FILTER_LINK from REPORT_FILTER order by REPORT_ID";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            if (reports.ContainsKey(Convert.ToInt32(reader["REPORT_ID"])))
                            {
                                reports[Convert.ToInt32(reader["REPORT_ID"])].Filters.Add(new ReportFilter(reader["ID"], reader["REPORT_ID"], reader["FIELD_ID"], reader["OPERATION_ID"], reader["VALUE"], reader["FILTER_LINK"], fieldList.Find(x => x._ID.Equals(Convert.ToInt32(reader["FIELD_ID"])))));
                            }
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while reading reports from DB. SQl: " + sqlSelect);
                throw new ApplicationException("Unexpected database error!");
            }
            return reports.Values.ToList();
        }

        /// <summary>
        /// Changes only the displayed attribute list of one report. Failures are logged and not
        /// raised, so callers see no error.
        /// </summary>
        public void EditReportFormDisplay(int reportFormId, string displayAttrb)
        {
            string sqlUpdate = "";
            try
            {
                sqlUpdate = "UPDATE REPORTS SET DISPLAY_ATTRIBUTES = @display_attributes WHERE REPORT_ID = @report_id";
                this.dbConnection.Open();
                using (SQLiteCommand commandUpdate = new SQLiteCommand(sqlUpdate, dbConnection))
                {
                    commandUpdate.Parameters.Add(new SQLiteParameter("@display_attributes", displayAttrb));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@report_id", reportFormId));
                    commandUpdate.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while editing report form display attributes. SQL: " + sqlUpdate, ex);
            }
        }

        /// <summary>
        /// Updates name, description and display attributes. Filters are saved separately through
        /// SaveReportFilter.
        /// </summary>
        public void EditReportForm(ReportForm editReport)
        {
            string sqlUpdate = "";
            try
            {
                sqlUpdate = "UPDATE REPORTS SET NAME = @name, DESCRIPTION = @description,DISPLAY_ATTRIBUTES = @display_attributes WHERE REPORT_ID = @report_id";
                this.dbConnection.Open();
                using (SQLiteCommand commandUpdate = new SQLiteCommand(sqlUpdate, dbConnection))
                {
                    commandUpdate.Parameters.Add(new SQLiteParameter("@name", editReport.Name));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@description", editReport.Description));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@display_attributes", editReport.DisplayAttributes));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@report_id", editReport._ID));
                    commandUpdate.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while editing report form. SQL: " + sqlUpdate, ex);
            }
        }

        /// <summary>
        /// Returns the new REPORT_ID, or -1 when the insert fails. New reports leave READ_ONLY and
        /// CODE to the column defaults.
        /// </summary>
        public long AddReportForm(ReportForm newReport)
        {
            string sqlInsert = "";
            long insedtedId = -1;
            try
            {
                sqlInsert = "INSERT INTO REPORTS (NAME, REPORT_TYPE_ID, DESCRIPTION, DISPLAY_ATTRIBUTES) VALUES (@name, @reportTypeId, @description, @display_attributes)";
                this.dbConnection.Open();
                using (SQLiteCommand commandInsert = new SQLiteCommand(sqlInsert, dbConnection))
                {
                    commandInsert.Parameters.Add(new SQLiteParameter("@name", newReport.Name));
                    commandInsert.Parameters.Add(new SQLiteParameter("@reportTypeId", newReport.ReportTypeId));
                    commandInsert.Parameters.Add(new SQLiteParameter("@description", newReport.Description));
                    commandInsert.Parameters.Add(new SQLiteParameter("@display_attributes", newReport.DisplayAttributes));
                    commandInsert.ExecuteNonQuery();
                    // Read right after the insert on the same connection, so it is the id of this
                    // row.
                    insedtedId = this.dbConnection.LastInsertRowId;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while saving new report form. SQL: " + sqlInsert, ex);
            }
            return insedtedId;
        }

        /// <summary>
        /// Removes a report together with its filters and all saved results. Children go first and
        /// the report last, so a failure midway leaves no result without its report. The statements
        /// are not grouped in a transaction.
        /// </summary>
        public void DeleteReportForm(int reportId)
        {
            string sqlDelete = "";
            try
            {
                this.dbConnection.Open();
                using (SQLiteCommand commandDelete = new SQLiteCommand(this.dbConnection))
                {
                    sqlDelete = "DELETE FROM REPORT_FILTER WHERE REPORT_ID = " + reportId;
                    commandDelete.CommandText = sqlDelete;
                    commandDelete.ExecuteNonQuery();
                    // Both result tables are cleared through the REPORT_LOG ids before REPORT_LOG
                    // itself goes, because after that the subqueries would find nothing.
                    sqlDelete = "DELETE FROM REPORT_LOG_ITEM_ATTRIBUTES WHERE REPORT_LOG_ID in (select REPORT_LOG_ID from REPORT_LOG where REPORT_ID = " + reportId + ")";
                    commandDelete.CommandText = sqlDelete;
                    commandDelete.ExecuteNonQuery();
                    sqlDelete = "DELETE FROM REPORT_LOG_ITEMS WHERE REPORT_LOG_ID in (select REPORT_LOG_ID from REPORT_LOG where REPORT_ID = " + reportId + ")";
                    commandDelete.CommandText = sqlDelete;
                    commandDelete.ExecuteNonQuery();
                    sqlDelete = "DELETE FROM REPORT_LOG WHERE REPORT_ID = " + reportId;
                    commandDelete.CommandText = sqlDelete;
                    commandDelete.ExecuteNonQuery();
                    sqlDelete = "DELETE FROM REPORTS WHERE REPORT_ID = " + reportId;
                    commandDelete.CommandText = sqlDelete;
                    commandDelete.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while deleting report form. SQL: " + sqlDelete, ex);
            }
        }

        /// <summary>
        /// Loads the attributes available to one report type, sorted by display name ignoring case.
        /// </summary>
        public List<ReportField> LoadFields(int reportTypeId)
        {
            List<ReportField> listFields = new List<ReportField>();
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select ATTRIBUTE_ID, NAME, DISPLAY_NAME, REPORT_TYPE_ID, DESCRIPTION, DATA_TYPE, REPLICATED, GLOBAL_CATALOG, NO_FILTER, CATEGORY_ID, PRO_ONLY from ATTRIBUTES where REPORT_TYPE_ID = " + reportTypeId + " order by DISPLAY_NAME COLLATE NOCASE";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listFields.Add(new ReportField(reader["ATTRIBUTE_ID"], reader["DISPLAY_NAME"], reader["NAME"], reader["REPORT_TYPE_ID"], reader["DESCRIPTION"], reader["DATA_TYPE"], reader["REPLICATED"], reader["GLOBAL_CATALOG"], reader["NO_FILTER"], reader["CATEGORY_ID"], reader["PRO_ONLY"]));
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while reading fields from DB. SQl: " + sqlSelect);
                throw new ApplicationException("Unexpected database error!");
            }
            return listFields;
        }

        /// <summary>
        /// Lists saved results of one report, newest id first.
        /// </summary>
        public List<ReportLog> LoadReportLogs(int reportId)
        {
            List<ReportLog> listLogs = new List<ReportLog>();
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select REPORT_LOG_ID, CONN_ID, CREATED, CREATED_BY, NAME, NOTES, RECORD_COUNT from REPORT_LOG where REPORT_ID = " + reportId + " order by REPORT_LOG_ID desc";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            listLogs.Add(new ReportLog(reader["REPORT_LOG_ID"], reader["NAME"], reader["CREATED"], reader["CREATED_BY"], reader["CONN_ID"], reader["RECORD_COUNT"], reader["NOTES"]));
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while reading report logs from DB. SQl: " + sqlSelect);
                throw new ApplicationException("Unexpected database error!");
            }
            return listLogs;
        }

        /// <summary>
        /// Rebuilds a saved result as a table with one column per stored attribute, named by
        /// attribute id. Errors are logged and whatever rows were read so far are returned.
        /// </summary>
        public DataTable LoadReportLogItems(int reportLogId)
        {
            DataTable listItems = new DataTable();
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select * from REPORT_LOG_ITEM_ATTRIBUTES where REPORT_LOG_ID = " + reportLogId;
                Dictionary<string, int> attributes = new Dictionary<string, int>();
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        // Only the first attributes row is read; it maps each position to an
                        // attribute id, and a saved result has one such row.
                        if (reader.Read())
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                String Col = reader.GetName(i);
                                if (reader[Col] != DBNull.Value && Col.StartsWith("COL_ATRB_"))
                                {
                                    // The map key is the item column name, e.g. COL_ATRB_3 holding
                                    // 1178 gives key COL_3 and value 1178, so the loop below can
                                    // match item columns by name.
                                    attributes.Add(Col.Replace("_ATRB", ""), Convert.ToInt32(reader[Col]));
                                    // Two positions holding the same attribute id would make both
                                    // this Columns.Add and the dictionary Add throw.
                                    listItems.Columns.Add(Convert.ToInt32(reader[Col]).ToString());
                                }
                            }
                        }
                    }
                }
                sqlSelect = "select * from REPORT_LOG_ITEMS where REPORT_LOG_ID = " + reportLogId;
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            DataRow row = listItems.NewRow();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                String Col = reader.GetName(i);
                                // Item columns with no stored attribute, and REPORT_LOG_ID itself,
                                // are skipped.
                                if (attributes.ContainsKey(Col) && Col.StartsWith("COL_"))
                                {
                                    row[attributes[Col].ToString()] = reader[Col];
                                }
                            }
                            listItems.Rows.Add(row);
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Unexpected exception while loading report log items from DB. SQl: " + sqlSelect, ex);
            }
            return listItems;
        }

        /// <summary>
        /// Same mapping as the DataTable overload, but each row becomes a ReportRecord keyed by
        /// attribute id. fields gets the position map (COL_n to attribute id) and stays null only
        /// when the first query fails.
        /// </summary>
        public List<ReportRecord> LoadReportLogItems(int reportLogId, out Dictionary<string, int> fields)
        {
            List<ReportRecord> listItems = new List<ReportRecord>();
            fields = null;
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select * from REPORT_LOG_ITEM_ATTRIBUTES where REPORT_LOG_ID = " + reportLogId;
                Dictionary<string, int> attributes = new Dictionary<string, int>();
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                String Col = reader.GetName(i);
                                if (reader[Col] != DBNull.Value && Col.StartsWith("COL_ATRB_"))
                                {
                                    attributes.Add(Col.Replace("_ATRB", ""), Convert.ToInt32(reader[Col]));
                                }
                            }
                        }
                        fields = attributes;
                    }
                }
                sqlSelect = "select * from REPORT_LOG_ITEMS where REPORT_LOG_ID = " + reportLogId;
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Dictionary<int, Object> row = new Dictionary<int, Object>();
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                String Col = reader.GetName(i);
                                if (attributes.ContainsKey(Col) && Col.StartsWith("COL_"))
                                {
                                    row.Add(attributes[Col], reader[Col]);
                                }
                            }
                            listItems.Add(new ReportRecord(false, null) { FieldItems = row });
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Unexpected exception while loading report log items from DB. SQl: " + sqlSelect, ex);
            }
            return listItems;
        }

        /// <summary>
        /// Saves one run of a report as a REPORT_LOG row, a position map and one item row per
        /// record, all in one transaction on its own connection. Being static, it does not touch an
        /// instance's connection. Errors are logged and never raised.
        /// </summary>
        public static void SaveReportLog(int reportId, string connId, string reportName, List<ReportRecord> records, string notes, HashSet<int> fieldsRemove)
        {
            string sqlInsert = "";
            SQLiteCommand commandInsert = null;
            try
            {
                using (SQLiteConnection dbConnection = new SQLiteConnection(GetConnectionString()))
                {
                    long newLogId;
                    dbConnection.Open();
                    SQLiteTransaction sqlTransaction = null;
                    // Everything below is committed together or rolled back together, so a failure
                    // never leaves a log row without its items.
                    sqlTransaction = dbConnection.BeginTransaction();
                    StringBuilder cols = new StringBuilder();
                    StringBuilder vals = new StringBuilder();
                    StringBuilder valsParam = new StringBuilder();
                    string sqlLogAtrb = "";
                    string sqlLogItem = "";
                    try
                    {
                        sqlInsert = "insert into report_log (REPORT_ID, CONN_ID, CREATED, CREATED_BY, NAME, NOTES, RECORD_COUNT) values (@reportId, @connId, @created, @username, @reportName, @notes, @recordCount)";
                        commandInsert = new SQLiteCommand(sqlInsert, dbConnection, sqlTransaction);
                        commandInsert.Parameters.Add(new SQLiteParameter("@reportId", reportId));
                        commandInsert.Parameters.Add(new SQLiteParameter("@connId", connId));
                        // Local time in DTFormat, e.g. "20210103140509".
                        commandInsert.Parameters.Add(new SQLiteParameter("@created", DateTime.Now.ToString(DTFormat)));
                        commandInsert.Parameters.Add(new SQLiteParameter("@username", Environment.UserName));
                        commandInsert.Parameters.Add(new SQLiteParameter("@notes", notes));
                        commandInsert.Parameters.Add(new SQLiteParameter("@reportName", reportName));
                        commandInsert.Parameters.Add(new SQLiteParameter("@recordCount", records.Count));
                        commandInsert.ExecuteNonQuery();

                        newLogId = dbConnection.LastInsertRowId;

                        // The position map is taken from the first record only. Every record is
                        // expected to hold the same attribute ids in the same order, because
                        // positions are counted the same way below.
                        if (records.Count > 0)
                        {
                            int v = 1;
                            foreach (KeyValuePair<int, object> item in records[0].FieldItems)
                            {
                                // Removed fields do not use up a position, so positions stay
                                // contiguous. With keys 1178, 1152, 1154 and 1152 removed, 1178
                                // goes to COL_ATRB_1 and 1154 to COL_ATRB_2.
                                if (!fieldsRemove.Contains(item.Key)) {

                                    if (vals.Length > 0)
                                    {
                                        cols.Append(", COL_ATRB_" + v);
                                        vals.Append("," + item.Key);
                                    } else
                                    {
                                        cols.Append("COL_ATRB_" + v);
                                        vals.Append(item.Key);
                                    }
                                    v += 1;
                                }
                            }
                            // Attribute ids are integer keys, so they are written straight into
                            // the SQL text.
                            sqlLogAtrb = "insert into REPORT_LOG_ITEM_ATTRIBUTES (REPORT_LOG_ID, " + cols.ToString() + ") values (" + newLogId + ", " + vals.ToString() + ")";
                            commandInsert = new SQLiteCommand(sqlLogAtrb, dbConnection, sqlTransaction);
                            commandInsert.ExecuteNonQuery();
                        }

                        foreach (ReportRecord record in records)
                        {
                            // The builders are reused for each record and have to be cleared; vals
                            // is not cleared here because it only serves the attributes row above.
                            cols.Clear();
                            valsParam.Clear();

                            int v = 1;
                            List<SQLiteParameter> patameters = new List<SQLiteParameter>();
                            foreach (KeyValuePair<int, object> item in record.FieldItems)
                            {
                                if (!fieldsRemove.Contains(item.Key))
                                {
                                    if (valsParam.Length > 0)
                                    {
                                        cols.Append(", COL_" + v);
                                        valsParam.Append(", @COL_" + v);
                                    }
                                    else
                                    {
                                        cols.Append("COL_" + v);
                                        valsParam.Append("@COL_" + v);
                                    }
                                    // Every value is bound as a string, so the item columns store
                                    // text whatever the source type was.
                                    patameters.Add(new SQLiteParameter("COL_" + v, DbType.String) { Value = item.Value });
                                    v += 1;
                                }
                            }


                            // With no records nothing goes into either result table, but the
                            // REPORT_LOG row is still committed with RECORD_COUNT 0.
                            sqlLogItem = "insert into REPORT_LOG_ITEMS (REPORT_LOG_ID, " + cols.ToString() + ") values (" + newLogId + ", " + valsParam.ToString() + ")";
                            commandInsert = new SQLiteCommand(sqlLogItem, dbConnection, sqlTransaction);
                            commandInsert.Parameters.AddRange(patameters.ToArray());
                            commandInsert.ExecuteNonQuery();
                        }
                        sqlTransaction.Commit();
                        dbConnection.Close();
                    }
                    catch (Exception ex)
                    {
                        // Rolls back the log row too, so a failed save leaves nothing behind.
                        sqlTransaction.Rollback();
                        Logger.WriteLog("Problems while inserting data to DB. " + cols.ToString() + " " + valsParam.ToString() + "; SQL: " + sqlLogAtrb + "; SQL: " + sqlLogItem, ex);
                    }
                    finally
                    {
                        // Only the last command created is disposed here; the using block then
                        // closes the connection.
                        if (commandInsert != null)
                        {
                            commandInsert.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Unexpected exception, while saving report to DB. SQL: " + sqlInsert, ex);
            }
        }

        /// <summary>
        /// Changes only the notes of one saved result. Failures are logged and not raised.
        /// </summary>
        public void UpdateReportLogNotes(int reportLogId, string notes)
        {
            string sqlUpdate = "";
            try
            {
                sqlUpdate = "UPDATE report_log SET NOTES = @notes WHERE REPORT_LOG_ID = @report_log_id";
                this.dbConnection.Open();
                using (SQLiteCommand commandUpdate = new SQLiteCommand(sqlUpdate, dbConnection))
                {
                    commandUpdate.Parameters.Add(new SQLiteParameter("@notes", notes));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@report_log_id", reportLogId));
                    commandUpdate.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while updating report log notes. SQL: " + sqlUpdate, ex);
            }
        }

        /// <summary>
        /// Replaces all filters of one report. With reportFormId left at -1, each filter's own
        /// ReportID is used and the first filter decides which report is cleared.
        /// </summary>
        public void SaveReportFilter(List<ReportFilter> reportFilters, long reportFormId = -1)
        {
            string sqlInsert = "";
            try
            {
                this.dbConnection.Open();
                // An empty list deletes nothing, so it cannot clear the filters of a report.
                if (reportFilters.Count > 0)
                {
                    // Delete and inserts are separate statements without a transaction. A failure
                    // partway leaves the report with only the filters inserted so far.
                    sqlInsert = "DELETE FROM REPORT_FILTER WHERE REPORT_ID = " + (reportFormId == -1 ? reportFilters[0].ReportID : reportFormId);
                    using (SQLiteCommand commandInsert = new SQLiteCommand(sqlInsert, this.dbConnection))
                    {
                        commandInsert.ExecuteNonQuery();
                    }
                }

                foreach (ReportFilter filter in reportFilters)
                {
                    sqlInsert = "INSERT INTO REPORT_FILTER (REPORT_ID, FIELD_ID, OPERATION_ID, VALUE, FILTER_LINK) values (@report_id, @field_id, @operation_id, @value, @filter_link)";
                    using (SQLiteCommand commandInsert = new SQLiteCommand(sqlInsert, this.dbConnection))
                    {
                        commandInsert.Parameters.Add(new SQLiteParameter("@report_id", (object)(reportFormId == -1 ? filter.ReportID : reportFormId)));
                        commandInsert.Parameters.Add(new SQLiteParameter("@field_id", (object)filter.FieldID));
                        commandInsert.Parameters.Add(new SQLiteParameter("@operation_id", (object)filter.OperationID));
                        // A null value is stored as an empty string, never as null.
                        commandInsert.Parameters.Add(new SQLiteParameter("@value", (object)(Convert.ToString(filter.Value) ?? String.Empty)));
                        commandInsert.Parameters.Add(new SQLiteParameter("@filter_link", (object)filter.FilterLink));
                        commandInsert.ExecuteNonQuery();
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while saving report filter. SQL: " + sqlInsert, ex);
            }
        }

        /// <summary>
        /// Deletes one filter by id. Failures are logged and not raised.
        /// </summary>
        public void DeleteReportFilter(int filterId)
        {
            string sqlDelete = "";
            try
            {
                this.dbConnection.Open();
                sqlDelete = "DELETE FROM REPORT_FILTER WHERE ID = " + filterId;
                using (SQLiteCommand commandDelete = new SQLiteCommand(sqlDelete, this.dbConnection))
                {
                    commandDelete.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while deleting report filter. SQL: " + sqlDelete, ex);
            }
        }

        /// <summary>
        /// Replaces the report's filter list with a fresh read from the database, so unsaved
        /// changes in memory are dropped.
        /// </summary>
        public void RefreshReportFilters(ReportForm report, List<ReportField> fieldList)
        {
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select ID, REPORT_ID, FIELD_ID, OPERATION_ID, VALUE, FILTER_LINK from REPORT_FILTER where REPORT_ID=" + report._ID;
                report.Filters = null;
                report.Filters = new List<ReportFilter>();
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            report.Filters.Add(new ReportFilter(reader["ID"], reader["REPORT_ID"], reader["FIELD_ID"], reader["OPERATION_ID"], reader["VALUE"], reader["FILTER_LINK"], fieldList.Find(x => x._ID.Equals(Convert.ToInt32(reader["FIELD_ID"])))));
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while refreshing report filter. SQl: " + sqlSelect);
                throw new ApplicationException("Unexpected database error!");
            }
        }

        /// <summary>
        /// True only for a real value: null and DBNull.Value both count as missing.
        /// </summary>
        public static Boolean CheckNotNull(Object obj)
        {
            return obj != null && obj != DBNull.Value;
        }

        /// <summary>
        /// Inserts a scheduled task. Unlike most writes here, a failure is logged and then rethrown
        /// to the caller.
        /// </summary>
        public void AddTask(Task newTask)
        {
            string sqlInsert = "";
            Boolean dbOpened = false;
            try
            {
                this.dbConnection.Open();
                dbOpened = true;
                sqlInsert = "insert into TASKS (REPORT_ID, EXPORT_TO_FILE, EXPORT_FORMAT, SEND_EMAIL, EMAIL_FORMAT, EMAIL_TO, SAVE_IN_DB, CONNECTION_ID, EXPORT_PATH, EMAIL_CC, EMAIL_SUBJECT, EMAIL_BODY, FILE_NAME_MASK, DISPLAY_ATTRIBUTES) values (@report_id, @export_to_file, @export_format, @send_email, @email_format, @email_to, @save_in_db, @connection_id, @export_path, @email_cc, @email_subject, @email_body, @file_name_mask, @display_attributes)";
                using (SQLiteCommand commandInsert = new SQLiteCommand(sqlInsert, this.dbConnection))
                {
                    commandInsert.Parameters.Add(new SQLiteParameter("@report_id", newTask.ReportFormId));
                    commandInsert.Parameters.Add(new SQLiteParameter("@export_to_file", newTask.ExportToFile ? 1 : 0));
                    commandInsert.Parameters.Add(new SQLiteParameter("@export_format", newTask.ExportFormat));
                    commandInsert.Parameters.Add(new SQLiteParameter("@send_email", newTask.SendEmail ? 1 : 0));
                    commandInsert.Parameters.Add(new SQLiteParameter("@email_format", newTask.EmailFormat));
                    commandInsert.Parameters.Add(new SQLiteParameter("@email_to", newTask.EmailTo));
                    commandInsert.Parameters.Add(new SQLiteParameter("@save_in_db", newTask.SaveInDB ? 1 : 0));
                    commandInsert.Parameters.Add(new SQLiteParameter("@connection_id", newTask.ConnectionId));
                    commandInsert.Parameters.Add(new SQLiteParameter("@export_path", newTask.ExportPath));
                    commandInsert.Parameters.Add(new SQLiteParameter("@email_cc", newTask.EmailCC));
                    commandInsert.Parameters.Add(new SQLiteParameter("@email_subject", newTask.EmailSubject));
                    commandInsert.Parameters.Add(new SQLiteParameter("@email_body", newTask.EmailBody));
                    commandInsert.Parameters.Add(new SQLiteParameter("@file_name_mask", newTask.FileNameMask));
                    commandInsert.Parameters.Add(new SQLiteParameter("@display_attributes", newTask.DisplayAttributes));
                    commandInsert.ExecuteNonQuery();
                    Logger.WriteLog("Task successfully saved.");
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while adding a new task. SQL: " + sqlInsert, ex);
                if (dbOpened)
                {
                    this.dbConnection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// Reads all tasks in id order together with the report name and type and the connection
        /// name. A missing report or connection still yields a row, with nulls in those columns.
        /// </summary>
        public List<Task> ReadTasks()
        {
            List<Task> taskList = new List<Task>();
            string sqlSelect = "";
            Boolean dbOpened = false;
            try
            {
                this.dbConnection.Open();
                dbOpened = true;
                sqlSelect = "select t.ID, t.REPORT_ID, t.EXPORT_TO_FILE, t.EXPORT_FORMAT, t.SEND_EMAIL, t.EMAIL_FORMAT, t.EMAIL_TO, t.SAVE_IN_DB, t.CONNECTION_ID, t.EXPORT_PATH, t.EMAIL_CC, t.EMAIL_SUBJECT, t.EMAIL_BODY, t.FILE_NAME_MASK, t.DISPLAY_ATTRIBUTES, rp.REPORT_TYPE_ID, rp.NAME, c.NAME CONN_NAME from TASKS t "
                    + " left join REPORTS rp on rp.REPORT_ID = t.REPORT_ID "
                    + " left join CONNECTIONS c on c.ID = t.CONNECTION_ID "
                    + " order by t.ID";

                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Logger.WriteLog("Reading task DB record.");
                            // The full non-null row is logged only when logging is on, which keeps
                            // the formatting cost out of normal runs.
                            if (Logger.LoggerEnabled)
                            {
                                StringBuilder vals = new StringBuilder();
                                for (int i = 0; i < reader.FieldCount; i++)
                                {
                                    if (reader.GetValue(i) != DBNull.Value)
                                    {
                                        vals.AppendFormat("{0}:{1};", reader.GetName(i), Convert.ToString(reader.GetValue(i)));
                                    }
                                }
                                Logger.WriteLog(vals.ToString());
                            }

                            Task t = null;
                            // A row that cannot become a Task is logged and left out, so one bad
                            // row does not stop the rest from loading.
                            try
                            {
                                t = new Task(reader["ID"], reader["REPORT_ID"], reader["EXPORT_TO_FILE"], reader["EXPORT_FORMAT"], reader["SEND_EMAIL"], reader["EMAIL_FORMAT"], reader["EMAIL_TO"], reader["SAVE_IN_DB"], reader["CONNECTION_ID"], reader["EXPORT_PATH"], reader["EMAIL_CC"], reader["EMAIL_SUBJECT"], reader["EMAIL_BODY"], reader["FILE_NAME_MASK"], reader["DISPLAY_ATTRIBUTES"], reader["REPORT_TYPE_ID"], reader["NAME"], reader["CONN_NAME"]);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelperLog.Log(ex, "Failed to create Task object!");
                            }
                            if (t != null)
                            {
                                taskList.Add(t);
                            }
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while reading tasks from DB. SQl: " + sqlSelect, ex);
                if (dbOpened)
                {
                    this.dbConnection.Close();
                }
                throw ex;
            }
            return taskList;
        }

        /// <summary>
        /// Returns true only when exactly one task row was removed. Errors are logged and give
        /// false.
        /// </summary>
        public Boolean DeleteTask(int taskId)
        {
            string sqlDelete = "";
            Boolean deleted = false;
            try
            {
                this.dbConnection.Open();
                sqlDelete = "DELETE FROM TASKS WHERE ID = " + taskId;
                using (SQLiteCommand commandDelete = new SQLiteCommand(sqlDelete, this.dbConnection))
                {
                    deleted = commandDelete.ExecuteNonQuery() == 1;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while deleting task. SQL: " + sqlDelete, ex);
            }
            return deleted;
        }

        /// <summary>
        /// Returns null when the id is unknown or the read fails. The finally block closes the
        /// connection after the early return too.
        /// </summary>
        public Task GetTaskById(int taskId)
        {
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select t.ID, t.REPORT_ID, t.EXPORT_TO_FILE, t.EXPORT_FORMAT, t.SEND_EMAIL, t.EMAIL_FORMAT, t.EMAIL_TO, t.SAVE_IN_DB, t.CONNECTION_ID, t.EXPORT_PATH, t.EMAIL_CC, t.EMAIL_SUBJECT, t.EMAIL_BODY, t.FILE_NAME_MASK, t.DISPLAY_ATTRIBUTES, rp.REPORT_TYPE_ID, rp.NAME, c.NAME CONN_NAME from TASKS t "
                         + " left join REPORTS rp on rp.REPORT_ID = t.REPORT_ID "
                         + " left join CONNECTIONS c on c.ID = t.CONNECTION_ID "
                         + " where t.ID = @id";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    commandSelect.Parameters.Add(new SQLiteParameter("@id", taskId));
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return new Task(reader["ID"], reader["REPORT_ID"], reader["EXPORT_TO_FILE"], reader["EXPORT_FORMAT"], reader["SEND_EMAIL"], reader["EMAIL_FORMAT"], reader["EMAIL_TO"], reader["SAVE_IN_DB"], reader["CONNECTION_ID"], reader["EXPORT_PATH"], reader["EMAIL_CC"], reader["EMAIL_SUBJECT"], reader["EMAIL_BODY"], reader["FILE_NAME_MASK"], reader["DISPLAY_ATTRIBUTES"], reader["REPORT_TYPE_ID"], reader["NAME"], reader["CONN_NAME"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while getting task by ID. SQl: " + sqlSelect, ex);
            }
            finally
            {
                if (this.dbConnection.State == ConnectionState.Open)
                {
                    this.dbConnection.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Loads one report and its filters. CHILD_COUNT is not read here, so the report gets null
        /// for it. Returns null when the report is missing or the read fails.
        /// </summary>
        public ReportForm GetReportFormById(int reportFormId, List<ReportField> fieldList)
        {
            ReportForm reportForm = null;
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select r.REPORT_ID, r.NAME, r.REPORT_TYPE_ID, r.DESCRIPTION, r.DISPLAY_ATTRIBUTES, r.READ_ONLY, r.SUB_GROUP_ID from REPORTS r where r.REPORT_ID = @id";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    commandSelect.Parameters.Add(new SQLiteParameter("@id", reportFormId));
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            reportForm = new ReportForm(reader["REPORT_ID"], reader["NAME"], reader["REPORT_TYPE_ID"], null, reader["DESCRIPTION"], reader["DISPLAY_ATTRIBUTES"], reader["READ_ONLY"], reader["SUB_GROUP_ID"]);
                            sqlSelect = "select ID, REPORT_ID, FIELD_ID, OPERATION_ID, VALUE, FILTER_LINK from REPORT_FILTER where REPORT_ID = @id";
                            using (SQLiteCommand commandFilter = new SQLiteCommand(sqlSelect, this.dbConnection))
                            {
                                commandFilter.Parameters.Add(new SQLiteParameter("@id", reportFormId));
                                // The filter reader runs while the report reader is still open on
                                // the same connection; SQLite allows that for reads.
                                using (SQLiteDataReader filterReader = commandFilter.ExecuteReader())
                                {
                                    while (filterReader.Read())
                                    {
                                        reportForm.Filters.Add(new ReportFilter(filterReader["ID"], filterReader["REPORT_ID"], filterReader["FIELD_ID"], filterReader["OPERATION_ID"], filterReader["VALUE"], filterReader["FILTER_LINK"], fieldList.Find(x => x._ID.Equals(Convert.ToInt32(filterReader["FIELD_ID"])))));
                                    }
                                }
                            }
                        }
                    }
                }
                return reportForm;
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while getting report form by ID. SQl: " + sqlSelect, ex);
            }
            finally
            {
                if (this.dbConnection.State == ConnectionState.Open)
                {
                    this.dbConnection.Close();
                }
            }
            return null;
    }

        /// <summary>
        /// Returns the connection with its default flag always false; callers that need the flag
        /// compare with Options.DefaultConnection themselves. Returns null when it is missing or
        /// the read fails.
        /// </summary>
        public Connection GetConnectionById(string connectionId)
        {
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();                
                sqlSelect = "select ID, NAME, SERVER, USE_CURRENT_USER, USERNAME, PASS, SAVE_PASS, USE_CURRENT_DOMAIN, CONTAINER, DOMAIN_CONTROLLERS from CONNECTIONS where ID = @id";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    commandSelect.Parameters.Add(new SQLiteParameter("@id", connectionId));
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return new Connection(reader["ID"], reader["NAME"], reader["SERVER"], reader["USE_CURRENT_USER"], reader["USERNAME"], reader["PASS"], reader["SAVE_PASS"], false, reader["USE_CURRENT_DOMAIN"], reader["CONTAINER"], reader["DOMAIN_CONTROLLERS"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while reading connections from DB. SQl: " + sqlSelect, ex);
            }
            finally
            {
                if (this.dbConnection.State == ConnectionState.Open)
                {
                    this.dbConnection.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes one saved result, children first. Only the final REPORT_LOG delete decides the
        /// return value, so true means that row existed.
        /// </summary>
        public Boolean DeleteReportLog(int reportLogId)
        {
            string sqlDelete = "";
            Boolean deleted = false;
            try
            {
                this.dbConnection.Open();
                sqlDelete = "DELETE FROM REPORT_LOG_ITEM_ATTRIBUTES WHERE REPORT_LOG_ID = @report_log_id";
                using (SQLiteCommand commandDelete = new SQLiteCommand(sqlDelete, this.dbConnection))
                {
                    commandDelete.Parameters.Add(new SQLiteParameter("@report_log_id", reportLogId));
                    commandDelete.ExecuteNonQuery();
                    sqlDelete = "DELETE FROM REPORT_LOG_ITEMS WHERE REPORT_LOG_ID = @report_log_id";
                    // Changing CommandText keeps the already added parameter, so @report_log_id is
                    // bound for all three statements.
                    commandDelete.CommandText = sqlDelete;
                    commandDelete.ExecuteNonQuery();
                    sqlDelete = "DELETE FROM REPORT_LOG WHERE REPORT_LOG_ID = @report_log_id";
                    commandDelete.CommandText = sqlDelete;
                    deleted = commandDelete.ExecuteNonQuery() == 1;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while deleting task. SQL: " + sqlDelete, ex);
            }
            return deleted;
        }

        /// <summary>
        /// Returns an empty string both for a missing setting and for a read error, so the two
        /// cannot be told apart.
        /// </summary>
        public string ReadSetting(string name)
        {
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select VALUE from SETTINGS where NAME = @name";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    commandSelect.Parameters.Add(new SQLiteParameter("@name", name));
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            return Convert.ToString(reader["VALUE"]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while reading settings from DB. SQl: " + sqlSelect, ex);
            }
            finally
            {
                if (this.dbConnection.State == ConnectionState.Open)
                {
                    this.dbConnection.Close();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Upsert by delete then insert. DeleteSetting opens and closes the connection itself, so
        /// it has to finish before this method opens it again.
        /// </summary>
        public void InsertSetting(string name, string value)
        {
            string sqlInsert = "";
            try
            {
                // A failed delete is only logged there, and the insert still runs.
                DeleteSetting(name);
                this.dbConnection.Open();
                sqlInsert = "insert into SETTINGS (NAME, VALUE) values (@name, @value)";
                using (SQLiteCommand commandInsert = new SQLiteCommand(sqlInsert, this.dbConnection))
                {
                    commandInsert.Parameters.Add(new SQLiteParameter("@name", name));
                    commandInsert.Parameters.Add(new SQLiteParameter("@value", value));
                    commandInsert.ExecuteNonQuery();                    
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while adding a new setting. SQL: " + sqlInsert, ex);
            }
        }

        /// <summary>
        /// Returns true only when exactly one row was removed; a missing name gives false without
        /// an error.
        /// </summary>
        public Boolean DeleteSetting(string name)
        {
            string sqlDelete = "";
            Boolean deleted = false;
            try
            {
                this.dbConnection.Open();
                sqlDelete = "DELETE FROM SETTINGS WHERE NAME = @name";
                using (SQLiteCommand commandDelete = new SQLiteCommand(sqlDelete, this.dbConnection))
                {
                    commandDelete.Parameters.Add(new SQLiteParameter("@name", name));
                    deleted = commandDelete.ExecuteNonQuery() == 1;
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while deleting setting. SQL: " + sqlDelete, ex);
            }
            return deleted;
        }

        /// <summary>
        /// Returns every dashboard row. A read error is logged and gives the rows read so far.
        /// </summary>
        public List<DashboardConfiguration> ReadDashboards()
        {
            List<DashboardConfiguration> dashboardList = new List<DashboardConfiguration>();
            string sqlSelect = "";
            try
            {
                this.dbConnection.Open();
                sqlSelect = "select ID, DASHBOARD_TYPE_ID, REFRESH_RATE, CHART_ID from DASHBOARDS";
                using (SQLiteCommand commandSelect = new SQLiteCommand(sqlSelect, this.dbConnection))
                {
                    using (SQLiteDataReader reader = commandSelect.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            dashboardList.Add(new DashboardConfiguration(reader["ID"], reader["DASHBOARD_TYPE_ID"], reader["REFRESH_RATE"], reader["CHART_ID"]));
                        }
                    }
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Problems while reading dashboards from DB. SQl: " + sqlSelect, ex);
            }
            return dashboardList;
        }

        /// <summary>
        /// Updates type and refresh rate only; CHART_ID is left as seeded, so the chart slot of a
        /// row stays fixed.
        /// </summary>
        public void EditDashboard(DashboardConfiguration dashboards)
        {
            string sqlUpdate = "";
            try
            {
                this.dbConnection.Open();                
                sqlUpdate = "update DASHBOARDS set DASHBOARD_TYPE_ID = @dashboard_type_id,REFRESH_RATE = @refresh_rate where ID = @id";
                using (SQLiteCommand commandUpdate = new SQLiteCommand(sqlUpdate, this.dbConnection))
                {
                    commandUpdate.Parameters.Add(new SQLiteParameter("@dashboard_type_id", dashboards.DashboardTypeID));
                    commandUpdate.Parameters.Add(new SQLiteParameter("@refresh_rate", dashboards.RefreshRate));                    
                    commandUpdate.Parameters.Add(new SQLiteParameter("@id", dashboards.ID));
                    commandUpdate.ExecuteNonQuery();
                }
                this.dbConnection.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelperLog.Log(ex, "Problems while updating a dashboard. SQl: " + sqlUpdate);
                throw new ApplicationException("Unexpected database error!", ex);
            }
        }

    }
}
