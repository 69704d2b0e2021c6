/*
 * Builds an outbound transfer document that moves a set of selected pallets from their shared
 * starting deposit to another deposit, or adds them to an existing transfer document. The user
 * either picks a target deposit and transaction type, or picks an existing document. CanManage
 * gates the command on that choice. Manage warns when pallet suitability and deposit type don't
 * match, then runs _manage on a background task. _createTransferDocument groups the pallets into
 * rows, relocates them, validates and saves through the shared DbContext, and the result is then
 * opened in an edit window. After one successful run, _isManaged keeps the command disabled.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaProductTransactions.DynaOutboundProductTransactions;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.PalletsView
{
    /// <summary>
    /// Holds the transfer options for one fixed list of pallets and allows at most one successful
    /// transfer per instance.
    /// </summary>
    public class PalletTransfersManagementViewModel : BaseViewModel
    {
        #region Attributes

        private DelegateCommand _manageCommand;
        private DynaProductTransactionRowsDynaSearchListViewModel _productTransactionsSearchListViewModel;
        /// <summary>
        /// Recreated after each cancellation; the getter builds a new source whenever this is null.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isLoading;
        public List<PalletItem> _palletItems;
        private bool? _addToExistent;
        private int? _existentTransferDocumentId;
        private int? _depositId;
        private int? _transactionTypeId;
        /// <summary>
        /// Deposit of the first pallet, treated as common to all pallets. It excludes itself from
        /// the target deposits and filters the transaction search.
        /// </summary>
        private int _palletsStartingDeposit;

        private Dictionary<int, string> _depositComboItems;
        private Dictionary<int, string> _transactionTypesComboItems;
        /// <summary>
        /// Set only after a successful Manage, which makes CanManage return false from then on.
        /// </summary>
        private bool _isManaged;
        #endregion Attributes

        #region Properties

        public DelegateCommand ManageCommand => _manageCommand ?? (_manageCommand = new DelegateCommand(param => Manage(), param => CanManage()));

        /// <summary>
        /// Built lazily with fixed filters: outbound treatment, deposit account type, and the
        /// pallets' starting deposit.
        /// </summary>
        public DynaProductTransactionRowsDynaSearchListViewModel ProductTransactionsSearchListViewModel
        {
            get
            {
                if (_productTransactionsSearchListViewModel == null)
                {
                    _productTransactionsSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Window);
                    _productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);
                    _productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => x.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId);
                    // The lambda captures the field, not its value, so the filter reads
                    // _palletsStartingDeposit whenever the query runs.
                    _productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => x.DepositId == _palletsStartingDeposit);

                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // If the database finds a first date common to all the pallet ids,
                        // transactions dated before it are filtered out; with no date, no date
                        // filter is added.
                        var firstAvailableDate = db.GetPalletsFirstAvailableCommonDate(PalletItems.Select(x => x.Id).ToList());
                        if (firstAvailableDate.HasValue)
                            _productTransactionsSearchListViewModel.DefaultWhereExpressions.Add(x => x.DocumentDate >= firstAvailableDate.Value);
                    }
                }
                return _productTransactionsSearchListViewModel;
            }
        }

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
            set
            {
                _cancellationTokenSource = value;
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// Lazily created when the constructor received null; otherwise returns the list passed in,
        /// not a copy.
        /// </summary>
        public List<PalletItem> PalletItems => _palletItems ?? (_palletItems = new List<PalletItem>());

        public bool? AddToExistent
        {
            get { return _addToExistent; }
            set
            {
                _addToExistent = value;
                NotifyPropertyChanged(nameof(AddToExistent));
            }
        }

        /// <summary>
        /// Choosing an existing document switches to "add to existent" mode and clears the target
        /// deposit. Assigning null only clears the id. Both properties are notified because either
        /// may have changed.
        /// </summary>
        public int? ExistentTransferDocumentId
        {
            get { return _existentTransferDocumentId; }
            set
            {
                _existentTransferDocumentId = value;

                if (_existentTransferDocumentId != null)
                {
                    AddToExistent = true;
                    _depositId = null;
                }

                NotifyPropertyChanged(nameof(ExistentTransferDocumentId));
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Any assignment, even null, clears the existing document id, so the two choices stay
        /// mutually exclusive.
        /// </summary>
        public int? DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;

                _existentTransferDocumentId = null;

                NotifyPropertyChanged(nameof(DepositId));
                NotifyPropertyChanged(nameof(ExistentTransferDocumentId));
            }
        }

        public int? TransactionTypeId
        {
            get
            {
                return _transactionTypeId;
            }
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }

        /// <summary>
        /// Loaded once and then cached: non-deleted, UDC-handled deposits other than the starting
        /// deposit, keyed by id.
        /// </summary>
        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var deposit = new DepositModel())
                        _depositComboItems = deposit.GetEntities(x => !x.IsDeleted && x.Id != _palletsStartingDeposit && x.IsUdcHandled).Select(x => new { x.Id, x.Description }).ToDictionary(x => x.Id, x => x.Description);
                }
                return _depositComboItems;
            }
        }

        /// <summary>
        /// Loaded once. It lists non-deleted outbound types on the deposit account type with no
        /// subcontractor treatment and no tray assembly action, shown as "Code - Description".
        /// </summary>
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (var transactionType = new TransactionTypeModel())
                        _transactionTypesComboItems = transactionType.GetEntities(x => !x.IsDeleted && x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId &&
                        x.SubcontractorTreatmentId == null &&
                        x.TrayAssemblyActionType == null &&
                        x.AccountTypeId == DynaTransactionTypeModel.DepositAccountTypeId)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                }
                return _transactionTypesComboItems;
            }
        }

        /// <summary>
        /// True when the first pallet has the unsuitable CQ control id; Manage uses it to pick the
        /// deposit-type warning.
        /// </summary>
        private bool _isUnsuitable
        {
            get;
            set;
        }

        #endregion Properties

        /// <summary>
        /// CancellationToken.None means no run is in progress; any other value belongs to the
        /// current or last unfinished run.
        /// </summary>
        private CancellationToken _currentCancellationToken = CancellationToken.None;

        #region Constructors

        /// <summary>
        /// Reads the first item for both the suitability flag and the starting deposit, so the list
        /// is expected to hold at least one pallet.
        /// </summary>
        public PalletTransfersManagementViewModel(List<PalletItem> palletItems) : base(true)
        {
            _palletItems = palletItems;
            _isUnsuitable = palletItems.FirstOrDefault().CQControlId == PalletModel.UnsuitableCQControlId;
            // La DepositId la prendo dal primo perchè è un filtro e quindi è la stessa per tutti
            _palletsStartingDeposit = palletItems.FirstOrDefault().DepositId;
        }

        #endregion Constructors

        /// <summary>
        /// Re-evaluates the command's CanExecute on every validation tick, because the inputs it
        /// depends on change without raising that event.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ManageCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// With AddToExistent true, only a non-null, non-zero existing document id is required.
        /// When it is null or false, both DepositId and TransactionTypeId must be set. Example:
        /// AddToExistent=false, DepositId=3, TransactionTypeId=null gives false.
        /// </summary>
        public bool CanManage()
        {
            if (IsLoading || _isManaged)
            {
                return false;
            }
            if (AddToExistent.HasValue)
            {
                if (AddToExistent.Value)
                {
                    return !ExistentTransferDocumentId.IsNullOrZero();
                }
            }
            return DepositId.HasValue && TransactionTypeId.HasValue;
        }

        public async Task Manage()
        {
            // This looks up DepositId, which is only set when a target store was chosen.
            // Adding to an existing document clears it in the ExistentTransferDocumentId setter, and
            // then the store check below is skipped.
            var depositTypeId = DbContext.Deposits.FirstOrDefault(x => x.Id == DepositId)?.DepositTypeId;
            // Warns in two cases: unsuitable pallets going to a non-quality deposit, or suitable
            // pallets going to a quality deposit. Answering No aborts before any work starts.
            if (DepositId.HasValue && (_isUnsuitable && depositTypeId != DepositModel.QualityDepositTypesId || !_isUnsuitable && depositTypeId == DepositModel.QualityDepositTypesId))
            {
                var message = _isUnsuitable ? Resources.PalletTransfersManagement_TransferingUnsuitablePalletInNotQualityDeposit_Text : Resources.PalletTransfersManagement_TransferingSuitablePalletInQualityDeposit_Text;
                message = message + "\n\n" + Resources.Entities_ProductTransactionRows_Continue_Label;
                var dialogSettings = new MetroDialogSettings
                {
                    AffirmativeButtonText = Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Resources.Default_Actions_No_Button_Text
                };
                var result = await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_Warning_Label + "!", message, MessageDialogStyle.AffirmativeAndNegative, dialogSettings);
                if (result == MessageDialogResult.Negative)
                    return;
            }
            // A token still set from an earlier run is cancelled, and its source disposed and
            // dropped, so the getter below creates a fresh source.
            if (_currentCancellationToken != CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                _cancellationTokenSource = null;
            }
            // IsLoading is raised through the main window's dispatcher, followed by a 200 ms pause
            // before the background work takes the new token.
            Application.Current.MainWindow?.Dispatcher.Invoke(() => IsLoading = true);
            await Task.Delay(200);
            _currentCancellationToken = CancellationTokenSource.Token;
            try
            {

                var dynaOutboundProductTransactionModel = await _manage(_currentCancellationToken);

                // Null means validation of the document failed; loading is cleared and no window
                // opens.
                if (dynaOutboundProductTransactionModel == null)
                {
                    IsLoading = false;
                    return;
                }
                var dynaOutboundProductTransactionEdit = new DynaOutboundProductTransactionEdit(null, dynaOutboundProductTransactionModel.Entity.Id);

                // Picks a resource key for the window title according to whether pallets were
                // added to an existing document.
                var windowTitle = AddToExistent.HasValue && AddToExistent.Value ? "PalletsViewList.AddToTransfer.Label" : "PalletsViewList.CreateTransfer.Label";
                WindowsManager.OpenWindowDialog(new EditWindow(dynaOutboundProductTransactionEdit) { WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual }, Window, windowTitle);

                // Clears the selection of the pallets that were just transferred.
                PalletItems.ForEach(x => x.IsSelected = false);


                _currentCancellationToken = CancellationToken.None;
                Application.Current.MainWindow?.Dispatcher.Invoke(() => IsLoading = false);
                // From here the command stays disabled for this instance.
                _isManaged = true;

            }
            catch (Exception ex)
            {
                Application.Current.MainWindow?.Dispatcher.Invoke(() => IsLoading = false);
                // A cancelled run returns quietly without a message; other errors reset the token
                // and show the exception message.
                if (ex is OperationCanceledException)
                    return;
                _currentCancellationToken = CancellationToken.None;
                await DialogManager.ShowMessageAsync(Window, Resources.Default_Messages_Warning_Label + "!", ex.Message);
            }
        }

        #region Private methods

        /// <summary>
        /// Runs the document build on a thread-pool task. The token can stop the task from
        /// starting, but the delegate itself never checks it. Both branches use the view model's
        /// shared DbContext.
        /// </summary>
        private async Task<DynaOutboundProductTransactionModel> _manage(CancellationToken _currentCancellationToken)
        {
            var task = await
                   Task.Run(() =>
                   {
                       if (AddToExistent.HasValue)
                       {
                           if (AddToExistent.Value)
                           {
                               // Loads the chosen existing document with its default includes and
                               // builds onto it; the caller uses only its entity id afterwards.
                               using (var dynaOutboundProductTransactionModel = new DynaOutboundProductTransactionModel(ExistentTransferDocumentId.Value, DbContext, DynaOutboundProductTransactionModel.DefaultIncludes))
                               {
                                   return _createTransferDocument(PalletItems, DbContext, dynaOutboundProductTransactionModel);
                               }
                           }
                       }
                       return _createTransferDocument(PalletItems, DbContext);

                   }, _currentCancellationToken);

            return task;
        }

        /// <summary>
        /// Groups the pallets by (ProductId, ProductionOrderRowId). A group already present as a
        /// non-deleted row gets the pallets it lacks added to it. Every other group gets one new
        /// row. Then all the pallets are relocated and the document is validated and saved. Returns
        /// null when validation fails.
        /// </summary>
        private DynaOutboundProductTransactionModel _createTransferDocument(List<PalletItem> palletItems, ErpDatabaseContainer dbContext, DynaOutboundProductTransactionModel dynaOutboundProductTransactionModel = null)
        {
            // Example: pallets (product 5, order row 10), (5, 10) and (5, null) give two groups,
            // (5,10) and (5,null).
            var groupedPalletItems = palletItems.Select(x => new KeyValuePair<int, int?>(x.ProductId, x.ProductionOrderRowId)).Distinct().ToList();

            var currentProductTransactionRowNumber = 1;
            if (dynaOutboundProductTransactionModel == null)
            {
                dynaOutboundProductTransactionModel = new DynaOutboundProductTransactionModel(new ProductTransaction() { TransactionTypeId = TransactionTypeId.Value, HolderDepositId = DepositId.Value }, true, false);
                // A new document takes as its location the default location of the holder deposit;
                // this expects the deposit to exist and to have a default location.
                dynaOutboundProductTransactionModel.Entity.DepositId = dbContext.Deposits.Where(x => x.Id == dynaOutboundProductTransactionModel.Entity.HolderDepositId).First().DefaultLocationId.Value;
            }

            foreach (var groupedPalletItem in groupedPalletItems)
            {
                var productId = groupedPalletItem.Key;
                var productionOrderRowId = groupedPalletItem.Value;
                var existentPtr = dynaOutboundProductTransactionModel.Entity.ProductTransactionRows.Any(x => !x.IsDeleted && x.ProductId == productId && x.ProductionOrderRowId == productionOrderRowId);
                var groupedProductTransactionRow = dynaOutboundProductTransactionModel.Entity.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductId == productId
                && x.ProductionOrderRowId == productionOrderRowId).FirstOrDefault();
                // Existing row: each pallet not yet linked raises UdcNumber by one and
                // MainQuantity by its quantity. Example: a row with 2 UDCs and 100 units, given
                // pallets of 40 and 60, one already linked with 40, becomes 3 UDCs and 160 units.
                if (existentPtr)
                {
                    using (var productTransactionRowModel = new DynaOutboundProductTransactionRowModel(groupedProductTransactionRow))
                    {
                        var remainingRowProductPallets = palletItems.Where(x => x.ProductId == productId && x.ProductionOrderRowId == productionOrderRowId);
                        foreach (var palletItem in remainingRowProductPallets)
                        {
                            if (!groupedProductTransactionRow.ProductTransactionRowPallets.Any(x => !x.IsDeleted && x.PalletId == palletItem.Id))
                            {
                                productTransactionRowModel.Entity.UdcNumber++;
                                productTransactionRowModel.MainQuantity += palletItem.Quantity;
                                var productTransactionRowPallet = new ProductTransactionRowPallet()
                                {
                                    ProductTransactionRowId = productTransactionRowModel.Entity.Id,
                                    PalletId = palletItem.Id,
                                    Quantity = palletItem.Quantity
                                };
                                productTransactionRowModel.Entity.ProductTransactionRowPallets.Add(productTransactionRowPallet);
                            }
                        }
                    }

                    // The group is fully handled by the existing row, so no new row is created for
                    // it.
                    continue;
                }

                using (var dynaOutboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(new ProductTransactionRow()))
                {
                    dynaOutboundProductTransactionRowModel.Entity.ProductTransactionId = dynaOutboundProductTransactionModel.Entity.Id;
                    dynaOutboundProductTransactionRowModel.Entity.ProductTransaction = dynaOutboundProductTransactionModel.Entity;
                    // Continues after the highest existing row number. Example: rows 1, 2 and 4
                    // give 5. The counter is used only while the document has no rows yet, so the
                    // first row is 1.
                    dynaOutboundProductTransactionRowModel.Entity.RowNumber = dynaOutboundProductTransactionModel.Entity.ProductTransactionRows.Any() ? dynaOutboundProductTransactionModel.Entity.ProductTransactionRows.Max(x => x.RowNumber) + 1 : currentProductTransactionRowNumber;
                    dynaOutboundProductTransactionRowModel.ProductionOrderRowId = productionOrderRowId;
                    // With a production order row, ProductId is set explicitly unless the order
                    // row is found matching the row entity's current product. Without one, it is
                    // always set.
                    if (!productionOrderRowId.IsNullOrZero())
                    {
                        var shouldThen = dbContext.ProductionOrderRows.Any(x => x.Id == dynaOutboundProductTransactionRowModel.Entity.ProductionOrderRowId && x.ProductId == dynaOutboundProductTransactionRowModel.Entity.ProductId);
                        if (!shouldThen)
                            dynaOutboundProductTransactionRowModel.ProductId = productId;
                    }
                    else
                    {
                        dynaOutboundProductTransactionRowModel.ProductId = productId;
                    }

                    // Quantity is the sum over the group's pallets and UdcNumber is their count.
                    // Example: pallets of 30 and 45 give 75 and 2.
                    dynaOutboundProductTransactionRowModel.MainQuantity = palletItems.Where(x => x.ProductId == productId && x.ProductionOrderRowId == productionOrderRowId).Sum(x => x.Quantity);
                    dynaOutboundProductTransactionRowModel.Entity.UdcNumber = palletItems.Count(x => x.ProductId == productId && x.ProductionOrderRowId == productionOrderRowId);
                    foreach (var pallet in palletItems.Where(x => x.ProductId == productId && x.ProductionOrderRowId == productionOrderRowId))
                    {
                        var productTransactionRowPallet = new ProductTransactionRowPallet()
                        {
                            ProductTransactionRowId = dynaOutboundProductTransactionRowModel.Entity.Id,
                            PalletId = pallet.Id,
                            Quantity = pallet.Quantity
                        };
                        dynaOutboundProductTransactionRowModel.Entity.ProductTransactionRowPallets.Add(productTransactionRowPallet);
                    }
                    dynaOutboundProductTransactionModel.Entity.ProductTransactionRows.Add(dynaOutboundProductTransactionRowModel.Entity);
                    currentProductTransactionRowNumber++;
                }
            }

            // All the given pallets are moved to the default destination of the document's
            // transaction type. This happens even when some were already on an existing row, and
            // before validation. The operator is the session user, or 0 without a session.
            var palletIds = palletItems.Select(x => x.Id).ToList();
            var pallets = dbContext.Pallets.Where(x => palletIds.Contains(x.Id)).ToList();
            var shouldBeDestinationId = dbContext.TransactionTypes.FirstOrDefault(x => !x.IsDeleted && x.Id == dynaOutboundProductTransactionModel.Entity.TransactionTypeId).DefaultDestinationId;
            int? currentOperatorId = SessionHandler.CurrentSession?.UserId;
            foreach (var pallet in pallets)
            {
                pallet.ChangeLocation(shouldBeDestinationId.Value, currentOperatorId.GetValueOrDefault(0));
            }

            if (dynaOutboundProductTransactionModel.Validate())
            {
                // New documents are added to the context and saved directly; existing ones are
                // saved through the model.
                if (dynaOutboundProductTransactionModel.Entity.IsNew)
                {
                    dbContext.ProductTransactions.Add(dynaOutboundProductTransactionModel.Entity);
                    dbContext.SaveChanges();
                }
                else
                {
                    dynaOutboundProductTransactionModel.Save(dbContext);
                }
            }

            else
            { return null; }

            return dynaOutboundProductTransactionModel;
        }

        #endregion Private methods
    }
}
