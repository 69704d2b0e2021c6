/*
 * Handles trip and export actions for an outbound product transaction. RemoveDeliveryFromTripRow
 * finds the live trip rows for the transaction's deliveries, lists them in a confirmation dialog
 * and, on confirmation, soft-deletes them and their pallets. PrintTripDocument saves pending
 * edits, then renders the linked trip to PDF and opens it. Export either saves, while the state is
 * being edited, or goes through TryExport, which may show a loader and calls the static Export up
 * to four times. Export may offer a price email, then collects file paths from several exporters
 * and opens them all at the end.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.Models;
using ERP.Core.Models.Export;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.Components;
using ERP.Core.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        public async Task RemoveDeliveryFromTripRow(MetroDialogSettings metroDialogSettings, ErpDatabaseContainer dbContext)
        {
            // Rows without a delivery contribute 0 through GetValueOrDefault, so the list can hold
            // a 0 as well as real delivery ids.
            var deliveryIds = Model.Entity.ProductTransactionRows
                .Where(x => !x.IsDeleted)
                .Select(x => x.DeliveryId.GetValueOrDefault())
                .ToList();

            // Both order paths are included because the label below uses the sales order when
            // there is one and the production order otherwise.
            var tripRows = await dbContext.TripRows
                            .Where(x => deliveryIds.Contains(x.DeliveryId) && !x.IsDeleted)
                            .Include(x => x.Trip)
                            .Include(x => x.TripRowPallets)
                            .Include(x => x.Delivery.SalesOrderRow.Order)
                            .Include(x => x.Delivery.ProductionOrderRow.Order)
                            .ToListAsync();

            var content = string.Empty;
            // i counts the lines written so far so that a newline is added only between entries:
            // three trip rows give two newlines and no trailing one.
            int i = 0;

            foreach (var tripRow in tripRows.OrderBy(x => x.Trip.DocumentNumber).ThenBy(x => x.Sequence))
            {
                // RowNumber is zero-based and shown plus one, padded to two digits: row 4 of order
                // 120 becomes "120.05". When SalesOrderRowId is null, ProductionOrderRow must be
                // present or this line throws.
                var document = tripRow.Delivery.SalesOrderRowId.HasValue
                    ? $"{tripRow.Delivery.SalesOrderRow.Order.DocumentNumber}.{tripRow.Delivery.SalesOrderRow.RowNumber + 1:00}"
                    : $"{tripRow.Delivery.ProductionOrderRow.Order.DocumentNumber}.{tripRow.Delivery.ProductionOrderRow.RowNumber + 1:00}";

                // The trip sequence is shown the same way, so sequence 0 on trip 35 reads "35.01".
                content += $"{Properties.Resources.Entities_Delivery_Properties_Trip_Label} {tripRow.Trip.DocumentNumber}.{tripRow.Sequence + 1:00} - {Properties.Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label} {document}";
                i++;

                if (i < tripRows.Count)
                {
                    content += Environment.NewLine;
                }
            }

            var result = await DialogManager.ShowMessageAsync(
                            (MetroWindow)Window,
                            Properties.Resources.Default_Messages_DeleteTripRows_Label,
                            content,
                            MessageDialogStyle.AffirmativeAndNegative,
                            metroDialogSettings);

            switch (result)
            {
                // Only the affirmative answer changes anything. Any other result leaves the rows
                // untouched.
                case MessageDialogResult.Affirmative:
                    foreach (var tripRow in tripRows)
                    {
                        // Only flags are set on entities tracked by dbContext, with no SaveChanges
                        // here, so the deletion is persisted only when the caller saves that
                        // context.
                        tripRow.IsDeleted = true;
                        foreach (var pallet in tripRow.TripRowPallets.Where(x => !x.IsDeleted))
                        {
                            pallet.IsDeleted = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// In view mode the model is not required to be valid. In edit mode it must be. Both cases
        /// need a non-zero TripId and the setting enabled.
        /// </summary>
        public bool CanPrintTripDocument()
        {
            if (IsView)
            {
                return !Model.Entity.TripId.IsNullOrZero()
                    && AppSettings.GetValue<bool>("Trips.ShouldPrintTripDocument");
            }

            return IsValid
                && !Model.Entity.TripId.IsNullOrZero()
                && AppSettings.GetValue<bool>("Trips.ShouldPrintTripDocument");
        }

        /// <summary>
        /// Declared async void, so callers cannot await it, and every failure is handled by the
        /// catch below.
        /// </summary>
        public async void PrintTripDocument()
        {
            try
            {
                // While editing, the transaction is saved first so that the fresh context opened
                // below reads the current data. If CanSave fails, the method returns without
                // printing.
                if (!IsView)
                {
                    if (!CanSave())
                    {
                        return;
                    }

                    Model.Save(DbContext);
                }

                // A separate context on the selected connection string keeps the export queries
                // apart from the view model's DbContext.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // ToList runs the query before the TripModel constructor is applied, because
                    // Entity Framework cannot translate a constructor call to SQL.
                    using (var tripModel = dbContext.Trips
                           .Include(x => x.Carrier.City.Province.Region.Country)
                           .Include(x => x.Carrier.VehicleType)
                           .Include(x => x.Driver.City.Province.Region.Country)
                           .Include(x => x.Carrier.Supplier)
                           .Include(x => x.StatusIdComboBoxItem)
                           .Include(x => x.TripRows)
                            .Where(x => x.Id == Model.Entity.TripId && !x.IsDeleted)
                            .ToList()
                            .Select(x => new TripModel(x))
                            .FirstOrDefault()
                        )
                    {
                        PdfExporter<Trip> exporter = new PdfExporter<Trip>()
                        {
                            DataSource = tripModel
                        };

                        // The template is the first one whose type item is named "TripDocument".
                        using (var pdfTemplateModel = new PdfTemplateModel(dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "TripDocument")))
                        {
                            string path = await Exporter.ExportTask(exporter, pdfTemplateModel);
                            // Process.Start opens the exported file with whatever application the
                            // system associates with it.
                            System.Diagnostics.Process.Start(path);
                        };
                    }
                };
            }
            catch (Exception e)
            {
                // Any failure, including a failed save or export, ends here as a snackbar message,
                // with the details written to the console.
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
            }
        }

        /// <summary>
        /// Exporting is allowed only when the transaction type is marked ShouldBePrinted.
        /// </summary>
        public override bool CanExport()
        {
            return Model.TransactionTypeModel.Entity.ShouldBePrinted;
        }

        public async override Task Export()
        {
            // While the state is being edited, this action validates and saves instead of
            // exporting, and returns without producing any file.
            if (Model.IsStateIdEditing)
            {
                var isValid = await Validate();

                if (!isValid)
                {
                    return;
                }

                await SaveAsync();
                return;
            }

            // The edit view passes null for the add view model and itself as the edit view model.
            await TryExport(Model, DbContext, (MetroWindow)Window, null, this, shouldShowLoader: true);
        }

        public async static Task TryExport(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window, DynaOutboundProductTransactionAddViewModel addViewModel, DynaOutboundProductTransactionEditViewModel editViewModel, bool shouldShowLoader)
        {
            ProgressDialogController loader = null;
            if (shouldShowLoader)
            {
                // The progress dialog is set indeterminate because the export reports no
                // measurable progress.
                loader = await DialogManager.ShowProgressAsync(window, string.Empty, string.Empty);
                loader.SetIndeterminate();
            }

            // The retry chain starts at attempt 0.
            await TryExport(model, sourceDbContext, window, addViewModel, editViewModel, attempts: 0);

            // The loader is closed only after the whole retry chain has returned.
            if (loader != null && shouldShowLoader)
            {
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Retries by recursion. Failures at attempts 0, 1 and 2 each trigger another call, and a
        /// failure at attempt 3 stops the chain, so Export runs at most four times. An error
        /// notification is sent for every failure.
        /// </summary>
        public async static Task TryExport(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window, DynaOutboundProductTransactionAddViewModel addViewModel, DynaOutboundProductTransactionEditViewModel editViewModel, int attempts)
        {
            try
            {
                await Export(model, sourceDbContext, window, addViewModel, editViewModel);
            }
            catch (Exception)
            {
                NotificationAlertManager.Send(
                    $"{App.Resources.GetByKey("Entities.Default.Properties.Error.Label")}",
                    $"{App.Resources.GetByKey("Default.Messages.ExportCancelled.Snackbar")}",
                    Notification.Wpf.NotificationType.Error,
                    ""
                );

                if (attempts < 3)
                {
                    await TryExport(model, sourceDbContext, window, addViewModel, editViewModel, attempts + 1);
                }
            }
        }

        /// <summary>
        /// The price-email prompt comes first and runs inside its own try, so the document exports
        /// below run even if that step throws.
        /// </summary>
        public async static Task Export(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, MetroWindow window, DynaOutboundProductTransactionAddViewModel addViewModel, DynaOutboundProductTransactionEditViewModel editViewModel)
        {
            try
            {
                // DDTValue is the address-type id read from settings. It is compared against
                // AddressTypeId in the address book details.
                var DDTValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.AddressBookCustomerAddressTypes:DespatchAdviceValue");
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Customer and destination are loaded untracked, with their address books and
                    // details, only to test for that address type.
                    var customer = await dbContext.Customers.Include(x => x.AddressBooks).Include("AddressBooks.AddressBookDetails").Where(x => x.Id == model.Entity.CustomerId).AsNoTracking().FirstOrDefaultAsync();
                    var suplier = (await dbContext.Destinations.Include(x => x.AddressBooks).Include("AddressBooks.AddressBookDetails").Where(x => x.Id == model.Entity.DestinationId).AsNoTracking().FirstOrDefaultAsync());
                    // The prompt is offered when a set customer, or a set destination, has a
                    // non-deleted address book with a detail of the configured type.
                    if ((!model.Entity.CustomerId.IsNullOrZero() && customer.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue))
                        || (!model.Entity.DestinationId.IsNullOrZero() && suplier.AddressBooks.Where(x => !x.IsDeleted).SelectMany(x => x.AddressBookDetails).Any(x => x.AddressTypeId == DDTValue)))
                    {
                        // Yes sends the price email. No, or closing the box, skips it.
                        switch (MessageBox.Show(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransaction.ConfirmSendPriceEmail.Label"), "", MessageBoxButton.YesNo))
                        {
                            case MessageBoxResult.Yes:
                                await _sendPriceEmail(model, sourceDbContext, addViewModel, editViewModel).ConfigureAwait(true);
                                break;

                            case MessageBoxResult.No:
                                // nothing to do
                                break;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            // Paths are collected in the order they are produced and opened together at the end.
            List<string> generatedFilesPath = new List<string>(); 
            // The main transaction document is always exported and added first.
            generatedFilesPath.Add(await _export(model, sourceDbContext, addViewModel, editViewModel));
            // Printable inherited attachments are opened directly and are never added to
            // generatedFilesPath.
            await _showPrintableLinkedAttachments(model);
            if (ExportHelper.CanExportQualityDocument(model))
            {
                generatedFilesPath.Add(await ExportQualityDocument(model, sourceDbContext));
            }
            // The quality certificate is skipped when IsRalvatia returns true. An empty path means
            // nothing was produced and is not added.
            if (!CustomizedCode.IsRalvatia())
            {
                var qualityCertificateFile = await _exportQuality(model, sourceDbContext);
                if (!string.IsNullOrEmpty(qualityCertificateFile))
                {
                    generatedFilesPath.Add(qualityCertificateFile);
                }
            }
            var newPalletsPaths = await _exportNewPallets(model, window);
            if (newPalletsPaths.Any())
            {
                generatedFilesPath.AddRange(newPalletsPaths);
            }
            if (AppSettings.GetValue<bool>("AdministrativeInformations.IsCMREnabled"))
            {
                var cmrFilePath = await _exportCMR(model, sourceDbContext);
                // An empty CMR path means no CMR was generated, so nothing is added.
                if (!cmrFilePath.Equals(string.Empty))
                {
                    generatedFilesPath.Add(cmrFilePath);
                }
            }
            // Empty entries are filtered out before the order attachment paths are added.
            var labels = await _exportOrderAttachments(model, sourceDbContext);
            if (labels.Any(x => !string.IsNullOrEmpty(x)))
            {
                generatedFilesPath.AddRange(labels.Where(x => !string.IsNullOrEmpty(x)));
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Per-row quality pallet PDFs are produced only when a template of that type
                // exists, starting from the first row.
                if (dbContext.PdfTemplates.Any(x => x.TypeIdComboBoxItem.Name == "ProductTransactionQualityRowPallet"))
                {
                    generatedFilesPath.AddRange(await _exportQuality(model.DynaOutboundProductTransactionRowModels, 0));
                }
            }
            // StartAll opens every collected file at once.
            generatedFilesPath.StartAll();
        }

        private async static Task _showPrintableLinkedAttachments(DynaOutboundProductTransactionModel outboundModel)
        {
            // Returns early when there are no inherited attachments at all.
            if (!outboundModel.InheritedAttachments.Any())
            {
                return;
            }

            // Only attachments flagged IsPrintable are kept, and each is resolved to its full file
            // path.
            var paths = outboundModel.InheritedAttachments
                .Where(x => x.IsPrintable)
                .ToList()
                .Select(x => AttachmentModel.GetFullPath(x))
                .ToList();

            if (paths.Any())
            {
                paths.StartAll();
            }
        }

        /// <summary>
        /// Produces one PDF per row from index to the end of the list, and only when the
        /// transaction's holder deposit is of the quality deposit type. Otherwise it returns an
        /// empty list.
        /// </summary>
        public async static Task<List<string>> _exportQuality(List<DynaOutboundProductTransactionRowModel> productTransactionRowModels, int index)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is switched on for this context, which each row's export object
                // receives.
                dbContext.Configuration.LazyLoadingEnabled = true;
                var files = new List<string>();

                // The first row supplies both the transaction type and the transaction id, so the
                // list must not be empty or FirstOrDefault returns null and this line throws.
                int outboundTransactionTypeId = productTransactionRowModels.FirstOrDefault().OutboundProductTransactionModel.Entity.TransactionTypeId;
                int qualityDepositTypeId = DepositModel.QualityDepositTypesId;
                int productTransactionId = productTransactionRowModels.FirstOrDefault().Entity.ProductTransactionId;
                // The deposit check is made in the database against the saved transaction, not
                // against the in-memory model.
                bool haveReferenceToQualityDeposit = dbContext.ProductTransactions.Any(x => !x.IsDeleted && x.Id == productTransactionId && x.HolderDeposit.DepositTypeId == qualityDepositTypeId);

                if (!outboundTransactionTypeId.IsNullOrZero() && !qualityDepositTypeId.IsNullOrZero() && haveReferenceToQualityDeposit)
                {
                    // The loop moves index forward, so a call that starts at 2 with 5 rows exports
                    // rows 2, 3 and 4.
                    while (index < productTransactionRowModels.Count())
                    {
                        var exporter = new PdfExporter<ProductTransactionRow>();
                        var export = new ProductTransactionQualityRowPalletExport(productTransactionRowModels[index].Entity.Id, dbContext);
                        exporter.DataSource = export;

                        // The template is looked up again on each pass, and the export is named
                        // from its Name.
                        var template = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionQualityRowPallet");
                        var pdfTemplate = new PdfTemplateModel(template);
                        var progress = new Progress<int>();
                        string path = await Exporter.ExportTask(exporter, template.Name, progress: progress);
                        files.Add(path);

                        index++;
                    }
                }

                return files;
            }
        }

        private async static Task<List<string>> _exportOrderAttachments(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext)
        {
            List<string> paths = new List<string>();
            // An empty setting turns the feature off. Only customer-related transactions are
            // searched.
            string attachmentType = AppSettings.GetValue("Advanced.Orders.CustomerConfirmationAttachmentTypeName");
            if (!string.IsNullOrEmpty(attachmentType) && model.IsCustomerRelated)
            {
                // Pallet movements, deleted rows and rows without a delivery are excluded.
                List<int> deliveryIds = model.Entity.ProductTransactionRows
                    .Where(x => !x.IsDeleted && !x.IsPalletMovement && x.DeliveryId.HasValue)
                    .Select(x => x.DeliveryId.Value)
                    .ToList();

                // Only deliveries that come from a sales order row give an order id. Deliveries
                // from production orders are dropped here.
                List<int> orderIds = await sourceDbContext.Deliveries
                    .Where(x => deliveryIds.Contains(x.Id) && x.SalesOrderRowId != null)
                    .Select(x => x.SalesOrderRow.SalesOrderId)
                    .ToListAsync();

                // Matches order attachments whose type name equals the configured one, with
                // TableRecordId holding the order id.
                List<Database.Attachment> attachments = await sourceDbContext.Attachments
                    .Where(x => !x.IsDeleted && orderIds.Contains(x.TableRecordId) && x.AttachmentType.EntityName == "Order" && x.AttachmentType.Name == attachmentType)
                    .AsNoTracking()
                    .ToListAsync();

                foreach (var attachment in attachments)
                {
                    string path = AttachmentModel.GetFullPath(attachment);
                    // Attachments whose file is missing on disk are silently left out.
                    if (System.IO.File.Exists(path))
                    {
                        paths.Add(path);
                    }
                }
            }

            return paths;
        }
    }
}
