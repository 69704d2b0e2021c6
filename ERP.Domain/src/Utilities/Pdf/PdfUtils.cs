using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ERP.Domain.Components.Exporter;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace ERP.Domain.Utilities.Pdf
{
    /// <summary>
    /// Work on generated PDF files: page numbers, merging, the first page alone.
    /// </summary>
    public static class PdfUtils
    {
        private const string PageNumberKey = "Converters.Paginator.PageDescription.MultiBinding.PagesCount.Text";

        /// <summary>
        /// Writes "page n of m" at the foot of every page. A file printed in several copies holds
        /// them one after the other: each copy is numbered on its own.
        /// </summary>
        public static void SetPageNumbers(string generatedFilePath, int numberOfPages, Resources resourceLoaderProvider)
        {
            string format = resourceLoaderProvider?.GetByKey(PageNumberKey, "{0}/{1}") ?? "{0}/{1}";
            using (var document = PdfReader.Open(generatedFilePath, PdfDocumentOpenMode.Modify))
            {
                int copies = Math.Max(1, numberOfPages);
                int pagesPerCopy = Math.Max(1, document.PageCount / copies);
                var font = new XFont("Arial", 8);
                for (int index = 0; index < document.PageCount; index++)
                {
                    PdfPage page = document.Pages[index];
                    string text = string.Format(format, index % pagesPerCopy + 1, pagesPerCopy);
                    using (var graphics = XGraphics.FromPdfPage(page, XGraphicsPdfPageOptions.Append))
                    {
                        graphics.DrawString(text, font, XBrushes.Black,
                            new XRect(0, page.Height.Point - 20, page.Width.Point - 20, 12), XStringFormats.TopRight);
                    }
                }
                document.Save(generatedFilePath);
            }
        }

        /// <summary>
        /// One file with the pages of all the given files, in order, written beside the first of
        /// them; its path, or null when there was nothing to merge.
        /// </summary>
        public static string MergeDocuments(List<string> filePaths, string fileName = null, bool deleteSourceFiles = false)
        {
            var sources = (filePaths ?? new List<string>()).Where(x => !string.IsNullOrWhiteSpace(x) && File.Exists(x)).ToList();
            if (sources.Count == 0)
                return null;
            string folder = Path.GetDirectoryName(Path.GetFullPath(sources[0]));
            string target = Path.Combine(folder, string.IsNullOrWhiteSpace(fileName) ? $"Merged_{DateTime.Now:yyyyMMddHHmmssfff}.pdf" : fileName);
            using (var merged = new PdfDocument())
            {
                foreach (string source in sources)
                {
                    using (var document = PdfReader.Open(source, PdfDocumentOpenMode.Import))
                    {
                        foreach (PdfPage page in document.Pages)
                            merged.AddPage(page);
                    }
                }
                merged.Save(target);
            }
            if (deleteSourceFiles)
            {
                foreach (string source in sources.Where(x => !string.Equals(Path.GetFullPath(x), target, StringComparison.OrdinalIgnoreCase)))
                    File.Delete(source);
            }
            return target;
        }

        /// <summary>
        /// The first page of the file as a PDF of its own, in base64; isLandscape tells whether
        /// that page is wider than tall.
        /// </summary>
        public static string GetFirstPageBase64(string filePath, out bool isLandscape)
        {
            isLandscape = false;
            using (var document = PdfReader.Open(filePath, PdfDocumentOpenMode.Import))
            using (var firstPage = new PdfDocument())
            {
                if (document.PageCount == 0)
                    return string.Empty;
                PdfPage page = firstPage.AddPage(document.Pages[0]);
                isLandscape = page.Width.Point > page.Height.Point;
                using (var stream = new MemoryStream())
                {
                    firstPage.Save(stream, false);
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
        }
    }
}
