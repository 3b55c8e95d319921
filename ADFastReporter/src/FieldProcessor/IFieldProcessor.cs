using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using System.DirectoryServices;

namespace ADFastReporter.FieldProcessor
{
    /// <summary>
    /// Defines the contract for field data processing and value transformation in AD Fast Reporter.
    /// Implementations convert raw LDAP directory attributes into application-appropriate values.
    /// </summary>
    public interface IFieldProcessor
    {
        /// <summary>
        /// Retrieves and processes a field value from the Active Directory search result.
        /// Converts raw LDAP attributes to application types for report generation.
        /// </summary>
        /// <param name="field">Report field definition containing data type and property name metadata.</param>
        /// <param name="value">LDAP search result from directory query, containing attribute values.</param>
        /// <param name="sharedParams">Processing parameters shared across fields.</param>
        /// <param name="directoryEntry">The directory entry being processed.</param>
        /// <param name="record">Report record the value belongs to.</param>
        /// <returns>Processed field value.</returns>
        object GetValue(BaseReportField field, SearchResult value, FieldParams sharedParams, 
            DirectoryEntry directoryEntry, ReportRecord record);
    }
}
