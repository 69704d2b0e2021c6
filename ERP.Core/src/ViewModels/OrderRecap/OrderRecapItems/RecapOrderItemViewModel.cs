/*
 * Gathers the recap figures for one production order row. Ordered and received material totals are
 * queried directly, with a new context on every read. Movement figures such as shipped, consumed
 * and produced come from one GetProductionOrderRowStock result, which is cached after the first
 * successful load. Total stock is summed over every deposit. A non-empty user product-group list
 * that excludes the row's product returns no stock result and a stock total of zero; the material
 * totals filter on the purchased or received products' own groups.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    public class RecapOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        public override bool IsVisible { get => true; set { } }

        public override bool IsActive { get => true; set { } }
        public SalesOrderRowModel SalesOrderRowModel { get; set; }
        List<int> _userProductGroups;
        /// <summary>
        /// Null means either not yet loaded or denied by the group check. After a denial, each read
        /// opens a context and checks again, because null is not stored as a final answer.
        /// </summary>
        GetProductionOrderRowStock_Result _productionOrderRowStocks;
        public GetProductionOrderRowStock_Result ProductionOrderRowStocks
        {
            get
            {
                if (_productionOrderRowStocks == null)
                {
                    using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Loading is allowed when the user's group list is empty or contains the
                        // product's group: groups [2, 5] allow group 5 but not group 8.
                        if (_userProductGroups.Any(x => x == Model.Product.ProductGroupId) || !_userProductGroups.Any())
                        {

                            // Only the first result row is used; an empty result leaves the cache
                            // null.
                            _productionOrderRowStocks = _DbContext.GetProductionOrderRowStock(Model.Entity.Id, Model.Entity.ProductId, null, null, false, true, null, null).FirstOrDefault();
                        }
                        else
                        {
                            _productionOrderRowStocks = null;
                        }
                    }
                }
                return _productionOrderRowStocks;
            }
        }

        /// <summary>
        /// Sum of MainQuantity over this row's non-deleted purchase order rows whose product
        /// material is one of the six sheet or semi-finished types and whose group is allowed.
        /// DefaultIfEmpty makes an empty match sum to 0. A null model returns 0.
        /// </summary>
        public decimal OrderedMaterials
        {
            get
            {
                if (Model != null)
                {
                    using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int CorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                        int FoldingCarton = ProductGroupProductTypes.FoldingCarton;
                        int SemifinishedSheets = ProductGroupProductTypes.SemifinishedSheets;
                        int SemifinishedPrintedSheets = ProductGroupProductTypes.SemifinishedPrintedSheets;
                        int SemifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;
                        int PairedSemifinished = ProductGroupProductTypes.PairedSemifinished;
                        // Only products whose material's product type is in this list count toward
                        // the total.
                        List<int> materialIds = new List<int> { CorrugatedSheet, FoldingCarton, SemifinishedSheets, SemifinishedPrintedSheets, SemifinishedPieces, PairedSemifinished };
                        return _DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted).Where(x => x.ProductionOrderRowId == Model.Entity.Id).Where(x => materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)).Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true).Select(x => x.MainQuantity).DefaultIfEmpty().Sum();
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Counts received quantity the same way as OrderedMaterials, but from product transaction
        /// rows instead of purchase order rows.
        /// </summary>
        public decimal ReceivedMaterials
        {
            get
            {
                if (Model != null)
                {
                    using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int CorrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;
                        int FoldingCarton = ProductGroupProductTypes.FoldingCarton;
                        int SemifinishedSheets = ProductGroupProductTypes.SemifinishedSheets;
                        int SemifinishedPrintedSheets = ProductGroupProductTypes.SemifinishedPrintedSheets;
                        int SemifinishedPieces = ProductGroupProductTypes.SemifinishedPieces;
                        int PairedSemifinished = ProductGroupProductTypes.PairedSemifinished;
                        List<int> materialIds = new List<int> { CorrugatedSheet, FoldingCarton, SemifinishedSheets, SemifinishedPrintedSheets, SemifinishedPieces, PairedSemifinished };
                        // A row counts when its transaction has a supplier or a customer and an
                        // inbound treatment, no subcontractor treatment, and a management id other
                        // than the not-managed id. The material-type and product-group filters
                        // also apply. The query runs again on every read.
                        return _DbContext.ProductTransactionRows.Where(x => !x.IsDeleted).Where(x => x.ProductionOrderRowId == Model.Entity.Id).Where(x => x.ProductTransaction.SupplierId != null || x.ProductTransaction.CustomerId != null).Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId).Where(x => x.ProductTransaction.TransactionType.SubcontractorTreatmentId == null).Where(x => x.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId).Where(x => materialIds.Contains(x.Product.ProductGroup.Material.ProductTypeId)).Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true).Select(x => x.MainQuantity).DefaultIfEmpty().Sum();
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// This and the movement properties below each read one field of the cached stock result.
        /// They give 0 when the model is null or when no result was loaded, whether denied by the
        /// group check or empty.
        /// </summary>
        public decimal Ordered
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.Ordered ?? 0;
                }
                return 0;
            }
        }
        public decimal ReturnedToSupplier
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ReturnedToSupplier ?? 0;
                }
                return 0;
            }
        }
        public decimal Consumed
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.Consumed ?? 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// Maps to the result's ProducedInternally field.
        /// </summary>
        public decimal Produced
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ProducedInternally ?? 0;
                }
                return 0;
            }
        }
        /// <summary>
        /// Maps to the result's Arrived field.
        /// </summary>
        public decimal Purchased
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.Arrived ?? 0;
                }
                return 0;
            }
        }
        public decimal ShippedToCustomer
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ShippedToCustomer ?? 0;
                }
                return 0;
            }
        }
        public decimal ReturnedFromCustomer
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ReturnedFromCustomer ?? 0;
                }
                return 0;
            }
        }
        public decimal ShippedToDeposit
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ShippedToDeposit ?? 0;
                }
                return 0;
            }
        }
        public decimal ShippedToCustomerDeposit
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ShippedToCustomerDeposit ?? 0;
                }
                return 0;
            }
        }
        public decimal ShippedToSubcontractor
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ShippedToSubcontractor ?? 0;
                }
                return 0;
            }
        }
        public decimal ArrivedFromSubcontractor
        {
            get
            {
                if (Model != null)
                {
                    return ProductionOrderRowStocks?.ArrivedFromSubcontractor ?? 0;
                }
                return 0;
            }
        }

        /// <summary>
        /// Adds Model.OrderRecapDepositStock for every non-deleted deposit, one call per deposit:
        /// deposits holding 10, 0 and -2 give 8. Nothing is cached, so each read repeats the loop.
        /// </summary>
        public decimal StockQuantity
        {
            get
            {
                if (Model != null)
                {
                    using (var _DbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Starts at 0 and stays 0 when the group check below fails.
                        decimal stockPosition = default;
                        if (_userProductGroups.Any(x => x == Model.Product.ProductGroupId) || !_userProductGroups.Any())
                        {

                            List<Database.Deposit> deposits = _DbContext.Deposits.Where(x => !x.IsDeleted).ToList();
                            foreach (var deposit in deposits)
                            {
                                stockPosition += Model.OrderRecapDepositStock(deposit.Id);
                            }
                        }
                        return stockPosition;
                    }
                }
                return 0;
            }
        }
        /// <summary>
        /// Only stores its arguments; no query runs until a property is read.
        /// </summary>
        public RecapOrderItemViewModel(ProductionOrderRowModel model, SalesOrderRowModel sales, List<int> userProductGroups) : base(model)
        {
            SalesOrderRowModel = sales;
            _userProductGroups = userProductGroups;
        }
        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }
    }
}
