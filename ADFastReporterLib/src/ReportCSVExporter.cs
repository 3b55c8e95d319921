/*
 * Writes a column list and rows of objects to a CSV file in UTF-8, either creating it with a
 * header line or appending rows without one. Every field is wrapped in double quotes, so commas
 * inside values need no extra handling. Export releases its lists when it finishes, whether it
 * succeeded or not, so each instance exports once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ADFastReporterLib
{
    public class ReportCSVExporter
    {
        private string FilePath;
        private List<String> ColumnList;
        private List<List<Object>> RowList;
        public bool FreeVersionRowLimitReached { get; set; }
        private bool AppendToFile;

        /// <summary>
        /// With appendToFile set, the file is opened in append mode and no header line is written,
        /// so the caller must keep the columns in the order the file already uses.
        /// </summary>
        public ReportCSVExporter(List<String> columnList, List<List<Object>> rowList, string filePath, bool appendToFile = false)
        {
            this.FilePath = filePath;
            this.ColumnList = columnList;
            this.RowList = rowList;
            this.AppendToFile = appendToFile;
        }
        public bool Export()
        {
            try
            {
                // Without append, an existing file at FilePath is overwritten.
                using (StreamWriter sw = new StreamWriter(this.FilePath, this.AppendToFile, Encoding.UTF8))
                {

                    if (!this.AppendToFile)
                    {
                        // Column names are quoted but their embedded quotes are left as they are.
                        for (int iCol = 0; iCol <= this.ColumnList.Count - 1; iCol++)
                        {
                            if (iCol == 0)
                            {
                                sw.Write("\"" + this.ColumnList[iCol] + "\"");
                            }
                            else
                            {
                                sw.Write(",\"" + this.ColumnList[iCol] + "\"");
                            }
                        }
                        sw.WriteLine();
                    }

                    // Rows are read by column index, so every row needs at least ColumnList.Count
                    // entries. A shorter row throws inside the try, which logs the error and
                    // returns false.
                    for (int iRow = 0; iRow <= this.RowList.Count - 1; iRow++)
                    {

                        for (int iCol = 0; iCol <= this.ColumnList.Count - 1; iCol++)
                        {

                            Object objValue = this.RowList[iRow][iCol];
                            string value = null;
                            if (objValue != null)
                                value = objValue.ToString();
                            if (string.IsNullOrEmpty(value))
                            {
                                // Null and empty values are written as a single space inside
                                // quotes, never as an empty field.
                                value = " ";
                            }
                            else
                            {
                                // Each \r\n pair becomes a space so a record stays on one line,
                                // and each quote is doubled. For example, say "hi" becomes "say
                                // ""hi""" in the file.
                                value = value.Replace("\r\n", " ").Replace("\"", "\"\"");
                            }
                            if (iCol == 0)
                            {
                                sw.Write("\"" + value + "\"");
                            }
                            else
                            {
                                sw.Write(",\"" + value + "\"");
                            }
                        }
                        sw.WriteLine();

                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Error while creating CSV file", ex);
                return false;
            }
            finally
            {
                // Runs after the return value is set and after the catch, so the lists are dropped
                // on both success and failure.
                this.CleanUp();
            }
        }
        private void CleanUp()
        {
            this.ColumnList = null;
            this.RowList = null;
        }
    }
}
