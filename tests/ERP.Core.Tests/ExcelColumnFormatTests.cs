/*
 * Checks the number format the simple Excel exporter gives a date column when a later row leaves
 * that column empty.
 */
using ClosedXML.Excel;

namespace ERP.Core.Tests;

/// <summary>
/// The number formats of the columns the simple Excel export writes.
/// </summary>
public class ExcelColumnFormatTests
{
    [Fact]
    public void AnEmptyValueLaterInADateColumnKeepsTheDatesFormatted()
    {
        using var stream = new MemoryStream();
        var exporter = new SimpleExcelExporter(stream);
        exporter.WriteField("Date", new DateTime(2024, 3, 5));
        exporter.NewRow();
        exporter.WriteField("Date", null);
        exporter.SaveBook();

        stream.Position = 0;
        using var book = new XLWorkbook(stream);
        // Row 2 holds the first data row, under the header row.
        Assert.Equal("d/m/yyyy", book.Worksheet("datos").Cell(2, 1).Style.NumberFormat.Format);
    }
}
