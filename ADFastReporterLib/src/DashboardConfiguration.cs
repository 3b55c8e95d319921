/*
 * Describes one dashboard chart: which of ten fixed dashboard types it shows, its refresh rate and
 * the chart it belongs to. From the type it derives a display name, the report type for a
 * ReportForm, and the ReportField objects picked from AvailableFields by fixed IDs. A caller can
 * therefore build both the report form and its fields from one configuration object.
 */
using System;
using System.Collections.Generic;

namespace ADFastReporterLib
{
    public class DashboardConfiguration
    {
        /// <summary>
        /// Dashboard type IDs held in DashboardTypeID; GetName, GetReportTypeId and GetReportFields
        /// each switch on these values.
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

        public int ID { get; set; }
        public int DashboardTypeID { get; set; }
        public int RefreshRate { get; set; }
        public int ChartID { get; set; }
        public List<ReportField> AvailableFields { get; set; }

        public string Name 
        {
            get
            {
                return GetName(DashboardTypeID);
            }
        }
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// A new, unsaved configuration: ID is -1, RefreshRate defaults to 5, and LastUpdated
        /// starts at DateTime.MaxValue.
        /// </summary>
        public DashboardConfiguration(int chartId, int dashboardTypeId, List<ReportField> reportFields) 
        {
            ID = -1;
            RefreshRate = 5;
            ChartID = chartId;
            DashboardTypeID = dashboardTypeId;
            AvailableFields = reportFields;
            LastUpdated = DateTime.MaxValue;
        }

        /// <summary>
        /// Builds a saved configuration from loosely typed values, each converted with
        /// Convert.ToInt32. AvailableFields is left null here and must be assigned before
        /// GetReportFields, which searches it.
        /// </summary>
        public DashboardConfiguration(object id, object typeId, object refreshRate, object chartId)
        {
            ID = Convert.ToInt32(id);
            DashboardTypeID = Convert.ToInt32(typeId);
            RefreshRate = Convert.ToInt32(refreshRate);
            ChartID = Convert.ToInt32(chartId);
            LastUpdated = DateTime.MaxValue;
        }

        /// <summary>
        /// Unknown type IDs give an empty name.
        /// </summary>
        public static string GetName(int typeID)
        {
            switch (typeID)
            {
                case WHEN_CREATED_USER:
                    return "User accounts created";
                case WHEN_CREATED_PC:
                    return "Computer accounts created";
                case WHEN_CREATED_GROUP:
                    return "Groups created";
                case ACCOUNT_STATUS:
                    return "User accounts status";
                case LAST_LOGON:
                    return "User activity";
                case PASS_CHANGED:
                    return "Last password change";
                case PASS_CHANGE_REQUIRED:
                    return "Have password expiration date";
                case PASS_CAN_CHANGE:
                    return "Can change passwords";
                case PASS_REQUIRED:
                    return "Can login without a password";
                case GROUP_SCOPE:
                    return "Group account types";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Groups the dashboard types: WHEN_CREATED_PC gives 20, and WHEN_CREATED_GROUP and
        /// GROUP_SCOPE give 30. The seven user-account types, like any unknown ID, give 10.
        /// </summary>
        private int GetReportTypeId()
        {
            switch (DashboardTypeID)
            {
                case WHEN_CREATED_USER:
                    return 10;
                case ACCOUNT_STATUS:
                    return 10;
                case LAST_LOGON:
                    return 10;
                case PASS_CHANGED:
                    return 10;
                case PASS_CHANGE_REQUIRED:
                    return 10;
                case PASS_CAN_CHANGE:
                    return 10;
                case PASS_REQUIRED:
                    return 10;

                case WHEN_CREATED_PC:
                    return 20;

                case WHEN_CREATED_GROUP:
                    return 30;
                case GROUP_SCOPE:
                    return 30;

                default:
                    return 10;
            }
        }

        public ReportForm GetReportForm()
        {
            // The form gets ID -1, the report type from GetReportTypeId, and an empty filter list
            // in place of null.
            ReportForm result = new ReportForm(-1, "Dashboard", GetReportTypeId(), "Dashboard description");
            result.Filters = new List<ReportFilter>();
            return result;
        }

        /// <summary>
        /// Picks this type's fields from AvailableFields by fixed _ID values: three for
        /// ACCOUNT_STATUS, two for PASS_CHANGED and one for each other known type. List.Find
        /// returns null when an ID is absent, so the list can hold null entries. An unknown type
        /// gives an empty list.
        /// </summary>
        public List<ReportField> GetReportFields()
        {
            List<ReportField> FieldsList = new List<ReportField>();
            switch (DashboardTypeID)
            {
                case WHEN_CREATED_USER:
                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(756)));
                    break;
                case WHEN_CREATED_PC:
                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(791)));
                    break;
                case WHEN_CREATED_GROUP:
                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(825)));
                    break;
                case ACCOUNT_STATUS:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(994)));
                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(998)));
                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(1179)));

                    break;
                case LAST_LOGON:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(758)));
                    
                    break;
                case PASS_CHANGED:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(755)));
                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(1235)));
                    
                    break;
                case PASS_CHANGE_REQUIRED:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(1011)));
                    
                    break;
                case PASS_CAN_CHANGE:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(1002)));
                    
                    break;
                case PASS_REQUIRED:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(1000)));
                    
                    break;
                case GROUP_SCOPE:

                    FieldsList.Add(AvailableFields.Find(x => x._ID.Equals(1099)));

                    break;
            }
            return FieldsList;
        }
    }
}
