/*
 * Static helpers that pass an export to the given exporter with their arguments unchanged, adding
 * only default values of their own.
 */
using System;
using System.Threading.Tasks;
using ERP.Domain.Interfaces;

namespace ERP.Domain.Components.Exporter
{
    /// <summary>
    /// Entry points of the exports: each hands the exporter the template model and the target.
    /// </summary>
    public static class Exporter
    {
        /// <summary>
        /// Only passes the call on; whether a failure becomes null or an exception is decided by
        /// the exporter, not here.
        /// </summary>
        public static Task<string> ExportTask<Entity>(IGenericFormatExporter<Entity> exporter, object pdfTemplateModel, string basePath = null, string fileName = null, IProgress<int> progress = null, bool overwrite = false, bool createFolders = true)
            where Entity : class =>
            exporter.ExportTask(pdfTemplateModel, basePath, fileName, progress, overwrite, createFolders);

        public static Task<string> UnsafeExportTask<Entity>(IGenericFormatExporter<Entity> exporter, object pdfTemplateModel, string basePath = null, string fileName = null, IProgress<int> progress = null, bool overwrite = false, bool createFolders = true)
            where Entity : class =>
            exporter.UnsafeExportTask(pdfTemplateModel, basePath, fileName, progress, overwrite, createFolders);

        /// <summary>
        /// A missing callback is replaced by a no-op, so the exporter can always call it with its
        /// result.
        /// </summary>
        public static void Export<Entity>(IGenericFormatExporter<Entity> exporter, object pdfTemplateModel = null, string basePath = null, string fileName = null, Action<string> callback = null)
            where Entity : class =>
            exporter.Export(pdfTemplateModel, basePath, fileName, callback ?? (_ => { }));
    }
}
