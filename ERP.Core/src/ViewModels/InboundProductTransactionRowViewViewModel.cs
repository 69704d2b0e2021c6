/*
 * View model for one inbound product transaction row, wrapping a ProductTransactionRowModel and
 * its ProductTransactionRow entity through BaseViewViewModel. It exposes search and editable list
 * view models for products, linked products, purchase order rows, production order rows,
 * deliveries, deposits, product groups and measure units. Each is created on first read from ids
 * on Model.Entity and then reused. Read-only derived properties decide whether the alternative
 * quantity column applies, which measure units can be picked, and whether a linked purchase
 * order's payment terms match the transaction's. Each constructor runs the same pallet setup
 * inside the model's IsConstructorRunning flag.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Only the row being shown is held here; the list it belongs to is passed to the base
    /// constructor.
    /// </summary>
    public class InboundProductTransactionRowViewViewModel : BaseViewViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        private bool Flag { get; set; }

        private bool _isSearchListEnabled { get; set; }
        /// <summary>
        /// The backing member is an auto-property, and setting this always raises the change
        /// notification, even when the value is unchanged.
        /// </summary>
        public bool IsSearchListEnabled { get => _isSearchListEnabled; set { _isSearchListEnabled = value; NotifyPropertyChanged("IsSearchListEnabled"); } }

        private bool _isProductionOrderRowsSearchListEnabled = false;
        public bool IsProductionOrderRowsSearchListEnabled { get => _isProductionOrderRowsSearchListEnabled; set { _isProductionOrderRowsSearchListEnabled = value; NotifyPropertyChanged("IsProductionOrderRowsSearchListEnabled"); } }


        /// <summary>
        /// True only when both unit ids are set (non-zero) and they differ. For example, main 3 and
        /// alternative 5 gives true, main 3 and alternative 3 gives false, and alternative 0 gives
        /// false.
        /// </summary>
        public bool IsAlternativeQuantityColumnUsable { get => Model.Entity.MainMeasureUnitId != Model.Entity.AlternativeMeasureUnitId && Model.Entity.AlternativeMeasureUnitId != 0 && Model.Entity.MainMeasureUnitId != 0; }
        /// <summary>
        /// Returns the column width as a string: "125" when an alternative quantity applies and "0"
        /// otherwise, so it follows the rule above.
        /// </summary>
        public string AlternativeQuantityColumnWidth { get => IsAlternativeQuantityColumnUsable ? "125" : "0"; }

        private DynaDepositsEditableListViewModel _depositsEditableListViewModel { get; set; }
        /// <summary>
        /// Created with the argument false on the first read. Creating it this way raises no change
        /// notification; only the setter does.
        /// </summary>
        public DynaDepositsEditableListViewModel DepositsEditableListViewModel 
        {
            get
            {
                if (_depositsEditableListViewModel == null)
                {
                    _depositsEditableListViewModel = new DynaDepositsEditableListViewModel(false);
                }
                return _depositsEditableListViewModel;
            }
            set
            {
                _depositsEditableListViewModel = value;
                NotifyPropertyChanged("DepositsEditableListViewModel");
            }
        }

        private ProductGroupsEditableListViewModel _productGroupsEditableListViewModel { get; set; }
        /// <summary>
        /// Uses the same lazy pattern as the deposits list: built with false on the first read, and
        /// replaced and announced through the setter.
        /// </summary>
        public ProductGroupsEditableListViewModel ProductGroupsEditableListViewModel
        {
            get
            {
                if (_productGroupsEditableListViewModel == null)
                {
                    _productGroupsEditableListViewModel = new ProductGroupsEditableListViewModel(false);
                }
                return _productGroupsEditableListViewModel;
            }
            set
            {
                _productGroupsEditableListViewModel = value;
                NotifyPropertyChanged("ProductGroupsEditableListViewModel");
            }
        }

        private MeasureUnitsEditableListViewModel _measureUnitsEditableListViewModel { get; set; }
        /// <summary>
        /// Uses the same lazy pattern as the deposits list.
        /// </summary>
        public MeasureUnitsEditableListViewModel MeasureUnitsEditableListViewModel
        {
            get
            {
                if (_measureUnitsEditableListViewModel == null)
                {
                    _measureUnitsEditableListViewModel = new MeasureUnitsEditableListViewModel(false);
                }
                return _measureUnitsEditableListViewModel;
            }
            set
            {
                _measureUnitsEditableListViewModel = value;
                NotifyPropertyChanged("MeasureUnitsEditableListViewModel");
            }
        }

        private TransactionTypeModel _transactionTypeModel { get; set; }
        public TransactionTypeModel TransactionTypeModel
        {
            get
            {
                // Loads until a type is found and caches the result. A short-lived context with
                // AsNoTracking keeps this read out of the shared App context. If the transaction
                // is missing or deleted, FirstOrDefault gives 0, and the getter then returns null
                // unless a transaction type with id 0 exists.
                if (_transactionTypeModel == null)
                {
                    // The context is disposed at the end of the using block, so the loaded
                    // TransactionType is detached from any context once it is wrapped.
                    using (ErpDatabaseContainer databaseContextPassive = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int transactionTypeId = databaseContextPassive.ProductTransactions.AsNoTracking().Where(x => x.Id == Model.Entity.ProductTransactionId && !x.IsDeleted).Select(x => x.TransactionTypeId).FirstOrDefault();
                        var transactionType = databaseContextPassive.TransactionTypes.Where(x => x.Id == transactionTypeId).FirstOrDefault();
                        _transactionTypeModel = transactionType != null ? new TransactionTypeModel(transactionType) : null;
                    }
                }
                return _transactionTypeModel;
            }
            set
            {
                _transactionTypeModel = value;
                NotifyPropertyChanged("TransactionTypeModel");
            }
        }

        /// <summary>
        /// One collection instance is kept and changed in place, so anything bound to it sees
        /// additions and removals rather than a new object.
        /// </summary>
        public ObservableCollection<MeasureUnit> _invoiceMeasureUnits;
        public ObservableCollection<MeasureUnit> InvoiceMeasureUnits
        {
            get
            {
                if (_invoiceMeasureUnits == null)
                {
                    _invoiceMeasureUnits = new ObservableCollection<MeasureUnit>();
                }

                // Each read resyncs the list with the row's current unit ids, using the shared
                // App.DatabaseContext. First throws if an id has no matching MeasureUnit.
                if (Model.Entity.MainMeasureUnitId != 0)
                {
                    var obj = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.MainMeasureUnitId).First();

                    // Contains relies on MeasureUnit equality, so a unit already in the list is
                    // not added again on later reads.
                    if (!_invoiceMeasureUnits.Contains(obj))
                    {
                        _invoiceMeasureUnits.Add(obj);
                    }
                }
                if (Model.Entity.AlternativeMeasureUnitId != 0)
                {
                    var obj = App.DatabaseContext.MeasureUnits.Where(x => x.Id == Model.Entity.AlternativeMeasureUnitId).First();

                    if (!_invoiceMeasureUnits.Contains(obj))
                    {
                        _invoiceMeasureUnits.Add(obj);
                    }
                }


                // Drops units whose id is neither the main nor the alternative id, for example
                // after the row's unit changes. Decrementing i rechecks the slot that RemoveAt
                // shifted down. For instance, with [A(3), B(7), C(5)] and ids 3 and 5, B is
                // removed at i=1, i returns to 1, and C is kept.
                for (int i = 0; i < _invoiceMeasureUnits.Count(); i++)
                {
                    if (_invoiceMeasureUnits[i].Id != Model.Entity.MainMeasureUnitId && _invoiceMeasureUnits[i].Id != Model.Entity.AlternativeMeasureUnitId)
                    {
                        _invoiceMeasureUnits.RemoveAt(i);
                        i--;
                    }
                }
                // Handles the case where exactly two entries report the same hash code: the second
                // is removed, leaving one entry.
                if (_invoiceMeasureUnits.Count == 2 && _invoiceMeasureUnits[0].GetHashCode() == _invoiceMeasureUnits[1].GetHashCode())
                {
                    _invoiceMeasureUnits.RemoveAt(1);
                }

                return _invoiceMeasureUnits;
            }
        }

        private DelegateCommand _setProductsFilterCommand;
        /// <summary>
        /// The command is built once and cached. Execution and can-execute are routed to the
        /// private methods below.
        /// </summary>
        public DelegateCommand SetProductsFilterCommand => _setProductsFilterCommand ?? (_setProductsFilterCommand
            = new DelegateCommand(param => SetProductsFilter(param), param => CanSetProductsFilter(param)));

        private DelegateCommand _showPalletsListCommand;
        /// <summary>
        /// Toggles the pallet list through ShowPalletsList and is given no can-execute delegate.
        /// </summary>
        public DelegateCommand ShowPalletsListCommand => _showPalletsListCommand ?? (_showPalletsListCommand
            = new DelegateCommand(param => ShowPalletsList()));





        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built with the ProductId present at the first read. Because it is cached,
                    // later changes to ProductId do not rebuild it.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                }
                return _productsSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _linkedProductsSearchListViewModel;
        public ProductsSearchListViewModel LinkedProductsSearchListViewModel
        {
            get
            {
                if (_linkedProductsSearchListViewModel == null)
                {
                    // LinkedProductId is nullable; GetValueOrDefault passes 0 when no linked
                    // product is set.
                    _linkedProductsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.LinkedProductId.GetValueOrDefault(), Window);
                }
                return _linkedProductsSearchListViewModel;
            }
        }







        // Purchase Order Rows part
        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    // The order of steps matters: construct, narrow the filter to the
                    // transaction's supplier, restrict the query to orders that are not closed,
                    // then select the row's current purchase order row.
                    // Model.Entity.ProductTransaction must be loaded here. A missing SupplierId
                    // becomes 0.
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Model.Entity.PurchaseOrderRowId.GetValueOrDefault(), Window);
                    _purchaseOrderRowsSearchListViewModel.FilterViewModel.FilterModel.Entity.PurchaseOrder = new PurchaseOrder() { SupplierId = Model.Entity.ProductTransaction.SupplierId.GetValueOrDefault() };
                    // Adds to WhereExpressions once, because this block runs only when the list is
                    // first created.
                    _purchaseOrderRowsSearchListViewModel.Paginator.QueryBuilder.WhereExpressions.Add(x => !x.IsClosed);
                    _purchaseOrderRowsSearchListViewModel.SetSelectedModel(Model.Entity.PurchaseOrderRowId.GetValueOrDefault());
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        /// <summary>
        /// Returns true when no purchase order row is linked. Otherwise it is true only if both
        /// PaymentMethodId and DeadlineId of the order equal those of the transaction. For example,
        /// equal payment methods but deadlines 2 and 4 give false.
        /// </summary>
        public bool IsPaymentMethodMatching
        {
            get
            {
                if (Model.Entity.PurchaseOrderRow == null)
                {
                    return true;
                }

                // PurchaseOrderRow.PurchaseOrder and ProductTransaction must be loaded, since both
                // are dereferenced without a null check.
                if (Model.Entity.PurchaseOrderRow.PurchaseOrder.PaymentMethodId == Model.Entity.ProductTransaction.PaymentMethodId
                    && Model.Entity.PurchaseOrderRow.PurchaseOrder.DeadlineId == Model.Entity.ProductTransaction.DeadlineId)
                {
                    return true;
                }

                return false;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // Unlike the other search lists, this one receives no initial id to select,
                    // only the Window.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        private DeliveriesSearchListViewModel _deliveriesSearchListViewModel;
        public DeliveriesSearchListViewModel DeliveriesSearchListViewModel
        {
            get
            {
                if (_deliveriesSearchListViewModel == null)
                {
                    // DeliveryId is nullable, so 0 is passed when the row has no delivery.
                    _deliveriesSearchListViewModel = new DeliveriesSearchListViewModel(Model.Entity.DeliveryId.GetValueOrDefault(), Window);
                }
                return _deliveriesSearchListViewModel;
            }
        }




        /// <summary>
        /// The three constructors differ only in the list type passed to the base class. Each sets
        /// IsConstructorRunning to true before the setup and false after it, so the model's flag is
        /// true while the pallet rows are being checked.
        /// </summary>
        public InboundProductTransactionRowViewViewModel(BaseInnerEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel model) : base(editableListViewModel, model)
        {
            Model.IsConstructorRunning = true;
            IsSearchListEnabled = true;
            // Raises a change for TotalPalletQuantity on the model so anything reading it
            // refreshes once the view model exists.
            Model.NotifyPropertyChanged("TotalPalletQuantity");

            // pallet setting
            foreach (var item in Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
            {
                // Every pallet row of the model starts checked when the view model is built.
                item.IsChecked = true;
            }

            Model.IsConstructorRunning = false;
        }

        /// <summary>
        /// Same setup as the first constructor, for an IEditableListViewModel owner.
        /// </summary>
        public InboundProductTransactionRowViewViewModel(IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel, ProductTransactionRowModel model) : base(editableListViewModel, model)
        {
            Model.IsConstructorRunning = true;
            IsSearchListEnabled = true;
            Model.NotifyPropertyChanged("TotalPalletQuantity");

            // pallet setting
            foreach (var item in Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
            {
                item.IsChecked = true;
            }

            Model.IsConstructorRunning = false;
        }

        /// <summary>
        /// Same setup as the first constructor, for a read-only IViewListViewModel owner.
        /// </summary>
        public InboundProductTransactionRowViewViewModel(IViewListViewModel<ProductTransactionRowModel, ProductTransactionRow> viewListViewModel, ProductTransactionRowModel model) : base(viewListViewModel, model)
        {
            Model.IsConstructorRunning = true;
            IsSearchListEnabled = true;
            Model.NotifyPropertyChanged("TotalPalletQuantity");

            // pallet setting
            foreach (var item in Model.InboundProductTransactionRowPalletsEditableListViewModel.ModelsList)
            {
                item.IsChecked = true;
            }

            Model.IsConstructorRunning = false;
        }

        private void ShowPalletsList()
        {
            // Flips the model's visibility flag, so each run of ShowPalletsListCommand alternates
            // between showing and hiding the pallet list.
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;
        }

        private bool CanSetProductsFilter(object param)
        {
            return false;
        }

        private void SetProductsFilter(object param)
        {

        }
    }
}
