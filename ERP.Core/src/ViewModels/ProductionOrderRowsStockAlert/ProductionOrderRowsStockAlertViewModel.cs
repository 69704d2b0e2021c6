/*
 * Backs a window that lists production order rows raised by a stock alert and offers per-row
 * commands: open deliveries, open production materials, show an order recap, and toggle the closed
 * flag of the production or sales order row. The constructor wraps the supplied items and starts
 * three loaders without awaiting them, each waiting 300 ms first. LoadProperties fills each item's
 * formatted document number and last customer outbound, and LoadDepositStocks fills stock per
 * configured deposit. Items with IsLocked set are tied to a sales order row, found as the first
 * non-deleted sales order row of the same order with the same RowNumber. Each database operation
 * opens its own context on the selected connection string.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.OrderRecap;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRecap;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.ProductionOrderRowsStockAlert
{
    public class ProductionOrderRowsStockAlertViewModel : BaseViewModel
    {
        /// <summary>
        /// Command fields start null and are created once by their property getters, so
        /// RaiseCanExecuteChanged in RefreshCommands reaches the same instances the view is bound
        /// to.
        /// </summary>
        private DelegateCommand _openDeliveriesCommand = null;
        private DelegateCommand _openProductionMaterialsCommand = null;
        private DelegateCommand _showProductionOrderRowRecapCommand = null;
        private DelegateCommand _changeProductionOrderRowIsClosedCommand = null;
        private DelegateCommand _changeSalesOrderRowIsClosedCommand = null;

        /// <summary>
        /// Read by the loaders when they run after their delay, not when the constructor runs.
        /// </summary>
        private ObservableCollection<ProductionOrderRowsStockAlertItemViewModel> _items;

        public DelegateCommand OpenDeliveriesCommand
        {
            get
            {
                // The parameter is cast with as, so a parameter of another type becomes null,
                // which CanOpenDeliveries rejects.
                if (_openDeliveriesCommand == null)
                {
                    _openDeliveriesCommand = new DelegateCommand(new System.Action<object>(param =>
                    {
                        OpenDeliveries(param as ProductionOrderRowsStockAlertItemViewModel);
                    }),
                        new System.Predicate<object>(param =>
                        {
                            return CanOpenDeliveries(param as ProductionOrderRowsStockAlertItemViewModel);
                        }));
                }

                return _openDeliveriesCommand;
            }
        }

        public DelegateCommand OpenProductionMaterialsCommand
        {
            get
            {
                if (_openProductionMaterialsCommand == null)
                {
                    _openProductionMaterialsCommand = new DelegateCommand(new System.Action<object>(param =>
                    {
                        OpenProductionMaterials(param as ProductionOrderRowsStockAlertItemViewModel);
                    }),
                        new System.Predicate<object>(param =>
                        {
                            return CanOpenProductionMaterials(param as ProductionOrderRowsStockAlertItemViewModel);
                        }));
                }

                return _openProductionMaterialsCommand;
            }
        }

        public DelegateCommand ShowProductionOrderRowRecapCommand
        {
            get
            {
                if (_showProductionOrderRowRecapCommand == null)
                {
                    _showProductionOrderRowRecapCommand = new DelegateCommand(new System.Action<object>(param =>
                    {
                        ShowProductionOrderRowRecap(param as ProductionOrderRowsStockAlertItemViewModel);
                    }),
                        new System.Predicate<object>(param =>
                        {
                            return CanShowProductionOrderRowRecap(param as ProductionOrderRowsStockAlertItemViewModel);
                        }));
                }

                return _showProductionOrderRowRecapCommand;
            }
        }

        public DelegateCommand ChangeProductionOrderRowIsClosedCommand
        {
            get
            {
                if (_changeProductionOrderRowIsClosedCommand == null)
                {
                    // Only an execute action is supplied; the null check sits inside
                    // ChangeProductionOrderRowIsClosed.
                    _changeProductionOrderRowIsClosedCommand = new DelegateCommand(new System.Action<object>(param =>
                    {
                        ChangeProductionOrderRowIsClosed(param as ProductionOrderRowsStockAlertItemViewModel);
                    }));
                }

                return _changeProductionOrderRowIsClosedCommand;
            }
        }

        public DelegateCommand ChangeSalesOrderRowIsClosedCommand
        {
            get
            {
                if (_changeSalesOrderRowIsClosedCommand == null)
                {
                    // Only an execute action is supplied; ChangeSalesOrderRowIsClosed itself
                    // returns early for null or unlocked items.
                    _changeSalesOrderRowIsClosedCommand = new DelegateCommand(new System.Action<object>(param =>
                    {
                        ChangeSalesOrderRowIsClosed(param as ProductionOrderRowsStockAlertItemViewModel);
                    }));
                }

                return _changeSalesOrderRowIsClosedCommand;
            }
        }

        public ObservableCollection<ProductionOrderRowsStockAlertItemViewModel> Items
        {
            get => _items;
            // Raising the notification lets bindings pick up a replaced collection.
            set
            {
                _items = value;
                NotifyPropertyChanged("Items");
            }
        }

        /// <summary>
        /// None of the three calls is awaited: each returns at its Task.Delay, so the constructor
        /// finishes at once and the work continues about 300 ms later.
        /// </summary>
        public ProductionOrderRowsStockAlertViewModel(List<ProductionOrderRowsStockAlertItemViewModel> items) : base(false)
        {
            _items = new ObservableCollection<ProductionOrderRowsStockAlertItemViewModel>(items);

            RefreshCommands();

            LoadProperties();

            LoadDepositStocks();
        }

        /// <summary>
        /// Deliveries hang off the sales order row, which only locked items have.
        /// </summary>
        public bool CanOpenDeliveries(ProductionOrderRowsStockAlertItemViewModel item)
        {
            return item != null && item.IsLocked;
        }

        /// <summary>
        /// Needs a non-null item with IsLocked set, which CanOpenDeliveries checks. The context
        /// stays open for the whole OrderRowsViewListViewModel.OpenDeliveries call because it is
        /// passed in.
        /// </summary>
        public async Task OpenDeliveries(ProductionOrderRowsStockAlertItemViewModel item)
        {
            using (var dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Goes from the production order row to its order's sales order rows and takes the
                // first non-deleted one with the same RowNumber. FirstAsync throws
                // InvalidOperationException if the production order row id matches nothing.
                var orderRowId = await dbContext.ProductionOrderRows
                    .Where(x => x.Id == item.Item.ProductionOrderRowId)
                    .Select(x => x.Order.SalesOrderRows.Where(sor => sor.RowNumber == x.RowNumber && !sor.IsDeleted).Select(sor => sor.Id).FirstOrDefault())
                    .FirstAsync();

                ERP.Core.ViewModels.OrderRowsViews.OrderRowsViewListViewModel.OpenDeliveries(orderRowId, dbContext, this.Window);
            }
        }

        public bool CanOpenProductionMaterials(ProductionOrderRowsStockAlertItemViewModel item)
        {
            return item != null && OrderWindowActionsViewModel.CanOpenProductionMaterials(item.Item.ProductionOrderRowId);
        }

        /// <summary>
        /// Depends on CanOpenProductionMaterials having allowed the command; Value throws
        /// InvalidOperationException when the item has no production order row id.
        /// </summary>
        public void OpenProductionMaterials(ProductionOrderRowsStockAlertItemViewModel item)
        {
            OrderWindowActionsViewModel.OpenProductionMaterials(item.Item.ProductionOrderRowId.Value);
        }

        public bool CanShowProductionOrderRowRecap(ProductionOrderRowsStockAlertItemViewModel item)
        {
            return item != null;
        }

        /// <summary>
        /// Locked items resolve their sales order row id the same way as OpenDeliveries. Unlocked
        /// items pass null as that id to OrderRecapViewModel.
        /// </summary>
        public async Task ShowProductionOrderRowRecap(ProductionOrderRowsStockAlertItemViewModel item)
        {
            int? salesOrderRowId = null;

            if (item.IsLocked)
            {
                using (var dbContext = new Database.ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    salesOrderRowId = await dbContext.ProductionOrderRows
                        .Where(x => x.Id == item.Item.ProductionOrderRowId)
                        .Select(x => x.Order.SalesOrderRows.Where(sor => sor.RowNumber == x.RowNumber && !sor.IsDeleted).Select(sor => sor.Id).FirstOrDefault())
                        .FirstAsync();
                }
            }

            // The recap control is hosted in a maximized child window. Its title is the localized
            // recap label plus the item's FormattedDocumentNumber, which is only set once
            // LoadProperties has reached that item.
            UserControls.ApplicationFunctionalities.Templates.Windows.Child subWindow = new UserControls.ApplicationFunctionalities.Templates.Windows.Child(new ERP.Core.UserControls.OrderRecap.OrderRecap()
            {
                DataContext = new ERP.Core.ViewModels.OrderRecap.OrderRecapViewModel(item.Item.ProductionOrderRowId, salesOrderRowId)
            });

            subWindow.SizeToContent = SizeToContent.Manual;
            subWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            subWindow.WindowState = WindowState.Maximized;
            string childWindowName = App.Resources.GetByKey("OrderRecap.OrderRecap.Title.Label") + " " + item.FormattedDocumentNumber;
            WindowsManager.OpenWindow(subWindow, childWindowName);
        }

        /// <summary>
        /// Flips the stored flag, saves, and only then copies the saved value to the item, so a
        /// failed save leaves the item unchanged.
        /// </summary>
        public async Task ChangeProductionOrderRowIsClosed(ProductionOrderRowsStockAlertItemViewModel item)
        {
            if (item == null)
            {
                return;
            }

            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // FirstAsync throws InvalidOperationException if no production order row has this
                // id.
                ProductionOrderRow productionOrderRow = await dbContext.ProductionOrderRows.Where(x => x.Id == item.ProductionOrderRowId).FirstAsync();

                productionOrderRow.IsClosed = !productionOrderRow.IsClosed;

                await dbContext.SaveChangesAsync();

                item.IsProductionOrderRowClosed = productionOrderRow.IsClosed;
            }
        }

        /// <summary>
        /// Unlike the lookups above, this uses the item's own SalesOrderRowId directly instead of
        /// resolving it by row number.
        /// </summary>
        public async Task ChangeSalesOrderRowIsClosed(ProductionOrderRowsStockAlertItemViewModel item)
        {
            if (item == null || !item.IsLocked)
            {
                return;
            }

            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                SalesOrderRow salesOrderRow = await dbContext.SalesOrderRows.Where(x => x.Id == item.SalesOrderRowId).FirstAsync();

                salesOrderRow.IsClosed = !salesOrderRow.IsClosed;

                await dbContext.SaveChangesAsync();

                item.IsSalesOrderRowClosed = salesOrderRow.IsClosed;
            }
        }

        /// <summary>
        /// After the delay, re-queries can-execute on the three commands that have a predicate. The
        /// two toggle commands have none and are not refreshed.
        /// </summary>
        public async Task RefreshCommands()
        {
            await Task.Delay(300);

            OpenDeliveriesCommand.RaiseCanExecuteChanged();
            OpenProductionMaterialsCommand.RaiseCanExecuteChanged();
            ShowProductionOrderRowRecapCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Fetches all document numbers in one query. The last outbound is then queried per item
        /// (two queries for locked items), so the cost grows with the number of items.
        /// </summary>
        public async Task LoadProperties()
        {
            await Task.Delay(300);

            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Value throws InvalidOperationException if any item has no production order row
                // id.
                var ids = _items.Select(x => x.Item.ProductionOrderRowId.Value).ToList();

                var productionOrderRows = await dbContext.ProductionOrderRows
                    .Where(x => ids.Contains(x.Id))
                    .Select(x => new { x.Id, x.Order.DocumentNumber, RowNumber = x.RowNumber + 1 })
                    .ToListAsync();

                // RowNumber was shifted by one in the query and padded to two digits: document
                // 1234 with RowNumber 2 becomes "1234.03". The lookup below throws
                // KeyNotFoundException for an item whose row was not returned.
                var documentNumbers = productionOrderRows.ToDictionary(x => x.Id, y => y.DocumentNumber + "." + y.RowNumber.ToString("00"));

                // Read once before the loop and captured by every query as constants.
                var outboundTreatmentId = DynaTransactionTypeModel.OutboundTreatmentId;
                var customerAccountTypeId = DynaTransactionTypeModel.CustomerAccountTypeId;

                foreach (ProductionOrderRowsStockAlertItemViewModel item in _items)
                {
                    item.FormattedDocumentNumber = documentNumbers[item.Item.ProductionOrderRowId.Value];

                    ProductTransaction productTransaction = null;

                    // Locked items walk sales order row, non-deleted deliveries and their
                    // transaction rows. Unlocked items use this row's downloaded, non-deleted
                    // pallets that have an outbound transaction row. Both keep only non-deleted
                    // rows whose transaction type has the customer account type and outbound
                    // treatment, and take the latest by DocumentDate.
                    if (item.IsLocked)
                    {
                        var orderRowId = await dbContext.ProductionOrderRows
                                .Where(x => x.Id == item.Item.ProductionOrderRowId)
                                .Select(x => x.Order.SalesOrderRows.Where(sor => sor.RowNumber == x.RowNumber && !sor.IsDeleted).Select(sor => sor.Id).FirstOrDefault())
                                .FirstAsync();

                        productTransaction = await dbContext.SalesOrderRows
                            .Where(x => x.Id == orderRowId)
                            .SelectMany(x => x.Deliveries.Where(delivery => !delivery.IsDeleted))
                            .SelectMany(delivery => delivery.ProductTransactionRows)
                            .Where(ptr => ptr.ProductTransaction.TransactionType.AccountTypeId == customerAccountTypeId
                                && ptr.ProductTransaction.TransactionType.TreatmentId == outboundTreatmentId
                                && !ptr.IsDeleted)
                            .Select(x => x.ProductTransaction)
                            .OrderByDescending(pt => pt.DocumentDate)
                            .FirstOrDefaultAsync();
                    }
                    else
                    {
                        productTransaction = await dbContext.Pallets
                            .Where(x => x.ProductionOrderRowId != null && x.ProductionOrderRowId == item.Item.ProductionOrderRowId &&
                                x.OutboundProductTransactionRowId != null && x.HasBeenDownloaded && !x.IsDeleted)
                            .Where(p => p.OutboundProductTransactionRow.ProductTransaction.TransactionType.AccountTypeId == customerAccountTypeId
                                && p.OutboundProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == outboundTreatmentId
                                && !p.OutboundProductTransactionRow.IsDeleted)
                            .Select(x => x.OutboundProductTransactionRow.ProductTransaction)
                            .OrderByDescending(pt => pt.DocumentDate)
                            .FirstOrDefaultAsync();
                    }

                    // With no matching outbound, FormattedLastOutbound keeps its earlier value. In
                    // the format string, "/" is the current culture's date separator, not a fixed
                    // slash.
                    if (productTransaction != null)
                    {
                        item.FormattedLastOutbound = productTransaction.DocumentNumber + " - " + productTransaction.DocumentDate.ToString("dd/MM/yyyy");
                    }
                }
            }
        }

        /// <summary>
        /// The setting holds deposit codes separated by semicolons; an empty string means no
        /// deposits and nothing is loaded.
        /// </summary>
        public async Task LoadDepositStocks()
        {
            await Task.Delay(300);

            var depositCodesString = AppSettings.GetValue<string>("DepositInformations.OrderStockAlertDeposits");
            if (depositCodesString == "") return;

            // Split keeps empty entries, so "A;;B" yields "A", "", "B". Codes with no non-deleted
            // deposit simply match nothing in the query.
            var depositCodes = depositCodesString.Split(';');
            using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var deposits = await dbContext.Deposits.Where(x => depositCodes.Contains(x.Code) && !x.IsDeleted).ToListAsync();

                foreach (var item in _items)
                {
                    foreach (var deposit in deposits)
                    {
                        // One stock lookup per item and deposit, stored under the deposit code, so
                        // a later run overwrites earlier values. Items without a product id are
                        // looked up with product id 0.
                        item.DepositStocks[deposit.Code] = ProductTransactionHelpers.GetProductCurrentStock(productId: item.Item.ProductId.GetValueOrDefault(0),
                            date: null,
                            dbContext: dbContext,
                            depositId: deposit.Id,
                            productionOrderRowId: item.ProductionOrderRowId);
                    }
                }
            }
        }
    }
}
