/*
 * Selects among three HTML export styles, and DEFAULT_HTML_FORMAT, being 0, is the enum's default
 * value.
 */
namespace ADFastReporter.Models;

public enum HTMLExportFormat
{
    DEFAULT_HTML_FORMAT,
    INTERNAL_CSS_FORMAT,
    HTML_TEMPLATE_FORMAT
}
