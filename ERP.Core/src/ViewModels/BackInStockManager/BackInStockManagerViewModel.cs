/*
 * Lists back-in-stock pallets that are neither deleted nor marked managed, grouped by the outbound
 * transaction row they left on, and lets the user act on a checked selection of them. Four
 * optional filters (outbound transaction, customer, product, production order row) each discard
 * the current groups and start a new load when set. LoadCorruptedPallets clears the bound
 * collection, runs GetQueryResults and refills it. Two commands work on SelectedCorruptedPallets:
 * one takes the pallets off their outbound transactions, marks them managed and re-sends each
 * affected transaction; the other asks for details in a dialog window and then builds returns.
 * Command availability is re-checked on every validation tick.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.BackInStockManager;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductTransactionRows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Extensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.BackInStockManager
{
    /// <summary>
    /// View model behind the back-in-stock manager screen; it holds the filter values, the loaded
    /// groups and the two commands that act on them.
    /// </summary>
    public class BackInStockManagerViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Created on first read of RemoveFromOutboundCommand and reused after that.
        /// </summary>
        private DelegateCommand _removeFromOutboundCommand;
        private DelegateCommand _generateReturnCommand;

        /// <summary>
        /// The search list view models are created lazily with the current Window and kept for the
        /// view model's lifetime.
        /// </summary>
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private ProductTransactionsSearchListViewModel _productTransactionsSearchListViewModel;

        /// <summary>
        /// Filter values; null means the matching condition in GetQueryResults is skipped.
        /// </summary>
        private int? _productTransactionId;
        private int? _customerId;
        private int? _productId;
        private int? _productionOrderRowId;

        /// <summary>
        /// Source whose token marks the load in progress; replaced by a fresh one after each
        /// cancellation.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        /// <summary>
        /// Set back to null by every filter setter, so the next read of CorruptedPalletGroups
        /// creates a new collection instance.
        /// </summary>
        private ObservableCollection<CorruptedPalletGroup> _corruptedPalletGroups;

        #endregion

        #region Commands

        /// <summary>
        /// Runs RemoveFromOutbound when CanRemoveFromOutbound allows it; the command parameter is
        /// ignored.
        /// </summary>
        public DelegateCommand RemoveFromOutboundCommand
        {
            get
            {
                if (_removeFromOutboundCommand == null)
                    _removeFromOutboundCommand = new DelegateCommand(param => RemoveFromOutbound(), param => CanRemoveFromOutbound());
                return _removeFromOutboundCommand;
            }
        }

        /// <summary>
        /// Runs GenerateReturn when at least one pallet is checked; the command parameter is
        /// ignored.
        /// </summary>
        public DelegateCommand GenerateReturnCommand
        {
            get
            {
                if (_generateReturnCommand == null)
                    _generateReturnCommand = new DelegateCommand(param => GenerateReturn(), param => CanGenerateReturn());
                return _generateReturnCommand;
            }
        }
        
        #endregion

        #region Properties

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);
                }
                return _productionOrderRowsSearchListViewModel;
            }
        }

        public ProductTransactionsSearchListViewModel ProductTransactionsSearchListViewModel
        {
            get
            {
                if (_productTransactionsSearchListViewModel == null)
                {
                    _productTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Window);
                    // Added once, when the list is created, so the transaction picker only offers
                    // transactions whose type has the outbound treatment.
                    _productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);
                }
                return _productTransactionsSearchListViewModel;
            }
        }

        /// <summary>
        /// Setting the value drops the current groups and starts a reload without awaiting it; the
        /// change notification is raised after the load has started.
        /// </summary>
        public int? ProductTransactionId
        {
            get
            {
                return _productTransactionId;
            }
            set
            {
                _productTransactionId = value;
                _corruptedPalletGroups = null;
                LoadCorruptedPallets();
                NotifyPropertyChanged(nameof(ProductTransactionId));
            }
        }

        /// <summary>
        /// Same reset-and-reload pattern as ProductTransactionId, applied to the customer of the
        /// pallet's production order.
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                _corruptedPalletGroups = null;
                LoadCorruptedPallets();
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// Same reset-and-reload pattern, filtering on the pallet's product.
        /// </summary>
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                _corruptedPalletGroups = null;
                LoadCorruptedPallets();
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        /// <summary>
        /// Same reset-and-reload pattern, filtering on the pallet's production order row.
        /// </summary>
        public int? ProductionOrderRowId
        {
            get
            {
                return _productionOrderRowId;
            }
            set
            {
                _productionOrderRowId = value;
                _corruptedPalletGroups = null;
                LoadCorruptedPallets();
                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }

        /// <summary>
        /// Lazily creates a source on read, so assigning null makes the next read produce a new,
        /// uncancelled one.
        /// </summary>
        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }
                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        /// <summary>
        /// Raises its own change notification; LoadCorruptedPallets sets it through the main
        /// window's dispatcher.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set { _isLoading = value; NotifyPropertyChanged(nameof(IsLoading)); }
        }

        /// <summary>
        /// Three-state header checkbox: null if any group is itself indeterminate or the groups are
        /// mixed, true when every group is checked, false when none is.
        /// </summary>
        public bool? SelectAll
        {
            get
            {

                if (CorruptedPalletGroups.Any(x => !x.IsChecked.HasValue))
                    return null;
                // With no groups at all, All returns true here, so an empty list reports true.
                if (CorruptedPalletGroups.All(x => x.IsChecked.Value))
                    return true;
                if (CorruptedPalletGroups.All(x => !x.IsChecked.Value))
                    return false;
                return null;
            }
            set
            {
                // A null assignment changes no group and only re-raises the notification.
                if (value != null)
                {
                    foreach (var item in CorruptedPalletGroups)
                        item.IsChecked = value.Value;
                }
                NotifyPropertyChanged(nameof(SelectAll));
            }
        }

        public ObservableCollection<CorruptedPalletGroup> CorruptedPalletGroups
        {
            get
            {
                if (_corruptedPalletGroups == null)
                    _corruptedPalletGroups = new ObservableCollection<CorruptedPalletGroup>();
                return _corruptedPalletGroups;
            }
        }

        #endregion

        #region Computed Properties

        /// <summary>
        /// Flattens every group's pallets and keeps the checked ones; a new list is built on each
        /// read, so callers that read it twice run the filter twice.
        /// </summary>
        public List<CorruptedPallet> SelectedCorruptedPallets
        {
            get
            {
                return CorruptedPalletGroups.SelectMany(x => x.CorruptedPallets).Where(x => x.IsChecked).ToList();
            }
        }

        #endregion

        #region Building
        /// <summary>
        /// Equals CancellationToken.None when no load is running; a load stores its token here and
        /// resets it only on success, so after a failed load the next call still cancels and
        /// replaces the source.
        /// </summary>
        CancellationToken _currentCancellationToken = CancellationToken.None;
        public BackInStockManagerViewModel() : base(true)
        {
            // Starts the first, unfiltered load without awaiting it.
            LoadCorruptedPallets();
        }

        /// <summary>
        /// Re-evaluates both commands' CanExecute on each tick, so the buttons follow checkbox
        /// changes in the groups.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            GenerateReturnCommand.RaiseCanExecuteChanged();
            RemoveFromOutboundCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public async Task LoadCorruptedPallets()
        {
            // A stored token means an earlier load has captured its token, so that source is
            // cancelled, disposed and cleared to let the property create a new one.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();

                CancellationTokenSource = null;
            }

            // Reads through the property, so after a filter setter this clears the newly created,
            // still empty collection.
            CorruptedPalletGroups.Clear();


            // Without a main window the dispatcher step is skipped and IsLoading is left
            // unchanged.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            // The token is captured only after this pause, so a reload requested earlier than this
            // point does not see it and does not cancel this run.
            await Task.Delay(200);

            _currentCancellationToken = CancellationTokenSource.Token;

            try
            {
                // Groups are appended one at a time to the bound collection once the whole query
                // has finished.
                foreach (var item in await _loadCorruptedPallets(_currentCancellationToken))
                    CorruptedPalletGroups.Add(item);

                // Marks that no load is running, so the next call does not cancel anything.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged(nameof(SelectAll));
                        NotifyPropertyChanged(nameof(SelectedCorruptedPallets));
                        // Raised explicitly because a filter setter may have replaced the
                        // collection instance the view is bound to.
                        NotifyPropertyChanged(nameof(CorruptedPalletGroups));
                    });
                }
            }
            catch (Exception)
            {
                // Any failure, including a cancellation, is swallowed here; only the loading flag
                // is cleared and the groups stay as filled so far.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }
        }

        /// <summary>
        /// Passes the token on unchanged to GetQueryResults.
        /// </summary>
        private async Task<List<CorruptedPalletGroup>> _loadCorruptedPallets(CancellationToken _currentCancellationToken)
        {
            return await GetQueryResults(_currentCancellationToken);
        }

        /// <summary>
        /// Queries with a new context on the selected connection string, then groups in memory.
        /// Example: pallets A and B on outbound row 10 dated later, and C on row 7 dated earlier,
        /// give two groups, row 10's group first, holding A and B.
        /// </summary>
        public async Task<List<CorruptedPalletGroup>> GetQueryResults(CancellationToken _currentCancellationToken)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each nullable filter reduces to true when unset, so unset filters add no
                // restriction; the holder code and name come from the customer, else the supplier,
                // else the machine, else the holder deposit, else an empty string, and a missing
                // order row number becomes -1.
                var query = dbContext.BackInStockPallets
                    .Where(x => !x.IsDeleted && !x.Managed)
                    .Where(x => (ProductTransactionId == null || x.OutboundProductTransactionRow.ProductTransactionId == ProductTransactionId))
                    .Where(x => (CustomerId == null || x.Pallet.ProductionOrderRow.Order.CustomerId == CustomerId))
                    .Where(x => (ProductId == null || x.Pallet.ProductId == ProductId))
                    .Where(x => (ProductionOrderRowId == null || x.Pallet.ProductionOrderRowId == ProductionOrderRowId))
                    .Select(x => new
                    {
                        Id = x.Id,

                        Sscc = x.Pallet.Sscc,

                        ProductCode = x.Pallet.Product.Code,
                        ProductDescription1 = x.Pallet.Product.Description1,
                        Quantity = x.Pallet.Quantity,

                        OrderDocumentNumber = x.Pallet.ProductionOrderRow.Order.DocumentNumber,
                        OrderRowNumber = (x.Pallet.ProductionOrderRow.RowNumber == null ? -1 : x.Pallet.ProductionOrderRow.RowNumber),
                        ProductionOrderRowId = x.Pallet.ProductionOrderRowId,

                        OutboundProductTransactionId = x.OutboundProductTransactionRow.ProductTransactionId,
                        OutboundProductTransactionRowId = x.OutboundProductTransactionRowId,
                        OutboundTransactionTypeCode = x.OutboundProductTransactionRow.ProductTransaction.TransactionType.Code,
                        OutboundTransactionTypeDescription = x.OutboundProductTransactionRow.ProductTransaction.TransactionType.Description,

                        OutboundDocumentNumber = x.OutboundProductTransactionRow.ProductTransaction.DocumentNumber,
                        OutboundDocumentDate = x.OutboundProductTransactionRow.ProductTransaction.DocumentDate,

                        OutboundHolderCode = (x.OutboundProductTransactionRow.ProductTransaction.CustomerId != null ? x.OutboundProductTransactionRow.ProductTransaction.Customer.Code :
                        x.OutboundProductTransactionRow.ProductTransaction.SupplierId != null ? x.OutboundProductTransactionRow.ProductTransaction.Supplier.Code :
                        x.OutboundProductTransactionRow.ProductTransaction.MachineId != null ? x.OutboundProductTransactionRow.ProductTransaction.Machine.Code :
                        x.OutboundProductTransactionRow.ProductTransaction.HolderDepositId != null ? x.OutboundProductTransactionRow.ProductTransaction.HolderDeposit.Code : ""),

                        OutboundHolderName = (x.OutboundProductTransactionRow.ProductTransaction.CustomerId != null ? x.OutboundProductTransactionRow.ProductTransaction.Customer.Name1 :
                        x.OutboundProductTransactionRow.ProductTransaction.SupplierId != null ? x.OutboundProductTransactionRow.ProductTransaction.Supplier.Name1 :
                        x.OutboundProductTransactionRow.ProductTransaction.MachineId != null ? x.OutboundProductTransactionRow.ProductTransaction.Machine.Description :
                        x.OutboundProductTransactionRow.ProductTransaction.HolderDepositId != null ? x.OutboundProductTransactionRow.ProductTransaction.HolderDeposit.Description : ""),

                        OutboundStateId = x.OutboundProductTransactionRow.ProductTransaction.StateId,
                        OutboundState = x.OutboundProductTransactionRow.ProductTransaction.StateIdComboBoxItem.NameResourceKey,
                        OutboundInvoiceNumber = x.OutboundProductTransactionRow.ProductTransaction.InvoiceNumber,
                        OutboundInvoiceDate = x.OutboundProductTransactionRow.ProductTransaction.InvoiceDate
                    });

                // ToList runs the SQL here; grouping and ordering happen in memory, newest
                // outbound document date first, then by production order row id and outbound
                // transaction id, each read from the group's first row.
                var list = query.ToList()
                        .GroupBy(x => x.OutboundProductTransactionRowId)
                        .OrderByDescending(x => x.First().OutboundDocumentDate)
                        .ThenBy(x => x.First().ProductionOrderRowId)
                        .ThenBy(x => x.First().OutboundProductTransactionId)
                        .Select(x => new CorruptedPalletGroup(x.First().OutboundProductTransactionRowId, x.First().OutboundTransactionTypeCode, x.First().OutboundTransactionTypeDescription, x.First().OutboundDocumentNumber,
                            x.First().OutboundDocumentDate, x.First().OutboundHolderCode, x.First().OutboundHolderName, x.First().OutboundStateId, x.First().OutboundState,
                            x.First().OutboundInvoiceNumber, x.First().OutboundInvoiceDate,
                            x.Select(y => new CorruptedPallet(y.Id, y.Sscc, y.ProductCode, y.ProductDescription1, y.Quantity, y.OrderDocumentNumber, y.OrderRowNumber, y.ProductionOrderRowId,
                                y.OutboundStateId == DynaOutboundProductTransactionModel.EditingStateId || y.OutboundStateId == DynaOutboundProductTransactionModel.PrintedStateId)
                            ).ToList(),
                            () =>
                            {
                                // Callback handed to every group, which raises change
                                // notifications for the header checkbox and the selection.
                                NotifyPropertyChanged(nameof(SelectAll));
                                NotifyPropertyChanged(nameof(SelectedCorruptedPallets));
                            }
                            )).ToList();
                return list;
            }
        }

        #endregion

        #region Method

        #region Remove From Outbound
        /// <summary>
        /// Needs a non-empty selection in which every pallet belongs to an outbound transaction in
        /// the editing or printed state.
        /// </summary>
        private bool CanRemoveFromOutbound()
        {
            return SelectedCorruptedPallets.Any() && SelectedCorruptedPallets.All(x => x.CanEdit);
        }

        private async Task RemoveFromOutbound()
        {
            // Indeterminate progress dialog on the main window, closed on both branches below.
            var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
            loader.SetIndeterminate();

            // A single context serves the load, both saves and the later re-sends, so every step
            // sees the same tracked entities.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productTransactionIds = new List<int>();

                var backInStockIds = SelectedCorruptedPallets.Select(y => y.Id).ToList();
                // Pallet and the outbound row's transaction are included because the loop below
                // reads the transaction id and passes the row to the pallet.
                var backInStockPallets = await dbContext.BackInStockPallets.Where(x => backInStockIds.Contains(x.Id)).Include(x => x.Pallet).Include(x => x.OutboundProductTransactionRow.ProductTransaction).ToListAsync();

                foreach (var backInStockPallet in backInStockPallets)
                {
                    // Pallets on the same transaction add its id more than once; the list is
                    // de-duplicated before the re-send.
                    productTransactionIds.Add(backInStockPallet.OutboundProductTransactionRow.ProductTransactionId);

                    backInStockPallet.Pallet.RemoveFromOutbound(dbContext, backInStockPallet.OutboundProductTransactionRow, true);
                }

                int result = await dbContext.SaveChangesAsync();

                // The follow-up steps run only when the save wrote something. Otherwise the loader
                // is closed, the pallets stay unmanaged and nothing is re-sent.
                if (result >= 1)
                {
                    foreach (var backInStockPallet in backInStockPallets)
                    {
                        // Once saved, managed rows fail the !Managed filter in GetQueryResults, so
                        // these pallets leave the list on the reload below.
                        backInStockPallet.Managed = true;
                    }
                    await dbContext.SaveChangesAsync();

                    // The dialog closes before the re-send, so the exports run without it.
                    await loader.CloseAsync();

                    await _exportProductTransactions(dbContext, productTransactionIds.Distinct().ToList());
                    await LoadCorruptedPallets();
                }
                else
                {
                    await loader.CloseAsync();
                }
            }
        }

        /// <summary>
        /// Re-sends each transaction in turn, loading it with its default includes on the shared
        /// context and disposing the model after each send.
        /// </summary>
        private async Task _exportProductTransactions(ErpDatabaseContainer dbContext, List<int> productTransactionIds)
        {
            foreach (var id in productTransactionIds)
            {
                using (DynaOutboundProductTransactionModel dynaOutboundProductTransactionModel = new DynaOutboundProductTransactionModel(id, dbContext, DynaOutboundProductTransactionModel.DefaultIncludes))
                {
                    await DynaOutboundProductTransactionEditViewModel.Send(dynaOutboundProductTransactionModel, dbContext, Application.Current.MainWindow as MetroWindow, null, null);
                }
            }
        }
        #endregion Remove From Outbound

        #region Generate Return
        /// <summary>
        /// Unlike removal, generating a return needs only a non-empty selection, whatever the
        /// transaction state.
        /// </summary>
        private bool CanGenerateReturn()
        {
            return SelectedCorruptedPallets.Any();
        }

        /// <summary>
        /// Ids are read before the dialog opens, so the dialog and BuildReturnsFrom get the same
        /// selection.
        /// </summary>
        private async Task GenerateReturn()
        {
            var backInStockIds = SelectedCorruptedPallets.Select(y => y.Id).ToList();
            // Nothing happens unless the dialog reports a true result.
            if (await PromptBackInStockInformation(backInStockIds))
            {
                var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty);
                loader.SetIndeterminate();

                await ProductTransactionExtensions.BuildReturnsFrom(backInStockIds);
                await LoadCorruptedPallets();
                // Here the progress dialog closes only after the reload, unlike in
                // RemoveFromOutbound.
                await loader.CloseAsync();
            }
        }

        /// <summary>
        /// Opens a fixed-size 1000 by 500 window on the UI dispatcher and returns only after it has
        /// closed, giving the Result of its BackInStockManagerInfosViewModel.
        /// </summary>
        public async Task<bool> PromptBackInStockInformation(List<int> backInStockIds)
        {
            // Starts at zero with a maximum of one, so WaitAsync below blocks until the Closed
            // handler releases it once.
            var signal = new SemaphoreSlim(0, 1);
            // Stays false unless the Closed handler reads a result.
            bool result = false;
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                Child child = new Child(new BackInStockManagerInfos(backInStockIds));

                child.SetStaticDimensions(1000, 500);

                child.ShowMinButton = false;
                child.ShowMaxRestoreButton = false;

                child.Closed += (object o, EventArgs e) =>
                {
                    // Read before Release, so the awaiting caller always sees the dialog's final
                    // result.
                    result = (child.DataContext as BackInStockManagerInfosViewModel).Result;
                    signal.Release();
                };

                WindowsManager.OpenWindowDialog(child, Application.Current.MainWindow, string.Empty);
            });
            // Suspends the caller until the window is closed, however it is closed.
            await signal.WaitAsync();
            return result;
        }
        #endregion Generate Return

        #endregion
    }
}
