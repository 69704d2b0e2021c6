/*
 * Lists inbound return transaction rows and opens a return manager window for a chosen row. The
 * rows are filtered by customer, product, production order row and a document date range. Each
 * filter setter and the constructor start LoadReturns without awaiting it. LoadReturns cancels any
 * load still in flight, clears the list, waits briefly, then runs the Entity Framework query in
 * GetQueryResults and fills AvailableReturnItems. Overlapping loads coordinate through the shared
 * CancellationTokenSource and _currentCancellationToken. The window opened for a row is given a
 * callback that reloads the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using ERP.Core.Components.ProductsValues;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ReturnsManager;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.ReturnsManager
{
    public class ReturnsManagerViewModel : BaseViewModel
    {
        private DelegateCommand _openReturnManagerCommand;
        public DelegateCommand OpenReturnManagerCommand
        {
            get
            {
                // Created on first access and reused. The "as" casts pass null when the command
                // parameter is not a ReturnItem.
                if (_openReturnManagerCommand == null)
                    _openReturnManagerCommand = new DelegateCommand(param => OpenReturnManager(param as ReturnItem), param => CanOpenReturnManager(param as ReturnItem));
                return _openReturnManagerCommand;
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        { 
            get
            {
                // Each search list view model is created once, on first access, with this view
                // model's Window, and reused afterwards.
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                return _customersSearchListViewModel;
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        public ProductsSearchListViewModel ProductsSearchListViewModel
        { 
            get
            {
                if (_productsSearchListViewModel == null)
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                return _productsSearchListViewModel;
            }
        }

        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        { 
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                return _productionOrderRowsSearchListViewModel;
            }
        }

        private int? _customerId;
        public int? CustomerId
        { 
            get => _customerId; 
            set
            {
                _customerId = value;
                // Dropping the field makes the next access to AvailableReturnItems create a new,
                // empty collection. Bindings to the old collection only switch over when a load
                // finishes and raises AvailableReturnItems. There is no equality check, so setting
                // the same value still reloads.
                _availableReturnItems = null;
                // LoadReturns runs synchronously up to its first await, so the list is cleared and
                // IsLoading is set before the change notification below.
                _ = LoadReturns();
                NotifyPropertyChanged("CustomerId");
            }
        }

        private int? _productId;
        public int? ProductId
        { 
            get => _productId;
            set
            {
                _productId = value;
                _availableReturnItems = null;
                _ = LoadReturns();
                NotifyPropertyChanged("ProductId");
            }
        }

        private int? _productionOrderRowId;
        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                _availableReturnItems = null;
                _ = LoadReturns();
                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                var currentStartDate = _startDate;
                // A comparison of nullable dates is false when either side is null. For example,
                // with EndDate set to 10 March, a start of 12 March is stored as null (the default
                // of DateTime?), which means no lower bound. Setting null while EndDate is set
                // also stores null.
                if (value <= EndDate || EndDate is null)
                    _startDate = value;
                else
                    _startDate = default;

                // This compares the old value with the requested value, not the stored one. A
                // rejected date therefore still reloads when it differs from the previous start.
                if (currentStartDate != value)
                    _ = LoadReturns();

                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                var currentEndDate = _endDate;
                // This mirrors StartDate: an end earlier than StartDate is stored as null, which
                // means no upper bound.
                if (value >= StartDate || StartDate is null)
                    _endDate = value;
                else
                    _endDate = default;

                if (currentEndDate != value)
                    _ = LoadReturns();

                NotifyPropertyChanged("EndDate");
            }
        }

        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Cancellation token source for canceling query
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // LoadReturns disposes this source and clears the field when it cancels, so the
                // next read creates a fresh source.
                if (_cancellationTokenSource is null)
                    _cancellationTokenSource = new CancellationTokenSource();
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private bool _selectAll;
        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;

                // Only items already in the list are changed. Items added by a later load keep
                // their own IsChecked value.
                if (AvailableReturnItems is not null)
                    foreach (var item in AvailableReturnItems)
                        item.IsChecked = value;

                NotifyPropertyChanged("SelectAll");
            }
        }

        private ObservableCollection<ReturnItem> _availableReturnItems;
        public ObservableCollection<ReturnItem> AvailableReturnItems
        {
            get
            {
                if (_availableReturnItems is null)
                {
                    _availableReturnItems = new ObservableCollection<ReturnItem>();
                }
                return _availableReturnItems;
            }
        }

        /// <summary>
        /// None means no load is pending. Otherwise this holds the token of the most recently
        /// started load, so the next call knows it must cancel that load.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        public ReturnsManagerViewModel() : base(true)
        {
            // Starts an unfiltered load, since all filters are null at this point.
            _ = LoadReturns();
        }

        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public async Task LoadReturns()
        {
            // A token other than None means an earlier load has not completed. Cancelling makes
            // that load's ToListAsync throw once it reaches the query. The source is then
            // discarded so the line below hands out a new, uncancelled token.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            AvailableReturnItems.Clear();
            // Dispatcher.Invoke runs the change on the UI thread. With no main window, the
            // null-conditional skips it entirely.
            Application.Current.MainWindow?.Dispatcher.Invoke(() => IsLoading = true);

            var cancellationToken = CancellationTokenSource.Token;
            // Recorded before the delay, so a call arriving during the wait sees this load as
            // pending and cancels it.
            _currentCancellationToken = cancellationToken;

            // Waits after taking the token, so that filter changes made in quick succession each
            // cancel the earlier wait's query rather than all running in full.
            await Task.Delay(200);

            try
            {
                var returnItems = await _loadReturnItems(cancellationToken);
                foreach (var returnItem in returnItems)
                    AvailableReturnItems.Add(returnItem);
                
                // Only a successful load marks itself finished. The current source is then kept
                // and reused by the next call instead of being cancelled.
                _currentCancellationToken = CancellationToken.None;

                // Don't stop progress ring until query executes with no cancellation (because this request has to be last one canceling previous)
                Application.Current.MainWindow?.Dispatcher.Invoke(() => {
                    IsLoading = false;
                    NotifyPropertyChanged("AvailableReturnItems");
                });
            }
            catch (Exception)
            {
                // Every exception, including cancellation, only clears IsLoading. The list stays
                // as it was when the failure occurred.
                Application.Current.MainWindow?.Dispatcher.Invoke(() => IsLoading = false);
            }

        }

        /// <summary>
        /// The parameter has the same name as the field and hides it, so the token used is the one
        /// passed in by LoadReturns.
        /// </summary>
        private async Task<List<ReturnItem>> _loadReturnItems(CancellationToken _currentCancellationToken)
        {
            var returnItems = await GetQueryResults(_currentCancellationToken);

            return returnItems;
        }

        /// <summary>
        /// Query to get return items list
        /// </summary>
        /// <param name="_currentCancellationToken"></param>
        /// <returns></returns>
        public async Task<List<ReturnItem>> GetQueryResults(CancellationToken _currentCancellationToken)
        {
            // A new context is opened for each query and disposed once the results are
            // materialised.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only documents dated strictly after this closing date are returned, compared by
                // calendar day.
                var closingDate = ProductsValues.LastDate;
                var inboundTreatmentId = DynaTransactionTypeModel.InboundTreatmentId;
                // The query keeps non-deleted rows of return transaction types with the inbound
                // treatment. It drops any row that another non-deleted row references through
                // LinkedProductTransactionRowId. Each property filter is skipped when its value is
                // null. The date bounds are truncated to the day, so a StartDate of 5 March 14:00
                // still includes a row dated 5 March 09:00. The holder is taken from the first
                // present link, in this order: customer, supplier, machine, holder deposit; with
                // none of them it is an empty string. Results are ordered newest document first.
                var returnItems = await dbContext.ProductTransactionRows
                    .Where(x => !x.IsDeleted)
                    .Where(x => !dbContext.ProductTransactionRows.Any(y => y.LinkedProductTransactionRowId == (int?)x.Id && !y.IsDeleted))
                    .Where(x => x.ProductTransaction.TransactionType.TreatmentId == inboundTreatmentId && x.ProductTransaction.TransactionType.IsReturn)
                    .Where(x => DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) > DbFunctions.TruncateTime(closingDate))
                    .Where(x => CustomerId == default || x.ProductTransaction.CustomerId == CustomerId)
                    .Where(x => ProductionOrderRowId == default || x.ProductionOrderRowId == ProductionOrderRowId)
                    .Where(x => ProductId == default || x.ProductId == ProductId)
                    .Where(x => StartDate == default || DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) >= DbFunctions.TruncateTime(StartDate))
                    .Where(x => EndDate == default || DbFunctions.TruncateTime(x.ProductTransaction.DocumentDate) <= DbFunctions.TruncateTime(EndDate))
                    .Select(x => new
                    {
                        x.Id,

                        ReturnId = x.ProductTransactionId,

                        TransactionTypeCode = x.ProductTransaction.TransactionType.Code,
                        TransactionTypeDescription = x.ProductTransaction.TransactionType.Description,

                        x.ProductTransaction.DocumentNumber,
                        x.ProductTransaction.DocumentDate,

                        HolderCode = x.ProductTransaction.CustomerId != null ? x.ProductTransaction.Customer.Code :
                                     x.ProductTransaction.SupplierId != null ? x.ProductTransaction.Supplier.Code :
                                     x.ProductTransaction.MachineId != null ? x.ProductTransaction.Machine.Code :
                                     x.ProductTransaction.HolderDepositId != null ? x.ProductTransaction.HolderDeposit.Code : "",

                        HolderName = x.ProductTransaction.CustomerId != null ? x.ProductTransaction.Customer.Name1 :
                                     x.ProductTransaction.SupplierId != null ? x.ProductTransaction.Supplier.Name1 :
                                     x.ProductTransaction.MachineId != null ? x.ProductTransaction.Machine.Description :
                                     x.ProductTransaction.HolderDepositId != null ? x.ProductTransaction.HolderDeposit.Description : "",



                        DepositCode = x.ProductTransaction.Deposit.Code,
                        DepositDescription = x.ProductTransaction.Deposit.Description,

                        ProductCode = x.Product.Code,
                        ProductDescription1 = x.Product.Description1,

                        MainMeasureUnitCode = x.MainMeasureUnit.Code,
                        x.MainQuantity,
                    })
                    .OrderByDescending(x => x.DocumentDate)
                    .ToListAsync(_currentCancellationToken);

                // LINQ to Entities cannot translate a constructor with parameters. The query
                // therefore projects into an anonymous type, and ReturnItem is built in memory
                // afterwards.
                return returnItems.Select(x => new ReturnItem(x.Id, x.ReturnId, x.TransactionTypeCode, x.TransactionTypeDescription, x.DocumentNumber, x.DocumentDate, x.HolderCode, x.HolderName, x.DepositCode, x.DepositDescription, x.ProductCode, x.ProductDescription1, x.MainMeasureUnitCode, x.MainQuantity)).ToList();
            }
        }

        private bool CanOpenReturnManager(ReturnItem returnItem)
        {
            // The command is always enabled, whatever the parameter.
            return true;
        }

        private void OpenReturnManager(ReturnItem returnItem)
        {
            // The child window hosts a ReturnManager for the row's Id and opens maximized in the
            // centre of the screen.
            var windowToOpen = new Child(new ReturnManager(returnItem.Id))
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };

            // The document number is passed to OpenWindow, with an empty string when it is null.
            // The callback starts a fresh load of the list.
            WindowsManager.OpenWindow(windowToOpen, returnItem.DocumentNumber ?? "", () => { _ = LoadReturns(); });
        }
    }
}
