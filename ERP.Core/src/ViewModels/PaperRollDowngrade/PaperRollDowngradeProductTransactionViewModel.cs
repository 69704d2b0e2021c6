/*
 * Runs a window that downgrades selected paper roll pallets. It loads their rows by pallet id and
 * groups them twice: into outbound lines per product and deposit, and into inbound lines per
 * product, deposit and unit value. Confirming writes one transformation document per deposit, in
 * three saves. The first save links the original pallets to outbound rows, the second adds inbound
 * rows with cloned pallets under the chosen product, and the third assigns document numbers from
 * counters. The commands stay disabled while loading or until a transaction type, machine and
 * product are chosen, and a validation tick re-checks them.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PaperRollDowngrade
{
    public class PaperRollDowngradeProductTransactionViewModel : Base.BaseViewModel
    {
        #region Properties/Command

        #region Command

        private DelegateCommand _confirmMovementCommand;
        public DelegateCommand ConfirmMovementCommand
        {
            get
            {
                if (_confirmMovementCommand == null)
                {
                    // Created on first access; it can run only when CanConfirmMovement allows it.
                    _confirmMovementCommand = new DelegateCommand(param => ConfirmMovement(), param => CanConfirmMovement());
                }
                return _confirmMovementCommand;
            }
        }
        private DelegateCommand _confirmMovementAndOpenDocumentsCommand;
        public DelegateCommand ConfirmMovementAndOpenDocumentsCommand
        {
            get
            {
                if (_confirmMovementAndOpenDocumentsCommand == null)
                {
                    _confirmMovementAndOpenDocumentsCommand = new DelegateCommand(param => ConfirmMovementAndOpenDocuments(), param => CanConfirmMovement());
                }
                return _confirmMovementAndOpenDocumentsCommand;
            }
        }
        #endregion

        #region Properties
        private Dictionary<int, string> _transactionTypesComboItems;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (var model = new TransactionTypeModel())
                    {
                        // Loaded once and cached. It lists only transaction types that are
                        // transformations on a machine account, are managed, are fiscal, handle
                        // UDCs and are not deleted.
                        _transactionTypesComboItems = model.GetEntities(x => x.TreatmentId == DynaTransactionTypeModel.TransformationTreatmentId
                                                                             && x.AccountTypeId == DynaTransactionTypeModel.MachineAccountTypeId
                                                                             && x.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId
                                                                             && x.IsFiscalId != DynaTransactionTypeModel.NotFiscalIsFiscalId
                                                                             && x.IsUdcHandled
                                                                             && !x.IsDeleted)
                            .Select(x => new { Id = x.Id, Text = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return _transactionTypesComboItems;
            }
        }
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var model = new MachineModel())
                    {
                        _machinesComboItems = model.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { Id = x.Id, Text = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Text);
                    }
                }
                return _machinesComboItems;
            }
        }

        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built with the current ProductId and without add permission, and every
                    // search is limited to the paper roll product type.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(ProductId, Window, true);
                    _productsSearchListViewModel.CanAddPermission = false;

                    var paperRollProductTypeId = Domain.ComboBoxItems.ProductGroupProductTypes.PaperRoll;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == paperRollProductTypeId);
                }
                return _productsSearchListViewModel;
            }
        }

        private ObservableCollection<GetPaperRollDowngradeResult> _paperRolls;
        public ObservableCollection<GetPaperRollDowngradeResult> PaperRolls
        {
            get
            {
                if (_paperRolls == null)
                {
                    _paperRolls = new ObservableCollection<GetPaperRollDowngradeResult>();
                }
                return _paperRolls;
            }
        }

        private bool _isLoadingPaperRolls;
        public bool IsLoadingPaperRolls
        {
            get => _isLoadingPaperRolls;
            set
            {
                _isLoadingPaperRolls = value;
                NotifyPropertyChanged("IsLoadingPaperRolls");
            }
        }

        private ObservableCollection<PaperRollDowngradeProductTransactionItemViewModel> _negativeMovements;
        public ObservableCollection<PaperRollDowngradeProductTransactionItemViewModel> NegativeMovements
        {
            get
            {
                if (_negativeMovements == null)
                {
                    _negativeMovements = new ObservableCollection<PaperRollDowngradeProductTransactionItemViewModel>();
                }
                return _negativeMovements;
            }
        }

        private ObservableCollection<PaperRollDowngradeProductTransactionItemViewModel> _positiveMovements;
        public ObservableCollection<PaperRollDowngradeProductTransactionItemViewModel> PositiveMovements
        {
            get
            {
                if (_positiveMovements == null)
                {
                    _positiveMovements = new ObservableCollection<PaperRollDowngradeProductTransactionItemViewModel>();
                }
                return _positiveMovements;
            }
        }

        private bool _isLoadingProductTransactionRows;
        public bool IsLoadingProductTransactionRows
        {
            get => _isLoadingProductTransactionRows;
            set
            {
                _isLoadingProductTransactionRows = value;
                NotifyPropertyChanged("IsLoadingProductTransactionRows");
            }
        }

        /// <summary>
        /// Ids of the pallets to downgrade, passed in by the constructor and used only to filter
        /// the query in LoadResults.
        /// </summary>
        private List<int> _palletIds { get; set; }

        private int _transactionTypeId;
        public int TransactionTypeId
        {
            get => _transactionTypeId;
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged("TransactionTypeId");
            }
        }
        private int _machineId;
        public int MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
            }
        }
        private int _productId;
        public int ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }
        #endregion

        #endregion

        #region Constructor
        public PaperRollDowngradeProductTransactionViewModel(List<int> palletIds) : base(true)
        {
            _palletIds = palletIds;
        }
        #endregion

        #region Methods

        #region Validation
        public override Task OnValidationTickElapsed()
        {
            // CanConfirmMovement reads properties that do not notify the commands, so the periodic
            // tick re-raises CanExecuteChanged to refresh both buttons.
            ConfirmMovementCommand.RaiseCanExecuteChanged();
            ConfirmMovementAndOpenDocumentsCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        #endregion
        public override async void OnWindowSet()
        {
            // LoadResults is async void and is not awaited, so the base call runs while loading
            // goes on.
            LoadResults();

            base.OnWindowSet();
        }



        /// <summary>
        /// Fills PaperRolls, then builds NegativeMovements and PositiveMovements from it. Both
        /// loading flags stay true until their stage ends, which keeps the commands disabled.
        /// Nothing clears the collections first, so a second call adds the rows again.
        /// </summary>
        public async void LoadResults()
        {
            if (System.Windows.Application.Current.MainWindow != null)
            {
                // The flag is set on the main window's thread. The step is skipped when no main
                // window exists.
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsLoadingPaperRolls = true;
                }));
            }

            await Task.Delay(200); // leave some time for the UI to refresh

            // Only the pallet id filter is passed; all other search criteria are left null.
            var results = await DbContext.GetPaperRollDowngradeResultAsync(sscc: null, externalReference: null, inboundProductTransactionId: null, inboundProductTransactionRowId: null,
                                                            purchaseOrderRowId: null, supplierId: null, depositId: null, inboundDateFrom: null, inboundDateTo: null, palletIds: _palletIds);

            foreach (var result in results)
            {
                PaperRolls.Add(result);
                // The one-millisecond wait after each add yields control, so the bound list fills
                // row by row instead of all at once.
                await Task.Delay(1);
            }

            await Task.Delay(200); // leave some time for the UI to refresh

            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsLoadingPaperRolls = false;
                }));
            }

            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsLoadingProductTransactionRows = true;
                }));
            }

            // Outbound lines group rolls by product and deposit only. For example, rolls of one
            // product in deposit 1 valued 10 and 12 form a single negative line.
            var negativeMovements = PaperRolls.GroupBy(x => new { x.ProductId, x.DepositId });

            foreach (var movement in negativeMovements)
            {
                NegativeMovements.Add(new PaperRollDowngradeProductTransactionItemViewModel(movement.ToList()));
                await Task.Delay(1);
            }

            // Inbound lines also split by unit value, so the same rolls valued 10 and 12 become
            // two positive lines, each with its own discount.
            var positiveMovements = PaperRolls.GroupBy(x => new { x.ProductId, x.DepositId, x.InvoiceValuePerUnit });

            foreach (var movement in positiveMovements)
            {
                PositiveMovements.Add(new PaperRollDowngradeProductTransactionItemViewModel(movement.ToList()));
                await Task.Delay(1);
            }

            await Task.Delay(200); // leave some time for the UI to refresh

            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Dispatcher.Invoke(new System.Action(() =>
                {
                    IsLoadingProductTransactionRows = false;
                }));
            }
        }

        public bool CanConfirmMovement()
        {
            // Example: with a transaction type and machine chosen but ProductId still 0, this
            // returns false.
            return !IsLoadingPaperRolls
                && !IsLoadingProductTransactionRows
                && !MathExtensions.IsNullOrZero(TransactionTypeId)
                && !MathExtensions.IsNullOrZero(MachineId)
                && !MathExtensions.IsNullOrZero(ProductId);
        }

        /// <summary>
        /// Shared by both confirm methods, so a second click during a save does nothing.
        /// </summary>
        private bool _isConfirming;

        public async void ConfirmMovement()
        {
            if (_isConfirming)
            {
                return;
            }
            _isConfirming = true;
            List<ProductTransaction> productTransactions;
            try
            {
                productTransactions = await _confirmMovement();
            }
            finally
            {
                // Cleared in finally, so a failed save does not block later attempts; the
                // exception still leaves the method before the window closes.
                _isConfirming = false;
            }

            Window.Close();

            foreach (var productTransaction in productTransactions)
            {
                // One success notification per created document, spaced 200 ms apart.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveSuccess_Snackbar, Properties.Resources.Entities_ReturnManager_Properties_CreatedDocument_Label + " " + productTransaction.DocumentNumber, Notification.Wpf.NotificationType.Success);
                await Task.Delay(200);
            }
        }

        public async void ConfirmMovementAndOpenDocuments()
        {
            if (_isConfirming)
            {
                return;
            }
            _isConfirming = true;
            List<ProductTransaction> productTransactions;
            try
            {
                productTransactions = await _confirmMovement();
            }
            finally
            {
                _isConfirming = false;
            }

            Window.Close();

            foreach (var productTransaction in productTransactions)
            {
                // Opens the edit window of each created transformation document in turn, after
                // this window has closed.
                DynaTransformationProductTransactionsEditableListViewModel.OpenDynaTransformationProductTransactionEditWindow(productTransaction.Id);
                await Task.Delay(200);
            }
        }

        /// <summary>
        /// Everything runs in one new context, so all three saves share the tracked entities. The
        /// list returned holds one document per distinct deposit among the outbound lines.
        /// </summary>
        private async Task<List<ProductTransaction>> _confirmMovement()
        {
            var productTransactions = new List<ProductTransaction>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Creates the starting Movement
                foreach (var depositId in NegativeMovements.Select(x => x.DepositId).Distinct())
                {
                    // One document per deposit. Every outbound line of that deposit becomes a row
                    // on it.
                    var productTransaction = await _getProductTransaction(depositId, dbContext);
                    var depositPositiveMovements = NegativeMovements.Where(x => x.DepositId == depositId).ToList();

                    foreach (var item in depositPositiveMovements)
                    {
                        // The row takes the product the rolls currently have, which is
                        // item.ProductId.
                        var productTransactionRow = await _getProductTransactionRow(productTransaction, item.ProductId, dbContext);

                        var palletids = item.Items.Select(x => x.Id).ToList();

                        // The original pallets are loaded as tracked entities, so the changes
                        // below are saved with the document.
                        var pallets = await dbContext.Pallets.Where(x => palletids.Contains(x.Id)).ToListAsync();

                        foreach (var pallet in pallets)
                        {
                            pallet.AddToTransformation(productTransactionRow, dbContext);
                            // The foreign key is cleared and the navigation set because the new
                            // row has no id before SaveChanges; Entity Framework fills the key
                            // from the navigation when saving.
                            pallet.OutboundProductTransactionRowId = null;
                            pallet.OutboundProductTransactionRow = productTransactionRow;
                        }
                    }

                    productTransactions.Add(productTransaction);
                }
                dbContext.ProductTransactions.AddRange(productTransactions);

                // The first save stores the outbound documents, their rows and the updated pallets
                // before the inbound rows are added to the same documents.
                await dbContext.SaveChangesAsync();

                // Creates the return movement
                foreach (var productTransaction in productTransactions)
                {
                    // Inbound lines are matched to the document of their deposit. Lines whose
                    // deposit has no document are not written.
                    var depositPositiveMovements = PositiveMovements.Where(x => x.DepositId == productTransaction.DepositId).ToList();

                    foreach (var item in depositPositiveMovements)
                    {
                        // The inbound row uses the product chosen in the window, not the item's
                        // original product; this moves the rolls into the new product.
                        var productTransactionRow = await _getProductTransactionRow(productTransaction, ProductId, dbContext);
                        // Each inbound line carries its own discounted unit value. For example, 10
                        // with a 20 percent discount gives 8.
                        productTransactionRow.ValuePerUnit = item.DiscountedInvoiceValuePerUnit;

                        var oldPalletIds = item.Items.Select(x => x.Id).ToList();

                        // The clones are new pallets that keep a link to the originals through
                        // FatherPalletId.
                        var pallets = await _getPalletClones(oldPalletIds, productTransactionRow, dbContext);

                        foreach (var pallet in pallets)
                        {
                            pallet.AddToTransformation(productTransactionRow, dbContext, true);
                        }
                    }
                }

                await dbContext.SaveChangesAsync();

                // Save the documents number
                foreach (var productTransaction in productTransactions)
                {
                    // Looks up the table id of ProductTransaction for the counter. FirstAsync
                    // throws if no such table row exists.
                    var table = await dbContext.Tables.Where(x => x.EntityName == nameof(ProductTransaction) && !x.IsDeleted).Select(x => x.Id).FirstAsync();
                    var defaultCounterModel = CountersViewModel.GetCounter(table, SessionHandler.GetUser(), dbContext);
                    var transactionType = await dbContext.TransactionTypes.Where(x => x.Id == productTransaction.TransactionTypeId).FirstAsync();
                    // If no counter model is found, the document keeps the number it was created
                    // with.
                    var counterModel = DynaTransformationProductTransactionModel.GetCounterModel(productTransaction, transactionType, defaultCounterModel, dbContext);

                    if (counterModel != null)
                    {
                        productTransaction.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out int counterId, null, null);
                        productTransaction.DocumentNumberCounterId = counterId;
                    }

                    // Saving inside the loop writes each document's number as soon as it is
                    // assigned.
                    var saveResult = await dbContext.SaveChangesAsync();
                }
                return productTransactions;
            }
        }

		private async Task<ProductTransaction> _getProductTransaction(int depositId, ErpDatabaseContainer dbContext)
		{
			// Dated today, with the transaction type and machine chosen in the window. Nothing is
			// awaited here, so the task completes at once.
			return new ProductTransaction()
			{
				TransactionTypeId = TransactionTypeId,
				DocumentNumber = "#######",
				DocumentDate = System.DateTime.Today,
				DepositId = depositId,
				MachineId = MachineId,
			};
		}

		private async Task<ProductTransactionRow> _getProductTransactionRow(ProductTransaction productTransaction, int productId, ErpDatabaseContainer dbContext)
        {
            // Read without tracking so the product entity is not attached to the context.
            // FirstAsync throws if the id does not exist.
            var product = await dbContext.Products.AsNoTracking().Where(x => x.Id == productId).FirstAsync();

            // RowNumber continues the document's rows, so the third row added gets 3. Null product
            // dimensions and grammage are stored as 0.
            var productTransactionRow = new ProductTransactionRow()
            {
                ProductTransaction = productTransaction,

                RowNumber = productTransaction.ProductTransactionRows.Count + 1,

                ProductId = product.Id,
                ProductCategoryId = product.ProductCategoryId,
                Grammage = product.Grammage ?? 0,
                IsClosed = false,

                Description1 = product.Description1,
                Description2 = product.Description2,
                Description3 = product.Description3,

                Dimension1 = product.Dimension1 ?? 0,
                Dimension2 = product.Dimension2 ?? 0,
                Dimension3 = product.Dimension3 ?? 0,

                MainMeasureUnitId = product.MainMeasureUnitId,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,

                VatId = product.VatId,

                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight
            };

            // The row is attached both through its ProductTransaction navigation and through the
            // document's row collection.
            productTransaction.ProductTransactionRows.Add(productTransactionRow);
            return productTransactionRow;
        }

        private async Task<List<Pallet>> _getPalletClones(List<int> oldPalletIds, ProductTransactionRow inboundProductTransationRow, ErpDatabaseContainer dbContext)
        {
            // Loaded without tracking, so changing Id below does not alter the tracked original
            // pallets.
            var pallets = await dbContext.Pallets.AsNoTracking().Where(x => oldPalletIds.Contains(x.Id)).ToListAsync();
            
            foreach (var pallet in pallets)
            {
                // The original id must be copied into FatherPalletId before Id is reset to 0. Id 0
                // makes the clone a new pallet when it is saved.
                pallet.FatherPalletId = pallet.Id;
                pallet.Id = 0;

                // Clones take the product chosen in the window, matching the inbound row they are
                // attached to.
                pallet.ProductId = ProductId;

                pallet.OutboundProductTransactionRowId = null;
                pallet.HasBeenDownloaded = false;

                // Linked through the navigation, because the inbound row has no id until the next
                // save.
                pallet.InboundProductTransactionRow = inboundProductTransationRow;
            }

            return pallets;
        }
        #endregion
    }
}
