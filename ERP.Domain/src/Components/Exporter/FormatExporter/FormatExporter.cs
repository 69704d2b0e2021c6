/*
 * Turns a data source into a table of header and row strings and writes it to a file, leaving the
 * format to a subclass's Write. ExportTask, UnsafeExportTask and the blocking Export wrappers all
 * reach Run. On a worker thread, Run collects the rows into DataToExport, chooses the folder and
 * file name, then calls Write with the template name as title. PdfTemplateModel, AsyncOpGroupName
 * and DataToExport live on the instance, so two exports running at once on one instance share
 * them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities.Threading;

namespace ERP.Domain.Components.Exporter.FormatExporter
{
    /// <summary>
    /// What the exporters share: collecting the records of DataSource into a table (the columns
    /// of DynamicTableFields, else the entity's simple properties) and choosing the file. Each
    /// format writes the table its own way.
    /// </summary>
    public abstract class FormatExporter<Entity> : IGenericFormatExporter<Entity>
        where Entity : class
    {
        /// <summary>
        /// The names come from the entity type; with Entity = WasteReason, ShortName is
        /// "WasteReason", which gives the default file name and the fallback title.
        /// </summary>
        protected FormatExporter(string extension)
        {
            Extension = extension;
            ShortName = typeof(Entity).Name;
            FullName = typeof(Entity).FullName;
        }

        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string Extension { get; set; }
        public object PdfTemplateModel { get; set; }
        public string CustomFileName { get; set; }
        public bool ExportAllPages { get; set; } = true;
        public Page FirstPage { get; set; }
        public Page LastPage { get; set; }
        public List<BaseModel<TableField, IGenericTable<ITableField>>> DynamicTableFields { get; set; }
        public List<string> ColumnDimensions { get; set; }
        public Resources Resources { get; set; }
        public object DataSource { get; set; }
        /// <summary>
        /// When set, it gives each cell from the record and the field, in place of the lookup by
        /// field name.
        /// </summary>
        public Func<object, BaseModel<TableField, IGenericTable<ITableField>>, object> ExportableObjectBuilder { get; set; }
        public string AsyncOpGroupName { get; set; }
        public IGenericTable<ITableField> ExportTable { get; set; }
        public ExportableData DataToExport { get; set; }

        /// <summary>
        /// Writes DataToExport to the file.
        /// </summary>
        protected abstract void Write(string filePath, string title);

        /// <summary>
        /// Reads all records into a list first, with a non-enumerable DataSource giving none. It
        /// builds the headers and one string row per record, calling reportProgress after each row
        /// with the rows done and the total. The table is stored only at the end, so a throw from
        /// reportProgress leaves the previous DataToExport in place.
        /// </summary>
        public void CollectDataToExport(Action<int, int> reportProgress = null)
        {
            var records = (DataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            var data = new ExportableData();
            // Entries that are null or have a null Entity are dropped; if none remain, the
            // property route below is taken.
            var fields = DynamicTableFields?.Where(x => x?.Entity != null).ToList();
            if (fields != null && fields.Count > 0)
            {
                // Each header is the localized name, falling back to the entity's Name when there
                // are no Resources or the lookup gives null.
                data.Headers = fields.Select(x => Resources?.GetByKey(x.Entity.NameResourceKey, x.Entity.Name) ?? x.Entity.Name).ToList();
                for (int i = 0; i < records.Count; i++)
                {
                    data.Rows.Add(fields.Select(field => Text(ExportableObjectBuilder != null
                        ? ExportableObjectBuilder(records[i], field)
                        : ValueAt(records[i], field.Entity.Name))).ToList());
                    reportProgress?.Invoke(i + 1, records.Count);
                }
            }
            else
            {
                // Only public instance properties of simple types are read, with indexers skipped;
                // each record is read through them, so records are expected to be Entity or a
                // subtype.
                var properties = typeof(Entity).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(x => IsSimple(x.PropertyType) && x.GetIndexParameters().Length == 0).ToList();
                data.Headers = properties.Select(x => x.Name).ToList();
                for (int i = 0; i < records.Count; i++)
                {
                    data.Rows.Add(properties.Select(x => Text(x.GetValue(records[i]))).ToList());
                    reportProgress?.Invoke(i + 1, records.Count);
                }
            }
            DataToExport = data;
        }

        /// <summary>
        /// These wait on the task and hand its result to the callback: through ExportTask that is
        /// the path or null, while UnsafeExport throws instead of calling back.
        /// </summary>
        public void Export(string templateFolderName, string basePath, string customFileName, Action<string> callback) =>
            callback(ExportTask(templateFolderName, basePath, customFileName, null).GetAwaiter().GetResult());

        public void Export(object pdfTemplateModel, string basePath, string customFileName, Action<string> callback) =>
            callback(ExportTask(pdfTemplateModel, basePath, customFileName, null).GetAwaiter().GetResult());

        public void UnsafeExport(object pdfTemplateModel, string basePath, string customFileName, Action<string> callback) =>
            callback(UnsafeExportTask(pdfTemplateModel, basePath, customFileName, null).GetAwaiter().GetResult());

        /// <summary>
        /// Exports and gives the file's path, or null when the export failed.
        /// </summary>
        public async Task<string> ExportTask(string templateFolderName, string basePath, string customFileName, IProgress<int> progress, bool overwrite = false, bool createFolders = true)
        {
            // Any exception, cancellation included, becomes a null result, so the caller sees a
            // failure only as null.
            try
            {
                return await Run(templateFolderName, basePath, customFileName, progress, overwrite, createFolders);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public Task<string> ExportTask(object pdfTemplateModel, string basePath, string customFileName, IProgress<int> progress, bool overwrite = false, bool createFolders = true)
        {
            // The model is stored before the run, and its template name becomes the title passed
            // to Write.
            PdfTemplateModel = pdfTemplateModel;
            return ExportTask(TemplateName(pdfTemplateModel), basePath, customFileName, progress, overwrite, createFolders);
        }

        /// <summary>
        /// Exports, letting any failure reach the caller.
        /// </summary>
        public Task<string> UnsafeExportTask(object pdfTemplateModel, string basePath, string customFileName, IProgress<int> progress, bool overwrite = false, bool createFolders = true)
        {
            PdfTemplateModel = pdfTemplateModel;
            return Run(TemplateName(pdfTemplateModel), basePath, customFileName, progress, overwrite, createFolders);
        }

        /// <summary>
        /// Runs the export in its operation group (one of its own unless named), which a screen
        /// may cancel while the rows are collected.
        /// </summary>
        private Task<string> Run(string title, string basePath, string customFileName, IProgress<int> progress, bool overwrite, bool createFolders)
        {
            // The ??= stores a new group name on the instance when none was set, so later exports
            // from the same instance reuse that group.
            CancellationToken cancellation = SafeAsyncOperations.GetToken(AsyncOpGroupName ??= Guid.NewGuid().ToString());
            // The token also goes to Task.Run, so a group already cancelled yields a cancelled
            // task that never starts.
            return Task.Run(() =>
            {
                CollectDataToExport((done, total) =>
                {
                    // Cancellation is checked once per collected row only; once choosing the file
                    // and Write have started, they run to the end.
                    cancellation.ThrowIfCancellationRequested();
                    // Reports the integer percentage of rows collected; 2 of 3 rows reports 66,
                    // and the zero test avoids a division by zero.
                    progress?.Report(total == 0 ? 100 : done * 100 / total);
                });
                (string folder, string name) = GetPathAndFileName(basePath, overwrite, createFolders, customFileName);
                string filePath = Path.Combine(folder, $"{name}.{Extension}");
                Write(filePath, title ?? ShortName);
                progress?.Report(100);
                return filePath;
            }, cancellation);
        }

        /// <summary>
        /// The folder (the base path, else the temporary one) and the file name without its
        /// extension an export writes; a missing folder is created when allowed, and an existing
        /// file is an error unless it may be overwritten.
        /// </summary>
        public (string directory, string file) GetPathAndFileName(string basePath, bool overwrite, bool createFolders, string customFileName = null)
        {
            string folder = string.IsNullOrEmpty(basePath) ? Path.GetTempPath() : basePath;
            if (!Directory.Exists(folder))
            {
                // With createFolders false, a missing folder ends the export with
                // DirectoryNotFoundException; otherwise CreateDirectory makes it along with any
                // missing parents.
                if (!createFolders)
                    throw new DirectoryNotFoundException(folder);
                Directory.CreateDirectory(folder);
            }
            // The argument wins over CustomFileName, which wins over ShortName plus a
            // yyyyMMddHHmmss local-time stamp. Two default-named exports of one entity within the
            // same second therefore get the same name.
            string name = customFileName ?? CustomFileName ?? $"{ShortName}_{DateTime.Now:yyyyMMddHHmmss}";
            // A name that already ends in the extension, in any case, loses it so the extension is
            // not doubled: with Extension "pdf", "Report.PDF" becomes "Report" and the file is
            // "Report.pdf".
            if (name.EndsWith("." + Extension, StringComparison.OrdinalIgnoreCase))
                name = name.Substring(0, name.Length - Extension.Length - 1);
            if (File.Exists(Path.Combine(folder, $"{name}.{Extension}")) && !overwrite)
                throw new IOException($"The file {name}.{Extension} exists already in {folder}.");
            return (folder, name);
        }

        /// <summary>
        /// The template's name, when the model given wraps a PDF template.
        /// </summary>
        private static string TemplateName(object pdfTemplateModel) => pdfTemplateModel switch
        {
            null => null,
            string name => name,
            BaseModel<PdfTemplate, IGenericTable<ITableField>> model => model.Entity?.Name,
            _ => pdfTemplateModel.ToString()
        };

        /// <summary>
        /// Follows a dotted path one property at a time, so "Quality.Code" reads record.Quality and
        /// then its Code. A null along the way, or a name with no public property, gives null
        /// instead of an error.
        /// </summary>
        private static object ValueAt(object record, string path)
        {
            object value = record;
            foreach (string part in (path ?? string.Empty).Split('.'))
            {
                if (value == null)
                    return null;
                value = value.GetType().GetProperty(part)?.GetValue(value);
            }
            return value;
        }

        /// <summary>
        /// Nullable types count as their underlying type, so int? and DateTime? are kept while
        /// Guid, TimeSpan and reference types other than string are left out.
        /// </summary>
        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        /// <summary>
        /// Null becomes an empty cell and a DateTime its short date pattern; DateTime and the
        /// ToString of other values both follow the current culture.
        /// </summary>
        private static string Text(object value) => value switch
        {
            null => string.Empty,
            DateTime date => date.ToString("d"),
            _ => value.ToString()
        };
    }
}
