/*
 * Holds one report definition: its id, name, report type, filters, description, display attributes
 * and flags, with one constructor for code, one for XML deserialization and one for database rows.
 * GetBaseFilter maps the report type code to the LDAP filter fragment that selects the kind of
 * directory object the report covers. Two static helpers serialize any object to an XML string and
 * back with XmlSerializer, and LogCount is kept out of that XML.
 */
using System;
using System.Collections.Generic;

namespace ADFastReporterLib
{
    /// <summary>
    /// This represents a report template (form).
    /// </summary>
    public class ReportForm
    {
        #region Properties
        
        public int _ID { get; set; }
        public String Name { get; set; }
        public int ReportTypeId { get; set; }
        [System.Xml.Serialization.XmlIgnore] // Not needed in export
        public int LogCount { get; set; }
        /// <summary>
        /// Only the database-row constructor initializes this list. The other two constructors
        /// leave it null unless it is set afterwards, for example by XML deserialization.
        /// </summary>
        public List<ReportFilter> Filters { get; set; }
        public String Description { get; set; }

        public String DisplayAttributes { get; set; }

        /// <summary>
        /// A database row with no value here leaves it false.
        /// </summary>
        public bool ReadOnly { get; set; }
        public int SubGroupID { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Sets the LogCount to 0. Use IncLogCount() to increase it.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="reportTypeId"></param>
        public ReportForm(int id,
            string name,
            int reportTypeId,
            string desc)
        {
            this._ID = id;
            this.Name = name;
            this.ReportTypeId = reportTypeId;
            this.LogCount = 0;
            this.Description = desc;
        }
        public void IncLogCount()
        {
            this.LogCount++;
        }

        #endregion

        #region Constructor for Xml Export

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild objects in
        /// ObjectToXML.
        /// </summary>
        public ReportForm() { }

        #endregion

        #region Constructor used by DBHelper.GetReportForm()

        /// <summary>
        /// id, name and reportTypeId are converted without checks. Convert.ToInt32 throws
        /// InvalidCastException on DBNull.Value and returns 0 for null, while Convert.ToString
        /// turns DBNull into an empty string. The optional columns are converted only when present,
        /// so a missing description or display-attributes value stays null.
        /// </summary>
        public ReportForm(object id,
            object name,
            object reportTypeId,
            object logCount,
            object desc,
            object displayAttr,
            object readOnly,
            object subGroupid)
        {
            this._ID = Convert.ToInt32(id);
            this.Name = Convert.ToString(name);
            this.ReportTypeId = Convert.ToInt32(reportTypeId);
            if (DBHelper.CheckNotNull(logCount))
                this.LogCount = Convert.ToInt32(logCount);
            if (desc != null && desc != DBNull.Value)
                this.Description = Convert.ToString(desc);
            if (displayAttr != null && displayAttr != DBNull.Value)
                this.DisplayAttributes = Convert.ToString(displayAttr);
            this.ReadOnly = false;
            if (DBHelper.CheckNotNull(readOnly))
                this.ReadOnly = Convert.ToBoolean(readOnly);
            if (DBHelper.CheckNotNull(subGroupid))
                this.SubGroupID = Convert.ToInt32(subGroupid);

            this.Filters = new List<ReportFilter>();
        }

        #endregion

        #region Methods        

        /// <summary>
        /// An unknown ReportTypeId returns an empty string. Types 40, 50 and 60 ignore
        /// includeDeletedObjects and always return the same fragment.
        /// </summary>
        public string GetBaseFilter(bool includeDeletedObjects)
        {
            string baseFilter = "";

            switch (ReportTypeId)
            {
                case 10:  //User                    
                    // Deleted objects in Active Directory lose objectCategory, so the branches
                    // that include deleted objects match on objectClass instead.
                    if (includeDeletedObjects)
                        baseFilter = "(objectClass=user)(objectClass=person)(!(objectClass=computer))";
                    else
                        baseFilter = "(sAMAccountType=805306368)";
                    break;
                case 20:  //Computer
                    if (includeDeletedObjects)
                        baseFilter = "(objectClass=computer)";
                    else
                        baseFilter = "(objectCategory=computer)";
                    break;
                case 30:  //Group
                    if (includeDeletedObjects)
                        baseFilter = "(objectClass=group)";
                    else
                        baseFilter = "(objectCategory=group)";
                    break;
                case 40:  //User/Group/Contact
                    // An OR of three clauses, so users, groups and contacts all match a single
                    // search.
                    baseFilter = "(|(sAMAccountType=805306368)(objectCategory=group)(objectClass=contact))";
                    break;
                case 50:  //Contact
                    baseFilter = "(objectClass=contact)";
                    break;
                case 60:  //Printer
                    baseFilter = "(objectClass=printQueue)";
                    break;
                case 70:  //GPO   
                    if (includeDeletedObjects)
                        baseFilter = "(objectClass=groupPolicyContainer)";
                    else
                        baseFilter = "(objectCategory=groupPolicyContainer)";
                    break;
                case 80:  //OU
                    if (includeDeletedObjects)
                        baseFilter = "(objectClass=organizationalUnit)";
                    else
                        baseFilter = "(objectCategory=organizationalUnit)";
                    break;
            }

            return baseFilter;
        }


        /// <summary>
        /// Anything that shows the form as text shows its Name, which is null if Name was never
        /// set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        #region XML Methods

        /// <summary>
        /// Serializes with the runtime type of o, so a derived object is written with its own
        /// members. The result is read from the StringWriter buffer after the finally block, and
        /// ToString still returns that buffer after Close.
        /// </summary>
        public static string GetXMLFromObject(Object o)
        {
            System.IO.StringWriter sw = new System.IO.StringWriter();
            System.Xml.XmlTextWriter tw = null;
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(o.GetType());
                tw = new System.Xml.XmlTextWriter(sw);
                serializer.Serialize(tw, o);
            }
            finally
            {
                sw.Close();
                if (tw != null)
                    tw.Close();
            }
            return sw.ToString();
        }
        /// <summary>
        /// Returns the deserialized object as object, so the caller casts it to objectType.
        /// Malformed XML or XML for another type makes Deserialize throw, and both readers are
        /// still closed.
        /// </summary>
        public static object ObjectToXML(string xml, Type objectType)
        {
            System.IO.StringReader strReader = null;
            System.Xml.XmlTextReader xmlReader = null;
            Object obj = null;
            try
            {
                strReader = new System.IO.StringReader(xml);
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(objectType);
                xmlReader = new System.Xml.XmlTextReader(strReader);
                // A null resolver stops the reader from fetching external DTDs or entities named
                // in the XML.
                xmlReader.XmlResolver = null;
                obj = serializer.Deserialize(xmlReader);
            }
            finally
            {
                if (xmlReader != null)
                    xmlReader.Close();
                if (strReader != null)
                    strReader.Close();
            }
            return obj;
        }

        #endregion

        #endregion

    }
}
