/*
 * Produces PDF documents through the shared Exporter and updates records around each export. The
 * quality-document check reads app settings. The inbound export builds product models from ids and
 * opens the produced file. The trip export picks a template type, prompting the user only when a
 * client template file exists, exports each trip through _exportTripPDF, and stamps PrintedAt on
 * trips whose file name came back non-empty. The list and single-trip overloads share the prompt
 * and the template lookup but handle errors differently: the list version collects the document
 * numbers that failed, while the single version returns null.
 */
namespace ERP.Core.Helpers
{
    using System;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;
    using Database;
    using static Domain.DatabaseContextManager;
    using Domain.Utilities;
    using Domain.Components;
    using Domain.Components.Exporter;
    using Domain.Components.Exporter.FormatExporter;
    using Domain.Components.NotificationAlert;
    using Exporter = Domain.Components.Exporter.Exporter;
    using Components;
    using Models;
    using System.Collections.Generic;
    using ZetaLongPaths;
    using Domain.Interfaces;
    using static Properties.Resources;
    using ViewModels.Dialogs;
    using Notification.Wpf;

    public class ExportHelper
    {
        /// <summary>
        /// Returns true for the customized client in every case. Otherwise, when the setting is on,
        /// it returns true only if at least one pallet on any row carries the quality-control id
        /// configured as suitable. When the setting is off, it returns false without looking at the
        /// model.
        /// </summary>
        public static bool CanExportQualityDocument(DynaOutboundProductTransactionModel model)
        {
            if (CustomizedCode.IsRalvatia())
            {
                return true;
            }
            else if (AppSettings.GetValue<bool>("Outbounds.ShouldExportQualityDocument"))
            {
                var qualityStatus = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");
                return model.DynaOutboundProductTransactionRowModels.Any(x => x.ProductTransactionRowPallets.Any(y => y.Pallet.CQControlId == qualityStatus));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// All products go into a single export, so the returned list holds at most one path. On
        /// failure an error notification is sent and an empty list is returned.
        /// </summary>
        public static async Task<List<string>> ExportInboundProductTransaction_NoUDC(List<int> productIds)
        {
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is enabled, so related entities the models reach are loaded on
                // access while this context stays open.
                dbContext.Configuration.LazyLoadingEnabled = true;
                var files = new List<string>();

                var items = new List<ProductModel>();
                foreach (var productId in productIds)
                    items.Add(new ProductModel(productId, dbContext));
                var exporter = new PdfExporter<ProductTransactionRow>
                {
                    DataSource = items
                };

                try
                {
                    var file = await Exporter.ExportTask(
                        exporter,
                        "InboundProductTransaction_NoUDC",
                        null,
                        null,
                        new Progress<int>());

                    // An empty or whitespace path is treated as a failure: throwing sends control
                    // to the catch, which raises the notification.
                    if (!string.IsNullOrWhiteSpace(file))
                    {
                        files.Add(file);
                    }
                    else
                        throw new Exception();

                    files.StartAll();
                }
                catch (Exception)
                {
                    NotificationAlertManager.Send("", Entities_ReturnManager_Properties_PrintingLabelsFail_Label, NotificationType.Error, "");
                }

                return files;
            }
        }

        /// <summary>
        /// Both checks read the file system on every access. When neither client template exists,
        /// the prompt is skipped and the plain Trip type is used.
        /// </summary>
        private static bool HasTripClosedTemplate => ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\TripClosed\\Model\\Body.xml");
        private static bool HasTripDocumentTemplate => ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + "\\TripDocument\\Model\\Body.xml");

        /// <summary>
        /// Returns the paths together with the failed document numbers joined by ';'. Choosing
        /// Abort yields an empty list and an empty string.
        /// </summary>
        public static async Task<(List<string> filePaths, string errors)> ExportTripPDF(List<int> tripIds, MahApps.Metro.Controls.MetroWindow window)
        {
            var printType = TripPDFPrintResultType.Abort;
            if (!HasTripClosedTemplate && !HasTripDocumentTemplate)
            {
                printType = TripPDFPrintResultType.Trip;
            }
            else
            {
                printType = await UserControls.ApplicationFunctionalities.DialogsManager.PromptSelectTripPdf(window);
                if (printType == TripPDFPrintResultType.Abort)
                {
                    return (new List<string>(), string.Empty);
                }
            }

            var loader = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowProgressAsync(window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            var filePaths = new List<string>();
            var errors = new List<string>();
            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;

                // The template row is matched by comparing the enum's name with the combo box item
                // name. FirstOrDefault may return null, and that value is passed on as is.
                var templateName = printType.ToString();
                var template = dbContext.PdfTemplates
                    .FirstOrDefault(x => !x.IsDeleted && x.TypeIdComboBoxItem.Name == templateName);

                // Trips come back in database order, not in the order of tripIds.
                var trips = await dbContext.Trips.Where(x => tripIds.Contains(x.Id)).ToListAsync();
                foreach (var trip in trips)
                {
                    try
                    {
                        var fileName = await _exportTripPDF(trip, template);
                        if (!string.IsNullOrEmpty(fileName))
                        {
                            trip.PrintedAt = DateTime.Now;
                        }
                        // The name is added even when it is empty; only PrintedAt depends on it
                        // being non-empty.
                        filePaths.Add(fileName);
                    }
                    catch (Exception)
                    {
                        // A failing trip adds its document number, or an empty string, to errors,
                        // and the loop continues with the next trip.
                        errors.Add(trip.DocumentNumber ?? "");
                    }
                }
                // One save after the loop persists every PrintedAt stamp together, and the
                // progress dialog is closed after that save.
                await dbContext.SaveChangesAsync();
                await loader.CloseAsync();
                return (filePaths, string.Join(";", errors));
            }
        }

        /// <summary>
        /// Both wrapper models are disposed when the export task completes or throws.
        /// </summary>
        private static async Task<string> _exportTripPDF(Trip trip, PdfTemplate pdfTemplate)
        {
            using (var tripModel = new TripModel(trip))
            {
                var exporter = new PdfExporter<Trip>
                {
                    DataSource = tripModel,
                };
                using (var pdfTmplModel = new PdfTemplateModel(pdfTemplate))
                {
                    return await Exporter.ExportTask(
                        exporter,
                        pdfTmplModel,
                        null,
                        null,
                        new Progress<int>());
                }
            }
        }

        /// <summary>
        /// Single-trip variant. It returns the file name, an empty string on Abort, and null when
        /// the lookup, the export or the save throws.
        /// </summary>
        public static async Task<string> ExportTripPDF(int tripId, MahApps.Metro.Controls.MetroWindow window)
        {
            var printType = TripPDFPrintResultType.Abort;
            if (!HasTripClosedTemplate && !HasTripDocumentTemplate)
            {
                printType = TripPDFPrintResultType.Trip;
            }
            else
            {
                printType = await UserControls.ApplicationFunctionalities.DialogsManager.PromptSelectTripPdf(window);
                if (printType == TripPDFPrintResultType.Abort)
                {
                    return string.Empty;
                }
            }

            try
            {
                using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = true;
                    var trip = dbContext.Trips
                        .Where(x => x.Id == tripId)
                        .FirstOrDefault();

                    var templateName = printType.ToString();
                    var template = dbContext.PdfTemplates
                        .FirstOrDefault(x => !x.IsDeleted && x.TypeIdComboBoxItem.Name == templateName);

                    var fileName = await _exportTripPDF(trip, template);
                    // PrintedAt is saved only when the export produced a non-empty name.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        trip.PrintedAt = DateTime.Now;
                        await dbContext.SaveChangesAsync();
                    }
                    return fileName;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
