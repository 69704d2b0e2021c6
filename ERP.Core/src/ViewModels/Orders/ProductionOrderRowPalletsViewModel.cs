/*
 * Shows the pallets of one or more production order rows in a filtered, grouped list, with a
 * per-quantity recap, download-state filter, edit and Excel export. The constructor starts an
 * asynchronous load from the views database. That load fills PalletItems and the two combo
 * dictionaries, then picks a default row and product group. Setting ProductionOrderRowId,
 * ProductGroupId or HasBeenDownloaded refreshes PalletItemsView through _refreshView.
 * PalletItemsView applies FilterData to PalletItems, and PalletsRecap is recomputed from the same
 * source on each refresh or view change.
 */
using ERP.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.Dictionary;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.Pallets;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.PalletsView;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;

namespace ERP.Core.ViewModels.Orders
{
    public class ProductionOrderRowPalletsViewModel : BaseViewModel
    {
        /// <summary>
        /// Created lazily on first read, so PalletItemsView and _buildList share one instance.
        /// </summary>
        private ObservableCollection<PalletItem> _palletItems;
        public ObservableCollection<PalletItem> PalletItems
        {
            get
            {
                if (_palletItems == null)
                    _palletItems = new ObservableCollection<PalletItem>();
                return _palletItems;
            }
        }

        #region Commands
        private DelegateCommand _editCommand;
        public DelegateCommand EditCommand =>
            _editCommand ?? (_editCommand = new DelegateCommand((param) =>
                this.Edit(param as PalletItem)));

        /// <summary>
        /// The user may open the pallet window when the menu item has no permission entry, or when
        /// it grants edit or view rights; otherwise an error notification is shown and nothing
        /// opens.
        /// </summary>
        private void Edit(PalletItem palletItem)
        {
            // The helper is given the pallet list's user control path, so the pallet list's menu
            // permissions decide access here.
            var item = SensibleMenuItemHelper.GetSensibleUserMenuItem("ERP.Core.UserControls.PalletsView.PalletsViewList");
            if (item == null || item.CanEdit || item.CanView)
            {
                // The pallet window is not modal, so the pallet model and its context are disposed
                // when the window closes, not when Edit returns.
                var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                var viewModel = new PalletModel(palletItem.Id, dbContext, PalletModel.DefaultIncludes);
                // Passing false to ViewWindow and using OpenWindow, not OpenWindowDialog, keeps
                // the window non-modal; the callback releases the model and its context once the
                // window is closed.
                WindowsManager.OpenWindow(new ViewWindow(new PalletView(null, viewModel), false),
                    "Pallets.PalletView.Title.Label", () => { viewModel.Dispose(); dbContext.Dispose(); });
            }
            else NotificationAlertManager.Send(Resources.Default_Messages_Warning_Label, Resources.ApplicationFunctionalities_Action_CannotExecute_Text, Notification.Wpf.NotificationType.Error, string.Empty);
        }

        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand =>
            _exportCommand ?? (_exportCommand = new DelegateCommand((param) =>
                this.Export()));

        /// <summary>
        /// Exports only what the user currently sees, because enumerating the view applies
        /// FilterData; the rows are then sorted by SSCC.
        /// </summary>
        private void Export()
        {
            var refreshedData = PalletItemsView.Cast<PalletItem>().OrderBy(x => x.Sscc).ToList();

            var viewModel = new PalletsViewExportViewModel(new ObservableCollection<PalletItem>(refreshedData));
            // PageLimit equals the number of exported rows, so a view of 120 pallets gives a
            // PageLimit of 120.
            viewModel.PageLimit = refreshedData.Count();
            WindowsManager.OpenWindowDialog(new BaseViewExportWindow(viewModel), Window, "EXPORT EXCEL");
        }
        #endregion

        /// <summary>
        /// Nullable so the setting is read from AppSettings once and then cached for the lifetime
        /// of the view model.
        /// </summary>
        private bool? _isUDCDecimalNumberVisible;
        public bool IsUDCDecimalNumberVisible
        {
            get
            {
                if (_isUDCDecimalNumberVisible == null)
                    _isUDCDecimalNumberVisible = AppSettings.GetValue<bool>("DepositInformations.IsUDCDecimalNumberVisible");
                return _isUDCDecimalNumberVisible.Value;
            }
        }

        private Dictionary<int, string> _productionOrderRowComboItems;
        public Dictionary<int, string> ProductionOrderRowComboItems
        {
            get
            {
                return _productionOrderRowComboItems;
            }
            set
            {
                _productionOrderRowComboItems = value;

                NotifyPropertyChanged(nameof(ProductionOrderRowComboItems));
            }
        }

        private Dictionary<int, string> _productGroupComboItems;
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                return _productGroupComboItems;
            }
            set
            {
                _productGroupComboItems = value;

                NotifyPropertyChanged(nameof(ProductGroupComboItems));
            }
        }

        /// <summary>
        /// Each bool value is wrapped because the "show all" entry needs a null key, which a
        /// Dictionary cannot hold directly. Choosing it sets HasBeenDownloaded to null, which
        /// disables the download filter in FilterData.
        /// </summary>
        private Dictionary<KeyWrapper<bool>, string> _hasBeenDownloadedComboItems;
        public Dictionary<KeyWrapper<bool>, string> HasBeenDownloadedComboItems
        {
            get
            {
                if (_hasBeenDownloadedComboItems == null)
                {
                    _hasBeenDownloadedComboItems = new Dictionary<KeyWrapper<bool>, string>();
                    _hasBeenDownloadedComboItems.Add(
                        new KeyWrapper<bool>(true),
                        Resources.Entities_FinishedPalletQualityControl_Properties_ShowDownloaded_Label);
                    _hasBeenDownloadedComboItems.Add(
                        new KeyWrapper<bool>(false),
                        Resources.Entities_FinishedPalletQualityControl_Properties_ShowNotDownloaded_Label);
                    _hasBeenDownloadedComboItems.Add(
                        new KeyWrapper<bool>(null),
                        Resources.Entities_Drivers_Properties_ShowAll_Label);
                }

                return _hasBeenDownloadedComboItems;
            }
        }

        /// <summary>
        /// Number of decimals of the selected product group, taken from the database by the
        /// ProductGroupId setter.
        /// </summary>
        private int _decimalsNumber;
        public int DecimalsNumber
        {
            get
            {
                return _decimalsNumber;
            }
            set
            {
                _decimalsNumber = value;
                NotifyPropertyChanged(nameof(DecimalsNumber));
            }
        }

        private int _productionOrderRowId;
        public int ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                // The field is stored before the refresh because FilterData and PalletsRecap read
                // the property.
                _productionOrderRowId = value;
                _refreshView();
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        private int _productGroupId;
        public int ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                // FirstOrDefault gives 0 decimals when no product group matches the id, for
                // example while ProductGroupId is still 0.
                DecimalsNumber = DbContext.ProductGroups.Where(x => x.Id == ProductGroupId).Select(x => x.DecimalsNumber).FirstOrDefault();
                _refreshView();
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private bool? _hasBeenDownloaded;
        public bool? HasBeenDownloaded
        {
            get
            {
                return _hasBeenDownloaded;
            }
            set
            {
                _hasBeenDownloaded = value;
                _refreshView();
                NotifyPropertyChanged(nameof(HasBeenDownloaded));
            }
        }

        /// <summary>
        /// Refresh re-runs FilterData over every item, but PalletsRecap reads the source collection
        /// directly, so it needs its own notification.
        /// </summary>
        private void _refreshView()
        {
            PalletItemsView.Refresh();
            NotifyPropertyChanged(nameof(PalletsRecap));
        }

        /// <summary>
        /// Counts for one quantity value in PalletsRecap; Downloaded plus NotDownloaded always
        /// equals TotalNumber.
        /// </summary>
        public class PalletRecapNumers
        {
            public int TotalNumber { get; set; }
            public int Downloaded { get; set; }
            public int NotDownloaded { get; set; }
        }

        /// <summary>
        /// Ignores the HasBeenDownloaded filter and suspended pallets, and keeps only the selected
        /// row and group. Example: three active pallets of quantity 50, two of them downloaded,
        /// plus one of quantity 40 not downloaded, give {50: 3/2/1, 40: 1/0/1}. Keys are inserted
        /// in descending quantity order because GroupBy keeps the order of first appearance.
        /// </summary>
        public Dictionary<decimal, PalletRecapNumers> PalletsRecap =>
            PalletItemsView.SourceCollection.Cast<PalletItem>().Where(x =>
                    x.IsSuspended == false &&
                    x.ProductionOrderRowId == ProductionOrderRowId &&
                    x.ProductGroupId == ProductGroupId).OrderByDescending(x => x.Quantity)
                .GroupBy(x => x.Quantity)
                .ToDictionary(
                x => x.Key, x =>
                new PalletRecapNumers()
                {
                    TotalNumber = x.Count(),
                    Downloaded = x.Where(y => y.HasBeenDownloaded).Count(),
                    NotDownloaded = x.Where(y=> !y.HasBeenDownloaded).Count()
                });

        private ICollectionView _palletItemsView;
        public ICollectionView PalletItemsView
        {
            get
            {
                if (_palletItemsView == null)
                {
                    // GetDefaultView returns the view WPF binds to for this collection, so
                    // grouping and filtering set here show up in the bound grid.
                    _palletItemsView = CollectionViewSource.GetDefaultView(PalletItems);

                    // Groups by suspension state; _buildList adds non-suspended pallets first.
                    var groupDescription = new PropertyGroupDescription("IsSuspended");
                    _palletItemsView.GroupDescriptions.Add(groupDescription);

                    _palletItemsView.Filter = new Predicate<object>(palletItem => FilterData(palletItem as PalletItem));
                    // Adding items after loading changes the view, and this handler keeps the
                    // recap in step with it.
                    _palletItemsView.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler((sender, e) =>
                    {
                        NotifyPropertyChanged(nameof(PalletsRecap));
                    });
                }
                return _palletItemsView;
            }
        }
        /// <summary>
        /// An item passes only if it belongs to the selected row and product group; a null
        /// HasBeenDownloaded shows both downloaded and not downloaded pallets.
        /// </summary>
        private bool FilterData(PalletItem item)
        {
            if (item.ProductionOrderRowId == ProductionOrderRowId &&
                item.ProductGroupId == ProductGroupId)
            {
                if (HasBeenDownloaded != null)
                    return item.HasBeenDownloaded == HasBeenDownloaded;
                return true;
            }
            return false;
        }

        private System.Threading.CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Lazily recreated after _buildList disposes it and sets it to null, so each load gets a
        /// fresh source.
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new System.Threading.CancellationTokenSource();
                return _cancellationTokenSource;
            }
            set
            {
                _cancellationTokenSource = value;
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Holds None when no load is running; _buildList uses this to tell whether an earlier load
        /// must be cancelled.
        /// </summary>
        System.Threading.CancellationToken _currentCancellationToken = System.Threading.CancellationToken.None;
        /// <summary>
        /// The load is started without being awaited, so the constructor returns before PalletItems
        /// is filled and IsLoading reports progress.
        /// </summary>
        public ProductionOrderRowPalletsViewModel(List<int> produtionOrderRowIds, int? productId = null) : base(true)
        {
            _ = _buildList(produtionOrderRowIds, productId);
        }

        /// <summary>
        /// The order of steps matters. Items are cleared first, then the defaults are chosen, then
        /// the items are added. When ProductionOrderRowId and ProductGroupId are set, the view is
        /// still empty, so their refreshes are cheap, and each added item later passes through the
        /// final filter.
        /// </summary>
        private async System.Threading.Tasks.Task _buildList(List<int> produtionOrderRowIds, int? productId = null)
        {
            // cancel any previous async query
            if (_currentCancellationToken != System.Threading.CancellationToken.None)
            {
                // Cancelling makes the pending ToListAsync of the earlier load throw, which its
                // catch turns into IsLoading = false.
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }

            PalletItems.Clear();

            System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = true);
            // Forcefully wait in order to force the progress bar of the datagrid to be visible
            await System.Threading.Tasks.Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Execute the queries
                var palletItems = await _getPalletItems(produtionOrderRowIds, _currentCancellationToken);

                // Distinct compares the anonymous objects by value, so each row and document
                // number pair is kept once. Value is read directly because the query excludes null
                // row ids.
                ProductionOrderRowComboItems = palletItems.Select(x =>
                new
                {
                    ProductionOrderRowId = x.ProductionOrderRowId,
                    DocumentNumber = x.FormattedProductionOrderDocumentNumber
                }).Distinct().ToDictionary(x => x.ProductionOrderRowId.Value, x => x.DocumentNumber);

                ProductGroupComboItems = palletItems.Select(x =>
                new
                {
                    ProductGroupId = x.ProductGroupId,
                    Description = x.ProductGroupCode + "/" + x.ProductGroupDescription
                }).Distinct().ToDictionary(x => x.ProductGroupId, x => x.Description);

                // Looks for a pallet of the requested product; it drives both defaults when found.
                var firstPalletItem = palletItems.Where(x => x.ProductId == productId).FirstOrDefault();

                // The row must be set before the group because the group fallback below filters on
                // ProductionOrderRowId.
                ProductionOrderRowId = firstPalletItem?.ProductionOrderRowId ?? produtionOrderRowIds.First();
                // Example without a matching product: for row 7, the pallet with the highest Id in
                // row 7 gives the group. If row 7 has no pallets, the first combo key is used, or
                // 0 when the list is empty.
                ProductGroupId = firstPalletItem == null ?
                                            (palletItems.Where(x => x.ProductionOrderRowId == ProductionOrderRowId)
                                                .OrderByDescending(x => x.Id).FirstOrDefault() == null
                                                    ? ProductGroupComboItems.FirstOrDefault().Key // we set the first productGroupId as default if none matches our productionOrderRowId
                                                    : palletItems.Where(x => x.ProductionOrderRowId == ProductionOrderRowId).OrderByDescending(x => x.Id).FirstOrDefault().ProductGroupId) // we set the latest productGroupId we find as default
                                            : firstPalletItem.ProductGroupId; // the product we got from the dispatcher overrides the other settings
                // OrderBy on a bool puts non-suspended pallets (false) before suspended ones.
                foreach (var item in palletItems.OrderBy(x => x.IsSuspended))
                    PalletItems.Add(item);

                // Reset so that a later load does not try to cancel a load that has already
                // finished.
                _currentCancellationToken = System.Threading.CancellationToken.None;
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    IsLoading = false;
                    NotifyPropertyChanged(nameof(PalletItems));
                    NotifyPropertyChanged(nameof(ProductionOrderRowComboItems));
                    NotifyPropertyChanged(nameof(ProductGroupComboItems));
                });
            }
            // Execution cancelled
            catch (Exception ex)
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() => IsLoading = false);
            }
        }

        /// <summary>
        /// The await sits inside the using block, so the views context stays alive until the query
        /// finishes and is disposed right after. Only pallets linked to one of the given rows are
        /// returned.
        /// </summary>
        private async System.Threading.Tasks.Task<List<ERP.Database.Views.PalletItem>> _getPalletItems(List<int> produtionOrderRowIds, System.Threading.CancellationToken cancellationToken)
        {
            using (var dbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                return await dbContext.PalletsEditableList.Where(x => x.ProductionOrderRowId != null)
                                                          .Where(x => produtionOrderRowIds.Contains(x.ProductionOrderRowId.Value))
                                                          .ToListAsync(cancellationToken);
        }

        /// <summary>
        /// Opens a centered, non-maximizable window of 1450 by 850. The title falls back to an
        /// empty string when the resource is null.
        /// </summary>
        public static void OpenWindow(int productionOrderRowId, int? productId = null)
        {
            var window = new Child(new ProductionOrderRowPallets(productionOrderRowId, productId));
            window.SetStaticDimensions(1450, 850);
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = System.Windows.WindowState.Normal;
            WindowsManager.OpenWindow(window,
                Core.Properties.Resources.Views_MainWindow_Menu_Items_Pallets_Text ?? "");
        }
    }
}
