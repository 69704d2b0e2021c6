/*
 * Supplies subcontractor data for one production order row, built from product transaction rows
 * tied to it. Unload and load items are read from SubcontractorUnloadModels and
 * SubcontractorLoadModels and cached in backing fields. The cache is kept while it is non-null,
 * and each setter replaces it and raises a change notification. GetSubcontractorModels queries
 * transaction rows for this row by treatment id, and ExistTransformation is built on it. The
 * supplier name, purchase order document and requirement number are all derived from
 * FirstSubcontractorUnloadModel, and each opens its own short-lived database context on every
 * read.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class ProductionOrderRowModel : BaseModel<ProductionOrderRow, IGenericTable<ITableField>>
    {
        public List<ProductTransactionRowModel> SubcontractorUnloadModelsToLink
        {
            get
            {
                // Keeps unload rows not yet linked to another transaction row
                // (LinkedProductTransactionRowId null) whose transaction type treatment equals
                // SubcontractorUnloadId. An empty result is still a non-null list, so it stays
                // cached until the setter replaces it.
                if (_subcontractorUnloadModelsToLink == null)
                    _subcontractorUnloadModelsToLink = SubcontractorUnloadModels.Where(x => x.Entity.LinkedProductTransactionRowId == null && x.Entity.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorUnloadId).ToList();
                return _subcontractorUnloadModelsToLink;
            }
            set
            {
                _subcontractorUnloadModelsToLink = value;
                NotifyPropertyChanged("SubcontractorUnloadModelsToLink");
            }
        }

        /// <summary>
        /// Returns a list of ProdctTransactionRowModel with the destination transfer data </br>
        /// The subcontractorId argument is the id of the subcontractor on which filter the transfers
        /// </summary>
        /// <param name="subcontractorId"></param>
        public List<ProductTransactionRowModel> GetSubcontractorModels(int subcontractorId, bool subContractorProductionQuantity = false)
        {
            // Each call queries the database again and returns a new list; nothing is cached.
            List<ProductTransactionRowModel> list = new List<ProductTransactionRowModel>();
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // These related entities are loaded together with the rows, so they are already
                // populated on the returned entities after the context is disposed.
                IQueryable<ProductTransactionRow> query = context.ProductTransactionRows.Include("ProductTransaction").Include("ProductTransaction.TransactionType").Include("Product").Include("Product.ProductGroup").Include("MainMeasureUnit")
                    .Include("PurchaseOrderRow").Include("PurchaseOrderRow.Requirement");
                // The flag only changes the sign test on production rows: true keeps
                // SubcontractorProductionId rows with MainQuantity >= 0, false keeps those below
                // zero. Rows whose treatment equals subcontractorId pass whatever their sign.
                // Deleted rows and rows of other production order rows are always excluded.
                if (subContractorProductionQuantity)
                {
                    query = query.Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted && (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorId || (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorProductionId
                    && x.MainQuantity >= 0)));
                }
                else
                {
                    query = query.Where(x => x.ProductionOrderRowId == Entity.Id && !x.IsDeleted && (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorId || (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == SubcontractorProductionId
                    && x.MainQuantity < 0)));
                }
                // Results are sorted by the document date of the transaction, with ties broken by
                // creation date of the row.
                foreach (ProductTransactionRow productTransactionRow in query.OrderBy(x => x.ProductTransaction.DocumentDate).ThenBy(x => x.CreationDate))
                {
                    ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(productTransactionRow);
                    list.Add(productTransactionRowModel);
                }
                return list;
            }
        }

        public ProductTransactionRowModel FirstSubcontractorLoadModel
        {
            get
            {
                // FirstOrDefault gives null when there are no load rows, and a null cache means
                // the lookup is repeated on the next read.
                if (_firstSubcontractorLoadModel == null)
                {
                    _firstSubcontractorLoadModel = SubcontractorLoadModels.FirstOrDefault();
                }
                return _firstSubcontractorLoadModel;
            }
            set
            {
                _firstSubcontractorLoadModel = value;
                NotifyPropertyChanged("FirstSubcontractorLoadModel");
            }
        }
        public ProductTransactionRowModel FirstSubcontractorUnloadModel
        {
            get
            {
                // Same caching rule as the load model: the first unload row, or null when none
                // exist.
                if (_firstSubcontractorUnloadModel == null)
                {
                    _firstSubcontractorUnloadModel = SubcontractorUnloadModels.FirstOrDefault();
                }
                return _firstSubcontractorUnloadModel;
            }
            set
            {
                _firstSubcontractorUnloadModel = value;
                NotifyPropertyChanged("FirstSubcontractorUnloadModel");
            }
        }

        public string SubcontractorSupplierName
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    // A supplier id that is null or zero yields an empty string instead of a
                    // lookup.
                    if (!FirstSubcontractorUnloadModel.Entity.ProductTransaction.SupplierId.IsNullOrZero())
                    {
                        // Name1 is returned as the subcontractor name.
                        Supplier subcontractor = context.Suppliers.Where(x => x.Id == FirstSubcontractorUnloadModel.Entity.ProductTransaction.SupplierId).FirstOrDefault();
                        return subcontractor.Name1;
                    }
                    else
                        return string.Empty;
                }
            }
        }
        public bool ExistTransformation
        {
            get
            {
                // With SubcontractorProductionId passed as the treatment id, the first test in the
                // query already matches every non-deleted production row of this production order
                // row. The result is therefore true when at least one such row exists, whatever
                // its quantity sign.
                List<ProductTransactionRowModel> productTransactionRowModels = GetSubcontractorModels(SubcontractorProductionId,true);

                if (productTransactionRowModels.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }

        }

        

        public string SubcontractorPurchaseOrderDocument
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The purchase order is reached through the purchase order row referenced by
                    // the first unload row; a null or zero id returns an empty string.
                    var purchaseOrderRowId = FirstSubcontractorUnloadModel.Entity.PurchaseOrderRowId;
                    if (!purchaseOrderRowId.IsNullOrZero())
                    {
                        PurchaseOrder purchaseOrder = context.PurchaseOrderRows.Include("PurchaseOrder").Where(x => x.Id == purchaseOrderRowId).First().PurchaseOrder;
                        // The trimmed document number and the short date text are joined with " -
                        // ". Empty or null parts are dropped, so a blank document number gives
                        // only the date, with no separator.
                        string[] components = { purchaseOrder.DocumentNumber.Trim(), purchaseOrder.DocumentDate.ToShortDateString()?.Trim() };
                        var result = string.Join(" - ", components.Where(component => component != null && component != ""));
                        return result;
                    }
                    else
                        return string.Empty;
                }
            }
        }
        //Required by the entry report
        //we get the requirement from the purchaserowlinked to our production
        public int SubcontractorRequirementNumberIn
        {
            get
            {
                // Without an unload row the property falls through to the default value 1.
                if (FirstSubcontractorUnloadModel != null)
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var potentialPurchaseOrderRow = FirstSubcontractorUnloadModel.Entity.PurchaseOrderRow;
                        // First source: the requirement of the purchase order row linked to the
                        // first unload row, used only when both the requirement id and its
                        // NumberIn are non-null and non-zero.
                        if (potentialPurchaseOrderRow != null && !potentialPurchaseOrderRow.RequirementId.IsNullOrZero()
                            && !potentialPurchaseOrderRow.Requirement.NumberIn.IsNullOrZero())
                        {
                            return (int)potentialPurchaseOrderRow.Requirement.NumberIn;
                        }
                        else
                        {
                            //If we did not find with the first call then we search it through the requirement link with the production order row
                            var requirement = context.Requirements.Where(x => !x.IsDeleted && x.ProductionOrderRowId == Entity.Id
                                                                   && x.SubcontractorWorkId != null).AsNoTracking().FirstOrDefault();

                            if (requirement != null && !requirement.NumberIn.IsNullOrZero())
                            {
                                return (int)requirement.NumberIn;
                            }
                            else //If no result then we search it through the component routing step
                            {
                                // Third source: a non-deleted BOM component with a routing whose
                                // product matches the first unload row. Its routing sequence is
                                // then used to find the matching routing step of the unload row's
                                // production order row.
                                var bomComponent = context.BomComponents.Include(x => x.BomRouting).Where(x => !x.IsDeleted && x.BomRoutingId != null
                                                                           && x.ProductId == FirstSubcontractorUnloadModel.Entity.ProductId).FirstOrDefault();
                                if (bomComponent != null)
                                {
                                    var productionOrderRowRouting = context.ProductionOrderRowRoutings.Where(x => !x.IsDeleted && x.Sequence == bomComponent.BomRouting.Sequence
                                                                                                          && x.ProductionOrderRowId == FirstSubcontractorUnloadModel.Entity.ProductionOrderRowId).FirstOrDefault();

                                    // A missing routing step or a null NumberIn gives 1. For
                                    // example, a step whose NumberIn is 3 returns 3.
                                    return productionOrderRowRouting?.NumberIn ?? 1;
                                }
                            }
                        }
                    }
                }
                // Reached when there is no unload row or no matching BOM component, so 1 is the
                // value used when nothing else is found.
                return 1;
            }
        }
    }
}
