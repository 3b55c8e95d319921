/*
 * Builds an Excel workbook with SpreadsheetLight from a column list and rows of objects and saves
 * it to one path. Column names go in row 1 and data starts in row 2, with every value written as
 * text. Values longer than 7000 characters are split across consecutive rows in the same column,
 * and a running row offset pushes later records down so they don't overwrite those extra rows.
 */
using System;
using System.Collections.Generic;
using SpreadsheetLight;

namespace ADFastReporterLib
{
    public class ReportExcelExporter
    {
        private List<String> ColumnList;
        private List<List<Object>> RowList;
        private String FilePath;
        public bool FreeVersionRowLimitReached { get; set; }
        

        public ReportExcelExporter(List<String> columnList, List<List<Object>> rowList, string filePath)
        {
            this.ColumnList = columnList;
            this.RowList = rowList;
            this.FilePath = filePath;
        }
        /// <summary>
        /// Returns true after SaveAs succeeds. Any error is logged and returns false, and no file
        /// is guaranteed to exist then.
        /// </summary>
        public bool Export()
        {
            try
            {
               
                 using (SLDocument sl = new SLDocument())
                 {

                     // write column headers
                     for (int iCol = 0; iCol <= this.ColumnList.Count - 1; iCol++)
                     {
                         String columnName = this.ColumnList[iCol];
                         // SpreadsheetLight rows and columns are 1-based, so list column 0 becomes
                         // Excel column 1.
                         sl.SetCellValue(1, iCol + 1, columnName);
                     }
                     int iRow;
                     // Number of extra sheet rows used so far by split values. It is added to
                     // every later record's row index.
                     int cellOffSet = 0;
                     for (int iRow2 = 0; iRow2 <= this.RowList.Count - 1; iRow2++)
                     {
                         // Computed once for each record, so all columns of a record start on the
                         // same sheet row, even after an earlier column has raised cellOffSet.
                         iRow = iRow2 + cellOffSet;
                         for (int iCol = 0; iCol <= this.ColumnList.Count - 1; iCol++)
                         {
                             Object objValue = this.RowList[iRow2][iCol];
                             string value = null;
                             if (objValue != null)
                                 value = objValue.ToString();
                             if (string.IsNullOrEmpty(value))
                             {
                                 value = string.Empty;
                             }

                             // Values up to 7000 characters go into a single cell. Longer ones are
                             // cut into 7000-character chunks, and the last chunk holds the
                             // remainder.
                             if (value.Length > 7000)
                             {
                                 // Max characters in Excel is 32767, something seems to cut off at that number.  
                                 // Excel was crashing when we tried to write large descriptions. 
                                 // We cut the value in 7000 chunks unless it's the end of the text  
                                 // and put each chunk on a new line

                                 for (int iValue = 0; iValue < value.Length; iValue = iValue + 7000)
                                 {
                                     int valLength = 7000;
                                     if (value.Length - iValue < valLength)
                                     {
                                         valLength = value.Length - iValue;
                                     }
                                     // Trace for a 15000-character value in record 0 with offset
                                     // 0: chunks of 7000, 7000 and 1000 characters go to rows 2, 3
                                     // and 4.
                                     sl.SetCellValue(iRow + 2 + iValue / 7000, iCol + 1, value.Substring(iValue, valLength));
                                     // The offset grows only when a chunk needs a row beyond those
                                     // already reserved. In the trace, the first two chunks raise
                                     // cellOffSet to 2, so the next record starts at row 5. A
                                     // second long column in the same record reuses those rows
                                     // without raising the offset again.
                                     if (valLength == 7000 && iRow + 1 + iValue / 7000 > iRow2 + cellOffSet) // add new line
                                     {                                         
                                         cellOffSet++;
                                     }
                                 }
                             }
                             else
                             {
                                 sl.SetCellValue(iRow + 2, iCol + 1, value);
                             }

                         }

                     }

                     // SaveAs writes the whole workbook at once, so nothing is written to disk if
                     // an earlier step throws.
                     sl.SaveAs(FilePath);
                 }
                 return true;
            }
            catch (Exception ex)
            {
                Logger.WriteLog("Error while creating Excel file", ex);
                return false;
            }
        }
    }

    
}
