/*
 * Writes the collected table to one worksheet with ClosedXML, with the headers bold in row 1, each
 * row below them, and every column widened to fit its content.
 */
using ClosedXML.Excel;

namespace ERP.Domain.Components.Exporter.FormatExporter
{
    /// <summary>
    /// Writes the collected table as an Excel workbook, headers in the first row.
    /// </summary>
    public class XlsExporter<Entity> : FormatExporter<Entity>
        where Entity : class
    {
        public XlsExporter() : base("xlsx")
        {
        }

        protected override void Write(string filePath, string title)
        {
            using (var workbook = new XLWorkbook())
            {
                // Excel limits worksheet names to 31 characters, so a longer title is cut and a
                // missing one becomes "Export".
                string sheetName = string.IsNullOrEmpty(title) ? "Export" : (title.Length > 31 ? title.Substring(0, 31) : title);
                var sheet = workbook.Worksheets.Add(sheetName);
                for (int column = 0; column < DataToExport.Headers.Count; column++)
                    sheet.Cell(1, column + 1).Value = DataToExport.Headers[column];
                // Cells are 1-based and shifted one row down for the headers; every value is a
                // collected string, so numbers are stored as text.
                for (int row = 0; row < DataToExport.Rows.Count; row++)
                    for (int column = 0; column < DataToExport.Rows[row].Count; column++)
                        sheet.Cell(row + 2, column + 1).Value = DataToExport.Rows[row][column];
                sheet.Row(1).Style.Font.Bold = true;
                sheet.Columns().AdjustToContents();
                workbook.SaveAs(filePath);
            }
        }
    }
}
