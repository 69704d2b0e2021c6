/*
 * Builds the editing state for one child row of a product transaction. Four search lists
 * (deliveries, purchase order rows, production order rows and products) and a system status lookup
 * are each built on first read and then cached. The delivery, purchase order and production order
 * lists are narrowed to match the row's product, or the transaction's customer or supplier, or to
 * open rows. Flags pair the transaction type's reference kind with the supplied children rule to
 * decide whether each order reference field is shown and whether it can be edited.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Linq;

    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.ViewModels.ProductionOrderRows;
    using ERP.Database;
    using ERP.Database.DynaSearchs;
    using ERP.Domain.Utilities.MathExtensions;

    /// <summary>
    /// Every flag getter dereferences TransactionTypeChildrenRuleModel, so it must be non-null
    /// before the view binds to these properties.
    /// </summary>
    public class DynaProductTransactionRowChildCollectionItemViewModel : BaseCollectionItemViewModel<DynaProductTransactionRowChildModel, ProductTransactionRow>
    {
        #region Fields

        private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;

        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;

        private ProductionOrderRowsDynaSearchListViewModel _productionOrderRowsSearchListViewModel;

        private ProductsSearchListViewModel _productsSearchListViewModel;

        private Dictionary<int, string> _systemStatusComboItems;

        #endregion Fields

        #region Properties

        public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (this._deliveriesSearchListViewModel == null)
                {
                    // GetValueOrDefault passes 0 as the initial selection when the row has no
                    // delivery yet.
                    this._deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(this.Model.Entity.DeliveryId.GetValueOrDefault(), this.Window);

                    // Theme: We only want deliveries from the same customer
                    this._deliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.SalesOrderRow.Order.CustomerId == (this.Model.Entity.ProductTransaction.CustomerId ?? 0));

                    // Theme: We only want deliveries for the same product
                    this._deliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.SalesOrderRow.ProductId == this.Model.Entity.ProductId);
                    // The three filters are added once, on the first read. The lambdas capture
                    // this, so they read the row's current entity values whenever the expressions
                    // are evaluated.
                    this._deliveriesSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => !x.SalesOrderRow.IsClosed);
                }

                return this._deliveriesSearchListViewModel;
            }
        }

        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (this._purchaseOrderRowsSearchListViewModel == null)
                {
                    // As with deliveries, the current purchase order row id becomes the initial
                    // selection, or 0 when there is none.
                    this._purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(this.Model.Entity.PurchaseOrderRowId.GetValueOrDefault(), this.Window);

                    // Theme: We only want open purchase order rows from the same supplier
                    this._purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.PurchaseOrder.SupplierId == (this.Model.Entity.ProductTransaction.SupplierId ?? 0));
                    // Product and open-state filters combine with the supplier filter above; a
                    // null SupplierId is treated as 0.
                    this._purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => x.ProductId == this.Model.Entity.ProductId);
                    this._purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => !x.IsClosed);
                }

                return this._purchaseOrderRowsSearchListViewModel;
            }
        }

        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (this._productionOrderRowsSearchListViewModel == null)
                {
                    // Unlike the other lists, this one gets no initial selection and no product
                    // filter. Its restrictions go into DefaultWhereExpressions, not the
                    // paginator's query builder.
                    this._productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(this.Window);

                    // Theme: We only want open production order rows.
                    this._productionOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => !x.IsClosed);

                    // Theme: We only want production order rows from the same customer
                    if (this.Model.Entity.ProductTransaction != null
                        && !this.Model.Entity.ProductTransaction.CustomerId.IsNullOrZero())
                    {
                        // This filter is only added when the transaction exists and IsNullOrZero
                        // is false for its customer id. Otherwise every open production order row
                        // is offered regardless of customer.
                        this._productionOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerId == (this.Model.Entity.ProductTransaction.CustomerId ?? 0));
                    }
                }

                return this._productionOrderRowsSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (this._productsSearchListViewModel == null)
                {
                    // The products list is seeded with the row's current product and has no extra
                    // filters.
                    this._productsSearchListViewModel = new ProductsSearchListViewModel(this.Model.Entity.ProductId, this.Window);
                }

                return this._productsSearchListViewModel;
            }
        }

        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (this._systemStatusComboItems == null)
                {
                    // ToDictionary runs inside the using block, so the results are fully read
                    // before the model is disposed. A status with Code "A" and Description "Open"
                    // becomes "A - Open". Deleted statuses are excluded.
                    using (var vm = new SystemStatusModel())
                    {
                        this._systemStatusComboItems = vm.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return this._systemStatusComboItems;
            }
        }

        public TransactionTypeChildrenRuleModel TransactionTypeChildrenRuleModel { get; set; }

        public bool IsSalesOrderRowVisible
        {
            get
            {
                // Shown only when the transaction type references a sales order and the rule is
                // not None.
                return this.Model.ProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder && !this.TransactionTypeChildrenRuleModel.IsSalesOrderRuleIdNone;
            }
        }

        public bool IsSalesOrderRowReadOnly
        {
            get
            {
                // Editable only when the rule is Manual, so any other rule value leaves the field
                // read-only.
                return !this.TransactionTypeChildrenRuleModel.IsSalesOrderRuleIdManual;
            }
        }

        public bool IsPurchaseOrderRowVisible
        {
            get
            {
                return this.Model.ProductTransactionModel.TransactionTypeModel.IsReferenceIdPurchaseOrder && !this.TransactionTypeChildrenRuleModel.IsPurchaseOrderRuleIdNone;
            }
        }

        public bool IsPurchaseOrderRowReadOnly
        {
            get
            {
                return !this.TransactionTypeChildrenRuleModel.IsPurchaseOrderRuleIdManual;
            }
        }

        public bool IsProductionOrderRowVisible
        {
            get
            {
                // This reads the flag from the transaction type's entity directly, whereas the
                // sales and purchase checks use properties on the transaction type model.
                return this.Model.ProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReference && !this.TransactionTypeChildrenRuleModel.IsProductionOrderRuleIdNone;
            }
        }

        public bool IsProductionOrderRowReadOnly
        {
            get
            {
                return !this.TransactionTypeChildrenRuleModel.IsProductionOrderRuleIdManual;
            }
        }

        #endregion Properties

        #region Constructors

        public DynaProductTransactionRowChildCollectionItemViewModel(DynaProductTransactionRowChildModel model, DynaWindow window, ErpDatabaseContainer dbContext, TransactionTypeChildrenRuleModel transactionTypeChildrenRuleModel)
            : base(model, window, dbContext)
        {
            // The base constructor runs first and receives the model, window and context; the rule
            // is stored afterwards.
            this.TransactionTypeChildrenRuleModel = transactionTypeChildrenRuleModel;
        }

        #endregion Constructors
    }
}
