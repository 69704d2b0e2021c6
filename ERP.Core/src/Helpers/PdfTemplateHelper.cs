using ERP.Core.UserControls.Dialogs;
using ERP.Domain.Components.Exporter;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System;
using ZetaLongPaths;

namespace ERP.Core.Helpers
{
    //---------------------------------------------------------------------------------------
    /// <summary>
    /// Static Pdf Template Helper Class
    /// </summary>
    //---------------------------------------------------------------------------------------
    public static class PdfTemplateHelper
    {

        /// <summary>
        /// Tasks that gets the pdf path
        /// </summary>
        /// <param name="CurrentWindow">current window, for dialogs</param>
        /// <param name="filter">active pdf template selector filter</param>
        /// <param name="isFromOrderRows">given that order rows only support the body, we have to filter them out</param>
        public static async Task<string> GetPdfsPath(MetroWindow CurrentWindow, string filter, bool isFromOrderRows = false)
        {
            //find paths
            var templatesRoot = DynaAssetsManager.GetClientPdfTemplatesPath();
            var paths = string.IsNullOrEmpty(templatesRoot) || !Directory.Exists(templatesRoot) ? new string[0] : Directory.GetDirectories(templatesRoot, filter, SearchOption.TopDirectoryOnly);

            //in orders it is not supported the summary, neither the assistant page, so removing it from templates
            if (isFromOrderRows)
                paths = paths.Where(d => Path.GetFileName(d).IndexOf("Summary", StringComparison.OrdinalIgnoreCase) < 0).ToArray();

            //check if there are any paths
            if (!paths.Any())
            {
                // An empty string means no usable template, either because the folder is missing,
                // nothing matches the filter or only summary folders matched.
                return string.Empty;
            }

            //check if there is only one path available
            if (paths.Count() == 1 && ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\" + paths.First().Split('\\').LastOrDefault() + "\\Model\\Body.xml"))
            {
                //get directory name
                return paths.First().Split('\\').LastOrDefault();
            }

            //here there are multiple templates
            var pdfTemplates = new List<string>();

            //check if the model exists then add path
            foreach (var path in paths)
            {
                // Only the last path segment is kept, so entries are folder names relative to the
                // client templates path.
                var dirName = path.Split('\\').LastOrDefault();

                // A folder counts as a template only when it holds Model\Body.xml; folders without
                // it are never offered.
                if (!string.IsNullOrWhiteSpace(dirName))
                {
                    if (ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\" + dirName + "\\Model\\Body.xml"))
                    {
                        //add path
                        pdfTemplates.Add(dirName);
                    }
                }
            }

            //load template selector
            var templateSelector = new PdfTemplateSelector(pdfTemplates, CurrentWindow);
            // The dialog is shown and then awaited until it unloads, since ShowMetroDialogAsync
            // returns before the user has chosen.
            await DialogManager.ShowMetroDialogAsync(CurrentWindow, templateSelector);
            await templateSelector.WaitUntilUnloadedAsync();

            // The choice is read back from the selector's view model after it closes; whitespace
            // or no choice yields an empty string.
            var data = templateSelector.DataContext as PdfTemplateSelectorViewModel;

            return !string.IsNullOrWhiteSpace(data.SelectedTemplate) ? data.SelectedTemplate : string.Empty;
        }
    }
}
