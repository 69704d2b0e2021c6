/*
 * Lists credit note requests that are not deleted and not yet granted, filtered by optional
 * customer, product and production order row, and turns the checked ones into outbound product
 * transactions that are then sent. Each filter setter discards the current collection and starts
 * LoadCreditNoteRequests, which cancels any load still pending and waits briefly so that quick
 * successive changes collapse into one query. It then fills the collection from GetQueryResults.
 * GenerateCreditNote first shows a modal child window through PromptBackInStockInformation and
 * continues only on a true result. _buildCreditNotes then creates one header per customer and
 * currency pair and one row per request, and passes every header to the export. The generate
 * command is enabled only while at least one item is checked, and its state is refreshed each time
 * OnValidationTickElapsed runs.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CreditNoteRequestManager;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BackInStockManager;
using ERP.Core.ViewModels.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.CreditNoteRequests
{
    public class CreditNoteRequestsManagerViewModel : BaseViewModel
    {
        #region Private Fields

        private DelegateCommand _generateCreditNoteCommand;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;

        /// <summary>
        /// Optional filters: when one is null, the query applies no restriction on that column.
        /// </summary>
        private int? _customerId;
        private int? _productId;
        private int? _productionOrderRowId;
        /// <summary>
        /// Starts true; changing it reloads the list like the other filter setters do.
        /// </summary>
        private bool _onlyClosedProductionOrderRows = true;

        /// <summary>
        /// Source for the pending load. When a newer load supersedes it, it is cancelled, disposed
        /// and set to null, so the CancellationTokenSource getter creates a fresh one.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Token of the load still running, or CancellationToken.None once no load is pending;
        /// LoadCreditNoteRequests uses it to decide whether a previous load must be cancelled.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        private bool _isLoading;
        private bool _selectAll;
        private ObservableCollection<CreditNoteRequestItem> _creditNoteRequests;

        #endregion Private Fields

        #region Constructors

        public CreditNoteRequestsManagerViewModel() : base(true)
        {
            // The load is started without being awaited, so construction returns before the query
            // runs and the list fills in when the load completes.
            LoadCreditNoteRequests();
        }

        #endregion Constructors

        #region Public Properties

        public DelegateCommand GenerateCreditNoteCommand
        {
            get
            {
                if (_generateCreditNoteCommand == null)
                {
                    // Created once on first access; the can-execute delegate reads the check marks
                    // of the current items each time it is evaluated.
                    _generateCreditNoteCommand = new DelegateCommand(
                        param => GenerateCreditNote(),
                        param => CanGenerateCreditNote()
                    );
                }

                return _generateCreditNoteCommand;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created once on first access and then reused, using the Window supplied by the
                // base view model.
                _customersSearchListViewModel = _customersSearchListViewModel ?? new CustomersSearchListViewModel(Window);
                return _customersSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                _productsSearchListViewModel = _productsSearchListViewModel ?? new ProductsSearchListViewModel(Window);
                return _productsSearchListViewModel;
            }
        }

        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                _productionOrderRowsSearchListViewModel = _productionOrderRowsSearchListViewModel ?? new ProductionOrderRowsSearchListViewModel(Window);
                return _productionOrderRowsSearchListViewModel;
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                // Each filter setter nulls the backing collection before reloading, so the load
                // clears and fills a new instance. Listeners of CreditNoteRequests see that
                // instance only when the load notifies at its end. The setter returns as soon as
                // the load reaches its first await.
                _customerId = value;
                _creditNoteRequests = null;
                LoadCreditNoteRequests();
                NotifyPropertyChanged();
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                _creditNoteRequests = null;
                LoadCreditNoteRequests();
                NotifyPropertyChanged();
            }
        }

        public int? ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set
            {
                _productionOrderRowId = value;
                _creditNoteRequests = null;
                LoadCreditNoteRequests();
                NotifyPropertyChanged();
            }
        }

        public bool OnlyClosedProductionOrderRows
        {
            get => _onlyClosedProductionOrderRows;
            set
            {
                _onlyClosedProductionOrderRows = value;
                _creditNoteRequests = null;
                LoadCreditNoteRequests();
                NotifyPropertyChanged();
            }
        }

        public CancellationTokenSource CancellationTokenSource
        {
            get
            {
                // Created lazily; LoadCreditNoteRequests nulls the field after cancelling so that
                // the next read yields an uncancelled source.
                _cancellationTokenSource = _cancellationTokenSource ?? new CancellationTokenSource();
                return _cancellationTokenSource;
            }
            set => _cancellationTokenSource = value;
        }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                NotifyPropertyChanged();
            }
        }

        public bool SelectAll
        {
            get => _selectAll;
            set
            {
                _selectAll = value;
                // Pushes the value to the items currently in the list only; items added by a later
                // load are not touched by this setter.
                if (CreditNoteRequests != null)
                {
                    foreach (var creditNoteRequest in CreditNoteRequests)
                    {
                        creditNoteRequest.IsChecked = value;
                    }
                }

                NotifyPropertyChanged();
            }
        }

        public ObservableCollection<CreditNoteRequestItem> CreditNoteRequests
        {
            get
            {
                // Recreated here after a filter setter has nulled it.
                _creditNoteRequests = _creditNoteRequests ?? new ObservableCollection<CreditNoteRequestItem>();
                return _creditNoteRequests;
            }
        }

        /// <summary>
        /// Recomputed into a new list on every read, so it reflects the check marks at that moment.
        /// </summary>
        public System.Collections.Generic.List<CreditNoteRequestItem> SelectedCreditNoteRequests => CreditNoteRequests.Where(x => x.IsChecked).ToList();

        #endregion Public Properties

        #region Public Methods

        public override Task OnValidationTickElapsed()
        {
            // The command's enabled state depends on the items' check marks, so CanExecuteChanged
            // is raised on every tick to re-evaluate it.
            GenerateCreditNoteCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public async Task LoadCreditNoteRequests()
        {
            // A token other than None means an earlier load has not finished, so its source is
            // cancelled and replaced. For example, if CustomerId and then ProductId are set 50 ms
            // apart, the second call cancels the first token while the first load is still in its
            // 200 ms delay. Only the second load reaches the query.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }

            // The token is taken before the delay, so a call that arrives during the delay
            // cancels this load.
            var token = CancellationTokenSource.Token;
            _currentCancellationToken = token;

            // This runs synchronously before the first await, so the list empties as soon as a
            // filter changes.
            CreditNoteRequests.Clear();

            // Without a main window the dispatcher call is skipped and IsLoading is not updated.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = true);
            }

            await Task.Delay(200);

            // A superseded load exits here without touching IsLoading, because the newer load has
            // already set it.
            if (token.IsCancellationRequested)
            {
                return;
            }

            try
            {
                var creditNoteRequests = await _loadCreditNoteRequests(token);

                // Drops results that arrived after a newer load cancelled this one; the resulting
                // exception goes to the catch block.
                token.ThrowIfCancellationRequested();

                foreach (var item in creditNoteRequests)
                {
                    CreditNoteRequests.Add(item);
                }

                // Marks that no load is pending, so the next call takes a token without cancelling
                // anything.
                _currentCancellationToken = CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        NotifyPropertyChanged(nameof(CreditNoteRequests));
                    });
                }
            }
            catch (Exception)
            {
                // Any failure, including cancellation during or after the query, only clears the
                // loading flag here; the list stays as it was cleared.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() => IsLoading = false);
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        private async Task<System.Collections.Generic.List<CreditNoteRequestItem>> _loadCreditNoteRequests(CancellationToken _currentCancellationToken)
        {
            // Forwards the token unchanged to GetQueryResults.
            var result = await GetQueryResults(_currentCancellationToken);

            return result;
        }

        public async Task<System.Collections.Generic.List<CreditNoteRequestItem>> GetQueryResults(CancellationToken _currentCancellationToken)
        {
            // The parameter shadows the field of the same name, so the token passed in is the one
            // that cancels ToListAsync. The filter properties are read through the closure when
            // ToListAsync translates the query.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each optional filter reduces to true when its property is null; the production
                // order row filter goes through the return row. HolderCode and HolderName take the
                // first holder present on the return transaction, in the order customer, supplier,
                // machine, holder deposit, and otherwise an empty string. For example, a
                // transaction with only SupplierId set yields the supplier's Code and Name1.
                var result = await (dbContext.CreditNoteRequests
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.GrantingUserId == null)
                    .Where(x => CustomerId != null ? x.CustomerId == CustomerId : true)
                    .Where(x => ProductId != null ? x.ProductId == ProductId : true)
                    .Where(x => ProductionOrderRowId != null ? x.ReturnProductTransactionRow.ProductionOrderRowId == ProductionOrderRowId : true)
                    .Select(x =>
                        new
                        {
                            Id = x.Id,
                            ReturnRowId = x.ReturnProductTransactionRowId,
                            TransactionTypeCode = x.ReturnProductTransactionRow.ProductTransaction.TransactionType.Code,
                            TransactionTypeDescription = x.ReturnProductTransactionRow.ProductTransaction.TransactionType.Description,
                            DocumentNumber = x.ReturnProductTransactionRow.ProductTransaction.DocumentNumber,
                            DocumentDate = x.ReturnProductTransactionRow.ProductTransaction.DocumentDate,
                            HolderCode = x.ReturnProductTransactionRow.ProductTransaction.CustomerId != null ? x.ReturnProductTransactionRow.ProductTransaction.Customer.Code : x.ReturnProductTransactionRow.ProductTransaction.SupplierId != null ? x.ReturnProductTransactionRow.ProductTransaction.Supplier.Code : x.ReturnProductTransactionRow.ProductTransaction.MachineId != null ? x.ReturnProductTransactionRow.ProductTransaction.Machine.Code : x.ReturnProductTransactionRow.ProductTransaction.HolderDepositId != null ? x.ReturnProductTransactionRow.ProductTransaction.HolderDeposit.Code : "",
                            HolderName = x.ReturnProductTransactionRow.ProductTransaction.CustomerId != null ? x.ReturnProductTransactionRow.ProductTransaction.Customer.Name1 : x.ReturnProductTransactionRow.ProductTransaction.SupplierId != null ? x.ReturnProductTransactionRow.ProductTransaction.Supplier.Name1 : x.ReturnProductTransactionRow.ProductTransaction.MachineId != null ? x.ReturnProductTransactionRow.ProductTransaction.Machine.Description : x.ReturnProductTransactionRow.ProductTransaction.HolderDepositId != null ? x.ReturnProductTransactionRow.ProductTransaction.HolderDeposit.Description : "",
                            ProductCode = x.Product.Code,
                            ProductDescription1 = x.Product.Description1,
                            MainMeasureUnitCode = x.MainMeasureUnit.Code,
                            MainQuantity = x.MainQuantity,
                            ValuePerUnit = x.ValuePerUnit,
                            InvoiceMeasureUnitCode = x.InvoiceMeasureUnit.Code,
                            InvoiceQuantity = x.InvoiceQuantity,
                            InvoiceValuePerUnit = x.InvoiceValuePerUnit,
                            UserId = x.ApplicantUserId,
                            CreditNoteReasonCode = x.CreditNoteReason.Code,
                            CreditNoteReasonDescription = x.CreditNoteReason.Description
                        })).ToListAsync(_currentCancellationToken);

                // The query projects into an anonymous type because LINQ to Entities cannot call a
                // constructor with parameters. The CreditNoteRequestItem objects are then built in
                // memory from the materialized rows.
                return result.Select(x => new CreditNoteRequestItem(
                        x.Id,
                        x.ReturnRowId,
                        x.TransactionTypeCode,
                        x.TransactionTypeDescription,
                        x.DocumentNumber,
                        x.DocumentDate,
                        x.HolderCode,
                        x.HolderName,
                        x.ProductCode,
                        x.ProductDescription1,
                        x.MainMeasureUnitCode,
                        x.MainQuantity,
                        x.ValuePerUnit,
                        x.InvoiceMeasureUnitCode,
                        x.InvoiceQuantity,
                        x.InvoiceValuePerUnit,
                        x.UserId,
                        x.CreditNoteReasonCode,
                        x.CreditNoteReasonDescription
                        )
                    )
                    .ToList();
            }
        }

        private bool CanGenerateCreditNote()
        {
            // Returns false for an empty list or when nothing is checked.
            return SelectedCreditNoteRequests.Any();
        }

        private async Task GenerateCreditNote()
        {
            // The ids are captured before the dialog opens, so the requests processed are those
            // checked at the moment of the click.
            var backInStockIds = SelectedCreditNoteRequests
                .Select(y => y.Id)
                .ToList();

            // Nothing is built unless the dialog's view model reports a true Result.
            var result = await PromptBackInStockInformation(backInStockIds);

            if (result)
            {
                // A failure in the build or the reload closes this progress dialog and shows the
                // error message.
                var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MetroWindow, string.Empty, string.Empty, false, null);
                // The progress dialog has no determinate steps, and it was opened as not
                // cancelable.
                loader.SetIndeterminate();

                string errorMessage = null;
                try
                {
                    await _buildCreditNotes(backInStockIds);
                    // The reload uses the current filter values.
                    await LoadCreditNoteRequests();
                }
                catch (Exception ex)
                {
                    errorMessage = ex.Message;
                }

                // The progress dialog is closed before any message is shown, so the error dialog
                // never appears on top of it.
                await loader.CloseAsync();

                if (errorMessage != null)
                {
                    await DialogManager.ShowMessageAsync(Application.Current.MainWindow as MetroWindow, string.Empty, errorMessage);
                }
            }
        }

        private async Task _buildCreditNotes(System.Collections.Generic.List<int> creditNoteRequestIds)
        {
            // All reads, saves and exports share this one context, which is disposed after the
            // last export.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var creditNoteRequests = await dbContext.CreditNoteRequests
                    .Where(x => creditNoteRequestIds.Contains(x.Id))
                    .ToListAsync();

                // One header is created for each distinct CustomerId and CurrencyId pair. For
                // example, requests A and B with customer 5 and currency 1, and C with customer 5
                // and currency 2, yield two headers: the first with rows A and B, the second with
                // C.
                var requestsGroupedByHolderIdAndCurrencyId = creditNoteRequests
                    .GroupBy(x => new
                    {
                        HolderId = x.CustomerId,
                        CurrencyId = x.CurrencyId,
                    });

                var productTransactionIds = new System.Collections.Generic.List<int>();

                foreach (var requestGroup in requestsGroupedByHolderIdAndCurrencyId)
                {
                    // The first request of the group supplies the customer and currency, which
                    // every member shares through the grouping key.
                    var productTransaction = await _buildHeader(dbContext, requestGroup.First().CustomerId, requestGroup.First().CurrencyId);

                    foreach (var creditNoteRequest in requestGroup.ToList())
                    {
                        await _buildRow(dbContext, productTransaction, creditNoteRequest);
                    }

                    // The header's Id is read after its rows are built and is collected for the
                    // export step.
                    productTransactionIds.Add(productTransaction.Id);
                }

                // Export starts only after every group has been built, so a failure while building
                // skips the export of all headers.
                await _exportProductTransactions(dbContext, productTransactionIds);
            }
        }

        private async Task _exportProductTransactions(ErpDatabaseContainer dbContext, System.Collections.Generic.List<int> productTransactionIds)
        {
            // Headers are sent one at a time in creation order. Each model reloads its transaction
            // by id from the shared context with the default includes, and is disposed after its
            // send.
            foreach (var productTransactionId in productTransactionIds)
            {
                using (var dynaOutboundProductTransactionModel = new DynaOutboundProductTransactionModel(productTransactionId, dbContext, DynaOutboundProductTransactionModel.DefaultIncludes))
                {
                    await DynaOutboundProductTransactionEditViewModel.Send(dynaOutboundProductTransactionModel, dbContext, Application.Current.MainWindow as MetroWindow, null, null, null);
                }
            }
        }

        private async Task<ProductTransaction> _buildHeader(ErpDatabaseContainer dbContext, int customerId, int currencyId)
        {
            // Creates a header with a fixed transaction type id and deposit id and the group's
            // customer and currency, and saves it through the model on the given context. Nothing
            // in the method is awaited.
            var transactionTypeId = 20;

            var result = new ProductTransaction
            {
                TransactionTypeId = transactionTypeId
            };

            using (var dynaProductTransactionModel = new DynaOutboundProductTransactionModel(result))
            {
                dynaProductTransactionModel.CustomerId = customerId;
                dynaProductTransactionModel.CurrencyId = currencyId;
                dynaProductTransactionModel.DepositId = 7;
                dynaProductTransactionModel.Save(dbContext);
            }

            return result;
        }

        private async Task<ProductTransactionRow> _buildRow(ErpDatabaseContainer dbContext, ProductTransaction productTransaction, CreditNoteRequest creditNoteRequest)
        {
            // FirstAsync throws when the return row is missing, which aborts the whole build.
            var returnRow = await dbContext.ProductTransactionRows
                .Where(x => x.Id == creditNoteRequest.ReturnProductTransactionRowId)
                .FirstAsync();
            var linkedProductTransactionRowId = returnRow.LinkedProductTransactionRowId;

            // Fallback for a return row with no link but with a delivery. It takes the first
            // non-deleted row on the same delivery whose transaction type has the outbound
            // treatment and the customer account type. FirstOrDefault yields the default value
            // when nothing matches, so the new row may still end up without a link.
            if (linkedProductTransactionRowId.IsNullOrZero()
                && !returnRow.DeliveryId.IsNullOrZero())
            {
                linkedProductTransactionRowId = dbContext.ProductTransactionRows
                    .Where(x => !x.IsDeleted
                        && x.DeliveryId == returnRow.DeliveryId
                        && x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                        && x.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId
                    )
                    .Select(x => x.Id)
                    .FirstOrDefault();
            }

            // The row refers to its header both by id and by navigation object.
            var result = new ProductTransactionRow
            {
                ProductTransactionId = productTransaction.Id,
                ProductTransaction = productTransaction,
            };

            using (var dynaProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(result))
            {
                dynaProductTransactionRowModel.ProductionOrderRowId = returnRow.ProductionOrderRowId;
                dynaProductTransactionRowModel.LinkedProductTransactionRowId = linkedProductTransactionRowId;

                // The product fields are swapped: the row's product is the request's
                // LinkedProductId, and the request's ProductId becomes the row's LinkedProductId.
                // Reading .Value requires the request to have a linked product.
                dynaProductTransactionRowModel.ProductId = creditNoteRequest.LinkedProductId.Value;
                dynaProductTransactionRowModel.LinkedProductId = creditNoteRequest.ProductId;
                dynaProductTransactionRowModel.Entity.ProductCategoryId = creditNoteRequest.ProductCategoryId;
                dynaProductTransactionRowModel.MainMeasureUnitId = creditNoteRequest.MainMeasureUnitId;
                dynaProductTransactionRowModel.MainQuantity = creditNoteRequest.MainQuantity;
                dynaProductTransactionRowModel.ValuePerUnit = creditNoteRequest.ValuePerUnit;
                dynaProductTransactionRowModel.InvoiceMeasureUnitId = creditNoteRequest.InvoiceMeasureUnitId;
                dynaProductTransactionRowModel.Entity.InvoiceQuantity = creditNoteRequest.InvoiceQuantity;
                dynaProductTransactionRowModel.Entity.InvoiceValuePerUnit = creditNoteRequest.InvoiceValuePerUnit;
                dynaProductTransactionRowModel.Entity.ConaiId = creditNoteRequest.ConaiId;
                dynaProductTransactionRowModel.Entity.ConaiWeight = creditNoteRequest.ConaiWeight;
                dynaProductTransactionRowModel.Entity.ConaiPriceDate = creditNoteRequest.ConaiPriceDate;

                dynaProductTransactionRowModel.Save(dbContext);
            }

            return result;
        }

        #endregion Private Methods

        public async Task<bool> PromptBackInStockInformation(System.Collections.Generic.List<int> creditNoteRequestIds)
        {
            // The semaphore starts at zero and is released once by the Closed handler. WaitAsync
            // therefore returns only after the window has closed, whether or not OpenWindowDialog
            // itself blocks. The window is built and opened on the UI dispatcher.
            var signal = new System.Threading.SemaphoreSlim(0, 1);
            var result = false;
            await Application.Current.Dispatcher.InvokeAsync(() =>
            {
                var backInStockManagerInfos = new CreditNoteRequestManagerInfos(creditNoteRequestIds);
                var window = new Child(backInStockManagerInfos);
                window.SetStaticDimensions(1000, 500);
                window.ShowMinButton = false;
                window.ShowMaxRestoreButton = false;
                window.Closed += (o, e) =>
                {
                    // Requires the window's DataContext to be a
                    // CreditNoteRequestManagerInfosViewModel, since the as-cast yields null for
                    // any other type. The result is captured by the closure and read after the
                    // wait.
                    result = (window.DataContext as CreditNoteRequestManagerInfosViewModel).Result;
                    signal.Release();
                };

                WindowsManager.OpenWindowDialog(window, Application.Current.MainWindow, string.Empty);
            });

            await signal.WaitAsync();
            return result;
        }
    }
}
