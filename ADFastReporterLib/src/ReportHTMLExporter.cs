using System;
using System.Collections.Generic;
using System.Data;

namespace ADFastReporterLib
{
    /// <summary>
    /// Writes rows as an HTML table through ExportHelper's HTML writer. htmlFormat 0 uses the
    /// built-in style, 1 takes htmlContent as the CSS, 2 takes htmlContent as the path of a
    /// template holding the report marker comment. Like ExportHelper, it needs the program's
    /// database to be found.
    /// </summary>
    public class ReportHTMLExporter
    {
        private List<String> ColumnList;
        private List<List<Object>> RowList;
        private String FilePath;
        private int HtmlFormat;
        private String HtmlContent;

        public ReportHTMLExporter(List<String> columnList, List<List<Object>> rowList, string filePath)
            : this(columnList, rowList, filePath, 0, string.Empty)
        {
        }

        public ReportHTMLExporter(List<String> columnList, List<List<Object>> rowList, string filePath, int htmlFormat, string htmlContent)
        {
            this.ColumnList = columnList;
            this.RowList = rowList;
            this.FilePath = filePath;
            this.HtmlFormat = htmlFormat;
            this.HtmlContent = htmlContent;
        }

        public bool Export()
        {
            try
            {
                // Columns are named by position, so equal display names do not clash; the caption
                // is what ExportHelper writes.
                DataTable data = new DataTable();
                for (int iCol = 0; iCol <= this.ColumnList.Count - 1; iCol++)
                {
                    data.Columns.Add(iCol.ToString(), typeof(Object)).Caption = this.ColumnList[iCol];
                }
                foreach (List<Object> row in this.RowList)
                {
                    data.Rows.Add(row.GetRange(0, this.ColumnList.Count).ToArray());
                }

                bool result = false;
                ExportHelper exportHelper = new ExportHelper(ExportFormats.HTML, -1, this.FilePath, null, data);
                exportHelper.htmlCustomFormat = this.HtmlFormat;
                exportHelper.htmlCustomFormatData = this.HtmlContent;
                exportHelper.ExportDone = (sender, e) => result = e.Result;
                exportHelper.DoExport();
                return result;
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Error while creating HTML file", ex);
                return false;
            }
        }
    }
}
