/*
 * Wraps one report category id: the constructor maps the id to a display name, creates its own
 * DBHelper and loads the category's fields at once. The id lookups and the report-form loads then
 * use that cached field list. An id outside the switch leaves Name null, and ToString returns it
 * unchanged.
 */
using System;
using System.Collections.Generic;

namespace ADFastReporterLib
{
    /// <summary>
    /// One report category (10 Users, 20 Computers, 30 Groups, 40 Exchange, 50 Contacts, 60
    /// Printers, 70 Group Policy Objects, 80 Organizational Units) and its database access. The
    /// fields are loaded when the object is built.
    /// </summary>
    public class ReportType
    {
        public int TypeId { get; private set; }
        public string Name { get; private set; }
        public List<ReportField> FieldsList { get; private set; }
        /// <summary>
        /// Set per instance in the constructor before GetFields runs; every load and lookup below
        /// goes through it.
        /// </summary>
        public DBHelper dbHelper;

        public ReportType(int typeId)
        {
            TypeId = typeId;
            switch (typeId)
            {
                case 10: Name = "Users"; break;
                case 20: Name = "Computers"; break;
                case 30: Name = "Groups"; break;
                case 40: Name = "Exchange"; break;
                case 50: Name = "Contacts"; break;
                case 60: Name = "Printers"; break;
                case 70: Name = "Group Policy Objects"; break;
                case 80: Name = "Organizational Units"; break;
            }
            dbHelper = new DBHelper();
            // Must follow the dbHelper assignment, since GetFields uses it; GetFieldById,
            // GetFieldByName, LoadReports and ReloadReportForm all depend on FieldsList being
            // filled here.
            GetFields();
        }

        public List<ReportField> GetFields()
        {
            // Replaces the cached list, so later lookups and report loads see whatever this call
            // returned.
            FieldsList = dbHelper.LoadFields(TypeId);
            return FieldsList;
        }

        public List<ReportForm> LoadReports()
        {
            return dbHelper.LoadReports(TypeId, FieldsList);
        }

        public ReportForm ReloadReportForm(int id)
        {
            return dbHelper.ReloadReportForm(id, FieldsList);
        }

        public ReportField GetFieldById(int id)
        {
            // Returns the first field with this id; when none matches, Find gives the type's
            // default value.
            return FieldsList.Find(x => x._ID == id);
        }

        public ReportField GetFieldByName(string name)
        {
            // Case is ignored, so "Name" and "NAME" find the same field, and the first match in
            // list order wins.
            return FieldsList.Find(x => String.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public List<ReportLog> LoadReportLogs(int reportFormId)
        {
            return dbHelper.LoadReportLogs(reportFormId);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
