/*
 * Groups the subcontractor load and unload transaction rows of one production order row and
 * derives figures from them. These figures are load and unload quantities, the out/in conversion
 * numbers, waste, and the subcontractor purchase order's quantity and document label. The
 * conversion numbers and the purchase order row are read from a fresh database context on demand.
 * Product, group, category and all database lookups take the first unload row as the reference.
 * The waste result and a purchase order row, once found, are cached and not recomputed.
 */
using ERP.Database;
using ERP.Core.ViewModels.Base;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.ProductionOrderRowsSubcontractors
{
    public class ProductionOrderRowSubcontractorItem : BaseViewModel
    {
        public ProductionOrderRow ProductionOrderRow { get; set; }

        /// <summary>
        /// False when no production order row is set or its IsClosed flag is not true.
        /// </summary>
        public bool IsProductionOrderRowClosed => ProductionOrderRow != null && ProductionOrderRow?.IsClosed == true;

        public List<ProductTransactionRowSubcontractorItem> SubcontractorLoadRows { get; set; }

        public List<ProductTransactionRowSubcontractorItem> SubcontractorUnloadRows { get; set; }

        public string OrderNumber { get; set; }

        /// <summary>
        /// These three values come from the first unload row and are null when the unload list is
        /// null or empty.
        /// </summary>
        public Product Product => SubcontractorUnloadRows != null && SubcontractorUnloadRows.Any() ? SubcontractorUnloadRows.First().Product : null;
        public ProductGroup ProductGroup => SubcontractorUnloadRows != null && SubcontractorUnloadRows.Any() ? SubcontractorUnloadRows.First().ProductGroup : null;
        public ProductCategory ProductCategory => SubcontractorUnloadRows != null && SubcontractorUnloadRows.Any() ? SubcontractorUnloadRows.First().ProductCategory : null;
        #region Subcontractor 
        /// <summary>
        /// Sums MainQuantity over the load rows not flagged as transformation; a transformation
        /// row's quantity is left out. With no such rows the sum is 0.
        /// </summary>
        public decimal SubcontractorLoadQuantity
        {
            get
            {
                var result = 0.0M;
                foreach (var it in SubcontractorLoadRows)
                {
                    if (it.IsTrasformationSubcontractor == false)
                    {
                        result += it.ProductTransactionRow.MainQuantity;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Same rule as the load sum, applied to the unload rows; transformation totals come in
        /// separately through the constructor.
        /// </summary>
        public decimal SubcontractorUnloadQuantity
        {
            get
            {
                var result = 0.0M;
                foreach (var it in SubcontractorUnloadRows)
                {
                    if (it.IsTrasformationSubcontractor == false)
                    {
                        result += it.ProductTransactionRow.MainQuantity;
                    }
                }
                return result;
            }
        }

        public decimal TotalTransformationUnload { get; set; }

        public decimal TotalTransformationLoad { get; set; }

        /// <summary>
        /// Each read opens a new database context and tries sources in order: the requirement of
        /// the linked purchase order row, then a requirement on the same production order row with
        /// a subcontractor work, then the routing whose sequence matches the BOM routing of the
        /// row's product. It falls back to 1 if none gives a value. First() needs at least one
        /// unload row.
        /// </summary>
        public int SubcontractorRequirementNumberOut
        {
            get
            {
                var transactionRow = SubcontractorUnloadRows.First().ProductTransactionRow;

                if (transactionRow != null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (!transactionRow.PurchaseOrderRowId.IsNullOrZero())
                        {
                            var purchaseOrderRow = db.PurchaseOrderRows.Include("Requirement").Where(x => !x.IsDeleted && x.Id == transactionRow.PurchaseOrderRowId).FirstOrDefault();
                            // A requirement number that is null or zero is skipped, so the lookup
                            // moves on to the next source.
                            if (!(purchaseOrderRow.RequirementId.IsNullOrZero()) && !(purchaseOrderRow.Requirement.NumberOut.IsNullOrZero()))
                            {
                                return (purchaseOrderRow.Requirement.NumberOut.Value);
                            }
                        }

                        // AsNoTracking reads the requirement without attaching it to the
                        // short-lived context.
                        var requirement = db.Requirements.Where(x => !x.IsDeleted && x.ProductionOrderRowId == transactionRow.ProductionOrderRowId
                            && x.SubcontractorWorkId != null).AsNoTracking().FirstOrDefault();
                        if (requirement != null && !requirement.NumberOut.IsNullOrZero()) 
                        {
                            return (requirement.NumberOut.Value);
                        }

                        // Takes the first non-deleted BOM component for this product that has a
                        // routing. Its routing sequence selects the matching routing step of the
                        // production order row.
                        var bomComponent = db.BomComponents.Include(x => x.BomRouting)
                            .Where(x => !x.IsDeleted && x.BomRouting != null && x.ProductId == transactionRow.ProductId).FirstOrDefault();
                        if(bomComponent != null)
                        {
                            var productionOrderRowRouting = db.ProductionOrderRowRoutings
                                .Where(x => !x.IsDeleted && x.Sequence == bomComponent.BomRouting.Sequence && x.ProductionOrderRowId == transactionRow.ProductionOrderRowId).FirstOrDefault();

                            // A routing step that is missing or has no NumberOut gives 1, the same
                            // as the final fallback.
                            return productionOrderRowRouting?.NumberOut ?? 1;
                        }
                    }
                }
                
                return 1;
                
            }
        } 

        /// <summary>
        /// Mirrors the NumberOut lookup with the same source order and fallback of 1, but reads
        /// NumberIn and casts it to int.
        /// </summary>
        public int SubcontractorRequirementNumberIn
        {
            get
            {
                var transactionRow = SubcontractorUnloadRows.First().ProductTransactionRow;

                if (transactionRow != null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (!transactionRow.PurchaseOrderRowId.IsNullOrZero())
                        {
                            var purchaseOrderRow = db.PurchaseOrderRows.Include("Requirement").Where(x => !x.IsDeleted && x.Id == transactionRow.PurchaseOrderRowId).FirstOrDefault();
                            if (!(purchaseOrderRow.RequirementId.IsNullOrZero()) && !(purchaseOrderRow.Requirement.NumberIn.IsNullOrZero()))
                            {
                                return (int)(purchaseOrderRow.Requirement.NumberIn.Value);
                            }
                        }

                        var requirement = db.Requirements.Where(x => !x.IsDeleted && x.ProductionOrderRowId == transactionRow.ProductionOrderRowId
                            && x.SubcontractorWorkId != null).AsNoTracking().FirstOrDefault();
                        if (requirement != null && !requirement.NumberIn.IsNullOrZero()) 
                        {
                            return (int)(requirement.NumberIn.Value);
                        }

                        var bomComponent = db.BomComponents.Include(x => x.BomRouting)
                            .Where(x => !x.IsDeleted && x.BomRouting != null && x.ProductId == transactionRow.ProductId).FirstOrDefault();
                        if(bomComponent != null)
                        {
                            var productionOrderRowRouting = db.ProductionOrderRowRoutings
                                .Where(x => !x.IsDeleted && x.Sequence == bomComponent.BomRouting.Sequence && x.ProductionOrderRowId == transactionRow.ProductionOrderRowId).FirstOrDefault();

                            return productionOrderRowRouting?.NumberIn ?? 1;
                        }
                    }
                }

                return 1;
                
            }
        } 

        /// <summary>
        /// Null until SubcontractorWasteQuantity is first read; after that it keeps the value, so
        /// later changes to the rows are not reflected.
        /// </summary>
        private decimal? _subcontractorWasteQuantity;

        /// <summary>
        /// Waste is the load quantity minus the unload quantity converted back to input units and
        /// rounded up. For example, load 100, unload 31, NumberOut 2 and NumberIn 3 give 31 / 2 * 3
        /// = 46.5, rounded up to 47, so the waste is 53. Reading it runs both database lookups, but
        /// only once.
        /// </summary>
        public decimal? SubcontractorWasteQuantity
        {
            get
            {
                if (!_subcontractorWasteQuantity.HasValue)
                {
                    // The division is decimal, since an int divisor is widened, so the fraction
                    // survives until Math.Ceiling.
                    _subcontractorWasteQuantity = SubcontractorLoadQuantity - Math.Ceiling(SubcontractorUnloadQuantity / SubcontractorRequirementNumberOut * SubcontractorRequirementNumberIn);
                }
                return _subcontractorWasteQuantity;
            }
        }

        private PurchaseOrderRow _purchaseOrderRow;

        /// <summary>
        /// Lazily loads the purchase order row, with its PurchaseOrder, that is linked from the
        /// first unload row. When that id is null or zero nothing is cached, so each read opens a
        /// context again and returns null.
        /// </summary>
        private PurchaseOrderRow PurchaseOrderRow
        {
            get
            {
                if (_purchaseOrderRow == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var id = SubcontractorUnloadRows.First().ProductTransactionRow.PurchaseOrderRowId;
                        if (!id.IsNullOrZero())
                        {
                            // First() requires a row with that id to exist.
                            _purchaseOrderRow = db.PurchaseOrderRows.Include("PurchaseOrder").Where(x => x.Id == id).First();
                        }
                    }
                }
                return _purchaseOrderRow;

            }
        }

        /// <summary>
        /// 0 when no purchase order row is linked.
        /// </summary>
        public decimal SubcontractorPurchaseOrderRowQuantity
        {
            get
            {
                if (PurchaseOrderRow != null)
                {
                    return PurchaseOrderRow.MainQuantity;
                }
                return 0;
            }
        }

        public string SubcontractorPurchaseOrderDocument
        {
            get
            {
                if (PurchaseOrderRow != null)
                {
                    // Joins the document number and the short date (formatted by the current
                    // culture) with " - ", dropping empty parts. A number of "A1" dated in a short
                    // date style of day/month/year gives "A1 - 05/03/2024".
                    return string.Join(" - ", new string[] { PurchaseOrderRow.PurchaseOrder.DocumentNumber.Trim(), PurchaseOrderRow.PurchaseOrder.DocumentDate.ToShortDateString()?.Trim() }.Where(component => component != null && component != ""));
                }
                return string.Empty;
            }
        }

        public decimal totalWaste { get; set; }
        #endregion

        /// <summary>
        /// The rowNumber is zero-based; it is shown one-based and padded to two digits. An order
        /// number "100" with rowNumber 0 gives "100.01", and rowNumber 11 gives "100.12".
        /// </summary>
        public ProductionOrderRowSubcontractorItem(ProductionOrderRow productionorderrow, string orderNumber, int rowNumber, List<ProductTransactionRowSubcontractorItem> subcontractorLoadRows, 
            List<ProductTransactionRowSubcontractorItem> subcontractorUnloadRows, decimal totalTransformationUnload, decimal totalTransformationLoad)
        {
            ProductionOrderRow = productionorderrow;
            OrderNumber = string.Format("{0}.{1:00}", orderNumber, rowNumber + 1);
            SubcontractorLoadRows = subcontractorLoadRows;
            SubcontractorUnloadRows = subcontractorUnloadRows;
            TotalTransformationUnload = totalTransformationUnload;
            TotalTransformationLoad = totalTransformationLoad;
        }

        /// <summary>
        /// Load rows that are not yet linked to another transaction row and whose transaction type
        /// has the subcontractor treatment id configured for loads. The setting is read again for
        /// each row checked.
        /// </summary>
        public List<ProductTransactionRowSubcontractorItem> SubcontractorLoadModelsToLink => SubcontractorLoadRows.Where(x => x.ProductTransactionRow.LinkedProductTransactionRowId == null && (x.TransactionType.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad"))).ToList();
        /// <summary>
        /// Same filter for unload rows, matched against the treatment id configured for unloads.
        /// </summary>
        public List<ProductTransactionRowSubcontractorItem> SubcontractorUnloadModelsToLink => SubcontractorUnloadRows.Where(x => x.ProductTransactionRow.LinkedProductTransactionRowId == null && (x.TransactionType.SubcontractorTreatmentId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad"))).ToList();
    }
}
