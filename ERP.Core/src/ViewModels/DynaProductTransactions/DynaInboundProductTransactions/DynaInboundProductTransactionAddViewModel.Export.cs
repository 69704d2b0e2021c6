/*
 * Produces the printable output of an inbound product transaction: pallet labels, a quality
 * document, a no-UDC document, a transaction-type document, a recap and an order-status report,
 * each collected as the strings the exporter returns. Export is the entry point for labels. For
 * UDC-handled deposits it splits label-requiring rows three ways: pallets already tied to
 * production order rows are flagged and logged once the operator confirms, some rows are sent to a
 * connected label printer, and the remaining rows are rendered to PDF by _export. Each method
 * opens its own database context, and flags set in a loop are saved through that context after the
 * loop ends. The template and recap exports catch any exception, show a snackbar message and
 * return an empty list.
 */
using DynaConnect;
using DynaConnect.ZEBRA;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.Properties;
using Resources = ERP.Core.Properties.Resources;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using Humanizer;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Threading.Tasks;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Collects the results of every label and document export that applies. A deposit that is
        /// not UDC-handled skips all label work and reaches only the quality and no-UDC exports
        /// below.
        /// </summary>
        public async Task<List<string>> Export()
        {
            var files = new List<string>();

            // A single context serves every query here, so pallets loaded from it are tracked, and
            // the HasBeenPrinted flags set later are written by the one SaveChanges call.
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (Model.Deposit.IsUdcHandled)
                {
                    // Rows whose labels still have to be produced here, either by the connected
                    // printer or as PDF; a row is removed once a printer request has been sent for
                    // it.
                    var productTransactionRowModelsList = new List<DynaInboundProductTransactionRowModel>();
                    // Pallets tied to a production order row; these are only flagged as printed
                    // and logged, not exported.
                    var externalPrintingLabels = new List<ProductTransactionRowPallet>();
                    Model.ClearDynaInboundProductTransactionRowModels();
                    foreach (var productTransactionRowModel in Model.DynaInboundProductTransactionRowModels)
                    {
                        // Only rows whose product group is UDC-handled and requires labels are
                        // considered; every other row produces no label.
                        if (productTransactionRowModel.ProductGroup.IsUdcHandled && productTransactionRowModel.ProductGroup.IsLabelRequired)
                        {
                            if (productTransactionRowModel.ProductGroup.IsExternalLabelPrinting)
                            {
                                // When the row itself references a production order row, every
                                // non-deleted pallet of the row counts as externally labelled.
                                if (productTransactionRowModel.Entity.ProductionOrderRowId != null)
                                {
                                    // The query is deferred and runs when the foreach below
                                    // enumerates it.
                                    var pallets = ((IQueryable<ProductTransactionRowPallet>)dbContext.ProductTransactionRowPallets)
                                        .Include(x => x.Pallet)
                                        .Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id && !x.IsDeleted);

                                    foreach (var item in pallets)
                                    {
                                        externalPrintingLabels.Add(item);
                                    }
                                }
                                else
                                {
                                    // Without a row-level link, pallets are split by their own
                                    // link: linked pallets go to the external list, and the row is
                                    // kept for local printing if at least one pallet is unlinked.
                                    // For example, linked pallet A and unlinked pallet B put A in
                                    // the external list and the row in the local list; a row with
                                    // no pallets lands in neither.
                                    var pallets = await ((IQueryable<ProductTransactionRowPallet>)dbContext.ProductTransactionRowPallets)
                                        .Include(x => x.Pallet)
                                        .Where(x => x.ProductTransactionRowId == productTransactionRowModel.Entity.Id && !x.IsDeleted)
                                        .ToListAsync();

                                    if (pallets.Any(x => x.Pallet.ProductionOrderRowId != null))
                                    {
                                        foreach (var item in pallets.Where(x => x.Pallet.ProductionOrderRowId != null))
                                        {
                                            externalPrintingLabels.Add(item);
                                        }
                                    }

                                    if (pallets.Any(x => x.Pallet.ProductionOrderRowId == null))
                                    {
                                        productTransactionRowModelsList.Add(productTransactionRowModel);
                                    }
                                }
                            }
                            else
                            {
                                // Label-required rows whose group does not use external printing
                                // always go to local printing.
                                productTransactionRowModelsList.Add(productTransactionRowModel);
                            }
                        }
                    }

                    if (externalPrintingLabels.Any())
                    {
                        // confirm if the operator is sure that they want to reprint the labels
                        bool confirmReprint = await DialogsManager.PromptConfirmPrintLabels(Window);
                        // Declining drops every external label, so none of them is flagged or
                        // logged.
                        if (!confirmReprint)
                        {
                            externalPrintingLabels.Clear();
                        }
                    }

                    if (externalPrintingLabels.Any())
                    {
                        var settings = new MetroDialogSettings
                        {
                            AffirmativeButtonText = "Pdf",
                            NegativeButtonText = Resources.Default_Tooltips_Print_Text,
                        };

                        // The affirmative button is labelled Pdf and the negative one uses the
                        // print tooltip text; the answer only decides the log type.
                        var labelTypeResult = await DialogManager.ShowMessageAsync((MahApps.Metro.Controls.MetroWindow)Window, Resources.Entities_BomDetail_Properties_LabelType_Label, string.Empty, MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative, settings);

                        // Print is the default, so any result other than Affirmative is logged as
                        // Print.
                        var logType = DrDataTransferClass.Print;
                        if (labelTypeResult == MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative)
                        {
                            logType = DrDataTransferClass.ExternalManual;
                        }

                        foreach (var prt in externalPrintingLabels)
                        {
                            prt.Pallet.HasBeenPrinted = true;
                            // Log entries are only added to the context here; the SaveChanges
                            // after the loop stores them together with the flags.
                            SyncDataLog.WriteNoSave(dbContext, logType, prt.PalletId, Model.Entity.Id);
                        }

                        dbContext.SaveChanges();
                    }

                    // Printer requests are attempted only when BaseHelper reports a connection;
                    // otherwise every collected row falls through to the PDF export.
                    if (BaseHelper.IsConnected && productTransactionRowModelsList.Count > 0)
                    {
                        // Iterating over a copy lets rows be removed from the original list inside
                        // the loop.
                        foreach (var r in productTransactionRowModelsList.ToList())
                        {
                            // Rows whose product group code cannot be printed stay in the list and
                            // are exported as PDF below.
                            if (BaseHelper.CanPrintLabel(r.ProductGroup.Code))
                            {
                                DynaConnectivityHelper.Request(dbContext, AuthenticationHelper.CurrentUser.Id, "ZEBRA#PrintLabelRow", r.Entity.Id, Model.Deposit.Code);
                                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Pallet.Properties.PrintRequested.Label"), string.Empty, Notification.Wpf.NotificationType.Success);
                                productTransactionRowModelsList.Remove(r);
                            }
                        }
                    }

                    if (productTransactionRowModelsList.Count > 0 && productTransactionRowModelsList.Any())
                    {
                        // The start index sets how many passes _export makes. With IsMilalor it
                        // starts at the last row, so 3 rows give index 2 and a single pass.
                        // Otherwise it starts at 0 and writes one file per row.
                        if (CustomizedCode.IsMilalor())
                        {
                            files.AddRange(await _export(productTransactionRowModelsList, productTransactionRowModelsList.Count - 1));
                        }
                        else
                        {
                            files.AddRange(await _export(productTransactionRowModelsList, 0));
                        }
                    }
                }

                // The quality export runs whenever a template of this type exists, covers all
                // rows, and runs for both UDC and non-UDC deposits.
                if (dbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "ProductTransactionQualityRowPallet").Any())
                {
                    files.AddRange(await _exportQuality(Model.DynaInboundProductTransactionRowModels, 0));
                }

                // For non-UDC deposits this export is used only if the client's template body file
                // exists; it receives the product id of every row, duplicates included.
                if (!Model.Deposit.IsUdcHandled && ZlpIOHelper.FileExists(DynaAssetsManager.GetClientPdfTemplatesPath() + @"\InboundProductTransaction_NoUDC\Model\Body.xml"))
                {
                    files.AddRange(await ExportHelper.ExportInboundProductTransaction_NoUDC(Model.DynaInboundProductTransactionRowModels.Select(x => x.Entity.ProductId).ToList()));
                }
            }

            return files;
        }

        /// <summary>
        /// Writes pallet label PDFs for the rows from index to the end of the list and flags their
        /// pallets as printed; the caller chooses the start index.
        /// </summary>
        private async Task<List<string>> _export(List<DynaInboundProductTransactionRowModel> productTransactionRowModels, int index)
        { 
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = true;

                var files = new List<string>();

                while (index < productTransactionRowModels.Count())
                {
                    var exporter = new PdfExporter<ProductTransactionRowPallet>();
                    if (CustomizedCode.IsMilalor())
                    {
                        // With IsMilalor the data source holds the pallet model lists of all rows
                        // rather than those of a single row.
                        exporter.DataSource = productTransactionRowModels.Select(x => x.DynaInboundProductTransactionRowPalletModels).ToList();
                    }
                    else
                    {
                        // Otherwise each pass exports only the pallets of the row at index.
                        exporter.DataSource = productTransactionRowModels[index].DynaInboundProductTransactionRowPalletModels;
                    }

                    var pdfTemplateEntity = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransactionRowPallet");
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplateEntity);

                    Progress<int> progress = new Progress<int>();
                    // The template handed to the export comes from CustomizedCode, chosen from the
                    // production order row and the product of the row at index.
                    var exportedTemplate = await Exporter.ExportTask(exporter, CustomizedCode.GetProductTransactionRowPalletCustomizedPdfType(productTransactionRowModels[index].ProductionOrderRowId, productTransactionRowModels[index].ProductId), null, null, progress, false, true);
                    files.Add(exportedTemplate);

                    // after the file has been created set the pallets as HasBeenPrinted
                    foreach (var item in productTransactionRowModels[index].DynaInboundProductTransactionRowPalletModels)
                    {
                        // Each pass flags only the pallets of the row at index; First throws if a
                        // pallet id is not found through this context.
                        item.Entity.Pallet.HasBeenPrinted = true;
                        // The pallet models were read in a context of their own, so the flag is
                        // stored through this one.
                        dbContext.Pallets.First(x => x.Id == item.Entity.PalletId).HasBeenPrinted = true;
                    }

                    // go to next product transaction row
                    index++;
                }

                // All flags set in the loop are stored in one save after the loop, so an exception
                // during any export leaves none of them stored.
                await dbContext.SaveChangesAsync();

                return files;
            }
        }

        /// <summary>
        /// Exports the transaction using the PDF template configured on its transaction type.
        /// </summary>
        public async Task<List<string>> ExportTransactionTypeTemplate()
        {
            try
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var files = new List<string>();

                    var exporter = new PdfExporter<ProductTransaction>();
                    // The data source is built with the view model's DbContext; the local context
                    // is used only to find the template.
                    exporter.DataSource = new DynaInboundProductTransactionModel(Model.Entity.Id, DbContext, DynaInboundProductTransactionModel.DefaultIncludes);

                    // FirstOrDefault gives null when no template has that id, and that null is
                    // passed to PdfTemplateModel.
                    var pdfTemplateEntity = dbContext.PdfTemplates.FirstOrDefault(x => x.Id == Model.Entity.TransactionType.PdfTemplateId);
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplateEntity);

                    var exportedTemplate = await Exporter.ExportTask(exporter, pdfTemplateModel, null, null, null, false, true);

                    files.Add(exportedTemplate);

                    return files;
                }
            }
            catch (Exception ex)
            {
                // Any failure while building or exporting is shown to the user and written to the
                // console, and callers get an empty list instead of an exception.
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// Forwards to _exportRecap and returns its list unchanged.
        /// </summary>
        public async Task<List<string>> ExportRecap(bool sendableCopy = false)
        {
            var files = await _exportRecap(sendableCopy);

            return files;
        }

        private async Task<List<string>> _exportRecap(bool sendableCopy = false)
        {
            try
            {
                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var files = new List<string>();

                    var exporter = new PdfExporter<ProductTransaction>();
                    exporter.DataSource = new DynaInboundProductTransactionModel(Model.Entity.Id, DbContext, DynaInboundProductTransactionModel.DefaultIncludes);

                    // Same flow as ExportTransactionTypeTemplate, except that the template is the
                    // first one whose type is named InboundProductTransaction.
                    var pdfTemplateEntity = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "InboundProductTransaction");
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplateEntity);

                    var exportedTemplate = await Exporter.ExportTask(exporter, pdfTemplateModel, null, null, null, false, true);

                    files.Add(exportedTemplate);

                    return files;
                }
            }
            catch (Exception ex)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(ex.ToString());
                return new List<string>();
            }
        }

        /// <summary>
        /// Gathers the production order rows linked to this transaction's rows and renders them
        /// into one OrderStatus PDF. The list stays empty when no rows are found or the exporter
        /// returns an empty string.
        /// </summary>
        private async Task<List<string>> _exportProductionOrderRows()
        {
            var toBePrinted = new List<string>();

            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Direct links come from non-deleted rows with a nonzero ProductionOrderRowId.
                var productionOrderRows = Model.Entity.ProductTransactionRows.Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRowId != 0 && !x.IsDeleted)
                    .Select(x => x.ProductionOrderRowId.Value).ToList();

                // Rows taken from purchase orders add the production order row of their purchase
                // order row, when it has one.
                foreach (var purchaseOrderRowId in Model.Entity.ProductTransactionRows.Where(x => x.PurchaseOrderRowId != null && x.PurchaseOrderRowId != 0 && !x.IsDeleted).Select(x => x.PurchaseOrderRowId.Value).ToList())
                {
                    var productionOrderRowId = dbContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRowId).Select(x => x.ProductionOrderRowId).FirstOrDefault();
                    if (productionOrderRowId != null)
                    {
                        productionOrderRows.Add(productionOrderRowId.Value);
                    }
                }

                foreach (var deliveryId in Model.Entity.ProductTransactionRows.Where(x => x.DeliveryId != null && x.DeliveryId != 0 && !x.IsDeleted).Select(x => x.DeliveryId.Value).ToList())
                {
                    // For a delivery with a sales order row, the matching row is a production
                    // order row of a locked order with the same order id and row number. Otherwise
                    // the delivery's own production order row is used.
                    var delivery = dbContext.Deliveries.Include("SalesOrderRow").Include("ProductionOrderRow").Where(x => x.Id == deliveryId).FirstOrDefault();

                    if (delivery.SalesOrderRow != null)
                    {
                        // If nothing matches, FirstOrDefault gives 0; that id loads no row below
                        // and is skipped by the null check.
                        var productionOrderRowId = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted && x.Order.IsLocked && x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId && x.RowNumber == delivery.SalesOrderRow.RowNumber).Select(x => x.Id).FirstOrDefault();
                        if (productionOrderRowId != null)
                        {
                            productionOrderRows.Add(productionOrderRowId);
                        }
                    }
                    else if (delivery.ProductionOrderRow != null)
                    {
                        productionOrderRows.Add(delivery.ProductionOrderRowId.Value);
                    }
                }

                var productionOrderRowModels = new List<ProductionOrderRowModel>();
                // Distinct removes ids reached through more than one source, so each production
                // order row appears only once in the report.
                foreach (var productionOrderRowId in productionOrderRows.Distinct().ToList())
                {
                    // The includes load the order, its customer's city and province, the product's
                    // group and material, and the sales order rows with their products and
                    // deliveries into the model.
                    var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId)
                        .Include(x => x.Order)
                        .Include(x => x.Quality)
                        .Include(x => x.Certification)
                        .Include(x => x.Product.ProductGroup.Material)
                        .Include(x => x.Order.SalesOrderRows.Select(y => y.Product.ProductGroup.Material))
                        .Include(x => x.Order.Customer.City.Province)
                        .Include(x => x.Order.SalesOrderRows.Select(y => y.Deliveries))
                        .FirstOrDefault();

                    if (productionOrderRow != null)
                    {
                        productionOrderRowModels.Add(new ProductionOrderRowModel(productionOrderRow));
                    }
                }

                if (productionOrderRowModels.Any())
                {
                    var exporter = new PdfExporter<ProductionOrderRow>();
                    exporter.DataSource = productionOrderRowModels;

                    var pdfTemplateEntity = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");
                    var pdfTemplateModel = new PdfTemplateModel(pdfTemplateEntity);

                    Progress<int> progress = new Progress<int>();
                    var exportedTemplate = await Exporter.ExportTask(exporter, pdfTemplateModel, null, null, progress, false, true);
                    // An empty result from the exporter is not added to the list.
                    if (!string.IsNullOrEmpty(exportedTemplate))
                    {
                        toBePrinted.Add(exportedTemplate);
                    }
                }
            }

            return toBePrinted;
        }
    }
}
