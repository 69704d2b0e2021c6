/*
 * Builds the order-status PDF for a production order row and releases the row's cached child
 * models. Export opens its own database context and looks up the "OrderStatus" attachment type and
 * PDF template. It loads the row with every non-deleted row that shares its production order and
 * job number, and hands that single model to a PdfExporter as its data source. It returns the path
 * of the produced or merged file, or an empty string when no template exists or the export fails.
 * CleanUp disposes whichever child models were created, then runs the base cleanup.
 */
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Windows.Forms;
using TomsToolbox.Essentials;
using ERP.Core.Components;
using ERP.Core.Exceptions;
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Delegates;
using ERP.Domain.Extensions;
using ERP.Domain.Interfaces;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Pdf;
using ZetaLongPaths;
using ERP.Core.Helpers;
using LinqKit;
using ERP.Core.ViewModels.DynaEstimates;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        #region Layout colors
        /// <summary>
        /// (254, 254, 254)
        /// </summary>
        private static Color _almostWhite = Color.FromArgb(254,254,254);

        /// <summary>
        /// (222, 222, 222)
        /// </summary>
        private static Color _lightGray = Color.FromArgb(222,222,222);

        /// <summary>
        /// (174, 174, 174)
        /// </summary>
        private static Color _gray = Color.FromArgb(174,174,174);

        /// <summary>
        /// (132, 222, 120)
        /// </summary>
        private static Color _green = Color.FromArgb(132, 222, 120);

        /// <summary>
        /// (245, 207, 56)
        /// </summary>
        private static Color _yellow = Color.FromArgb(245, 207, 56);
        #endregion Layout colors

        #region Public methods

        /// <summary>
        /// Exports the production order status of this item
        /// </summary>
        /// <param name="id"></param>
        /// <param name="basePath"></param>
        /// <param name="createFolders"></param>
        /// <returns></returns>
        public static async Task<string> Export(int id, string basePath = "", bool createFolders = false)
        {
            // The context is disposed when Export returns, so every model built below must finish
            // using it before then; the connection string is the one currently selected in
            // DatabaseContextManager.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets related entities reached through the loaded rows be fetched on
                // demand while this context is open.
                dbContext.Configuration.LazyLoadingEnabled = true;

                string orderStatusPath = string.Empty;

                // Stays false unless an attachment type named OrderStatus exists; only then does
                // the CustomizedCode check decide whether an already exported PDF of a closed row
                // can be reused.
                bool mergePdfLandebexOrderStatus = false;
                AttachmentType attachmentType = dbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OrderStatus");
                if (attachmentType != null)
                {
                    mergePdfLandebexOrderStatus = CustomizedCode.IsLandebex();
                    // With an OrderStatus attachment type present, the caller's createFolders
                    // request is overridden to false for both the path lookup and the export.
                    createFolders = false;
                }

                // Obtener la plantilla
                PdfTemplate pdfTemplate = dbContext.PdfTemplates.FirstOrDefault<PdfTemplate>(x => x.TypeIdComboBoxItem.Name == "OrderStatus");

                // Without a template nothing is exported and the method returns the empty path.
                if (pdfTemplate != null)
                {
                    using (PdfTemplateModel pdfTemplateModel = new PdfTemplateModel(pdfTemplate)){
                        // An empty basePath falls back to the attachment type's AbsoluteBasePath,
                        // which is null when no such type was found.
                        if (string.IsNullOrEmpty(basePath))
                        {
                            basePath = attachmentType?.AbsoluteBasePath;
                        }

                        /// Orden

                        using (ProductionOrderRowModel productionOrderRowModel = new ProductionOrderRowModel(id, dbContext))
                        {
                            /// Buscamos si existe mas filas de producción para exportarlas en el mismo pdf

                            var jobProductionOrderRows = dbContext.ProductionOrderRows
                                .Where(x => !x.IsDeleted && x.ProductionOrderId == productionOrderRowModel.Entity.ProductionOrderId && x.JobNumber == productionOrderRowModel.Entity.JobNumber)
                                .ToList();

                            // A single match is the row itself, so the already loaded model is
                            // reused; otherwise each matching row, including this one, gets a new
                            // model so all rows of the same job end up in one PDF.
                            if (jobProductionOrderRows.Count == 1)
                                productionOrderRowModel.JobProductionOrderRowModels = new List<ProductionOrderRowModel>() { productionOrderRowModel };
                            else
                                productionOrderRowModel.JobProductionOrderRowModels = jobProductionOrderRows.Select(x => new ProductionOrderRowModel(x)).ToList();

                            PdfExporter<ProductTransaction> exporter = new PdfExporter<ProductTransaction>();

                            // Only this one model is exported; the other job rows are carried on
                            // its JobProductionOrderRowModels.
                            exporter.DataSource = new List<ProductionOrderRowModel> { productionOrderRowModel };

                            // For a closed row under the customization, the target path is
                            // computed first, and a file already there is returned without
                            // exporting again.
                            if ((productionOrderRowModel.Entity.IsClosed) && mergePdfLandebexOrderStatus)
                            {
                                exporter.PdfTemplateModel = pdfTemplateModel;
                                (string directory, string file) = exporter.GetPathAndFileName(basePath, true, createFolders);

                                // The name from GetPathAndFileName is joined with the exporter's
                                // Extension, e.g. directory D, file F and extension pdf give
                                // D\F.pdf.
                                string newExistingNewFilePath = Path.Combine(directory, $"{file}.{exporter.Extension}");

                                if (ZlpIOHelper.FileExists(newExistingNewFilePath))
                                    return newExistingNewFilePath;
                            }

                            /// Exportar el pdf
                            try
                            {
                                // The unsafe variant lets exceptions escape so they can be handled
                                // by the catches below; it writes under basePath using the
                                // createFolders setting.
                                orderStatusPath = await Exporter.UnsafeExportTask<ProductTransaction>(
                                    exporter,
                                    pdfTemplateModel,
                                    basePath,
                                    default(string),
                                    new Progress<int>(),
                                    true,
                                    createFolders
                                ).ConfigureAwait(false);
                            }
                            catch (IOException)
                            {
                                // On an IOException the export is retried through ExportTask with
                                // null path arguments and the last flag set to true.
                                orderStatusPath = await Exporter.ExportTask<ProductTransaction>(
                                    exporter,
                                    pdfTemplateModel,
                                    null,
                                    null,
                                    new Progress<int>(),
                                    false,
                                    true
                                ).ConfigureAwait(false);
                            }
                            catch (Exception)
                            {
                                // Any other failure yields an empty path instead of propagating to
                                // the caller.
                                orderStatusPath = string.Empty;
                            }

                            // Under this customization, printable, non-deleted attachments with
                            // type id 19 on the row's BOM are merged after the status PDF.
                            if (CustomizedCode.IsIxvilix())
                            {
                                List<string> documentList = new List<string>();

                                foreach (AttachmentModel attachmentModel in productionOrderRowModel.BomModel.AttachmentModels.Where(x => x.Entity.IsPrintable && x.Entity.AttachmentTypeId == 19 && !x.Entity.IsDeleted))
                                {
                                    try
                                    {
                                        // A path that cannot be resolved is skipped by the empty
                                        // catch, and duplicates are dropped so each file is merged
                                        // once.
                                        string filePath = AttachmentModel.GetFullPath(attachmentModel.Entity);
                                        if (!documentList.Contains(filePath))
                                            documentList.Add(filePath);
                                    }
                                    catch (Exception){ }
                                }

                                if (documentList.Any())
                                {
                                    try
                                    {
                                        // The status PDF goes first, and its file name is passed
                                        // as the merged document's name.
                                        documentList.Insert(0, orderStatusPath);
                                        string fullPath = PdfUtils.MergeDocuments(documentList, ZlpPathHelper.GetFileNameFromFilePath(orderStatusPath));
                                        // The merged path replaces the result only when
                                        // MergeDocuments returns a non-empty path; a merge error
                                        // keeps the unmerged status PDF.
                                        if (!string.IsNullOrEmpty(fullPath))
                                        {
                                            documentList.Clear();
                                            orderStatusPath = fullPath;
                                        }
                                    }
                                    catch (Exception){ }
                                }
                            }
                        }
                    }
                }

                // Holds the exported or merged path, or empty when no template was found or the
                // export failed.
                return orderStatusPath;
            }
        }

        /// <summary>
        /// Each backing field is checked for null so only models that exist are disposed;
        /// collections are disposed item by item, and the base cleanup runs last.
        /// </summary>
        public override void CleanUp()
        {
            if (_bomModel != null)
                _bomModel.Dispose();

            if (_lastProductionOrderRowRoutingModel != null)
                _lastProductionOrderRowRoutingModel.Dispose();

            if (_productModel != null)
                _productModel.Dispose();

            if (_multiBomComponentBomModels != null)
            {
                foreach (BomModel bomModel in _multiBomComponentBomModels)
                    bomModel.Dispose();
            }

            if (_reservationRowModels != null)
            {
                foreach (ReservationRowModel reservationRowModel in _reservationRowModels)
                    reservationRowModel.Dispose();
            }

            if (_semiFinishedReservationRowModels != null)
            {
                foreach (ReservationRowModel semiFinishedProductModel in _semiFinishedReservationRowModels)
                    semiFinishedProductModel.Dispose();
            }

            base.CleanUp();
        }
        #endregion Public methods

        /// <summary>
        /// Numbered from 1 for Monday through 7 for Sunday, unlike System.DayOfWeek, where Sunday
        /// is 0.
        /// </summary>
        public enum DaysOfTheWeek
        {
            Monday = 1,
            Tuesday = 2,
            Wednesday = 3,
            Thursday = 4,
            Friday = 5,
            Saturday = 6,
            Sunday = 7
        }
    }
}
