/*
 * Builds PDF documents for an outbound product transaction: transport-note copies, CMR, quality
 * documents and trip documents. Each export does the same thing: it collects model instances into
 * a PdfExporter DataSource, picks a PdfTemplate from the database and wraps it in a disposable
 * PdfTemplateModel for the duration of Exporter.ExportTask, which returns the generated file name.
 * An empty string means there was nothing to export. _exportQuality, _export and
 * ExportQualityDocument return null after a caught exception and show a snackbar message, while
 * _exportCMR only logs and returns an empty string.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using ERP.Domain.Components.Exporter.FormatExporter;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using MongoDB.Driver;
using Newtonsoft.Json;
using ERP.Core.Helpers;
using ERP.Domain.Utilities.Pdf;

namespace ERP.Core.ViewModels
{
    public partial class DynaOutboundProductTransactionEditViewModel : BaseEditViewModel<DynaOutboundProductTransactionModel, ProductTransaction>
    {
        /// <summary>
        /// Exports one quality PDF covering only those transaction rows that need a quality
        /// certificate, returning an empty string when no row qualifies.
        /// </summary>
        private static async Task<string> _exportQuality(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, bool sendableCopy = false, Action<string> callback = null)
        {
            try
            {
                // A separate context is opened just to read the row ids; each row model is then
                // built against sourceDbContext with its default includes.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    List<DynaOutboundProductTransactionRowModel> productTransactionRowModels = new List<DynaOutboundProductTransactionRowModel>();

                    // Rows are read with AsNoTracking and materialised with ToListAsync before
                    // Select, so building each row model happens in memory rather than inside the
                    // query.
                    foreach (DynaOutboundProductTransactionRowModel productTransactionRowModel in (await dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == model.Entity.Id && !x.IsDeleted).Include(x => x.ProductTransaction).AsNoTracking().ToListAsync())
                            .Select(x => new DynaOutboundProductTransactionRowModel(x.Id, sourceDbContext, DynaOutboundProductTransactionRowModel.DefaultIncludes)))
                    {
                        // A row qualifies in two cases. First, its BOM has a Type other than 1,
                        // belongs to the transaction's own customer, and its BOM detail asks for
                        // CQ. Second, the BOM belongs to a different customer and the
                        // transaction's customer asks for CQ. Example: a row with a BOM of Type 2
                        // for the same customer and IsCqNeeded true is kept; the same row with
                        // IsCqNeeded false is skipped. Rows without a BomDetail are always
                        // skipped.
                        if (productTransactionRowModel.BomDetail != null
                            && (((productTransactionRowModel.BomDetail.Bom.Type != 1) && model.CustomerId == productTransactionRowModel.BomModel.CustomerId && productTransactionRowModel.BomDetail.IsCqNeeded)
                            || (model.CustomerId != productTransactionRowModel.BomModel.CustomerId && model.Customer.IsCqNeeded)))
                        {
                            productTransactionRowModels.Add(productTransactionRowModel);
                        }
                    }

                    // Returning early skips the template lookup and export when no row qualifies.
                    if (productTransactionRowModels.Count == 0)
                    {
                        return String.Empty;
                    }
                    var exporter = new PdfExporter<ProductTransaction>()
                    {
                        DataSource = productTransactionRowModels,
                    };

                    string filename = "";

                    // The template is chosen by its type's combo-box name, not by its own name.
                    // FirstOrDefault picks one arbitrarily if several match.
                    var pdfTemplateQuality = await sourceDbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "QualityDocument").FirstOrDefaultAsync();

                    using (var pdfTemplateQualityModel = new PdfTemplateModel(pdfTemplateQuality))
                    {
                        filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateQualityModel, progress: new Progress<int>());
                    }

                    // Disposal happens only after a successful export; the exception path returns
                    // without disposing the row models.
                    foreach (DynaOutboundProductTransactionRowModel productTransactionRowModel in productTransactionRowModels)
                    {
                        productTransactionRowModel.Dispose();
                    }

                    return filename;
                }
            }
            catch (Exception e)
            {
                // Shown directly on the snackbar, so this catch assumes the caller is on a thread
                // that may touch MainWindow.
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Produces a CMR PDF only when the goods go to a country other than the one configured
        /// under AdministrativeInformations.Country; otherwise it returns an empty string.
        /// </summary>
        private static async Task<string> _exportCMR(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext)
        {
            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A fresh transaction model is loaded from sourceDbContext with default
                    // includes and becomes the single item of the data source. It is disposed when
                    // the using block ends.
                    using (DynaOutboundProductTransactionModel dataSource = new DynaOutboundProductTransactionModel(model.Entity.Id, sourceDbContext, DynaOutboundProductTransactionModel.DefaultIncludes))
                    {

                        // The destination takes priority. The plant's country is checked only when
                        // the transaction has no destination, and with neither set no CMR is
                        // produced.
                        if (dataSource.Entity.Destination != null)
                        {
                            // The comparison is an exact, case-sensitive string comparison of
                            // country codes. For example, a destination code equal to the
                            // configured value returns an empty string, and any other code
                            // exports.
                            if (dataSource.Entity.Destination.City.Province.Region.Country.Code != AppSettings.GetValue("AdministrativeInformations.Country"))
                            {

                                var exporter = new PdfExporter<ProductTransaction>()
                                {
                                    DataSource = new List<DynaOutboundProductTransactionModel> { dataSource },
                                };

                                string filename = "";

                                using (var pdfTemplateModel = new PdfTemplateModel(sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Name == "CMR")))
                                {
                                    filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateModel, progress: new Progress<int>());
                                }

                                return filename;
                            }
                            else
                            {
                                return String.Empty;
                            }
                        }
                        else if (dataSource.Entity.Plant != null)
                        {
                            // Same rule as for the destination, using the plant's city chain down
                            // to its country code.
                            if (dataSource.Entity.Plant.City.Province.Region.Country.Code != AppSettings.GetValue("AdministrativeInformations.Country"))
                            {
                                var exporter = new PdfExporter<ProductTransaction>()
                                {
                                    DataSource = new List<DynaOutboundProductTransactionModel> { dataSource },
                                };

                                string filename = "";

                                using (var pdfTemplateModel = new PdfTemplateModel(sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Name == "CMR")))
                                {
                                    filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateModel, progress: new Progress<int>());
                                }

                                return filename;
                            }
                            else
                            {
                                return string.Empty;
                            }
                        }
                        else
                        {
                            return string.Empty;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Only the message is logged. An empty string is returned, so callers cannot tell
                // a failure from a domestic shipment.
                Console.WriteLine(e.Message);
                return string.Empty;
            }
            
        }

        public static async Task<string> ExportInvoiceJalvovikIO(DynaOutboundProductTransactionModel model, ErpDatabaseContainer dbContext)
        {
            return "";
        }

        /// <summary>
        /// Builds the trip document PDF for the trip with the given id, ignoring deleted trips.
        /// </summary>
        public static async Task<string> ExportTripDocumentJalvovikIO(ErpDatabaseContainer dbContext, int TripId)
        {
            // The carrier and driver location chains, vehicle type and supplier are eagerly
            // included so the template can read them. ToList runs the query before TripModel wraps
            // the entity. If no trip matches, tripModel is null, which the using statement
            // tolerates.
            using (TripModel tripModel = dbContext.Trips.Include("Carrier.City.Province.Region.Country").Include("Carrier.VehicleType").Include("Driver.City.Province.Region.Country").Include("Carrier.Supplier").Where(x => x.Id == TripId && !x.IsDeleted).ToList().Select(x => new TripModel(x)).FirstOrDefault())
            {
                var exporter = new PdfExporter<Trip>()
                {
                    DataSource = tripModel,
                };

                // The template is chosen by its type name "TripDocument".
                using (var pdfTemplateModel = new PdfTemplateModel(dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "TripDocument")))
                {
                    // No progress reporter is passed here, unlike the other exports.
                    string filename = await Exporter.ExportTask<Trip>(exporter, pdfTemplateModel, progress: null);

                    return filename;
                }
            }
        }

        /// <summary>
        /// Produces the transport-note PDF with prices hidden. It neither attaches the file to the
        /// transaction nor numbers its pages, unlike _export.
        /// </summary>
        public static async Task<string> ExportForJalvovikIO(DynaOutboundProductTransactionModel model, ErpDatabaseContainer dbContext)
        {
            // Set before the copies are built, so models derived from this one can pick up the
            // hidden-price setting.
            model.ShouldSeePrice = false;

            IEnumerable<DynaOutboundProductTransactionModel> copies;
            // When a transport type is set, one copy per description is made through
            // MakeDdtCopiesFor. Otherwise a single freshly loaded copy is exported.
            if (!model.Entity.TransportTypeId.IsNullOrZero())
            {
                var copiesNumber = model.Entity.TransportType.CopiesNumber;
                // Descriptions come from a semicolon-separated string. For example, "A;B;C"
                // becomes ["A","B","C"] and is passed with CopiesNumber to MakeDdtCopiesFor.
                var descriptions = model.Entity.TransportType.CopiesDescriptions.Split(';').ToList();
                copies = model.MakeDdtCopiesFor(descriptions, copiesNumber, dbContext);
            }
            else
            {
                copies = new List<DynaOutboundProductTransactionModel>
                {
                    new DynaOutboundProductTransactionModel(model.Entity.Id, dbContext,
                        DynaOutboundProductTransactionModel.DefaultIncludes)
                };
            }

            var exporter = new PdfExporter<ProductTransaction>()
            {
                DataSource = copies,
            };
            

            PdfTemplate templatePdf;
            // Template precedence runs in order: first the transaction type's own template, then
            // the generic "ProductTransaction" type, then the "F1ProductTransaction" override. The
            // override applies only under the Telriria customisation for the division transaction
            // type, and it replaces either earlier choice.
            if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
            {
                templatePdf = dbContext.PdfTemplates.FirstOrDefault(x => x.Id == model.TransactionTypeModel.Entity.PdfTemplateId);
            }
            else
            {
                templatePdf = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
            }

            if (CustomizedCode.IsTelriria() && model.TransactionTypeModel.Entity.Id == DivisionHelper.DivisionTransactionTypeId)
            {
                templatePdf = dbContext.PdfTemplates.FirstOrDefault(x => x.Name == "F1ProductTransaction");
            }

            // The attachment type's AbsoluteBasePath tells the exporter where to write. When the
            // type is missing, null is passed.
            var attachmentType = dbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");

            string filename = "";
            using (var pdfTemplateModel = new PdfTemplateModel(templatePdf))
            {
                filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath, progress: new Progress<int>());
            }

            return filename;
        }

        /// <summary>
        /// Main transport-note export. It builds the copies, renders them, and numbers the pages.
        /// Unless a sendable copy was requested, it also stores the PDF as an attachment on the
        /// transaction and refreshes whichever view models were passed.
        /// </summary>
        private static async Task<string> _export(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, ViewModels.DynaProductTransactions.DynaOutboundProductTransactions.DynaOutboundProductTransactionAddViewModel addViewModel, DynaOutboundProductTransactionEditViewModel editViewModel, bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {
            try
            {
                model.ShouldSeePrice = shouldSeePrice;

                IEnumerable<DynaOutboundProductTransactionModel> copies;
                // A sendable copy is always a single freshly loaded model, even when the transport
                // type defines several copies.
                if (sendableCopy)
                {
                    copies = new List<DynaOutboundProductTransactionModel>
                    {
                        new DynaOutboundProductTransactionModel(model.Entity.Id, sourceDbContext,
                            DynaOutboundProductTransactionModel.DefaultIncludes)
                    };

                    // The price visibility flag is set on the new copy as well, since it is a
                    // separate instance from model.
                    copies.First().ShouldSeePrice = shouldSeePrice;
                }
                else if (!model.Entity.TransportTypeId.IsNullOrZero())
                {
                    int copiesNumber = 0;
                    List<string> descriptions = new List<string>();
                    // When the TransportType navigation was not loaded, the type is queried by id
                    // without tracking so its copy count and descriptions are still available.
                    if(model.Entity.TransportType == null)
                    {
                        var transportType = sourceDbContext.TransportTypes.Where(x => x.Id == model.Entity.TransportTypeId).AsNoTracking().FirstOrDefault();
                        copiesNumber = transportType.CopiesNumber;
                        descriptions = transportType.CopiesDescriptions.Split(';').ToList();
                    }
                    else
                    {
                        copiesNumber = model.Entity.TransportType.CopiesNumber;
                        descriptions = model.Entity.TransportType.CopiesDescriptions.Split(';').ToList();
                    }

                    // For example, CopiesNumber 3 with descriptions "A;B;C" gives the copies
                    // MakeDdtCopiesFor builds for those three descriptions.
                    copies = model.MakeDdtCopiesFor(descriptions, copiesNumber, sourceDbContext);
                }
                else
                {
                    copies = new List<DynaOutboundProductTransactionModel>
                    {
                        new DynaOutboundProductTransactionModel(model.Entity.Id, sourceDbContext,
                            DynaOutboundProductTransactionModel.DefaultIncludes)
                    };
                }

                var exporter = new PdfExporter<ProductTransaction>()
                {
                    DataSource = copies
                };


                PdfTemplate templatePdf;
                if (!model.TransactionTypeModel.Entity.PdfTemplateId.IsNullOrZero())
                {
                    templatePdf = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Id == model.TransactionTypeModel.Entity.PdfTemplateId);
                }
                else
                {
                    templatePdf = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "ProductTransaction");
                }

                // This override wins over both earlier template choices.
                if (CustomizedCode.IsTelriria() && model.TransactionTypeModel.Entity.Id == DivisionHelper.DivisionTransactionTypeId)
                {
                    templatePdf = sourceDbContext.PdfTemplates.FirstOrDefault(x => x.Name == "F1ProductTransaction");
                }

                var attachmentType = sourceDbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");

                string filename = "";
                using (var pdfTemplateModel = new PdfTemplateModel(templatePdf))
                {
                    filename = await Exporter.ExportTask<ProductTransaction>(exporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath, progress: new Progress<int>());
                }

                // Page numbering is told how many copies were rendered, so numbering can follow
                // each copy rather than the whole file.
                PdfUtils.SetPageNumbers(filename, copies.Count(), App.Resources);

                // Sendable copies are returned as files only. They are neither attached nor
                // announced to the view models.
                if (!sendableCopy)
                {
                    // A missing attachment type only produces a warning. The message is queued
                    // through the dispatcher because the code may be running off the UI thread at
                    // this point.
                    if (attachmentType == null)
                        await App.Current.Dispatcher.BeginInvoke(new Action(() => { MainWindow.Snackbar.MessageQueue.Enqueue("Allegato non aggiunto: Crea un Tipo di Allegato di nome OutboundProductTransaction"); }));
                    else
                    {
                        // The attachment is added through model and saved on sourceDbContext, so
                        // model must be tracked by that context.
                        var attachment = AttachmentModel.Build(filename, attachmentType.Id);
                        model.AddAttachment(sourceDbContext, attachment);
                        await sourceDbContext.SaveChangesAsync();
                    }

                    // Either view model may be null. Raising "Model" makes bound views re-read the
                    // transaction and show the new attachment.
                    addViewModel?.NotifyPropertyChanged("Model");
                    editViewModel?.NotifyPropertyChanged("Model");
                }

                // The copies are disposed after export on the success path. In the sendable and
                // single-copy cases these are freshly built instances, not model itself.
                foreach (DynaOutboundProductTransactionModel copy in copies)
                {
                    copy.Dispose();
                }

                return filename;
            }
            catch (Exception e)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Exports one quality-document page set per pallet whose quality status is the configured
        /// "Suitable" id. It returns an empty string when ExportHelper rules that the transaction
        /// cannot have a quality document.
        /// </summary>
        public static async Task<string> ExportQualityDocument(DynaOutboundProductTransactionModel model, ErpDatabaseContainer sourceDbContext, bool sendableCopy = false, bool shouldSeePrice = false, Action<string> callback = null)
        {

            if (!ExportHelper.CanExportQualityDocument(model))
            {
                return string.Empty;
            }
            try
            {
                List<PalletModel> copies = new List<PalletModel>();
                // The id comes from settings, so a pallet qualifies only when its CQControlId
                // equals exactly this value.
                int suitablePallet = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");

                foreach (DynaOutboundProductTransactionRowModel row in model.DynaOutboundProductTransactionRowModels)
                {
                    // Pallets are taken from the rows already loaded on model, in row order and
                    // then pallet order. Nothing is re-read from the database here.
                    foreach (PalletModel pallet in row.PalletModels.Where(x => x.Entity.CQControlId == suitablePallet))
                    {
                        copies.Add(pallet);
                    }
                }

                var exporter = new PdfExporter<Pallet>()
                {
                    DataSource = copies,
                };

                string filename = "";

                var pdfTemplateQuality = await sourceDbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "QualityDocument").FirstOrDefaultAsync();

                using (var pdfTemplateQualityModel = new PdfTemplateModel(pdfTemplateQuality))
                {
                    var attachmentType = sourceDbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OutboundProductTransaction");
                    // The pallets are written under the same OutboundProductTransaction attachment
                    // base path used for transport notes, though the file is not attached.
                    filename = await Exporter.ExportTask<Pallet>(exporter, pdfTemplateQualityModel, attachmentType?.AbsoluteBasePath, progress: new Progress<int>());
                }

                // The page numbering uses the pallet count, matching one page set per suitable
                // pallet.
                PdfUtils.SetPageNumbers(filename, copies.Count(), App.Resources);

                foreach (PalletModel copy in copies)
                {
                    copy.Dispose();
                }

                return filename;
            }
            catch (Exception e)
            {

                MainWindow.Snackbar.MessageQueue.Enqueue("Could not export data");
                Console.WriteLine(e.ToString());
                return null;
            }
        }

    }
}
