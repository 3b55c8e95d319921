using ADFastReporter.Models.ReportFields;
using ADFastReporter.Utils;
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace ADFastReporter.Models
{
    /// <summary>
    /// Entity class of report form
    /// </summary>
    public partial class ReportForm : ObservableValidator
    {
        #region fields
        /// <summary>
        /// Name is [Required] for ObservableValidator validation and is also the text ToString
        /// returns.
        /// </summary>
        [ObservableProperty]
        [Required]
        private string name;

        [ObservableProperty]
        private string description;
        #endregion
        #region public properties
        
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the type of the report.
        /// </summary>
        /// <value>
        /// The type of the report.
        /// </value>
        [Required]
        public ReportFields.ReportTypes ReportType { get; set; }
        /// <summary>
        /// Gets or sets the log count.
        /// </summary>
        /// <value>
        /// The log count.
        /// </value>
        [XmlIgnore]
        [NotMapped]
        public int LogCount { get; set; }

        /// <summary>
        /// Gets or sets the display attributes of the report form.
        /// </summary>
        public string DisplayAttributes { get; set; }

        /// <summary>
        /// Pack URI built from the enum member name, for example USERS_TYPE_ID gives
        /// .../Views/Images/USERS_TYPE_ID.png. Renaming a ReportTypes member needs a matching
        /// image.
        /// </summary>
        public string IconFileString
        { 
            get
            {
                return "/ADFastReporter;component/Views/Images/" + ReportType.ToString() + ".png";
            }
        }
        /// <summary>
        /// Gets or sets the identifier of the root filter group.
        /// </summary>
        /// <value>
        /// The identifier of the root filter group.
        /// </value>
        public int? FilterGroupId { get; set; }
        /// <summary>
        /// Gets or sets the root filter group.
        /// </summary>
        /// <value>
        /// The root filter group.
        /// </value>
        [ForeignKey("FilterGroupId")]
        public FilterGroup RootFilterGroup { get; set; }

        /// <summary>
        /// Gets display icon for the tab selected in group box
        /// </summary>
        [NotMapped]
        public string ReportFormSmallIcon { get
            {
                return ReportUtils.GetReportFormIcon(this.ReportType);
            } }
        /// <summary>
        /// Gets or sets the sub group ID = which group tab will this report form appear beneath?
        /// </summary>
        public ReportFormSubGroup.SubGroups SubGroupID { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is favorite.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is favorite; otherwise, <c>false</c>.
        /// </value>
        public bool IsFavorite { get; set; }
        /// <summary>
        /// Gets or sets the last used.
        /// </summary>
        /// <value>
        /// The last used.
        /// </value>
        public DateTime? LastUsed { get; set; }
        
        /// <summary>
        /// Gets or sets the command text of the report form.
        /// </summary>
        public string Code { get; set; } = "";
        
        /// <summary>
        /// Defaults to true, so forms created by either constructor count as built-in until this is
        /// cleared.
        /// </summary>
        public bool IsBuiltInReportForm { get; set; } = true;

        #endregion

        #region methods  

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportForm" /> class.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="name">The name.</param>
        /// <param name="reportType">Type of the report.</param>
        /// <param name="desc">The desc.</param>
        public ReportForm(int id, string name, ReportTypes reportType, string desc) 
        { 
            this.Id = id;
            this.Name = name;
            this.ReportType = reportType;
            // LogCount is neither mapped nor serialized, so it starts at 0 in every new or loaded
            // instance.
            this.LogCount = 0;
            this.Description = desc;
            this.DisplayAttributes = string.Empty;
        }

        /// <summary>
        /// Increments the log count.
        /// </summary>
        public void IncLogCount()
        {
            this.LogCount++;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportForm"/> class.
        /// </summary>
        public ReportForm()
        {

        }

        /// <summary>
        /// Gets the base filter (of object type) for AD search
        /// </summary>
        /// <param name="includeDeletedObjects">if set to <c>true</c> [include deleted objects].</param>
        /// <returns></returns>
        public string GetBaseFilter(bool includeDeletedObjects)
        {
            // Returns terms meant to sit inside an enclosing AND. The deleted-user branch yields
            // three adjacent terms that are not a valid filter on their own.
            switch(this.ReportType)
            {
                case ReportTypes.USERS_TYPE_ID:
                    // Deleted objects lose objectCategory, so branches that include them match on
                    // objectClass instead. Computer derives from user in the schema, hence the
                    // computer exclusion.
                    if (includeDeletedObjects)
                        return "(objectClass=user)(objectClass=person)(!(objectClass=computer))";
                    else
                        return "(sAMAccountType=805306368)";
                case ReportTypes.PC_TYPE_ID:
                    if (includeDeletedObjects)
                        return "(objectClass=computer)";
                    else
                        return "(objectCategory=computer)";
                case ReportTypes.GROUPS_TYPE_ID:
                    if (includeDeletedObjects)
                        return "(objectClass=group)";
                    else
                        return "(objectCategory=group)";
                // EX_TYPE_ID, CONTACTS_TYPE_ID and PRINTERS_TYPE_ID return the same filter
                // whatever includeDeletedObjects is.
                case ReportTypes.EX_TYPE_ID:
                    return "(|(sAMAccountType=805306368)(objectCategory=group)(objectClass=contact))";
                case ReportTypes.CONTACTS_TYPE_ID:
                    return "(objectClass=contact)";
                case ReportTypes.PRINTERS_TYPE_ID:
                    return "(objectClass=printQueue)";
                case ReportTypes.GPO_TYPE_ID:
                    if (includeDeletedObjects)
                        return "(objectClass=groupPolicyContainer)";
                    else
                        return "(objectCategory=groupPolicyContainer)";
                case ReportTypes.OU_TYPE_ID:
                    if (includeDeletedObjects)
                        return "(objectClass=organizationalUnit)";
                    else
                        return "(objectCategory=organizationalUnit)";
                // Unknown types add no object-type term, so the search is not narrowed by type.
                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Returns an XML representation of the specified  object. 
        /// This method can be used to save the report form definition to a file or a database column.
        /// </summary>
        /// <param name="o">The object to convert.</param>
        /// <returns>
        /// A string containing the XML representation of the specified object.
        /// </returns>
        public static string GetXMLFromObject(object o)
        {
            // o must not be null, and its type must be one XmlSerializer accepts (public, with a
            // parameterless constructor). XmlIgnore members such as LogCount are left out. The XML
            // declaration states utf-16 because it is written to a StringWriter.
            StringWriter sw = new StringWriter();
            XmlTextWriter tw = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(o.GetType());
                tw = new XmlTextWriter(sw);
                serializer.Serialize(tw, o);
            }
            finally
            {
                sw.Close();
                if (tw != null)
                {
                    tw.Close();
                }
            }
            // StringWriter keeps its text after Close, so reading it here still returns the
            // serialized XML.
            return sw.ToString();
        }

        /// <summary>
        /// Returns an object based on stored XML string.  
        /// This method can be used to retreive the report form definition from an XML file or a database column.
        /// </summary>
        /// <param name="xml">The XML string.</param>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        /// An object of passed type.
        /// </returns>
        public static object ObjectToXML(string xml, Type objectType)
        {
            // Inverse of GetXMLFromObject, and the caller casts the result to objectType. A null
            // xml throws ArgumentNullException, and XML that does not match the type throws
            // InvalidOperationException.
            StringReader strReader = null;
            XmlTextReader xmlReader = null;
            object obj = null;
            try
            {
                strReader = new StringReader(xml);
                XmlSerializer serializer = new XmlSerializer(objectType);
                xmlReader = new XmlTextReader(strReader);
                // Set before Deserialize reads anything, so a document with a DOCTYPE throws
                // instead of having its DTD processed.
                xmlReader.DtdProcessing = DtdProcessing.Prohibit;
                obj = serializer.Deserialize(xmlReader);
            }
            finally
            {
                // Both readers are closed even when deserialization throws.
                if (xmlReader != null)
                {
                    xmlReader.Close();
                }
                if (strReader != null)
                {
                    strReader.Close();
                }
            }
            return obj;
        }
        #endregion
    }
}
