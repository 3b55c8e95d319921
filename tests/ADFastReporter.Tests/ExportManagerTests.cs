/*
 * Exports one fixed data set through every ExportManager format into a per-test temp folder. Each
 * file is read back with an independent reader: ClosedXML, TextFieldParser, XDocument, PdfSharp's
 * content reader, the zip API and System.Text.Json. The three records hold a string, an int, a
 * DateTime and a two-item list under field ids 10 to 13, which line up with Headers by position.
 * Row and Multi give the text each format should show, so the tests differ mainly in how dates and
 * multi-value line breaks come out.
 */
using System.IO.Compression;
using System.Text.Json;
using System.Xml.Linq;
using ADFastReporter.Export;
using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ClosedXML.Excel;
using Microsoft.VisualBasic.FileIO;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;
using Xunit;

namespace ADFastReporter.Tests;

/// <summary>
/// Every format exports the same three records (text, number, date, multi-value) and is read back.
/// </summary>
public class ExportManagerTests : IDisposable
{
    /// <summary>
    /// Only the formats that take a date format get this one; CSV, HTML and XML format dates
    /// themselves.
    /// </summary>
    private const string DateFormat = "yyyy-MM-dd HH:mm";
    private static readonly string[] Headers = { "Account name", "Logon count", "Created", "Member of" };

    /// <summary>
    /// The ids follow the Headers order, so "Created" is field 12 and "Member of" is field 13.
    /// </summary>
    private readonly List<BaseReportField> fields = Headers.Select((h, i) => new BaseReportField { Id = 10 + i, DisplayName = h }).ToList();
    /// <summary>
    /// Record i holds user i, logon count i*10+1, day i+1 of the month at 08:30 and two groups. For
    /// example, record 1 has user1, 11, day 2, "Group A1" and "Group B1".
    /// </summary>
    private readonly List<ReportRecord> records = Enumerable.Range(0, 3).Select(i => new ReportRecord
    {
        FieldItems = new Dictionary<int, object>
        {
            [10] = "user" + i,
            [11] = i * 10 + 1,
            [12] = new DateTime(2024, 3, i + 1, 8, 30, 0),
            [13] = new List<string> { "Group A" + i, "Group B" + i }
        }
    }).ToList();
    /// <summary>
    /// A new folder for each test instance; Dispose removes it with everything the test wrote.
    /// </summary>
    private readonly string dir = Directory.CreateTempSubdirectory("exporttests").FullName;
    private readonly ExportManager manager = new ExportManager();

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// List values are shown joined by a semicolon and a line break, which is the shape each
    /// format's check starts from.
    /// </summary>
    private static string Multi(int i) => "Group A" + i + ";" + Environment.NewLine + "Group B" + i;

    /// <summary>
    /// The values of record i as text, dates in the given format.
    /// </summary>
    private static string[] Row(int i, string dateFormat) =>
        new[] { "user" + i, (i * 10 + 1).ToString(), new DateTime(2024, 3, i + 1, 8, 30, 0).ToString(dateFormat), Multi(i) };

    [Fact]
    public void Xlsx_HeadersAndTypedValues()
    {
        string path = Path.Combine(dir, "r.xlsx");
        manager.ExportToXSLX(DateFormat, path, "Users", "Enabled users", records, fields, false, false, false);

        using var workbook = new XLWorkbook(path);
        var sheet = workbook.Worksheet(1);
        // Row 1 holds the headers, so record i is on sheet row i + 2.
        Assert.Equal(Headers, Enumerable.Range(1, 4).Select(c => sheet.Cell(1, c).GetString()));
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal("user" + i, sheet.Cell(i + 2, 1).GetString());
            // The count is stored as a number, not text, so it reads back as a double.
            Assert.Equal(i * 10 + 1, sheet.Cell(i + 2, 2).GetDouble());
            // The date is stored as a real date value, and its displayed text follows the given
            // format.
            Assert.Equal(new DateTime(2024, 3, i + 1, 8, 30, 0), sheet.Cell(i + 2, 3).GetDateTime());
            Assert.Equal(Row(i, DateFormat)[2], sheet.Cell(i + 2, 3).GetFormattedString());
            Assert.Equal(Multi(i), sheet.Cell(i + 2, 4).GetString());
        }
        Assert.Equal("Users", workbook.Properties.Title);
        // The filter description is written to the workbook's Comments property.
        Assert.Equal("Enabled users", workbook.Properties.Comments);
    }

    [Fact]
    public void Csv_WritesHeaderOnce_AppendAddsRows()
    {
        string path = Path.Combine(dir, "r.csv");
        manager.ExportToCSV(false, path, "Users", "Enabled users", records, fields);
        // The second call appends, so its records follow the first set without a second header.
        manager.ExportToCSV(true, path, "Users", "Enabled users", records, fields);

        using var parser = new TextFieldParser(path) { TextFieldType = FieldType.Delimited, HasFieldsEnclosedInQuotes = true };
        parser.SetDelimiters(",");
        var lines = new List<string[]>();
        while (!parser.EndOfData)
        {
            lines.Add(parser.ReadFields());
        }
        // One header plus three records from each call gives 7 lines.
        Assert.Equal(7, lines.Count);
        Assert.Equal(Headers, lines[0]);
        for (int i = 0; i < 6; i++)
        {
            // i % 3 repeats the records for the appended rows. In CSV a multi-value cell's line
            // break becomes a space.
            Assert.Equal(Row(i % 3, null).Select(v => v.Replace("\r\n", " ")), lines[i + 1]);
        }
    }

    [Fact]
    public void Html_BuiltInStyleTable()
    {
        string path = Path.Combine(dir, "r.html");
        manager.ExportToHTML(path, "Users", "Enabled users", records, fields);

        var html = XDocument.Load(path);
        // The table styling is inlined in a style element.
        Assert.Contains("border-collapse", html.Descendants("style").Single().Value);
        Assert.Equal("Users", html.Descendants("h3").Single().Value);
        Assert.Equal("Enabled users", html.Descendants("p").Single().Value);
        Assert.Equal(Headers, html.Descendants("th").Select(th => th.Value));
        var rows = html.Descendants("tbody").Single().Elements("tr").ToList();
        Assert.Equal(3, rows.Count);
        for (int i = 0; i < 3; i++)
        {
            // A line break inside a value becomes <br />.
            Assert.Equal(Row(i, null).Select(v => v.Replace(Environment.NewLine, "")), rows[i].Elements("td").Select(td => td.Value));
            // Only the last cell holds a list, and its two items give exactly one br.
            Assert.Single(rows[i].Elements("td").Last().Elements("br"));
        }
    }

    [Fact]
    public void Pdf_ContainsTitleHeadersAndValues()
    {
        string path = Path.Combine(dir, "r.pdf");
        manager.ExportToPDF(DateFormat, path, "Users", "Enabled users", records, fields);

        using var document = PdfReader.Open(path, PdfDocumentOpenMode.Import);
        var texts = new List<string>();
        // Walks the page content stream recursively and collects every string operand in drawing
        // order.
        void Collect(CObject item)
        {
            if (item is CString text) texts.Add(text.Value);
            else if (item is COperator op) foreach (var operand in op.Operands) Collect(operand);
            else if (item is CSequence sequence) foreach (var child in sequence) Collect(child);
        }
        Collect(ContentReader.ReadContent(document.Pages[0]));

        // Each line of a multi-value cell is drawn as its own string.
        var expected = new List<string> { "Users", "Enabled users" };
        expected.AddRange(Headers);
        for (int i = 0; i < 3; i++)
        {
            // Multi-value cells and any other value are split at line breaks to match the strings
            // drawn.
            expected.AddRange(Row(i, DateFormat).SelectMany(v => v.Split(Environment.NewLine)));
        }
        // The order is exact: title, filter description, headers, then each record's values.
        Assert.Equal(expected, texts);
    }

    [Fact]
    public void Xml_RecordsWithNamedFields()
    {
        string path = Path.Combine(dir, "r.xml");
        manager.ExportToXML(path, "Users", "Enabled users", records, fields);

        var report = XDocument.Load(path).Root;
        Assert.Equal("Users", report.Attribute("Name").Value);
        Assert.Equal("Enabled users", report.Attribute("FilterDescription").Value);
        var rows = report.Elements("Record").ToList();
        Assert.Equal(3, rows.Count);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(Headers, rows[i].Elements("Field").Select(f => f.Attribute("Name").Value));
            // With the sortable "s" date format, and CRLF turned into LF because XML parsing
            // normalises line endings.
            Assert.Equal(Row(i, "s").Select(v => v.Replace("\r\n", "\n")), rows[i].Elements("Field").Select(f => f.Value));
        }
    }

    [Fact]
    public void Ods_ZipWithMimetypeFirstAndTable()
    {
        string path = Path.Combine(dir, "r.ods");
        manager.ExportToODS(DateFormat, path, "Users", "Enabled users", records, fields);

        using var zip = ZipFile.OpenRead(path);
        // OpenDocument packaging requires the mimetype entry to come first in the zip.
        Assert.Equal("mimetype", zip.Entries[0].FullName);
        using (var reader = new StreamReader(zip.Entries[0].Open()))
        {
            Assert.Equal("application/vnd.oasis.opendocument.spreadsheet", reader.ReadToEnd());
        }
        Assert.NotNull(zip.GetEntry("META-INF/manifest.xml"));
        XNamespace dc = "http://purl.org/dc/elements/1.1/";
        using (var stream = zip.GetEntry("meta.xml").Open())
        {
            Assert.Equal("Users", XDocument.Load(stream).Descendants(dc + "title").Single().Value);
        }

        XNamespace office = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
        XNamespace table = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
        XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
        using var content = zip.GetEntry("content.xml").Open();
        var rows = XDocument.Load(content).Descendants(table + "table-row").ToList();
        // A cell holds one paragraph per line.
        string[] Cells(XElement row) => row.Elements(table + "table-cell").Select(c => string.Join(Environment.NewLine, c.Elements(text + "p").Select(p => p.Value))).ToArray();
        // The header row plus three record rows.
        Assert.Equal(4, rows.Count);
        Assert.Equal(Headers, Cells(rows[0]));
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(Row(i, DateFormat), Cells(rows[i + 1]));
            var number = rows[i + 1].Elements(table + "table-cell").ElementAt(1);
            // Numbers are typed float, with the raw value in office:value next to the display
            // text.
            Assert.Equal("float", number.Attribute(office + "value-type").Value);
            Assert.Equal((i * 10 + 1).ToString(), number.Attribute(office + "value").Value);
        }
    }

    [Fact]
    public void Json_RecordsByDisplayName()
    {
        string path = Path.Combine(dir, "r.json");
        manager.ExportToJSON(DateFormat, path, "Users", "Enabled users", records, fields);

        using var json = JsonDocument.Parse(File.ReadAllText(path));
        Assert.Equal("Users", json.RootElement.GetProperty("ReportName").GetString());
        Assert.Equal("Enabled users", json.RootElement.GetProperty("FilterDescription").GetString());
        var rows = json.RootElement.GetProperty("Records").EnumerateArray().ToList();
        Assert.Equal(3, rows.Count);
        for (int i = 0; i < 3; i++)
        {
            // Each record's properties are named by display name, in field order.
            Assert.Equal(Headers, rows[i].EnumerateObject().Select(p => p.Name));
            Assert.Equal("user" + i, rows[i].GetProperty("Account name").GetString());
            // The count is a JSON number, the date a formatted string and the list a JSON array.
            Assert.Equal(i * 10 + 1, rows[i].GetProperty("Logon count").GetInt32());
            Assert.Equal(Row(i, DateFormat)[2], rows[i].GetProperty("Created").GetString());
            Assert.Equal(new[] { "Group A" + i, "Group B" + i }, rows[i].GetProperty("Member of").EnumerateArray().Select(g => g.GetString()));
        }
    }
}
