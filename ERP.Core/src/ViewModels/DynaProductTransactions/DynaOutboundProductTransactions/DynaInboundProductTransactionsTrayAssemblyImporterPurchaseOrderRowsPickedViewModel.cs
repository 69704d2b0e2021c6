/*
 * Lets the user link a batch of inbound product transaction rows to purchase order rows and then
 * saves those links. The constructor loads the rows and wraps each one in a
 * ProductTransactionRowPurchaseOrderPickerWrapper. Each wrapper owns a purchase-order search list,
 * and the loader pre-selects a match when the search narrows to one result. A wrapper reports each
 * selection change through a callback into this view model, which adds or removes an exclusion
 * filter on the other wrappers' search lists. The populate command writes every assigned link,
 * decides closure for the transaction row and the purchase order row, saves after each row and
 * then closes the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions
{
    class DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPickedViewModel : BaseViewModel
    {
        #region Fields
        private DelegateCommand _populatePurchaseOrderRowsCommand;
        private ObservableCollection<ProductTransactionRowPurchaseOrderPickerWrapper> _productTransactionRows;
        #endregion

        #region Proeprties
        /// <summary>
        /// Built on first access. The command can run only while at least one wrapped row has a
        /// purchase order row assigned.
        /// </summary>
        public DelegateCommand PopulatePurchaseOrderRowsCommand
        {
            get
            {
                if (_populatePurchaseOrderRowsCommand == null)
                {
                    _populatePurchaseOrderRowsCommand = new DelegateCommand((param) => { PopulatePurchaseOrderRows(); }, (param) => { return CanPopulatePurchaseOrderRows(); });
                }
                return _populatePurchaseOrderRowsCommand;
            }
        }
        public ObservableCollection<ProductTransactionRowPurchaseOrderPickerWrapper> ProductTransactionRows
        {
            get
            {
                if (_productTransactionRows == null)
                {
                    _productTransactionRows = new ObservableCollection<ProductTransactionRowPurchaseOrderPickerWrapper>();
                }
                return _productTransactionRows;
            }
        }
        #endregion
        public DynaInboundProductTransactionsTrayAssemblyImporterPurchaseOrderRowsPickedViewModel(List<int> productTransactionRowIds) : base(true)
        {
            LoadInbounds(productTransactionRowIds);
        }
        /// <summary>
        /// Runs on each validation tick to make the UI ask CanPopulatePurchaseOrderRows again,
        /// because the command state depends on selections made inside the wrappers.
        /// </summary>
        public override System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            PopulatePurchaseOrderRowsCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #region Methods

        /// <summary>
        /// Rows come back sorted by transaction and then by row number, so the list shows each
        /// transaction's rows together and in order. Each wrapper is added to
        /// ProductTransactionRows only after its auto-selection. The callback fired by that
        /// selection therefore reaches only the wrappers that were added before it.
        /// </summary>
        public async Task LoadInbounds(List<int> productTransactionIds)
        {
            try
            {
                List<ProductTransactionRow> productTransactionRows = await DbContext.ProductTransactionRows.Where(x => productTransactionIds.Contains(x.Id)).Include("ProductTransaction.Customer").Include("Product.ProductGroup").Include("ProductionOrderRow.Order").OrderBy(x => x.ProductTransactionId).ThenBy(x => x.RowNumber).ToListAsync();

                foreach (ProductTransactionRow productTransactionRow in productTransactionRows)
                {
                    var wrapper = new ProductTransactionRowPurchaseOrderPickerWrapper(productTransactionRow, _updatePurchaseOrderRowsSearchLists);
                    // The filter starts as always-true, so rows without a production order row run
                    // the search with only the wrapper's standing filters.
                    System.Linq.Expressions.Expression<Func<PurchaseOrderRowDynaSearchItem, bool>> filter = x => true;
                    if (!productTransactionRow.ProductionOrderRowId.IsNullOrZero())
                    {
                        // Copies the value into a local, so the expression compares against a
                        // fixed number instead of reading through the entity.
                        var localVariable1 = productTransactionRow.ProductionOrderRowId;
                        filter = x => x.ProductionOrderRowId == localVariable1;
                    }

                    // The filter is added only for the auto-selection search and is removed again
                    // afterwards. After that, the user's search is no longer tied to this
                    // production order row.
                    wrapper.PurchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(filter);

                    var hit = await wrapper.PurchaseOrderRowsSearchListViewModel.FilterAndGetResultIfUnivoque();

                    if (hit)
                    {
                        // Goes through the property setter, so the selection callback also runs
                        // here during loading.
                        wrapper.PurchaseOrderRowId = wrapper.PurchaseOrderRowsSearchListViewModel.SelectedModel.Id;
                    }
                    wrapper.PurchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Remove(filter);

                    // Clears the wrapper's loading flag on the current thread's dispatcher before
                    // the wrapper joins the visible list.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke((Action)(() => { wrapper.IsLoading = false; }));
                    ProductTransactionRows.Add(wrapper);
                }
            }
            catch (Exception ex)
            {


            }
        }
        /// <summary>
        /// Gets the affected row's id, a purchase order row id, and a production order row id. The
        /// wrapper's setter passes a null production order row id when it releases a previous
        /// selection. The method acts only when that purchase order row exists and has no
        /// production order row of its own.
        /// </summary>
        private async void _updatePurchaseOrderRowsSearchLists(int productTransactionRowId, int? purchaseOrderRowId, int? productionOrderRowId)
        {
            try
            {
                var purchaseOrderRow = await DbContext.PurchaseOrderRows.Where(x => x.Id == purchaseOrderRowId).FirstOrDefaultAsync();
                if (purchaseOrderRow == null)
                    return;

                if (purchaseOrderRow.ProductionOrderRowId == null)
                {
                    foreach (var wrapper in ProductTransactionRows.Where(x => x.ProductTransactionRow.Id != productTransactionRowId))
                    {
                        // A non-null production order row id means a selection was made. Every
                        // other wrapper then stops offering that purchase order row, and the index
                        // of the new filter is stored in FilterIntex. Otherwise the filter at the
                        // stored index is removed and the index is reset to 0.
                        if (productionOrderRowId != null)
                        {
                            System.Linq.Expressions.Expression<Func<PurchaseOrderRowDynaSearchItem, bool>> filter = x => x.Id != purchaseOrderRowId;
                            wrapper.PurchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(filter);
                            wrapper.FilterIntex = wrapper.PurchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Count - 1;
                        }
                        else
                        {
                            wrapper.PurchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.RemoveAt(wrapper.FilterIntex);
                            wrapper.FilterIntex = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion
        #region Delegate command methods
        public bool CanPopulatePurchaseOrderRows()
        {
            return ProductTransactionRows.Any(x => x.ProductTransactionRow.PurchaseOrderRowId != 0 && x.ProductTransactionRow.PurchaseOrderRowId != null);
        }
        public async Task PopulatePurchaseOrderRows()
        {
            // Handles only rows with a non-zero purchase order row. Each database row is reloaded
            // by id, and FirstAsync throws if it no longer exists.
            foreach (var item in ProductTransactionRows.Where(x => x.ProductTransactionRow.PurchaseOrderRowId != 0 && x.ProductTransactionRow.PurchaseOrderRowId != null))
            {
                var productTransactionRow = await DbContext.ProductTransactionRows.Where(x => x.Id == item.ProductTransactionRow.Id).FirstAsync();
                productTransactionRow.PurchaseOrderRowId = item.ProductTransactionRow.PurchaseOrderRowId;
                productTransactionRow.IsClosed = item.ProductTransactionRow.IsClosed;

                // A row not already marked closed by the user gets its closed state from a
                // threshold check. The check uses the product, the purchase order row and the main
                // quantity.
                if (!productTransactionRow.IsClosed)
                {
                    productTransactionRow.IsClosed = await DynaInboundProductTransactionRowModel.GetIsClosedFromTresholdCheckAsync(productTransactionRow.Id, productTransactionRow.ProductId, productTransactionRow.PurchaseOrderRowId, productTransactionRow.MainQuantity, DbContext);
                }

                var purchaseOrderRow = await DbContext.PurchaseOrderRows.Where(x => x.Id == item.ProductTransactionRow.PurchaseOrderRowId.Value).FirstAsync();
                // Links the purchase order row to the transaction row's production order row only
                // if the purchase order row has none yet.
                if (purchaseOrderRow.ProductionOrderRowId.IsNullOrZero() && !productTransactionRow.ProductionOrderRowId.IsNullOrZero())
                {
                    purchaseOrderRow.ProductionOrderRowId = productTransactionRow.ProductionOrderRowId;
                } 
                // Closing a transaction row also closes its purchase order row. Reopening never
                // happens here.
                if(productTransactionRow.IsClosed)
                {
                    purchaseOrderRow.IsClosed = true;
                }
                // Saves once per row, so rows handled before a failure stay saved.
                await DbContext.SaveChangesAsync();
            }
            Window.Close();

        }
        #endregion

    }
    public class ProductTransactionRowPurchaseOrderPickerWrapper : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Created on first access with standing filters: open rows only, the transaction
        /// customer's private code as supplier, the same product, no production order row or the
        /// same one, and a transaction-type list that contains this type or is null.
        /// </summary>
        private PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private ProductTransactionRow _productTransactionRow;
        private bool _isLoading = true;
        /// <summary>
        /// Index in DefaultWhereExpressions of the exclusion filter added by the parent's callback.
        /// 0 means none has been recorded.
        /// </summary>
        public int FilterIntex = 0;
        private Action<int, int?, int?> _onPurchaseOrderRowIdSelectionCallback;
        #endregion
        #region Properties
        public PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowDynaSearchListViewModel(Window);
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.IsClosed == false);
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.SupplierCode == ProductTransactionRow.ProductTransaction.Customer.PrivateCode);
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductId == ProductTransactionRow.ProductId);
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductionOrderRowId == null || x.ProductionOrderRowId == ProductTransactionRow.ProductionOrderRowId);

                    // Wraps the id in commas so only whole entries in the comma-separated list
                    // match. For type 7, ",7," matches ",3,7," but not ",17,".
                    string transactionTypeId = "," + ProductTransactionRow.ProductTransaction.TransactionTypeId.ToString() + ",";
                    _purchaseOrderRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.OrderReasonTransactionTypeIds.Contains(transactionTypeId) || x.OrderReasonTransactionTypeIds == null);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }
        public ProductTransactionRow ProductTransactionRow 
        {
            get
            {
                return _productTransactionRow;

            }
            set
            {
                _productTransactionRow = value;
                NotifyPropertyChanged("ProductTransactionRow");
            }
        }
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }
        /// <summary>
        /// Reads and writes straight through to the wrapped entity. When the value changes, the
        /// setter first reports the new non-zero selection with the row's production order row id.
        /// It then releases any previous non-zero selection by passing null, and only after that
        /// stores the value.
        /// </summary>
        public int? PurchaseOrderRowId
        {
            get { return ProductTransactionRow.PurchaseOrderRowId; }
            set
            {
                if (!value.IsNullOrZero())
                {
                    _onPurchaseOrderRowIdSelectionCallback.Invoke(ProductTransactionRow.Id, value, ProductTransactionRow.ProductionOrderRowId);
                }

                if (!ProductTransactionRow.PurchaseOrderRowId.IsNullOrZero())
                {
                    _onPurchaseOrderRowIdSelectionCallback.Invoke(ProductTransactionRow.Id, ProductTransactionRow.PurchaseOrderRowId, null);
                }

                ProductTransactionRow.PurchaseOrderRowId = value;
                NotifyPropertyChanged("PurchaseOrderRowId");
            }
        }
        #endregion

        /// <summary>
        /// The callback is stored for the PurchaseOrderRowId setter. It must be non-null before any
        /// non-zero id is assigned.
        /// </summary>
        public ProductTransactionRowPurchaseOrderPickerWrapper(ProductTransactionRow productTransactionRow, Action<int, int?, int?> purchaseOrderRowsSearchListUpdate) : base(false)
        {
            ProductTransactionRow = productTransactionRow;
            _onPurchaseOrderRowIdSelectionCallback = purchaseOrderRowsSearchListUpdate;
        }

    }
}
