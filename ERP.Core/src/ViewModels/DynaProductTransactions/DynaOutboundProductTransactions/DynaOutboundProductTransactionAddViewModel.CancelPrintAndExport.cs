/*
 * Holds the cancel, trip-document printing and export helpers of the outbound transaction add view
 * model, all working on the shared Model and the view model's DbContext. Cancelling rolls back
 * unsaved tracked changes of an existing transaction. Printing the trip document saves the model
 * first and then reads the trip through a separate database context, so the PDF reflects the saved
 * data. The export helpers each produce file paths: pallet label PDFs and label print requests,
 * quality documents, a CMR for foreign destinations, and customer order attachments. Most helpers
 * turn failures into an empty or null result instead of throwing.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using Resources = ERP.Core.Properties.Resources;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.Pdf;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Security.Policy;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    public partial class DynaOutboundProductTransactionAddViewModel : BaseAddViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        #region Methods

        /// <summary>
        /// The rollback runs only for a transaction that already has an Id. A new transaction (Id
        /// null or 0) skips it, so its pending changes stay in the tracker.
        /// </summary>
        public override async Task CancelAsync()
        {
            base.CancelAsync();

            // The Id is cast to int? so the IsNullOrZero extension can be applied to it.
            if (!((int?)Model.Entity.Id).IsNullOrZero())
            {
                // The entries are copied with ToList before the loop, because changing entity
                // states while enumerating the change tracker would alter the sequence being
                // enumerated.
                var entities = DbContext.ChangeTracker.Entries()
                    .Where(x => x.State != EntityState.Unchanged).ToList();

                foreach (var entity in entities)
                {

                    switch (entity.State)
                    {
                        case EntityState.Modified:
                            // Original values are copied back before the entity is marked
                            // Unchanged. Setting the state alone would keep the edited values in
                            // memory while flagging them as clean.
                            entity.CurrentValues.SetValues(entity.OriginalValues);
                            entity.State = EntityState.Unchanged;
                            break;
                        case EntityState.Added:
                            // Detaching an added entity removes it from the context, so a later
                            // SaveChanges will not insert it.
                            entity.State = EntityState.Detached;
                            break;
                        case EntityState.Deleted:
                            // Marking a deleted entity Unchanged cancels the pending delete and
                            // keeps the row as it was.
                            entity.State = EntityState.Unchanged;
                            break;
                    }
                }
            }
        }

        #region Helpers

        private void UpdateRowsRecap()
        {
            // Raises a change notification so bindings re-read RowsRecap.
            NotifyPropertyChanged(nameof(RowsRecap));
        }

        #endregion

        #region PrintTripDocument

        public bool CanPrintTripDocument()
        {
            // All four conditions must hold. For example, a saved and valid transaction with
            // TripId 0 returns false even when the setting is enabled.
            return !Model.Entity.IsNew && IsValid
                                       && !Model.Entity.TripId.IsNullOrZero()
                                       && AppSettings.GetValue<bool>("Trips.ShouldPrintTripDocument");
        }

        public async void PrintTripDocument()
        {
            try
            {
                // If CanSave fails, the method returns without saving or printing anything.
                if (!CanSave())
                {
                    return;
                }

                // The save goes through the shared DbContext before the fresh context below reads
                // the trip.
                Model.Save(DbContext);

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The Include paths load the carrier, driver, status and rows for the
                    // template. ToList runs before Select, so the TripModel constructor runs in
                    // memory rather than in the query. The result is null when the trip is missing
                    // or deleted.
                    var trip = dbContext.Trips
                        .Include("Carrier.City.Province.Region.Country")
                        .Include("Carrier.VehicleType")
                        .Include("Driver.City.Province.Region.Country")
                        .Include("Carrier.Supplier")
                        .Include("StatusIdComboBoxItem")
                        .Include(nameof(TripModel.TripRows))
                        .Where(x => x.Id == Model.Entity.TripId && !x.IsDeleted).ToList()
                        .Select(x => new TripModel(x))
                        .FirstOrDefault();

                    var exporter = new PdfExporter<Trip>()
                    {
                        DataSource = trip
                    };

                    // Takes the first template whose type item is named TripDocument.
                    var template = dbContext.PdfTemplates
                        .FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "TripDocument");

                    var templateModel = new PdfTemplateModel(template);

                    var exportPath = await Domain.Components.Exporter.Exporter.ExportTask<Trip>(exporter, templateModel);
                    // The exported file is opened with its associated application.
                    Process.Start(exportPath);
                    
                }
            }
            catch (Exception e)
            {
                // Any failure, including a failed save, ends here as a snackbar message plus
                // console output.
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e);
            }
        }

        #endregion

        #region Export

        public bool CustomCanExport()
        {
            // The result depends only on the ShouldBePrinted flag of the transaction type.
            return Model.TransactionTypeModel.Entity.ShouldBePrinted;
        }

        public override bool CanExport()
        {
            // The base availability check is overridden to report false, while CustomCanExport
            // holds the transaction-type condition.
            return false;
        }

        public override async Task Export()
        {
            // Passing false makes the progress dialog non-cancelable. It stays indeterminate while
            // the export runs.
            var loader = await DialogManager.ShowProgressAsync(Window, string.Empty, string.Empty, false);
            loader.SetIndeterminate();

            var exportPath = await _export();

            // The single path returned by the export is wrapped in a list so StartAll can open it.
            ProcessExtensions.StartAll(new List<string> { exportPath });
            await loader.CloseAsync();
        }

        /// <summary>
        /// When the deposit is not UDC-handled, this returns an empty list and touches nothing.
        /// Otherwise each row whose product group is UDC-handled and label-required goes one of two
        /// ways. External-printing rows have their pallets prompted, flagged and logged as print
        /// requests. All other rows are passed to the overload that renders pallet label PDFs.
        /// </summary>
        private async Task<List<string>> _exportNewPallets()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //IF IsHandled IS TRUE, MEANS THAT PRODUCTTRANSACTIONROWS SHOULD BE HANDLED TO CREATE UDC/CLOSE THEM OR WHATEVER
                if (Model.Deposit.IsUdcHandled)
                {
                    var productTransactionRowsList = new List<ProductTransactionRow>();

                    var externalPrintingLabels = new List<Pallet>();
                    var productTransactionRows = dbContext.ProductTransactionRows
                        .AsNoTracking()
                        .Where(x => x.ProductTransactionId == Model.Entity.Id);

                    foreach (var productTransactionRow in productTransactionRows)
                    {
                        var model = new DynaOutboundProductTransactionRowModel(productTransactionRow);
                        if (model.ProductGroup.IsUdcHandled && model.ProductGroup.IsLabelRequired)
                        {
                            if (model.ProductGroup.IsExternalLabelPrinting)
                            {
                                // These are the pallets of this row that are neither printed nor
                                // deleted. This query is tracked, so the HasBeenPrinted flags set
                                // later are saved by SaveChanges.
                                var palletsToPrint = dbContext.Pallets
                                    .Where(x => x.InboundProductTransactionRowId == productTransactionRow.Id && !x.HasBeenPrinted && !x.IsDeleted)
                                    .ToList();

                                if (palletsToPrint.Any())
                                {
                                    // Only the pallets the user selects in the dialog are queued.
                                    // An empty selection adds nothing.
                                    var selectedPallets = await DialogsManager.PromptConfirmPrintLabelsWithSelect(Window, palletsToPrint);
                                    foreach (var selectedPallet in selectedPallets)
                                    {
                                        externalPrintingLabels.Add(selectedPallet);
                                    }
                                }
                            }
                            else
                            {
                                productTransactionRowsList.Add(productTransactionRow);
                            }
                        }
                    }

                    if (externalPrintingLabels.Any())
                    {
                        var pdfSettings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = "Pdf",
                            NegativeButtonText = Resources.Default_Tooltips_Print_Text
                        };

                        // The affirmative button is labelled Pdf. Choosing it switches the request
                        // to the PDF variant; any other answer keeps the plain print request.
                        var answer = await DialogManager.ShowMessageAsync(Window, Resources.Entities_BomDetail_Properties_LabelType_Label, string.Empty, MessageDialogStyle.AffirmativeAndNegative, pdfSettings);
                        var isExportingPdf = answer == MessageDialogResult.Affirmative;

                        var dataTransferType = DrDataTransferClass.LabelPrintRequest;
                        if (isExportingPdf)
                        {
                            dataTransferType = DrDataTransferClass.LabelPrintRequestPdf;
                        }

                        foreach (var externalPrintingLabel in externalPrintingLabels)
                        {
                            // Each queued pallet is flagged as printed and gets one sync log entry
                            // carrying the chosen transfer type and the pallet Id.
                            externalPrintingLabel.HasBeenPrinted = true;
                            SyncDataLog.Write(
                                dbContext, 
                                dataTransferType, 
                                externalPrintingLabel.Id);
                        }

                        dbContext.SaveChanges();
                    }

                    // The rows not handled by external printing are rendered starting from the
                    // first one, index 0.
                    var files = await _exportNewPallets(productTransactionRowsList, 0);
                    return files;
                }
            }
            return new List<string>();
        }

        /// <summary>
        /// A row is included when it is not deleted and its BOM detail requires quality control
        /// with a BOM Type other than 1. Returns an empty string when no row qualifies, and null
        /// after reporting an exception.
        /// </summary>
        private async Task<string> _exportQuality(bool sendableCopy = false, Action<string> callback = null)
        {
            try
            {
                var rows = new ObservableCollection<DynaOutboundProductTransactionRowModel>();
                foreach (var row in DbContext.ProductTransactionRows.Where(x =>
                    !x.IsDeleted && x.ProductTransactionId == Model.Entity.Id).ToList())
                {
                    // Each row is reloaded by Id with DefaultIncludes, so BomDetail and its Bom
                    // are available for the filter.
                    var item = new DynaOutboundProductTransactionRowModel(row.Id, DbContext,
                        DynaOutboundProductTransactionRowModel.DefaultIncludes);
                    if (item.BomDetail != null && item.BomDetail.IsCqNeeded && item.BomDetail.Bom.Type != 1)
                    {
                        rows.Add(item);
                    }
                }

                if (rows.Count == 0)
                {
                    return string.Empty;
                }

                var exportList = new List<DynaOutboundProductTransactionRowModel>(rows);
                var exporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = exportList
                };

                var template = new PdfTemplateModel(DbContext.PdfTemplates.FirstOrDefault(x =>
                    x.TypeIdComboBoxItem.Name == "QualityDocument"));
                var report = "";

                report = await Domain.Components.Exporter.Exporter.ExportTask<ProductTransaction>(exporter, template, progress: new Progress<int>());

                return report;
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Walks the rows from index onward and produces one PDF per row that still has pallets not
        /// downloaded, not printed and not deleted. For example, with three rows where the second
        /// has no such pallets, two files are returned. The ProductTransactionRowPallet objects are
        /// built in memory only, to feed the template.
        /// </summary>
        private async Task<List<string>> _exportNewPallets(List<ProductTransactionRow> productTransactionRows, int index)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets navigation properties of entities loaded here be fetched on
                // first access while this context is open.
                dbContext.Configuration.LazyLoadingEnabled = true;
                var files = new List<string>();
                while (index < productTransactionRows.Count)
                {
                    var rowId = productTransactionRows[index].Id;

                    // The no-tracking copy is used only to build the report. The flags are set
                    // through the tracked query below with the same filter, because changes to
                    // no-tracking entities would not be saved.
                    var pallets = dbContext.Pallets
                        .AsNoTracking()
                        .Where(x => x.InboundProductTransactionRowId == rowId && !x.HasBeenDownloaded && !x.HasBeenPrinted && !x.IsDeleted).ToList();

                    // A row without pallets produces no file, and the loop moves on.
                    if (!pallets.Any())
                    {
                        index++;
                        continue;
                    }

                    var exporter = new PdfExporter<ProductTransactionRowPallet>();
                    var list = new List<DynaInboundProductTransactionRowPalletModel>();
                    foreach (var pallet in pallets)
                    {
                        var toAdd = new ProductTransactionRowPallet()
                        {
                            ProductTransactionRowId = rowId,
                            PalletId = pallet.Id,
                            Quantity = pallet.Quantity,
                        };

                        var model = new DynaInboundProductTransactionRowPalletModel(toAdd);
                        list.Add(model);
                    }

                    exporter.DataSource = list;

                    var template = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");
                    var templateModel = new PdfTemplateModel(template);


                    var report = await Domain.Components.Exporter.Exporter.ExportTask<ProductTransactionRowPallet>(exporter, templateModel, progress: new Progress<int>());
                    files.Add(report);

                    foreach (var pallet in dbContext.Pallets.Where(x => x.InboundProductTransactionRowId == rowId && !x.HasBeenDownloaded && !x.HasBeenPrinted && !x.IsDeleted))
                    {
                        pallet.HasBeenPrinted = true;
                    }

                    index++;
                }

                // Changes are saved once after all rows. If an export throws partway through, none
                // of this call's HasBeenPrinted flags are saved.
                await dbContext.SaveChangesAsync();
                return files;
            }
        }

        /// <summary>
        /// A CMR is produced only when the destination's country code differs from the configured
        /// administrative country. If there is no destination, the plant's country code is used
        /// instead. When the destination is set, the plant is ignored. Returns an empty string for
        /// a domestic or missing target and after any exception.
        /// </summary>
        private async Task<string> _exportCMR()
        {
            try
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The transaction is reloaded by Id with DefaultIncludes, so the City,
                    // Province, Region and Country chain is available for the comparison.
                    var model = new DynaOutboundProductTransactionModel(Model.Entity.Id, DbContext, DynaOutboundProductTransactionModel.DefaultIncludes);

                    if (model.Entity.Destination != null)
                    {
                        if (model.Entity.Destination.City.Province.Region.Country.Code != AppSettings.GetValue("AdministrativeInformations.Country"))
                        {
                            var exporter = new PdfExporter<ProductTransaction>()
                            {
                                DataSource = new List<DynaOutboundProductTransactionModel>() { model }
                            };

                            // This template is looked up by its Name, not by its type item.
                            var template = new PdfTemplateModel(DbContext.PdfTemplates.FirstOrDefault(x => x.Name == "CMR"));
                            var report = await Domain.Components.Exporter.Exporter.ExportTask<ProductTransaction>(exporter, template, progress: new Progress<int>());

                            return report;
                        }
                        else
                            return string.Empty;
                    }
                    else if (model.Entity.Plant != null)
                    {
                        if (model.Entity.Plant.City.Province.Region.Country.Code != AppSettings.GetValue("AdministrativeInformations.Country"))
                        {
                            var exporter = new PdfExporter<ProductTransaction>()
                            {
                                DataSource = new List<DynaOutboundProductTransactionModel>() { model }
                            };

                            var template = new PdfTemplateModel(DbContext.PdfTemplates.FirstOrDefault(x => x.Name == "CMR"));
                            var report = await Domain.Components.Exporter.Exporter.ExportTask<ProductTransaction>(exporter, template, progress: new Progress<int>());

                            return report;
                        }
                        else
                            return string.Empty;
                    }
                    else
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return string.Empty;
            }
        }

        private async Task<string> _exportQualityDocument(bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                List<PalletModel> copies = new List<PalletModel>(); 

                // The status Id comes from settings. Pallets with any other CQControlId are left
                // out of the document.
                int suitablePallet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");

                foreach (var transactionRow in Model.DynaOutboundProductTransactionRowModels)
                {
                    // getting all the pallets with quality type as suitable 
                    foreach(var pallet in transactionRow.PalletModels.Where(x => x.Entity.CQControlId == suitablePallet))
                    {
                        // The list holds the row models' own PalletModel instances, not new
                        // objects.
                        copies.Add(pallet); 
                    }
                }

                // create exporter
                var exporter = new PdfExporter<Pallet>()
                {
                    DataSource = copies
                };

                var report = ""; 
                var template = await DbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "QualityDocument")
                    .FirstOrDefaultAsync();

                // The template model is disposed when this block ends, after the export has
                // completed.
                using (var templateModel = new PdfTemplateModel(template))
                {
                    // export doc
                    var attachmentType = DbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");
                    {
                        // When no attachment type named OutboundProductTransaction exists, a null
                        // base path is passed to the exporter.
                        report = await Domain.Components.Exporter.Exporter.ExportTask<Pallet>(exporter,
                            templateModel, attachmentType?.AbsoluteBasePath, progress: new Progress<int>());
                    }
                    
                }

                // set page number on all pallets
                PdfUtils.SetPageNumbers(report, copies.Count(), App.Resources);

                // dispose all palletmodels created
                foreach (var copy in copies)
                {
                    // Page numbers are stamped before this loop. Disposing here also disposes the
                    // PalletModel instances held by the row models.
                    copy.Dispose();
                }

                return report; 
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// Returns paths only when a customer-confirmation attachment type name is configured and
        /// the transaction is customer related; otherwise it returns an empty list.
        /// </summary>
        private async Task<List<string>> _exportOrderAttachments()
        {
            var paths = new List<string>();
            var attachmentType = AppSettings.GetValue("Advanced.Orders.CustomerConfirmationAttachmentTypeName");
            if (!string.IsNullOrEmpty(attachmentType) && Model.IsCustomerRelated)
            {
                // Delivery Ids are taken from non-deleted rows that are not pallet movements and
                // have a delivery.
                var deliveryIds = Model.Entity.ProductTransactionRows
                    .Where(x => !x.IsDeleted && !x.IsPalletMovement && x.DeliveryId.HasValue)
                    .Select(x => x.DeliveryId.Value).ToList();
                // Only deliveries linked to a sales order row contribute an order Id. Two
                // deliveries of the same order give a repeated Id, but the Contains filter below
                // still matches each attachment once.
                var orderIds = await DbContext.Deliveries.Where(x =>deliveryIds.Contains(x.Id) && x.SalesOrderRowId != null)
                    .Select(x => x.SalesOrderRow.SalesOrderId).ToListAsync();
                // Attachments must belong to those orders, carry the Order entity name and match
                // the configured type name.
                var attachments = await DbContext.Attachments.AsNoTracking().Where(x => !x.IsDeleted && orderIds.Contains(x.TableRecordId) && x.AttachmentType.EntityName == "Order" && x.AttachmentType.Name == attachmentType).ToListAsync();
                foreach (var attachment in attachments)
                {
                    var path = AttachmentModel.GetFullPath(attachment);
                    // Attachments whose file is missing on disk are skipped without notice.
                    if (System.IO.File.Exists(path))
                    {
                        paths.Add(path);
                    }
                }
            }

            return paths;
        }

        #endregion

        #endregion
    }
}
