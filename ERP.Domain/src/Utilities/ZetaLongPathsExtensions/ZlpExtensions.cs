/*
 * Helpers for ZetaLongPaths file and folder objects. One looks up a content type for a file's
 * extension in a fixed table that ignores case. The other turns the source folder into a System.IO
 * DirectoryInfo by its full path and hands the copy to DirectoryInfoExtension.CopyAll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ERP.Domain.Utilities.SystemIOExtensions;
using ZetaLongPaths;

namespace ERP.Domain.Utilities.ZetaLongPathsExtensions
{
    /// <summary>
    /// Both helpers are stateless; the table is built once, when the class is first used, and is
    /// only read after that.
    /// </summary>
    public static class ZlpExtensions
    {
        /// <summary>
        /// Keys include the leading dot and compare without regard to case, so ".PDF" and ".pdf"
        /// both give application/pdf. A null Extension is looked up as an empty string, which
        /// matches no key, and so falls back to application/octet-stream.
        /// </summary>
        private static readonly Dictionary<string, string> _mimeTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".pdf", "application/pdf" },
            { ".zip", "application/zip" },
            { ".json", "application/json" },
            { ".xml", "application/xml" },
            { ".txt", "text/plain" },
            { ".csv", "text/csv" },
            { ".htm", "text/html" },
            { ".html", "text/html" },
            { ".png", "image/png" },
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".gif", "image/gif" },
            { ".bmp", "image/bmp" },
            { ".tif", "image/tiff" },
            { ".tiff", "image/tiff" },
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".bak", "application/octet-stream" },
        };

        /// <summary>
        /// The content type of the file by its extension; a generic binary type when unknown.
        /// </summary>
        public static string GetMimeType(this ZlpFileInfo file) =>
            _mimeTypes.TryGetValue(file.Extension ?? string.Empty, out string mimeType) ? mimeType : "application/octet-stream";

        /// <summary>
        /// Copies the folder's files and subfolders into the target, replacing files of the same name.
        /// </summary>
        public static void CopyAllTo(this ZlpDirectoryInfo source, ZlpDirectoryInfo target) =>
            DirectoryInfoExtension.CopyAll(new DirectoryInfo(source.FullName), target);
    }
}
