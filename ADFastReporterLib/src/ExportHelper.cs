/*
 * Exports report data to CSV, appended CSV, HTML or a SpreadsheetLight workbook. The data comes
 * either from a stored report log in the SQLite database or from an in-memory DataTable. A caller
 * builds an ExportHelper with the format, sources and target path, may set htmlCustomFormat and
 * htmlCustomFormatData, then calls DoExport. DoExport first resolves the HTML style or template,
 * then runs the log export when ReportLogId is above -1 and the table export when Data is
 * non-null. Both exports write a header row followed by one row per record, share the HTML header,
 * footer and escaping helpers, and report success or a caught failure through ExportDone instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Data.SQLite;
using System.Windows.Forms;
using System.ComponentModel.Design;
using SpreadsheetLight;

namespace ADFastReporterLib
{
    /// <summary>
    /// Holds one export job: the constructor fixes the source and target, and the public HTML
    /// fields are read only when DoExport starts, so they must be set before that call.
    /// </summary>
    public class ExportHelper
    {
        /// <summary>
        /// Raised with a success flag after each export attempt, whether it succeeded or caught an
        /// error; when both a log and a table are exported in one DoExport call it is raised once
        /// for each.
        /// </summary>
        public EventHandler<ExportDoneArgs> ExportDone { get; set; }

        /// <summary>
        /// Passes this instance as sender; with no subscriber nothing happens.
        /// </summary>
        protected void OnExportDone(ExportDoneArgs e)
        {
            if (ExportDone != null)
            {
                ExportDone(this, e);
            }
        }

        /// <summary>
        /// Created in the constructor but opened only inside ExportReportLogItems, whose finally
        /// block closes it again.
        /// </summary>
        private SQLiteConnection dbConnection;

        /// <summary>
        /// Upper bound on the COL_ATRB_n columns scanned for header field IDs; the scan usually
        /// stops earlier at the first missing or null column.
        /// </summary>
        private const int reportLogColumns = 145;

        private ExportFormats Format;
        private int ReportLogId;
        private string FilePath;
        private List<ReportField> Fields;
        private DataTable Data;
        /// <summary>
        /// Last outcome, copied into the ExportDoneArgs handed to subscribers.
        /// </summary>
        private bool Result;

        //HTML stuff
        public int htmlCustomFormat;
        /// <summary>
        /// Read by DoExport according to htmlCustomFormat: with 1 it is CSS text placed inside the
        /// style element, with 2 it is the path of an HTML template file, and with any other value
        /// it is ignored and the built-in style is used.
        /// </summary>
        public string htmlCustomFormatData;
        private bool useInternalCSS;
        private bool useHTMLTemplate;
        private string interalCSS;
        private string htmlTemplatePath;
        /// <summary>
        /// Template text before and after the placeholder; both stay empty when no placeholder is
        /// found, in which case the template header and footer each write only a blank line.
        /// </summary>
        private string htmlTemplateHeader = string.Empty;
        private string htmlTemplateFooter = string.Empty;
        //--------

        public ExportHelper( ExportFormats format, int reportLogId, string filePath, List<ReportField> fields, DataTable data )
        {
            // The connection string comes from DBHelper; nothing is opened here, so constructing
            // an exporter does not touch the database.
            dbConnection = new SQLiteConnection( DBHelper.GetConnectionString() );
            Format = format;
            ReportLogId = reportLogId;
            FilePath = filePath;
            Fields = fields;
            Data = data;
        }

        /// <summary>
        /// Derives the HTML mode from the public fields on every call, loads and splits the
        /// template if one is chosen, then runs the log export and the table export in that order.
        /// With ReportLogId at -1 or below and Data null, nothing is written and ExportDone is not
        /// raised.
        /// </summary>
        public void DoExport()
        {
            // At most one of the two flags can be true, since htmlCustomFormat cannot equal both 1
            // and 2.
            useInternalCSS = (htmlCustomFormat == 1);
            useHTMLTemplate = (htmlCustomFormat == 2);

            if( useInternalCSS )
            {
                interalCSS = htmlCustomFormatData;
            }
            
            if( useHTMLTemplate )
            {
                htmlTemplatePath = htmlCustomFormatData;
            }

            string sFileData = string.Empty;
            if (useHTMLTemplate)
            {
                // The whole template is read into memory before any export starts; a missing file
                // throws here, outside the export try blocks, so the exception reaches the caller
                // and no ExportDone is raised.
                using (StreamReader streamReader = new StreamReader(htmlTemplatePath))
                {
                    sFileData = streamReader.ReadToEnd();
                }

                // The marker shows where the table goes: text before it becomes the header, text
                // after it the footer, and the marker itself is dropped. Example:
                // "<html><body><!--AD FastReporter--></body></html>" gives index 12 and marker
                // length 22, so the header is "<html><body>" and the footer is "</body></html>".
                string replaceWith = "<!--AD FastReporter-->";
                int reportIndex = sFileData.IndexOf(replaceWith);
                int reportPlaceholderLength = replaceWith.Length;
                // The older spelling is searched when the newer one's index is below 1, which
                // covers both not found (-1) and a marker at the very start (0).
                if (reportIndex < 1)
                {
                    replaceWith = "<!--ADFastReporter-->"; //for backwards compatibility
                    reportIndex = sFileData.IndexOf(replaceWith);
                    reportPlaceholderLength = replaceWith.Length;
                }

                // The template is split only for an index above zero; otherwise the header and
                // footer keep their current values.
                if (reportIndex > 0)
                {
                    htmlTemplateHeader = sFileData.Substring(0, reportIndex);
                    htmlTemplateFooter = sFileData.Substring(reportIndex + reportPlaceholderLength);
                }
            }

            // Both branches can run in the same call, and each opens FilePath itself.
            if (ReportLogId > -1)
            {
                ExportReportLogItems();
            }
            if (Data != null)
            {
                ExportDataTable();
            }
        }

        /// <summary>
        /// Rebuilds a stored report from two tables. The single REPORT_LOG_ITEM_ATTRIBUTES row for
        /// this log holds, in COL_ATRB_1, COL_ATRB_2 and so on, the field IDs of the columns in
        /// order; these are mapped through Fields to display names. REPORT_LOG_ITEMS rows hold the
        /// values in COL_1, COL_2 and so on. The number of headers found decides how many value
        /// columns are read.
        /// </summary>
        private void ExportReportLogItems()
        {
            try
            {
                // The names COL_ATRB_1 to COL_ATRB_145 are built once and used by both the text
                // branch and the spreadsheet branch.
                string[] columnsList = new string[reportLogColumns];
                for (int iI = 0; iI < reportLogColumns; iI++)
                {
                    columnsList[iI] = "COL_ATRB_" + (iI + 1);
                }

                // Counts the header columns found; the value column list is sized from it, and
                // only the branch that runs advances it.
                int column = 0;

                dbConnection.Open();

                // CSV, CSV_APPEND and HTML are streamed through one StreamWriter; any other format
                // falls through to the spreadsheet code below.
                if (Format == ExportFormats.CSV || Format == ExportFormats.HTML || Format == ExportFormats.CSV_APPEND)
                {
                    // The append argument is true only for CSV_APPEND, so that format adds to an
                    // existing file while CSV and HTML create or truncate it.
                    using (StreamWriter streamWriter = new StreamWriter(FilePath, (Format == ExportFormats.CSV_APPEND), Encoding.UTF8))
                    {
                        if (Format == ExportFormats.HTML)
                        {
                            WriteHTMLHeader(streamWriter);
                            streamWriter.WriteLine("<table>");
                            streamWriter.WriteLine("<thead>");
                            streamWriter.WriteLine("<tr>");
                        }

                        // In append mode no header line is written, so the added rows follow the
                        // header already in the file.
                        bool append = (Format == ExportFormats.CSV_APPEND);

                        using (SQLiteCommand reportLogAttributesCommand = new SQLiteCommand("select * from REPORT_LOG_ITEM_ATTRIBUTES where REPORT_LOG_ID = " + ReportLogId, dbConnection))
                        using (SQLiteDataReader reader = reportLogAttributesCommand.ExecuteReader())
                        {
                            // Only the first attribute row is used. With no row, column stays 0,
                            // so every record later becomes an empty CSV line or an empty HTML
                            // row.
                            if (reader.Read())
                            {
                                bool first = true;
                                // column advances with iI in the loop step, so a break leaves it
                                // equal to the number of headers found. Example: if COL_ATRB_1 to
                                // COL_ATRB_3 hold IDs and COL_ATRB_4 is null, the loop breaks at
                                // iI = 3 with column = 3.
                                for (int iI = 0; iI < reportLogColumns; column++, iI++)
                                {
                                    int fieldIndex = -1;
                                    try
                                    {
                                        // A name missing from the result set is logged and leaves
                                        // fieldIndex at -1, which the next check treats like a
                                        // null and uses to end the header scan.
                                        fieldIndex = reader.GetOrdinal(columnsList[iI]);
                                    }
                                    catch (IndexOutOfRangeException ex)
                                    {
                                        Logger.WriteLog("Reading expected attribute column got out of index exception.", ex);
                                    }
                                    if (fieldIndex < 0 || reader[fieldIndex] == DBNull.Value)
                                    {
                                        break;
                                    }

                                    if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                                    {
                                        if (!append)
                                        {
                                            if (first)
                                            {
                                                // The attribute value is a field ID. Find returns
                                                // null when no field has that _ID, and reading
                                                // DisplayName then throws; the exception lands in
                                                // the outer catch and is reported as a failure.
                                                streamWriter.Write("\"" + Fields.Find(x => x._ID.Equals(Convert.ToInt32(reader[fieldIndex]))).DisplayName + "\"");
                                                first = false;
                                            }
                                            else
                                            {
                                                streamWriter.Write(",\"" + Fields.Find(x => x._ID.Equals(Convert.ToInt32(reader[fieldIndex]))).DisplayName + "\"");
                                            }
                                        }
                                    }

                                    if (Format == ExportFormats.HTML)
                                    {
                                        //HTML Table Header
                                        streamWriter.WriteLine("<th>" + SpecialChars(Fields.Find(x => x._ID.Equals(Convert.ToInt32(reader[fieldIndex]))).DisplayName) + "</th>");
                                    }
                                }
                            }
                        }

                        // The header line is ended only when one was written, so appended CSV
                        // starts directly with data rows.
                        if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                        {
                            if (!append)
                            {
                                streamWriter.WriteLine();
                            }
                        }

                        if (Format == ExportFormats.HTML)
                        {
                            streamWriter.WriteLine("</tr>");
                            streamWriter.WriteLine("</thead>");
                            streamWriter.WriteLine("<tbody>");
                        }

                        // Value columns are named COL_1 to COL_n, with n equal to the header
                        // count, so values line up with headers by position.
                        string[] newColumnsList = new string[column];
                        for (int iI = 0; iI < column; iI++)
                        {
                            newColumnsList[iI] = "COL_" + (iI + 1);
                        }

                        int row = 0;

                        using (SQLiteCommand reportLogAttributesCommand = new SQLiteCommand("select * from REPORT_LOG_ITEMS where REPORT_LOG_ID = " + ReportLogId, dbConnection))
                        using (SQLiteDataReader reader = reportLogAttributesCommand.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                if (Format == ExportFormats.HTML)
                                {
                                    //HTML Table row Start
                                    streamWriter.WriteLine("<tr>");
                                }

                                bool first = true;
                                for (int iI = 0; iI < column; iI++)
                                {
                                    int fieldIndex = -1;
                                    try
                                    {
                                        fieldIndex = reader.GetOrdinal(newColumnsList[iI]);
                                    }
                                    catch (IndexOutOfRangeException ex)
                                    {
                                        Logger.WriteLog("Reading expected attribute values got out of index exception.", ex);
                                    }
                                    // Unlike the header scan, a missing value column is skipped
                                    // and the record continues, so that CSV line has one field
                                    // fewer.
                                    if (fieldIndex <= -1)
                                    {
                                        continue;
                                    }

                                    string value = null;
                                    // DBNull values are not null, but DBNull.ToString returns an
                                    // empty string, so they take the empty branches below.
                                    object readData = reader[fieldIndex];
                                    if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                                    {
                                        if (readData != null)
                                        {
                                            value = readData.ToString();
                                        }
                                        // Every field is wrapped in double quotes. An empty value
                                        // becomes a single space, CR LF pairs become spaces, and
                                        // embedded quotes are doubled; for example, the value say
                                        // "hi" is written as "say ""hi""".
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            value = " ";
                                        }
                                        else
                                        {
                                            value = value.Replace("\r\n", " ").Replace("\"", "\"\"");
                                        }
                                        if (first)
                                        {
                                            streamWriter.Write("\"" + value + "\"");
                                            first = false;
                                        }
                                        else
                                        {
                                            streamWriter.Write(",\"" + value + "\"");
                                        }
                                    }
                                    else if (Format == ExportFormats.HTML)
                                    {
                                        // Escaping runs before the line-break replacement so the
                                        // inserted <br /> tags are not escaped themselves. An
                                        // empty value becomes &ensp; so the cell is never empty.
                                        if (readData != null)
                                        {
                                            value = SpecialChars(readData.ToString());
                                        }
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            value = value.Replace("\r\n", "<br />");
                                        }

                                        if (string.IsNullOrEmpty(value))
                                        {
                                            value = "&ensp;";
                                        }
                                        streamWriter.WriteLine("<td>" + value + "</td>");

                                    }
                                }

                                // Each record is closed with a newline in CSV or a closing tr in
                                // HTML, even when none of its fields were written.
                                if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                                {
                                    streamWriter.WriteLine();
                                }
                                else if (Format == ExportFormats.HTML)
                                {
                                    //HTML Table Row End
                                    streamWriter.WriteLine("</tr>");
                                }
                                row++;
                            }

                            if (Format == ExportFormats.HTML)
                            {
                                //HTML Table End
                                streamWriter.WriteLine("</tbody>");
                                streamWriter.WriteLine("</table>");
                                WriteHTMLFooter(streamWriter);
                            }
                        }

                        // The event is raised inside the writer's using block, before the writer
                        // is disposed. The return skips the spreadsheet code, and the finally
                        // block still closes the connection.
                        Result = true;
                        OnExportDone(new ExportDoneArgs(Result));
                        return;
                    }
                }

                // Formats other than CSV, CSV_APPEND and HTML are written as a spreadsheet, with
                // headers in row 1 and records from row 2.
                using (SLDocument oSLDocument = new SLDocument())
                {
                    using (SQLiteCommand reportLogAttributesCommand = new SQLiteCommand("select * from REPORT_LOG_ITEM_ATTRIBUTES where REPORT_LOG_ID = " + ReportLogId, dbConnection))
                    using (SQLiteDataReader reader = reportLogAttributesCommand.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Same stop rule as the text header scan; here column is incremented
                            // in the body after each header cell, which yields the same count.
                            for (int iI = 0; iI < reportLogColumns; iI++)
                            {
                                int fieldIndex = -1;
                                try
                                {
                                    fieldIndex = reader.GetOrdinal(columnsList[iI]);
                                }
                                catch (IndexOutOfRangeException ex)
                                {
                                    Logger.WriteLog("Reading expected attribute column got out of index exception.", ex);
                                }
                                if (fieldIndex < 0 || reader[fieldIndex] == DBNull.Value)
                                {
                                    break;
                                }

                                //Write Individual Cell
                                oSLDocument.SetCellValue(1, column + 1, Fields.Find(x => x._ID.Equals(Convert.ToInt32(reader[fieldIndex]))).DisplayName);

                                column++;
                            }
                        }
                    }

                    string[] newColumnsList = new string[column];
                    for (int iI = 0; iI < column; iI++)
                    {
                        newColumnsList[iI] = "COL_" + (iI + 1);
                    }

                    using (SQLiteCommand reportLogAttributesCommand = new SQLiteCommand("select * from REPORT_LOG_ITEMS where REPORT_LOG_ID = " + ReportLogId, dbConnection))
                    using (SQLiteDataReader reader = reportLogAttributesCommand.ExecuteReader())
                    {
                        // extraRow counts the sheet rows taken so far by long values split over
                        // several rows. lastRowAddition freezes that count at the start of each
                        // record, so short values in the record stay on its first sheet row.
                        int extraRow = 0;
                        int row = 0;
                        while (reader.Read())
                        {
                            int lastRowAddition = extraRow;

                            for (int iI = 0; iI < column; iI++)
                            {
                                int fieldIndex = -1;
                                try
                                {
                                    fieldIndex = reader.GetOrdinal(newColumnsList[iI]);
                                }
                                catch (IndexOutOfRangeException ex)
                                {
                                    Logger.WriteLog("Reading expected attribute values got out of index exception.", ex);
                                }
                                if (fieldIndex > -1)
                                {
                                    object readData = reader[fieldIndex];
                                    string value = null;
                                    if (readData != null)
                                    {
                                        value = readData.ToString();
                                    }

                                    // Null or empty values are still written, as empty cells.
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        value = string.Empty;
                                    }

                                    //Write Individual Cell
                                    if (value.Length > 7000)
                                    {
                                        // Values longer than 7000 characters are written in
                                        // 7000-character pieces down the same column, one piece
                                        // per row. Example: 15000 characters go to rows r, r+1 and
                                        // r+2 as 7000, 7000 and 1000 characters. Only full pieces
                                        // increment extraRow, so it grows by 2 and the next record
                                        // starts two rows further down.
                                        int cutIndex;
                                        for (int start = 0; start < value.Length; start += cutIndex)
                                        {
                                            cutIndex = 7000;
                                            if (value.Length - start < cutIndex)
                                            {
                                                cutIndex = value.Length - start;
                                            }

                                            oSLDocument.SetCellValue(row + 2 + extraRow, iI + 1, value.Substring(start, cutIndex));

                                            if (cutIndex == 7000)
                                            {
                                                extraRow++;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Short values use the offset from the start of the
                                        // record, not the current extraRow, so a long value
                                        // earlier in the same record does not push them down.
                                        oSLDocument.SetCellValue(row + 2 + lastRowAddition, iI + 1, value);
                                    }
                                }
                            }
                            row++;
                        }
                        // The workbook is saved only after every record is placed; an exception
                        // before this point leaves nothing written.
                        oSLDocument.SaveAs(FilePath);
                    }
                }

                Result = true;
                OnExportDone(new ExportDoneArgs(Result));
            }
            catch (Exception ex)
            {
                // Any failure, such as a database error, an unknown field ID or an IO error, is
                // logged and reported as a false Result instead of being thrown to the caller.
                Logger.WriteLog("Unexpected error while loading report log items from DB and exporting to file.", ex);
                Result = false;
                OnExportDone(new ExportDoneArgs(Result));
            }
            finally
            {
                // Runs after the early return, the normal end and the error path, so the
                // connection opened in the try is closed in every case.
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Uses the same three output layouts as ExportReportLogItems, but takes captions and
        /// values straight from the DataTable, with no database access.
        /// </summary>
        private void ExportDataTable()
        {
            try
            {
                if (Format == ExportFormats.CSV || Format == ExportFormats.HTML || Format == ExportFormats.CSV_APPEND)
                {
                    using (StreamWriter streamWriter = new StreamWriter(FilePath, (Format == ExportFormats.CSV_APPEND), Encoding.UTF8))
                    {
                        if (Format == ExportFormats.HTML)
                        {
                            WriteHTMLHeader(streamWriter);
                            streamWriter.WriteLine("<table>");
                            streamWriter.WriteLine("<thead>");
                            streamWriter.WriteLine("<tr>");
                        }

                        bool append = (Format == ExportFormats.CSV_APPEND);

                        bool first = true;
                        // DataColumn.Caption returns the column name when no caption was set, so
                        // every column gets a header.
                        for (int iI = 0; iI < Data.Columns.Count; iI++)
                        {
                            if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                            {
                                if (!append)
                                {
                                    if (first)
                                    {
                                        streamWriter.Write("\"" + Data.Columns[iI].Caption + "\"");
                                        first = false;
                                    }
                                    else
                                    {
                                        streamWriter.Write(",\"" + Data.Columns[iI].Caption + "\"");
                                    }
                                }
                            }

                            if (Format == ExportFormats.HTML)
                            {
                                streamWriter.WriteLine("<th>" + SpecialChars(Data.Columns[iI].Caption) + "</th>");
                            }
                        }

                        if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                        {
                            if (!append)
                            {
                                streamWriter.WriteLine();
                            }
                        }

                        if (Format == ExportFormats.HTML)
                        {
                            streamWriter.WriteLine("</tr>");
                            streamWriter.WriteLine("</thead>");
                            streamWriter.WriteLine("<tbody>");
                        }

                        for (int iI = 0; iI < Data.Rows.Count; iI++)
                        {
                            if (Format == ExportFormats.HTML)
                            {
                                //HTML Table row Start
                                streamWriter.WriteLine("<tr>");
                            }

                            first = true;
                            for (int iJ = 0; iJ < Data.Columns.Count; iJ++)
                            {
                                string value = null;
                                // Null cells in a DataTable are stored as DBNull.Value, whose
                                // ToString is empty. They become a single space in CSV, &ensp; in
                                // HTML and an empty cell in the spreadsheet.
                                object readData = Data.Rows[iI][iJ];
                                
                                if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                                {
                                    if (readData != null)
                                    {
                                        value = readData.ToString();
                                    }
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        value = " ";
                                    }
                                    else
                                    {
                                        value = value.Replace("\r\n", " ").Replace("\"", "\"\"");
                                    }
                                    if (first)
                                    {
                                        streamWriter.Write("\"" + value + "\"");
                                        first = false;
                                    }
                                    else
                                    {
                                        streamWriter.Write(",\"" + value + "\"");
                                    }
                                }
                                else if (Format == ExportFormats.HTML)
                                {
                                    if (readData != null)
                                    {
                                        value = SpecialChars(readData.ToString());
                                    }

                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        value = value.Replace("\r\n", "<br />");
                                    }

                                    if (string.IsNullOrEmpty(value))
                                    {
                                        value = "&ensp;";
                                    }

                                    streamWriter.WriteLine("<td>" + value + "</td>");
                                }
                            }

                            if (Format == ExportFormats.CSV || Format == ExportFormats.CSV_APPEND)
                            {
                                streamWriter.WriteLine();
                            }
                            else if (Format == ExportFormats.HTML)
                            {
                                //HTML Table Row End
                                streamWriter.WriteLine("</tr>");
                            }
                        }

                        if (Format == ExportFormats.HTML)
                        {
                            //HTML Table End
                            streamWriter.WriteLine("</tbody>");
                            streamWriter.WriteLine("</table>");
                            WriteHTMLFooter(streamWriter);
                        }

                        // As in the log export, the event is raised before the writer is disposed,
                        // and the return skips the spreadsheet branch.
                        Result = true;
                        OnExportDone(new ExportDoneArgs(Result));
                        return;
                    }
                }
                
                // Mirrors the log export's spreadsheet layout: captions in row 1, records from row
                // 2, and long values split over extra rows with the same extraRow bookkeeping.
                using (SLDocument oSLDocument = new SLDocument())
                {
                    for (int iI = 0; iI < Data.Columns.Count; iI++)
                    {
                        //Write Individual Cell
                        oSLDocument.SetCellValue(1, iI + 1, Data.Columns[iI].Caption);
                    }

                    int extraRow = 0;
                    int row = 0;
                    for (int iI = 0; iI < Data.Rows.Count; iI++)
                    {
                        int lastRowAddition = extraRow;

                        for (int iJ = 0; iJ < Data.Columns.Count; iJ++)
                        {
                            object readData = Data.Rows[iI][iJ];
                            string value = null;
                            if (readData != null)
                            {
                                value = readData.ToString();
                            }

                            if (string.IsNullOrEmpty(value))
                            {
                                value = string.Empty;
                            }

                            //Write Individual Cell
                            if (value.Length > 7000)
                            {
                                // Same splitting as the log export; for example, 7001 characters
                                // give pieces of 7000 and 1 on two rows, and extraRow grows by 1.
                                int cutIndex;
                                for (int start = 0; start < value.Length; start += cutIndex)
                                {
                                    cutIndex = 7000;
                                    if (value.Length - start < cutIndex)
                                    {
                                        cutIndex = value.Length - start;
                                    }

                                    oSLDocument.SetCellValue(row + 2 + extraRow, iJ + 1, value.Substring(start, cutIndex));

                                    if (cutIndex == 7000)
                                    {
                                        extraRow++;
                                    }
                                }
                            }
                            else
                            {
                                oSLDocument.SetCellValue(row + 2 + lastRowAddition, iJ + 1, value);
                            }
                        }
                        row++;
                    }

                    oSLDocument.SaveAs(FilePath);
                }

                Result = true;
                OnExportDone(new ExportDoneArgs(Result));
            }
            catch (Exception ex)
            {
                // The error is logged and turned into a false Result; no connection is opened
                // here, so there is no finally block.
                Logger.WriteLog("Unexpected error while exporting to file.", ex);
                Result = false;
                OnExportDone(new ExportDoneArgs(Result));
            }
        }

        /// <summary>
        /// Escapes the three characters that would break HTML text. &amp; is replaced first so the
        /// entities made for &lt; and &gt; are not escaped again; for example, a&lt;b&amp;c becomes
        /// a&amp;lt;b&amp;amp;c. Null or empty input returns an empty string.
        /// </summary>
        private string SpecialChars(string OriginalString)
        {
            if (string.IsNullOrEmpty(OriginalString))
            {
                return string.Empty;
            }
            return OriginalString.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Writes everything that comes before the table: the template header when a template is
        /// used, otherwise an html, head and style block followed by the opening body tag. Both
        /// exports call it just before the table element.
        /// </summary>
        private void WriteHTMLHeader(StreamWriter streamWriter)
        {
            if (useHTMLTemplate)
            {
                streamWriter.WriteLine(htmlTemplateHeader);
            }
            else
            {
                streamWriter.WriteLine("<html>");
                streamWriter.WriteLine("<head>");
                streamWriter.WriteLine("<style>");
                // Custom CSS replaces the built-in style rules entirely rather than adding to
                // them.
                if (useInternalCSS)
                {
                    streamWriter.WriteLine(interalCSS);
                }
                else
                { //previous format before new templating
                    streamWriter.WriteLine("table{font-family: \"Lucida Sans Unicode\", \"Lucida Grande\", Sans-Serif; font-size: 12px;  background: #fff;margin: 45px;width: 480px;border-collapse: collapse; text-align: left;} th {font-size: 14px;font-weight: normal;color: #039;padding: 10px 8px; border-bottom: 2px solid #6678b1;}td {border-bottom: 1px solid #ccc;color: #669;padding: 6px 8px;}tbody tr:hover td {color: #009;}");
                }
                streamWriter.WriteLine("</style>");
                streamWriter.WriteLine("</head>");
                streamWriter.WriteLine("<body>");
            }
        }

        /// <summary>
        /// Called after the closing table tag. It tests the same flag as WriteHTMLHeader, so the
        /// template footer or the closing body and html tags always match the header that was
        /// written.
        /// </summary>
        private void WriteHTMLFooter(StreamWriter streamWriter)
        {
            if (useHTMLTemplate)
            {
                streamWriter.WriteLine(htmlTemplateFooter);
            }
            else
            {
                streamWriter.WriteLine("</body>");
                streamWriter.WriteLine("</html>");
            }
        }

        /// <summary>
        /// Carries only the success flag: true when the file was written and false when an
        /// exception was caught.
        /// </summary>
        public class ExportDoneArgs : EventArgs
        {
            public bool Result;

            public ExportDoneArgs(bool result)
            {
                Result = result;
            }
        }
    }
}
