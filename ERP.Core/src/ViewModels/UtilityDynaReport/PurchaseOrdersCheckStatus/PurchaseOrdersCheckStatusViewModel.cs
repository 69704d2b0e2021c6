/*
 * Drives a report of open purchase order rows showing how much of each has been received, filtered
 * by document date range, supplier, product group and a minimum closing percentage.
 * GetQueryResults reads rows from the views database, attaches each row's inbound transaction
 * rows, then filters and sorts them in memory. The user selects rows, one at a time or through
 * SelectAll, and ClosePurchaseOrdersCommand marks their purchase order rows closed through
 * DbContext and then removes them from Items. ViewPurchaseOrderCommand opens one order for viewing
 * or editing, depending on product group access, IsQualeTro and the order state. Both commands
 * re-check their availability on each validation tick.
 */
namespace ERP.Core.ViewModels.UtilityDynaReport.PurchaseOrdersCheckStatus
{
    using ERP.Core.Helpers;
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.Properties;
    using ERP.Core.ViewModels.DynaReports;
    using ERP.Core.ViewModels.ProductGroups;
    using ERP.Core.ViewModels.SuppliersView;
    using ERP.Database;
    using ERP.Database.Views;
    using ERP.Domain;
    using ERP.Domain.Components.NotificationAlert;
    using LinqKit;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using ViewModels.Base;
    using static Core.Components.CustomizedCode;
    using CoreUserControls = Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using Windows = UserControls.ApplicationFunctionalities.WindowsManager;

    public class PurchaseOrdersCheckStatusViewModel : BaseUtilityDynaReportViewModel<PurchaseOrdersCheckStatusItem>
    {
        #region Commands

        private DelegateCommand _closePurchaseOrdersCommand;

        private DelegateCommand _viewPurchaseOrderCommand;

        #endregion

        #region Fields

        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;

        private ProductGroupsDynaSearchListViewModel _productGroupsDynaSearchListViewModel;

        private DateTime? _startDate;

        private DateTime? _endDate;

        private int? _productGroupId;

        private int? _supplierId;

        /// <summary>
        /// Compared with each item's ClosingPerc on a 0 to 100 scale, so 50 keeps only rows that
        /// are at least half received.
        /// </summary>
        private decimal? _minimunPerc;

        private bool _selectAll;

        private UserControl _actions;

        #endregion

        #region Properties

        public DelegateCommand ClosePurchaseOrdersCommand => _closePurchaseOrdersCommand ?? (_closePurchaseOrdersCommand =
            new DelegateCommand(param => ClosePurchaseOrders(), param => CanClosePurchaseOrders()));

        public DelegateCommand ViewPurchaseOrderCommand => _viewPurchaseOrderCommand ?? (_viewPurchaseOrderCommand =
           new DelegateCommand(param => ViewPurchaseOrder((PurchaseOrdersCheckStatusItem)param), param => CanViewPurchaseOrder()));

        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get => _suppliersDynaSearchListViewModel;
            set
            {
                _suppliersDynaSearchListViewModel = value;
                NotifyPropertyChanged(nameof(SuppliersDynaSearchListViewModel));
            }
        }

        public ProductGroupsDynaSearchListViewModel ProductGroupsDynaSearchListViewModel
        {
            get => _productGroupsDynaSearchListViewModel;
            set
            {
                _productGroupsDynaSearchListViewModel = value;
                NotifyPropertyChanged(nameof(ProductGroupsDynaSearchListViewModel));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current end date is stored as null instead of being
                // rejected. With EndDate on 10 March, setting StartDate to 15 March leaves it
                // null.
                _startDate = EndDate == null || value <= EndDate ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: an end date earlier than the current start date is stored as
                // null.
                _endDate = StartDate == null || value >= StartDate ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public decimal? MinimunPerc
        {
            get => _minimunPerc;
            set
            {
                _minimunPerc = value;
                NotifyPropertyChanged(nameof(MinimunPerc));
            }
        }

        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                // Invoke on Dispatcher.CurrentDispatcher runs synchronously on the calling
                // thread's dispatcher. It then sets IsSelected on every loaded item before raising
                // the notification.
                Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _selectAll = value;
                    foreach (PurchaseOrdersCheckStatusItem item in Items)
                    {
                        item.IsSelected = value;
                    }
                    NotifyPropertyChanged(nameof(SelectAll));
                });
            }
        }

        /// <summary>
        /// Created on first access and kept, with this view model as its data context.
        /// </summary>
        public override UserControl Actions =>
            _actions ?? (_actions = new UserControls.UtilityDynaReport.PurchaseOrdersCheckStatus.PurchaseOrdersCheckStatusWindowActions { DataContext = this });

        #endregion

        #region Constructors

        /// <summary>
        /// The export view model is given the same Items collection, so an export reflects the rows
        /// currently loaded.
        /// </summary>
        public PurchaseOrdersCheckStatusViewModel() => BaseViewExportViewModel = new PurchaseOrdersCheckStatusExportViewModel(Items);

        #endregion

        #region Methods & Functions

        public override async Task InitializeViewModel()
        {
            ProductGroupsDynaSearchListViewModel = new ProductGroupsDynaSearchListViewModel(Window);
            SuppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
            SuppliersDynaSearchListViewModel.CanAddPermission = false;
        }

        public override UserControl GetDynamicList() => new UserControls.UtilityDynaReport.PurchaseOrdersCheckStatus.PurchaseOrdersCheckStatusList();

        public async override Task<List<PurchaseOrdersCheckStatusItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            List<PurchaseOrdersCheckStatusItem> itemsSource = await _getPurchaseOrdersCheckStatusItem(cancellationToken);
            return itemsSource;
        }

        /// <summary>
        /// Every filter is optional, so no combination is rejected.
        /// </summary>
        public override bool ValidateFilter() => true;

        /// <summary>
        /// The command conditions depend on IsLoading and on item selection, neither of which
        /// notifies the commands, so CanExecute is re-raised on each tick.
        /// </summary>
        public async override Task OnValidationTickElapsed()
        {
            ClosePurchaseOrdersCommand.RaiseCanExecuteChanged();
            ViewPurchaseOrderCommand.RaiseCanExecuteChanged();
            await base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Starts from an always-true predicate and ANDs one inclusive condition for each filter
        /// that is set. With only StartDate and SupplierId set, the query checks the date lower
        /// bound and the supplier.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<PurchaseOrderRowItem, bool>> _getWhereExpression()
        {
            System.Linq.Expressions.Expression<Func<PurchaseOrderRowItem, bool>> predicate = x => true;

            if (StartDate != null)
            {
                predicate = predicate.And(x => x.PurchaseOrderItem.DocumentDate >= StartDate.Value);
            }
            if (EndDate != null)
            {
                predicate = predicate.And(x => x.PurchaseOrderItem.DocumentDate <= EndDate.Value);
            }
            if (SupplierId != null)
            {
                predicate = predicate.And(x => x.PurchaseOrderItem.SupplierId == SupplierId.Value);
            }
            if (ProductGroupId != null)
            {
                predicate = predicate.And(x => x.ProductGroupId == ProductGroupId.Value);
            }
            return predicate;
        }

        private async Task<List<PurchaseOrdersCheckStatusItem>> _getPurchaseOrdersCheckStatusItem(CancellationToken cancellationToken)
        {
            using (ViewsDbContext viewDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                // The IsClosed and filter conditions run in the database. The first ToList then
                // materializes the rows, and everything after it runs in memory. Each projected
                // item issues its own query for its inbound rows, so the final ToList must stay
                // inside the using block while the context is alive. Id holds the purchase order
                // header id, used by ViewPurchaseOrder, while PurchaseOrderRowId holds the row id,
                // used by ClosePurchaseOrders.
                List<PurchaseOrdersCheckStatusItem> result = viewDbContext.PurchaseOrderRowsEditableList
                    .Include(nameof(PurchaseOrderRowItem.PurchaseOrderItem))
                    .Where(x => !x.IsClosed)
                    .Where(_getWhereExpression())
                    .ToList()
                    .Select(x => new PurchaseOrdersCheckStatusItem
                    {
                        DocumentNumber = x.PurchaseOrderItem.DocumentNumber,
                        RowNumber = x.RowNumber,
                        DocumentDate = x.PurchaseOrderItem.DocumentDate,
                        SupplierFullName = $"{x.PurchaseOrderItem.SupplierCode} - {x.PurchaseOrderItem.SupplierName}",
                        ProductCode = x.ProductCode,
                        ProductDesc1 = x.Description1,
                        ProductDesc2 = x.Description2,
                        ProductDesc3 = x.Description3,
                        MainQuantity = x.MainQuantity,
                        PurchaseOrderRowId = x.Id,
                        Id = x.PurchaseOrderId,
                        StateId = x.PurchaseOrderItem.StateId,
                        InboundProductTransactionRowItems = viewDbContext.InboundProductTransactionRowsEditableList
                    .Include(nameof(InboundProductTransactionRowItem.InboundProductTransactionItem))
                    .Where(y => y.PurchaseOrderRowId == x.Id)
                    .ToList()
                    })
                    .Where(x =>
                    {
                        // The minimum percentage and the sort run in memory because ClosingPerc is
                        // computed from the loaded inbound rows. Results are ordered from the
                        // highest closing percentage down, with ties broken by the oldest document
                        // date.
                        if (MinimunPerc is null)
                        {
                            return true;
                        }
                        return x.ClosingPerc >= MinimunPerc.Value;
                    })
                    .OrderByDescending(x => x.ClosingPerc)
                    .ThenBy(x => x.DocumentDate)
                    .ToList();

                return result;
            }
        }

        /// <summary>
        /// Closing is unavailable while loading or when no row is selected.
        /// </summary>
        public bool CanClosePurchaseOrders()
        {
            if (IsLoading)
            {
                return false;
            }

            return Items.Any(x => x.IsSelected);
        }

        public async Task ClosePurchaseOrders()
        {
            // IsLoading disables both commands once the next validation tick re-raises CanExecute.
            IsLoading = true;

            bool hasSaved = false;
            await Task.Run(() =>
            {
                IEnumerable<int> selectedItems = Items.Where(x => x.IsSelected).Select(x => x.PurchaseOrderRowId);
                // The selected row ids become a Contains filter in the database query. Deleted
                // rows and ids that are no longer found are simply not updated.
                List<PurchaseOrderRow> selectedPurchaseOrderRows = DbContext.PurchaseOrderRows.Where(x => !x.IsDeleted && selectedItems.Contains(x.Id)).ToList();
                foreach (PurchaseOrderRow purchaseOrderRow in selectedPurchaseOrderRows)
                {
                    purchaseOrderRow.IsClosed = true;
                }
                // SaveChanges returns the number of rows written, so zero still counts as saved
                // here; a save that throws is treated as failure.
                try
                {
                    hasSaved = DbContext.SaveChanges() != -1;
                }
                catch (Exception)
                {
                    hasSaved = false;
                }
            });

            // On failure a warning is shown and Items and the selection are left as they were.
            if (!hasSaved)
            {
                NotificationAlertManager.Send(Resources.Default_Messages_SaveError_Snackbar, string.Empty, Notification.Wpf.NotificationType.Warning);
                IsLoading = false;
                return;
            }

            // The selected items are copied to a list before removal, so Items is not changed
            // while it is being enumerated. The closed rows are removed locally instead of
            // re-running the query.
            List<PurchaseOrdersCheckStatusItem> itemsToRemove = Items.Where(x => x.IsSelected).ToList();
            foreach (var itemToRemove in itemsToRemove)
            {
                Items.Remove(itemToRemove);
            }

            IsLoading = false;
            NotificationAlertManager.Send(Resources.Default_Messages_SaveSuccess_Snackbar, string.Empty, Notification.Wpf.NotificationType.Notification);
        }

        public bool CanViewPurchaseOrder() => !IsLoading;

        public async Task ViewPurchaseOrder(PurchaseOrdersCheckStatusItem viewItem)
        {
            // An empty product group list is treated as no restriction. With user groups {1, 2}
            // and order rows in groups {2, 5}, group 5 is outside the user's groups, so the order
            // opens only in a view window.
            List<int> userProductGroups = AuthenticationHelper.GetUserProductGroups();
            UserControl purchaseOrderEdit = new UserControls.PurchaseOrders.PurchaseOrderEdit(null, viewItem.Id, userProductGroups: userProductGroups);
            // Collects the product group of every non-deleted row of the order, to compare with
            // the user's groups.
            List<int> purchaseOrderProductGroups = DbContext.PurchaseOrderRows.Include(x => x.Product).Where(x => !x.IsDeleted && x.PurchaseOrderId == viewItem.Id).Select(x => x.Product.ProductGroupId).ToList();
            if (userProductGroups.Any() && purchaseOrderProductGroups.Any(x => !userProductGroups.Contains(x)))
            {
                // In the restricted branch the window is always a view window. IsQualeTro with an
                // order outside the editing state only adds the switch-mode option.
                if (IsQualeTro() && viewItem.StateId != DynaOutboundProductTransactionModel.EditingStateId)
                {
                    ((PurchaseOrderEditViewModel)purchaseOrderEdit.DataContext).CanViewSwitchMode = true;
                }
                CoreUserControls.DynaWindow purchaseOrderView = new CoreUserControls.ViewWindow(purchaseOrderEdit) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                string windowTitle = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderView.Title.Label");
                Windows.OpenWindow(purchaseOrderView, windowTitle);
            }
            else
            {
                if (!IsQualeTro())
                {
                    // Without IsQualeTro every accessible order opens for editing, and the edit
                    // control is built without a product group restriction.
                    Windows.OpenWindow(new CoreUserControls.EditWindow(new UserControls.PurchaseOrders.PurchaseOrderEdit(null, viewItem.Id)) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, "PurchaseOrders.PurchaseOrderEdit.Title.Label");
                }
                else
                {
                    // With IsQualeTro only orders in the editing state open for editing; others
                    // open for viewing with the option to switch mode.
                    if (viewItem.StateId != DynaOutboundProductTransactionModel.EditingStateId)
                    {
                        ((PurchaseOrderEditViewModel)purchaseOrderEdit.DataContext).CanViewSwitchMode = true;
                        CoreUserControls.DynaWindow purchaseOrderView = new CoreUserControls.ViewWindow(purchaseOrderEdit) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                        string windowTitle = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderView.Title.Label");
                        Windows.OpenWindow(purchaseOrderView, windowTitle);
                    }
                    else
                    {
                        // An order in the editing state opens in an edit window that uses the
                        // control built with the user's product groups.
                        CoreUserControls.DynaWindow purchaseOrderEditWindow = new CoreUserControls.EditWindow(purchaseOrderEdit) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual };
                        string windowTitle = App.Resources.GetByKey("PurchaseOrders.PurchaseOrderEdit.Title.Label");
                        Windows.OpenWindow(purchaseOrderEditWindow, windowTitle);
                    }
                }
            }
        }
        #endregion
    }
}
