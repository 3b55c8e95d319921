/*
 * Writes small reports with the CSV, Excel and HTML exporters, then reads the files back to check
 * their layout. Each test instance gets its own GUID-named temp folder, created in the constructor
 * and deleted recursively in Dispose, so tests do not share output files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ADFastReporterLib;
using ClosedXML.Excel;
using Xunit;

namespace ADFastReporterLib.Tests
{
    [Collection("Lib database")]
    public class LibExportTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "adfr-export-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> columns = new List<string> { "Name", "Notes" };

        public LibExportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Copies each object array into its own List&lt;object&gt;, giving one inner list per row,
        /// the shape the exporters take.
        /// </summary>
        private List<List<object>> Rows(params object[][] rows)
        {
            List<List<object>> list = new List<List<object>>();
            foreach (object[] row in rows)
                list.Add(new List<object>(row));
            return list;
        }

        [Fact]
        public void CsvQuotesEveryValueAndAppendsWithoutASecondHeader()
        {
            string path = Path.Combine(folder, "report.csv");
            Assert.True(new ReportCSVExporter(columns, Rows(new object[] { "Alice \"Al\" Smith", null }), path).Export());
            // The trailing true makes this second export append to the same file, and the expected
            // lines show that it adds the data row without repeating the header.
            Assert.True(new ReportCSVExporter(columns, Rows(new object[] { "Bob", 42 }), path, true).Export());

            // Every value is quoted and embedded quotes are doubled, so "Al" becomes ""Al"". A
            // null is written as a single space, and 42 is written as its text.
            Assert.Equal(new[] { "\"Name\",\"Notes\"", "\"Alice \"\"Al\"\" Smith\",\" \"", "\"Bob\",\"42\"" }, File.ReadAllLines(path));
        }

        [Fact]
        public void ExcelWritesTheHeaderAndSpillsLongValuesIntoTheNextRows()
        {
            string path = Path.Combine(folder, "report.xlsx");
            // This value is 7003 characters long: the sheet keeps the first 7000 on the row's own
            // line and puts the last three, end, on the line below.
            string longNote = new string('x', 7000) + "end";
            Assert.True(new ReportExcelExporter(columns, Rows(new object[] { "Alice", longNote }, new object[] { "Bob", "short" },
                new object[] { new string('y', 7000) + "y-end", new string('z', 7000) + "z-end" }), path).Export());

            using (XLWorkbook workbook = new XLWorkbook(path))
            {
                IXLWorksheet sheet = workbook.Worksheet(1);
                Assert.Equal("Name", sheet.Cell(1, 1).GetString());
                Assert.Equal("Alice", sheet.Cell(2, 1).GetString());
                Assert.Equal(new string('x', 7000), sheet.Cell(2, 2).GetString());
                Assert.Equal("end", sheet.Cell(3, 2).GetString());
                // Alice's spill line takes row 3, so Bob lands on row 4.
                Assert.Equal("Bob", sheet.Cell(4, 1).GetString());
                // Two long values of one row both start on its first line.
                Assert.Equal(new string('z', 7000), sheet.Cell(5, 2).GetString());
                Assert.Equal("z-end", sheet.Cell(6, 2).GetString());
            }
        }

        [Fact]
        public void HtmlWritesAnEscapedTableWithTheBuiltInStyle()
        {
            string path = Path.Combine(folder, "report.html");
            Assert.True(new ReportHTMLExporter(columns, Rows(new object[] { "A & B", null }), path).Export());

            string html = File.ReadAllText(path);
            Assert.Contains("<style>", html);
            Assert.Contains("<th>Name</th>", html);
            Assert.Contains("<td>A &amp; B</td>", html);
            // A null value is written as the &ensp; entity instead of an empty cell.
            Assert.Contains("<td>&ensp;</td>", html);
        }

        [Fact]
        public void HtmlPutsTheTableIntoATemplateAtItsMarker()
        {
            string template = Path.Combine(folder, "template.html");
            File.WriteAllText(template, "<html><body><h1>Weekly</h1><!--AD FastReporter--></body></html>");
            string path = Path.Combine(folder, "report.html");
            // With a template, the table goes where the <!--AD FastReporter--> comment stands and
            // the text around it is kept. No built-in style block is added.
            Assert.True(new ReportHTMLExporter(columns, Rows(new object[] { "Alice", "ok" }), path, 2, template).Export());

            string html = File.ReadAllText(path);
            Assert.StartsWith("<html><body><h1>Weekly</h1>", html);
            Assert.Contains("<td>Alice</td>", html);
            Assert.EndsWith("</body></html>" + Environment.NewLine, html);
            Assert.DoesNotContain("<style>", html);
        }
    }
}
