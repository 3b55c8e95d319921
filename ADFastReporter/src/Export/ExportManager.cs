using ADFastReporter.Models;
using ADFastReporter.Models.ReportFields;
using ClosedXML.Excel;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using System.Collections;
using System.IO.Compression;
using System.Text;
using System.Text.Json;
using System.Xml;

namespace ADFastReporter.Export;

/// <summary>
/// Writes report records to files. The columns are the fields in their order, headed by their
/// display names; each value is record.FieldItems[field.Id]. Multi-value values (lists, arrays)
/// are joined with ";" and a line break, as the field processors join them.
/// </summary>
public class ExportManager
{
    private const string OdsNs = "urn:oasis:names:tc:opendocument:xmlns:office:1.0";
    private const string TableNs = "urn:oasis:names:tc:opendocument:xmlns:table:1.0";
    private const string TextNs = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";

    /// <summary>
    /// The style of the built-in HTML format (the old generation's format before templates).
    /// </summary>
    private const string DefaultCSS = "table{font-family: \"Lucida Sans Unicode\", \"Lucida Grande\", Sans-Serif; font-size: 12px;  background: #fff;margin: 45px;width: 480px;border-collapse: collapse; text-align: left;} th {font-size: 14px;font-weight: normal;color: #039;padding: 10px 8px; border-bottom: 2px solid #6678b1;}td {border-bottom: 1px solid #ccc;color: #669;padding: 6px 8px;}tbody tr:hover td {color: #009;}";

    /// <summary>
    /// PDFsharp finds no fonts by itself: Windows fonts under Windows, DejaVu elsewhere.
    /// </summary>
    static ExportManager()
    {
        if (OperatingSystem.IsWindows())
        {
            GlobalFontSettings.UseWindowsFontsUnderWindows = true;
        }
        else if (GlobalFontSettings.FontResolver == null)
        {
            GlobalFontSettings.FontResolver = new DejaVuFontResolver();
        }
    }

    /// <summary>
    /// One worksheet with a header row. Dates stay dates, shown in dateTimeFormat; the report
    /// name and the filter go into the workbook's title and comments. The three flags are false at
    /// the only call and have no known meaning, so they change nothing.
    /// </summary>
    public void ExportToXSLX(string dateTimeFormat, string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields, bool option1, bool option2, bool option3)
    {
        using var workbook = new XLWorkbook();
        workbook.Properties.Title = reportName;
        workbook.Properties.Comments = filterDesc;
        var sheet = workbook.Worksheets.Add("Report");
        for (int col = 0; col < fields.Count; col++)
        {
            sheet.Cell(1, col + 1).Value = fields[col].DisplayName;
        }
        for (int row = 0; row < records.Count; row++)
        {
            for (int col = 0; col < fields.Count; col++)
            {
                var cell = sheet.Cell(row + 2, col + 1);
                object value = records[row].FieldItems.GetValueOrDefault(fields[col].Id);
                if (value is DateTime date)
                {
                    cell.Value = date;
                    if (!string.IsNullOrEmpty(dateTimeFormat))
                    {
                        cell.Style.DateFormat.Format = dateTimeFormat;
                    }
                }
                else if (value is IEnumerable and not string)
                {
                    cell.Value = ToText(value, dateTimeFormat);
                }
                else
                {
                    cell.Value = XLCellValue.FromObject(value);
                }
            }
        }
        workbook.SaveAs(path);
    }

    /// <summary>
    /// Every field quoted, UTF-8, as the old generation's CSV exporter wrote it: null and empty
    /// values become a single space, CRLF becomes a space and quotes are doubled. Append adds the
    /// rows to the file without a second header line.
    /// </summary>
    public void ExportToCSV(bool append, string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields)
    {
        using StreamWriter sw = new StreamWriter(path, append, Encoding.UTF8);
        if (!append)
        {
            sw.WriteLine(string.Join(",", fields.Select(f => "\"" + f.DisplayName + "\"")));
        }
        foreach (ReportRecord record in records)
        {
            sw.WriteLine(string.Join(",", fields.Select(f =>
            {
                string value = ToText(record.FieldItems.GetValueOrDefault(f.Id), null);
                value = string.IsNullOrEmpty(value) ? " " : value.Replace("\r\n", " ").Replace("\"", "\"\"");
                return "\"" + value + "\"";
            })));
        }
    }

    /// <summary>
    /// An HTML table in the built-in style, as the old generation wrote it (its HTML format
    /// setting always gave the built-in style).
    /// </summary>
    public void ExportToHTML(string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields)
    {
        using StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);
        sw.WriteLine("<html>\n<head>\n<title>" + SpecialChars(reportName) + "</title>\n<style>\n" + DefaultCSS + "\n</style>\n</head>\n<body>");
        sw.WriteLine("<h3>" + SpecialChars(reportName) + "</h3>");
        sw.WriteLine("<p>" + HtmlLines(SpecialChars(filterDesc)) + "</p>");
        sw.WriteLine("<table>");
        sw.WriteLine("<thead>");
        sw.WriteLine("<tr>");
        foreach (BaseReportField field in fields)
        {
            sw.WriteLine("<th>" + SpecialChars(field.DisplayName) + "</th>");
        }
        sw.WriteLine("</tr>");
        sw.WriteLine("</thead>");
        sw.WriteLine("<tbody>");
        foreach (ReportRecord record in records)
        {
            sw.WriteLine("<tr>");
            foreach (BaseReportField field in fields)
            {
                string value = HtmlLines(SpecialChars(ToText(record.FieldItems.GetValueOrDefault(field.Id), null)));
                sw.WriteLine("<td>" + (string.IsNullOrEmpty(value) ? "&ensp;" : value) + "</td>");
            }
            sw.WriteLine("</tr>");
        }
        sw.WriteLine("</tbody>");
        sw.WriteLine("</table>");
        sw.WriteLine("</body>\n</html>");
    }

    /// <summary>
    /// A landscape A4 table under the report name and the filter; rows that do not fit go on a
    /// new page, which repeats the header row.
    /// </summary>
    public void ExportToPDF(string dateTimeFormat, string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields)
    {
        const double margin = 30, padding = 2;
        var titleFont = new XFont("Arial", 14, XFontStyleEx.Bold);
        var headerFont = new XFont("Arial", 8, XFontStyleEx.Bold);
        var font = new XFont("Arial", 8, XFontStyleEx.Regular);

        using var document = new PdfDocument();
        document.Info.Title = reportName;
        document.Info.Subject = filterDesc;
        PdfPage page = null;
        XGraphics gfx = null;
        double y = 0, colWidth = 0;

        void NewPage()
        {
            gfx?.Dispose();
            page = document.AddPage();
            page.Size = PdfSharp.PageSize.A4;
            page.Orientation = PdfSharp.PageOrientation.Landscape;
            gfx = XGraphics.FromPdfPage(page);
            colWidth = (page.Width.Point - 2 * margin) / Math.Max(fields.Count, 1);
            y = margin;
        }

        void DrawRow(List<string> texts, XFont rowFont)
        {
            var cells = texts.Select(t => Wrap(gfx, t, rowFont, colWidth - 2 * padding)).ToList();
            double lineHeight = rowFont.GetHeight();
            double height = cells.Max(c => c.Count) * lineHeight + 2 * padding;
            if (y + height > page.Height.Point - margin)
            {
                NewPage();
                if (rowFont != headerFont)
                {
                    DrawRow(fields.Select(f => f.DisplayName).ToList(), headerFont);
                }
            }
            for (int col = 0; col < cells.Count; col++)
            {
                for (int line = 0; line < cells[col].Count; line++)
                {
                    gfx.DrawString(cells[col][line], rowFont, XBrushes.Black, new XRect(margin + col * colWidth + padding, y + padding + line * lineHeight, colWidth - 2 * padding, lineHeight), XStringFormats.TopLeft);
                }
            }
            y += height;
            gfx.DrawLine(XPens.Gray, margin, y, page.Width.Point - margin, y);
        }

        NewPage();
        gfx.DrawString(reportName ?? string.Empty, titleFont, XBrushes.Black, new XRect(margin, y, page.Width.Point - 2 * margin, titleFont.GetHeight()), XStringFormats.TopLeft);
        y += titleFont.GetHeight();
        foreach (string line in Wrap(gfx, filterDesc ?? string.Empty, font, page.Width.Point - 2 * margin))
        {
            gfx.DrawString(line, font, XBrushes.Black, new XRect(margin, y, page.Width.Point - 2 * margin, font.GetHeight()), XStringFormats.TopLeft);
            y += font.GetHeight();
        }
        y += font.GetHeight();
        DrawRow(fields.Select(f => f.DisplayName).ToList(), headerFont);
        foreach (ReportRecord record in records)
        {
            DrawRow(fields.Select(f => ToText(record.FieldItems.GetValueOrDefault(f.Id), dateTimeFormat)).ToList(), font);
        }
        gfx.Dispose();
        document.Save(path);
    }

    /// <summary>
    /// &lt;Report Name FilterDescription&gt; with one &lt;Record&gt; per record and one
    /// &lt;Field Name&gt; per field; dates in the sortable ISO form.
    /// </summary>
    public void ExportToXML(string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields)
    {
        using XmlWriter writer = XmlWriter.Create(path, new XmlWriterSettings { Indent = true });
        writer.WriteStartElement("Report");
        writer.WriteAttributeString("Name", reportName);
        writer.WriteAttributeString("FilterDescription", filterDesc);
        foreach (ReportRecord record in records)
        {
            writer.WriteStartElement("Record");
            foreach (BaseReportField field in fields)
            {
                writer.WriteStartElement("Field");
                writer.WriteAttributeString("Name", field.DisplayName);
                writer.WriteString(ToText(record.FieldItems.GetValueOrDefault(field.Id), "s"));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// An OpenDocument spreadsheet written directly: mimetype, META-INF/manifest.xml, meta.xml
    /// (report name as title, filter as description) and content.xml with one table. Numbers are
    /// number cells; dates are text in dateTimeFormat.
    /// </summary>
    public void ExportToODS(string dateTimeFormat, string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields)
    {
        using var archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create);
        // The mimetype entry must come first and be stored uncompressed.
        using (var sw = new StreamWriter(archive.CreateEntry("mimetype", CompressionLevel.NoCompression).Open()))
        {
            sw.Write("application/vnd.oasis.opendocument.spreadsheet");
        }
        var settings = new XmlWriterSettings { CloseOutput = true, Encoding = new UTF8Encoding(false) };
        using (var sw = new StreamWriter(archive.CreateEntry("META-INF/manifest.xml").Open()))
        {
            sw.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n"
                + "<manifest:manifest xmlns:manifest=\"urn:oasis:names:tc:opendocument:xmlns:manifest:1.0\" manifest:version=\"1.2\">\n"
                + " <manifest:file-entry manifest:full-path=\"/\" manifest:version=\"1.2\" manifest:media-type=\"application/vnd.oasis.opendocument.spreadsheet\"/>\n"
                + " <manifest:file-entry manifest:full-path=\"content.xml\" manifest:media-type=\"text/xml\"/>\n"
                + " <manifest:file-entry manifest:full-path=\"meta.xml\" manifest:media-type=\"text/xml\"/>\n"
                + "</manifest:manifest>");
        }
        using (XmlWriter writer = XmlWriter.Create(archive.CreateEntry("meta.xml").Open(), settings))
        {
            writer.WriteStartElement("office", "document-meta", OdsNs);
            writer.WriteAttributeString("office", "version", OdsNs, "1.2");
            writer.WriteStartElement("office", "meta", OdsNs);
            writer.WriteElementString("dc", "title", "http://purl.org/dc/elements/1.1/", reportName);
            writer.WriteElementString("dc", "description", "http://purl.org/dc/elements/1.1/", filterDesc);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
        using (XmlWriter writer = XmlWriter.Create(archive.CreateEntry("content.xml").Open(), settings))
        {
            writer.WriteStartElement("office", "document-content", OdsNs);
            writer.WriteAttributeString("xmlns", "table", null, TableNs);
            writer.WriteAttributeString("xmlns", "text", null, TextNs);
            writer.WriteAttributeString("office", "version", OdsNs, "1.2");
            writer.WriteStartElement("office", "body", OdsNs);
            writer.WriteStartElement("office", "spreadsheet", OdsNs);
            writer.WriteStartElement("table", "table", TableNs);
            writer.WriteAttributeString("table", "name", TableNs, "Report");
            WriteOdsRow(writer, fields.Select(f => (object)f.DisplayName), dateTimeFormat);
            foreach (ReportRecord record in records)
            {
                WriteOdsRow(writer, fields.Select(f => record.FieldItems.GetValueOrDefault(f.Id)), dateTimeFormat);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// { ReportName, FilterDescription, Records: [ { display name: value } ] }; dates as text in
    /// dateTimeFormat, multi-values as arrays.
    /// </summary>
    public void ExportToJSON(string dateTimeFormat, string path, string reportName, string filterDesc, List<ReportRecord> records, List<BaseReportField> fields)
    {
        var rows = new List<Dictionary<string, object>>();
        foreach (ReportRecord record in records)
        {
            var row = new Dictionary<string, object>();
            foreach (BaseReportField field in fields)
            {
                object value = record.FieldItems.GetValueOrDefault(field.Id);
                row[field.DisplayName] = value is DateTime date ? date.ToString(dateTimeFormat) : value;
            }
            rows.Add(row);
        }
        File.WriteAllText(path, JsonSerializer.Serialize(new { ReportName = reportName, FilterDescription = filterDesc, Records = rows }, new JsonSerializerOptions { WriteIndented = true }));
    }

    private static void WriteOdsRow(XmlWriter writer, IEnumerable<object> values, string dateTimeFormat)
    {
        writer.WriteStartElement("table", "table-row", TableNs);
        foreach (object value in values)
        {
            writer.WriteStartElement("table", "table-cell", TableNs);
            if (value is int or long or short or byte or double or float or decimal)
            {
                writer.WriteAttributeString("office", "value-type", OdsNs, "float");
                writer.WriteAttributeString("office", "value", OdsNs, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteAttributeString("office", "value-type", OdsNs, "string");
            }
            foreach (string line in ToText(value, dateTimeFormat).Replace("\r\n", "\n").Split('\n'))
            {
                writer.WriteElementString("text", "p", TextNs, line);
            }
            writer.WriteEndElement();
        }
        writer.WriteEndElement();
    }

    /// <summary>
    /// The text of a value: dates in dateTimeFormat (the general format when null), lists joined
    /// with ";" and a line break, null as empty.
    /// </summary>
    private static string ToText(object value, string dateTimeFormat)
    {
        return value switch
        {
            null => string.Empty,
            string text => text,
            DateTime date => date.ToString(dateTimeFormat),
            IEnumerable list => string.Join(";" + Environment.NewLine, list.Cast<object>()),
            _ => value.ToString()
        };
    }

    /// <summary>
    /// Only &amp;, &lt; and &gt; are escaped; the result goes into element content only.
    /// </summary>
    private static string SpecialChars(string text)
    {
        return string.IsNullOrEmpty(text) ? string.Empty : text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
    }

    private static string HtmlLines(string text)
    {
        return text.Replace("\r\n", "\n").Replace("\n", "<br />");
    }

    /// <summary>
    /// Breaks text into lines at line breaks and between words so each line fits the width.
    /// </summary>
    private static List<string> Wrap(XGraphics gfx, string text, XFont font, double width)
    {
        var lines = new List<string>();
        foreach (string paragraph in text.Replace("\r\n", "\n").Split('\n'))
        {
            string line = string.Empty;
            foreach (string word in paragraph.Split(' '))
            {
                string candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
                {
                    lines.Add(line);
                    line = word;
                }
                else
                {
                    line = candidate;
                }
            }
            lines.Add(line);
        }
        return lines;
    }

    /// <summary>
    /// Serves DejaVu Sans (regular and bold) from the system's font folder for every family asked.
    /// </summary>
    private class DejaVuFontResolver : IFontResolver
    {
        private const string FontFolder = "/usr/share/fonts/truetype/dejavu";

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(bold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(Path.Combine(FontFolder, faceName + ".ttf"));
        }
    }
}
