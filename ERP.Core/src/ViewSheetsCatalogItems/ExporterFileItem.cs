/*
 * Describes one sheets catalog item to export, with its target file name and path and its
 * recipient and CC lists. Export runs on a thread pool thread, opens a Crystal viewer view model
 * for the item's Id and asks it for a file path. It returns an empty string on failure.
 */
using System;
using System.Threading.Tasks;
using ERP.Core.ViewModel.SheetsCatalogs;
using ERP.Database.Views;

namespace ERP.Core.ViewSheetsCatalogItems
{
    public class ExporterFileItem : BaseViewItem
    {
        public string FilePath { get; set; }
        public string FileName { get; set; }
        public SheetsCatalogItem Item { get; set; }
        public string Recipients { get; set; }
        public string CcRecipients { get; set; }

        /// <summary>
        /// Only Recipients is checked, so an item with CC recipients alone reports false.
        /// </summary>
        public bool HasRecipients => !string.IsNullOrEmpty(Recipients);

        public ExporterFileItem(SheetsCatalogItem item, string fileName, string filePath)
        {
            Item = item;

            FileName = fileName;
            FilePath = filePath;
        }

        public async Task<string> Export()
        {
            return await Task.Run<string>(() =>
            {
                try
                {
                    using var viewModel = new SheetsCatalogCrystalViewerViewModel(Item.Id);
                    var fileName = viewModel.GetFilePath(FileName, null);

                    // A null or empty path becomes string.Empty, so the result is never null.
                    return !string.IsNullOrEmpty(fileName) ? fileName : string.Empty;
                }
                catch (Exception)
                {

                }

                // Reached only after an exception is swallowed, so callers cannot tell a failure
                // from an empty result.
                return string.Empty;
            });
        }
    }
}
