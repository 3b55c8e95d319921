// Stand-in for SpreadsheetLight's SLDocument, written from 003's calls (constructor, SetCellValue,
// SaveAs, Dispose). It hands the work on to ClosedXML; cells may be written in any order.
using System;
using ClosedXML.Excel;

namespace SpreadsheetLight
{
    public class SLDocument : IDisposable
    {
        private readonly XLWorkbook workbook = new XLWorkbook();
        private readonly IXLWorksheet worksheet;

        public SLDocument()
        {
            worksheet = workbook.Worksheets.Add("Sheet1");
        }

        /// <summary>
        /// Row and column are 1-based.
        /// </summary>
        public bool SetCellValue(int rowIndex, int columnIndex, string data)
        {
            worksheet.Cell(rowIndex, columnIndex).Value = data;
            return true;
        }

        public void SaveAs(string fileName)
        {
            workbook.SaveAs(fileName);
        }

        public void Dispose()
        {
            workbook.Dispose();
        }
    }
}
