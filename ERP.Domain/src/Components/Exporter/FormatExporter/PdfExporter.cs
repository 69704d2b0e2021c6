/*
 * Draws the collected table onto landscape pages with PDFsharp, one line per row. Every new page
 * repeats the title and the header row before its rows, so each page can be read on its own.
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ERP.Domain.Components.Exporter.FormatExporter
{
    /// <summary>
    /// Writes the collected table as a PDF: the title, then the headers and the rows, in columns
    /// of equal width, on as many pages as they need.
    /// </summary>
    public class PdfExporter<Entity> : FormatExporter<Entity>
        where Entity : class
    {
        /// <summary>
        /// Both constants are in points, the unit of the page's Width and Height.
        /// </summary>
        private const double Margin = 30;
        private const double LineHeight = 14;

        public PdfExporter() : base("pdf")
        {
        }

        protected override void Write(string filePath, string title)
        {
            using (var document = new PdfDocument())
            {
                var font = new XFont("Arial", 8);
                var bold = new XFont("Arial", 8, XFontStyleEx.Bold);
                PdfPage page = null;
                XGraphics graphics = null;
                double y = 0;
                // At least one column, so the width division never divides by zero when there are
                // no headers.
                int columns = System.Math.Max(1, DataToExport.Headers.Count);

                void NewPage()
                {
                    // The previous page's graphics is disposed before drawing moves to the new
                    // page.
                    graphics?.Dispose();
                    page = document.AddPage();
                    page.Orientation = PdfSharp.PageOrientation.Landscape;
                    graphics = XGraphics.FromPdfPage(page);
                    y = Margin;
                    graphics.DrawString(title ?? string.Empty, new XFont("Arial", 12, XFontStyleEx.Bold), XBrushes.Black, Margin, y);
                    y += LineHeight * 2;
                    DrawRow(DataToExport.Headers, bold);
                }

                void DrawRow(System.Collections.Generic.List<string> cells, XFont rowFont)
                {
                    // Each column gets an equal share of the printable width: a page 842 points
                    // wide with 4 headers gives (842 − 60) / 4 = 195.5 points. Cells past the
                    // header count are not drawn, and each box is 2 points narrower to leave a
                    // gap.
                    double width = (page.Width.Point - 2 * Margin) / columns;
                    for (int column = 0; column < cells.Count && column < columns; column++)
                        graphics.DrawString(cells[column] ?? string.Empty, rowFont, XBrushes.Black,
                            new XRect(Margin + column * width, y, width - 2, LineHeight), XStringFormats.TopLeft);
                    y += LineHeight;
                }

                NewPage();
                foreach (var row in DataToExport.Rows)
                {
                    // Breaks when the row's bottom would pass the margin; on a page 595 points
                    // high, that happens once y exceeds 551.
                    if (y + LineHeight > page.Height.Point - Margin)
                        NewPage();
                    DrawRow(row, font);
                }
                graphics?.Dispose();
                document.Save(filePath);
            }
        }
    }
}
