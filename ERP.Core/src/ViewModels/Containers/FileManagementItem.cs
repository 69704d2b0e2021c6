/*
 * Describes a file chosen for import by its path; it is valid only when its extension is exactly
 * ".xls" or ".xlsx".
 */
using ERP.Database.Views;
using System.IO;

namespace ERP.Core.ViewModels.Containers
{
    public class FileManagementItem : BaseViewItem
    {
        #region Public

        public string FilePath { get; set; }

        /// <summary>
        /// The comparison is case-sensitive, so "list.XLSX" is not valid. A path with no extension
        /// is not valid either.
        /// </summary>
        public bool IsValid => Path.GetExtension(FilePath) == ".xls" || Path.GetExtension(FilePath) == ".xlsx";

        public string FileName => Path.GetFileNameWithoutExtension(FilePath);

        #endregion
    }
}
