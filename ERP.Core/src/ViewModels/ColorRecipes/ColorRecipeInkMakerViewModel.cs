/*
 * Screen model for a colour-recipe ink transformation: the user picks a produced ink product, its
 * recipe rows become negative ingredient unloads, and all of them are saved as one transaction
 * document. Choosing the produced product through ProducedItem's callback loads the recipe rows.
 * Changing the produced quantity rescales every ingredient row by its percentage. When the
 * transaction type, deposit and product group all use unit loads (UDC), ingredient rows draw
 * quantities from existing pallets, picked FIFO/LIFO or by scanning, and the produced row creates
 * new pallets. CreateProductTransaction then writes the header, one row per entry in RowsRecap and
 * the pallet links, and assigns SSCC codes and a document number.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.ColorRecipes
{
    /// <summary>
    /// Holds the header choices (transaction type, deposit, machine), the ingredient rows and the
    /// produced row, and decides when saving is allowed. The nested item types call back into it
    /// through _sourceViewModel to read the header ids and IsFifo and to update totals.
    /// </summary>
    public class ColorRecipeInkMakerViewModel : BaseViewModel
    {
        #region Members

        private DelegateCommand _addCommand;
        private DelegateCommand _deleteCommand;
        private DelegateCommand _createProductTransactionCommand;
        private DelegateCommand _selectPalletsListCommand;

        /// <summary>
        /// Lookup dictionaries map entity Id to "Code - Description" text for the combo boxes; each
        /// is loaded once from the database on first read and kept until cleared.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _depositLocationComboItems;

        /// <summary>
        /// Ingredient rows only; the produced row is held separately in _producedItem.
        /// </summary>
        private ObservableCollection<ColorRecipeInkMakerViewModelItem> _colorRecipesCollectionItemViewModels;
        /// <summary>
        /// Ingredient rows followed by the produced row, built lazily; setting it to null forces a
        /// rebuild on the next read.
        /// </summary>
        private ObservableCollection<ColorRecipeInkMakerViewModelItem> _rowsRecap;

        private ColorRecipeInkMakerViewModelItem _producedItem;

        private int _transactionTypeId;
        private int _depositId;
        private int _machineId;

        /// <summary>
        /// Cached application setting; null means it has not been read yet.
        /// </summary>
        private bool? _shouldNegativeStockBlockNonUdcUnload;

        /// <summary>
        /// Row whose pallet list is shown and searched by scans.
        /// </summary>
        private ColorRecipeInkMakerViewModelItem _selectedRow;

        private ColorRecipeInkMakerViewModelPalletItem _temporarySelectedItem;
        private ColorRecipeInkMakerViewModelPalletItem _selectedItem;
        private InnerEditableListScanResult? _lastScanResult;
        private string _scannedSscc;
        /// <summary>
        /// Set while CreateProductTransaction runs so CanCreateProductTransaction returns false and
        /// a second save cannot start.
        /// </summary>
        private bool _isSaving;

        #endregion Members

        #region Properties

        /// <summary>
        /// Commands are created on first access and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                { _addCommand = new DelegateCommand(param => Add()); }
                return _addCommand;
            }
        }

        /// <summary>
        /// The command parameter is cast to a row; anything that is not a row reaches Delete as
        /// null, which still refreshes totals and stock.
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                { _deleteCommand = new DelegateCommand((param) => Delete(param as ColorRecipeInkMakerViewModelItem)); }
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Enabled only through CanCreateProductTransaction; OnValidationTickElapsed re-raises
        /// CanExecuteChanged so the enabled state follows edits.
        /// </summary>
        public DelegateCommand CreateProductTransactionCommand
        {
            get
            {
                if (_createProductTransactionCommand == null)
                { _createProductTransactionCommand = new DelegateCommand((param) => CreateProductTransaction(), (param) => CanCreateProductTransaction()); }
                return _createProductTransactionCommand;
            }
        }

        public DelegateCommand SelectPalletsListCommand
        {
            get
            {
                if (_selectPalletsListCommand == null)
                { _selectPalletsListCommand = new DelegateCommand((param) => SelectPalletsList(param as ColorRecipeInkMakerViewModelItem)); }
                return _selectPalletsListCommand;
            }
        }

        /// <summary>
        /// Offers only non-deleted transaction types with the transformation treatment and a
        /// negative allowed sign.
        /// </summary>
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        var trasformationTreatmentId = DynaTransactionTypeModel.TransformationTreatmentId;
                        _transactionTypesComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == trasformationTreatmentId && x.AllowedSign == TransactionTypeAllowedSign.Negative, null)
                        .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _transactionTypesComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (DepositModel depositsModel = new DepositModel())
                    {
                        var subcontractorWorkDepositTypesId = DepositModel.SubcontractorWorkDepositTypesId;
                        // Deposits of the subcontractor-work type are left out.
                        _depositsComboItems = depositsModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId != subcontractorWorkDepositTypesId)
                            .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machinesModel = new MachineModel())
                    {
                        _machinesComboItems = machinesModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Locations of the deposit selected at first read. ReloadDepositLocations clears this
        /// cache, so a new DepositId shows its own locations.
        /// </summary>
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                if (_depositLocationComboItems == null)
                {
                    using (DepositLocationModel depositLocationsModel = new DepositLocationModel())
                    {
                        _depositLocationComboItems = depositLocationsModel.GetEntities(x => !x.IsDeleted && x.DepositId == DepositId)
                            .Select(x => new { x.Id, Value = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, x => x.Value);
                    }
                }
                return _depositLocationComboItems;
            }
        }

        public ObservableCollection<ColorRecipeInkMakerViewModelItem> ColorRecipesCollectionItemViewModels
        {
            get
            {
                if (_colorRecipesCollectionItemViewModels == null)
                { _colorRecipesCollectionItemViewModels = new ObservableCollection<ColorRecipeInkMakerViewModelItem>(); }
                return _colorRecipesCollectionItemViewModels;
            }
        }

        /// <summary>
        /// The produced row is appended last, so when saving, ingredient rows get row numbers 1..n
        /// and the produced row gets n+1.
        /// </summary>
        public ObservableCollection<ColorRecipeInkMakerViewModelItem> RowsRecap
        {
            get
            {
                if (_rowsRecap == null)
                {
                    _rowsRecap = new ObservableCollection<ColorRecipeInkMakerViewModelItem>();
                    foreach (var colorRecipeItem in ColorRecipesCollectionItemViewModels)
                    { _rowsRecap.Add(colorRecipeItem); }
                    _rowsRecap.Add(ProducedItem);
                }
                return _rowsRecap;
            }
        }

        /// <summary>
        /// Created with both callbacks, which makes it the one row whose IsLoad is true: its
        /// product choice loads the recipe and its quantity drives the ingredient quantities.
        /// </summary>
        public ColorRecipeInkMakerViewModelItem ProducedItem
        {
            get
            {
                if (_producedItem == null)
                { _producedItem = new ColorRecipeInkMakerViewModelItem(Window ?? System.Windows.Application.Current.MainWindow as DynaWindow, this, ProductIdCallBack, QuantityCallBack); }
                return _producedItem;
            }
        }

        /// <summary>
        /// Called when the produced product changes. It replaces the ingredient rows with that
        /// product's non-deleted recipes and then refreshes the dependent state.
        /// </summary>
        public void ProductIdCallBack(int value, ErpDatabaseContainer dbContext)
        {
            var colorRecipes = dbContext.ColorRecipes.Where(x => x.ProductId == value && !x.IsDeleted).ToList();
            ColorRecipesCollectionItemViewModels.Clear();

            foreach (var colorRecipe in colorRecipes)
            {
                // Each recipe row gets its Product from the same context with
                // ProductGroup.Material and MainMeasureUnit included, because IsUdcHandled and
                // LoadPallets read ProductGroup and Material from it.
                var item = new ColorRecipeInkMakerViewModelItem(colorRecipe, (Window ?? System.Windows.Application.Current.MainWindow) as DynaWindow, this);
                item.Product = dbContext.Products.Include("ProductGroup.Material").Include("MainMeasureUnit").Where(x => x.Id == item.ProductId).First();
                ColorRecipesCollectionItemViewModels.Add(item);
            }
            // Drops the cached recap so the next read rebuilds it from the new ingredient rows
            // plus the produced row.
            _rowsRecap = null;
            NotifyPropertyChanged("RowsRecap");
            // UDC flags are reset before pallets are loaded, because LoadPallets returns early
            // when IsUdcHandled is false.
            UpdateIsUdcHandled();
            UpdateProductCurrentStock();
            LoadPallets();
        }

        /// <summary>
        /// Called when the produced quantity changes. Each ingredient gets the negated share given
        /// by its percentage; for example, producing 100 with a 25% recipe row sets that row to 100
        /// × 0.25 = -25.
        /// </summary>
        public void QuantityCallBack(decimal value)
        {
            foreach (var row in ColorRecipesCollectionItemViewModels)
            { row.Quantity = -value * (row.ColorRecipe.Percentage / 100); }
        }

        /// <summary>
        /// Every header change resets the UDC flags, stock and pallet lists, because all of them
        /// depend on the transaction type and the deposit.
        /// </summary>
        public int TransactionTypeId
        {
            get
            { return _transactionTypeId; }
            set
            {
                _transactionTypeId = value;
                UpdateIsUdcHandled();
                UpdateProductCurrentStock();
                LoadPallets();
                NotifyPropertyChanged(nameof(TransactionTypeId));
            }
        }

        /// <summary>
        /// Same refresh as TransactionTypeId, plus a reload of the deposit locations, which belong
        /// to the deposit.
        /// </summary>
        public int DepositId
        {
            get
            { return _depositId; }
            set
            {
                _depositId = value;
                UpdateIsUdcHandled();
                UpdateProductCurrentStock();
                LoadPallets();
                ReloadDepositLocations();
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        /// <summary>
        /// Clears the location choice on the produced pallets, then applies the deposit's default
        /// inbound location, or 0 if it has none. The DepositLocationId setter copies a non-zero
        /// value onto every produced pallet.
        /// </summary>
        public void ReloadDepositLocations()
        {
            _depositLocationComboItems = null;
            NotifyPropertyChanged(nameof(DepositLocationComboItems));

            foreach (var palletItem in ProducedItem.Pallets)
            { palletItem.Pallet.DepositLocationId = 0; }

            if (!DepositId.IsNullOrZero())
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                { ProducedItem.DepositLocationId = dbContext.Deposits.Where(x => x.Id == DepositId).Select(x => x.DefaultInboundLocationId).First() ?? 0; }
            }

        }

        public int MachineId
        {
            get
            { return _machineId; }
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        /// <summary>
        /// True selects pallets oldest-first (FIFO); false selects newest-first.
        /// </summary>
        private bool _isFifo = true;

        public bool IsFifo
        {
            get
            { return _isFifo; }
            // Switching the order re-runs automatic pallet selection on every ingredient row,
            // replacing any manual choices.
            set
            {
                _isFifo = value;
                foreach (var row in ColorRecipesCollectionItemViewModels)
                { row.SelectPallets(value); }
                NotifyPropertyChanged(nameof(IsFifo));
            }
        }

        /// <summary>
        /// Sum of the ingredient percentages, or 0 when there are no rows; Percentage and Delete
        /// raise change notifications for it.
        /// </summary>
        public decimal TotalPercentage => ColorRecipesCollectionItemViewModels.Select(x => x.ColorRecipe.Percentage).DefaultIfEmpty(0).Sum();

        /// <summary>
        /// Clears the cached UDC flag on every row, including the produced one.
        /// </summary>
        public void UpdateIsUdcHandled()
        {
            foreach (var row in RowsRecap)
            { row.UpdateIsUdcHandled(); }
        }

        public bool ShouldNegativeStockBlockNonUdcUnload
        {
            get
            {
                if (!_shouldNegativeStockBlockNonUdcUnload.HasValue)
                { _shouldNegativeStockBlockNonUdcUnload = AppSettings.GetValue<bool>("DepositInformations.ShouldNegativeStockBlockNonUdcUnload"); }
                return _shouldNegativeStockBlockNonUdcUnload.Value;
            }
        }

        public ColorRecipeInkMakerViewModelItem SelectedRow
        {
            get { return _selectedRow; }
            set
            {
                _selectedRow = value;
                NotifyPropertyChanged(nameof(SelectedRow));
            }
        }

        public ColorRecipeInkMakerViewModelPalletItem TemporarySelectedItem
        {
            get { return _temporarySelectedItem; }
            set
            {
                if (value != null && value.Pallet == null && value.Pallet.Id.IsNullOrZero())
                { return; }
                SelectedItem = value;
                NotifyPropertyChanged(nameof(TemporarySelectedItem));
            }
        }

        /// <summary>
        /// Assigning a pallet item toggles its IsChecked. Clicking or scanning a checked pallet
        /// therefore unchecks it and sets its quantity to 0.
        /// </summary>
        public ColorRecipeInkMakerViewModelPalletItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (value != null)
                { SelectedItem.IsChecked = !SelectedItem.IsChecked; }
                NotifyPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// The value is set on the UI dispatcher, because the scan handler may run off the UI
        /// thread.
        /// </summary>
        public InnerEditableListScanResult? LastScanResult
        {
            get { return _lastScanResult; }
            set
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _lastScanResult = value;
                    NotifyPropertyChanged(nameof(LastScanResult));
                }));
            }
        }

        /// <summary>
        /// A non-empty value starts a scan: the code is formatted, the bound text is cleared for
        /// the next scan, the pallets of SelectedRow are searched, any single match is toggled, and
        /// the result is shown as a notification. SelectedRow must be set before scanning.
        /// </summary>
        public string ScannedSscc
        {
            get { return _scannedSscc; }
            set
            {
                _scannedSscc = value;
                if (!string.IsNullOrEmpty(_scannedSscc))
                {
                    // The value is copied to a local so clearing _scannedSscc inside the
                    // dispatcher callback does not change the code being parsed.
                    var scannedSscc = _scannedSscc;
                    Task.Run(async () =>
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            ColorRecipeInkMakerViewModelPalletItem pallet;
                            var scannedSsccCopy = RawMaterialUsagesViewModel.FormatSSCC(scannedSscc);
                            _scannedSscc = string.Empty;
                            NotifyPropertyChanged(nameof(ScannedSscc));

                            var scanResult = _parseScan(scannedSsccCopy, out pallet);
                            if (pallet != null)
                            {
                                // _parseScan returns an item taken from SelectedRow.Pallets, so
                                // this lookup finds that same instance and assigning it toggles
                                // its selection.
                                SelectedItem = SelectedRow.Pallets.First(x => x == pallet);
                            }
                            LastScanResult = scanResult.Key;
                            NotificationAlertManager.Send(
                                pallet != null ? App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label") : App.Resources.GetByKey("Entities.Default.Properties.Error.Label"),
                                DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel.GetErrorResourceKey(scanResult.Key),
                                scanResult.Value);
                        }));
                    });
                }

                NotifyPropertyChanged(nameof(ScannedSscc));
            }
        }


        #endregion Properties

        #region Constructors

        public ColorRecipeInkMakerViewModel() : base(true)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Runs on the base model's validation tick; it refreshes the save command's enabled state
        /// before the base handling.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CreateProductTransactionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// A new blank ingredient row goes into both lists, because RowsRecap may already be built
        /// and would not otherwise see it.
        /// </summary>
        public void Add()
        {
            var item = new ColorRecipeInkMakerViewModelItem((Window ?? System.Windows.Application.Current.MainWindow) as DynaWindow, this);

            ColorRecipesCollectionItemViewModels.Add(item);
            RowsRecap.Add(item);
        }

        /// <summary>
        /// The row is removed from both lists so the recap and the saved rows stay in step.
        /// </summary>
        public void Delete(ColorRecipeInkMakerViewModelItem item)
        {
            if (item != null)
            {
                ColorRecipesCollectionItemViewModels.Remove(item);
                RowsRecap.Remove(item);
            }
            NotifyPropertyChanged(nameof(TotalPercentage));
            UpdateProductCurrentStock();
        }

        /// <summary>
        /// Save is allowed only when no save is running, the header is complete, at least one
        /// ingredient exists, pallet totals fit row quantities within tolerance, produced pallets
        /// are fully defined and no row has zero quantity.
        /// </summary>
        public bool CanCreateProductTransaction()
        {
            if (_isSaving)
            { return false; }

            //1 - Allow to unload if the basic information are valid
            if (TransactionTypeId.IsNullOrZero() || DepositId.IsNullOrZero() || MachineId.IsNullOrZero())
            { return false; }

            //2 - Allow to unload if exist rows
            if (!ColorRecipesCollectionItemViewModels.Any())
            { return false; }

            //3 - Allow to unload if the produced quantities are equal
            foreach (var row in RowsRecap.Where(x => x.IsUdcHandled))
            {
                // Row quantities are compared as absolute values because ingredient rows are
                // negative and pallet quantities are positive.
                if (row.TotalPalletQuantity != Math.Abs(row.Quantity))
                {
                    if (row.TotalPalletQuantity > Math.Abs(row.Quantity))
                    {
                        var tolleranceUp = AppSettings.GetValue<int>("DepositInformations.ColorRecipeInkMakerToleranceUp");
                        // The tolerance settings are whole percentages. For a row of -200 with an
                        // upper tolerance of 5, pallets may total up to 200 × 1.05 = 210.
                        var toleranceUpAmount = Math.Abs(row.Quantity) * ((100m + tolleranceUp) / 100m);
                        if (row.TotalPalletQuantity <= toleranceUpAmount)
                        { continue; }
                    }
                    else
                    {
                        var toleranceDown = AppSettings.GetValue<int>("DepositInformations.ColorRecipeInkMakerToleranceDown");
                        // With a lower tolerance of 10, a row of -200 accepts pallets totalling at
                        // least 200 × 0.90 = 180.
                        var toleranceDownAmount = Math.Abs(row.Quantity) * ((100m - toleranceDown) / 100m);
                        if (row.TotalPalletQuantity >= toleranceDownAmount)
                        { continue; }
                    }

                    return false;
                }
            }

            //4 - The produced item must have udcs and a deposit location that generates the new pallets
            if (ProducedItem.IsUdcHandled)
            {
                // The produced row needs exactly UdcNumber pallet entries and a target location
                // for the pallets it creates.
                if (ProducedItem.UdcNumber != ProducedItem.Pallets.Count)
                { return false; }

                if (ProducedItem.DepositLocationId.IsNullOrZero())
                { return false; }
            }

            //5 - Each row quantity must be non zero
            if (RowsRecap.Any(x => x.Quantity == 0))
            { return false; }

            return true;
        }

        /// <summary>
        /// Saves the whole screen in one context. It adds the header, then for each recap row adds
        /// a transaction row and saves, links or creates its pallets and saves again, assigns SSCC
        /// codes to new pallets, and finally assigns the document number and saves. On success the
        /// screen is cleared; any exception only shows an error notification.
        /// </summary>
        public async void CreateProductTransaction()
        {
            _isSaving = true;

            try
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The header starts with a placeholder document number; the real number is set
                    // after the rows are saved.
                    var productTransaction = await _getProductTransaction(dbContext); //Parent

                    dbContext.ProductTransactions.Add(productTransaction);

                    var result = 0;

                    foreach (var row in RowsRecap)
                    {
                        var productTransactionRow = await _getProductTransactionRow(productTransaction, row.ProductId, row.Quantity, row.ValuePerUnit, dbContext); //Child
                        result = await dbContext.SaveChangesAsync();
                        // Pallets are processed only for UDC-handled rows and only after the row
                        // itself has been saved.
                        if (result != -1 && row.IsUdcHandled)
                        {
                            var newPallets = await _assignPallets(productTransactionRow, row.Pallets.ToList(), dbContext);
                            result = await dbContext.SaveChangesAsync();
                            // Only the produced row (positive quantity) returns new pallets. SSCC
                            // codes are built after the save so each new pallet has its database
                            // Id.
                            if (result != -1 && newPallets.Any())
                            {
                                // Recupero le mie palette aager aver creato con success il nuovo pallet nel database
                                await BuildSscc(newPallets, dbContext);
                            }
                        }
                    }
                    if (result == -1)
                    {
                        NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
                        _isSaving = false;
                        return;
                    }

                    // The counter is looked up by the table entry for the ProductTransaction
                    // entity and the current user, and may be replaced by one chosen for the
                    // transaction type.
                    var trasformationTableId = await dbContext.Tables.Where(x => x.EntityName == nameof(ProductTransaction) && !x.IsDeleted).Select(x => x.Id).FirstAsync();
                    var defaultCounterModel = CountersViewModel.GetCounter(trasformationTableId, SessionHandler.GetUser(), dbContext);

                    var trasformationTransactionType = await dbContext.TransactionTypes.FirstAsync(x => x.Id == TransactionTypeId);
                    var counterModel = DynaTransformationProductTransactionModel.GetCounterModel(productTransaction, trasformationTransactionType, defaultCounterModel, dbContext);
                    if (counterModel != null)
                    {
                        int counterId;
                        // GetNextAvailableCodeAndId returns the number and, through the out
                        // parameter, the counter it came from. Both are stored on the header.
                        productTransaction.DocumentNumber = counterModel.GetNextAvailableCodeAndId(out counterId);
                        productTransaction.DocumentNumberCounterId = counterId;
                    }

                    // This save also writes whatever else the context tracks at this point,
                    // including the SSCC and barcode values set by BuildSscc.
                    await dbContext.SaveChangesAsync();
                    if (result == -1)
                    {
                        NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
                        _isSaving = false;
                        return;
                    }

                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveSuccess_Snackbar, Properties.Resources.Entities_ReturnManager_Properties_CreatedDocument_Label + " " + productTransaction.DocumentNumber, NotificationType.Success);
                }

                // After a successful save the rows and the produced row are dropped, so the next
                // ProducedItem read creates a fresh row with its callbacks.
                ColorRecipesCollectionItemViewModels.Clear();
                SelectedRow = null;
                RowsRecap.Clear();
                _producedItem = null; NotifyPropertyChanged(nameof(ProducedItem));
            }
            catch (Exception)
            {
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error);
            }
            finally
            {
                // Runs on every path, so the save command becomes available again even after an
                // error.
                _isSaving = false;
            }
        }

        /// <summary>
        /// Builds the unsaved header from the header selections, dated today.
        /// </summary>
        private async Task<ProductTransaction> _getProductTransaction(ErpDatabaseContainer dbContext)
        {
            return new ProductTransaction()
            {
                TransactionTypeId = TransactionTypeId,
                DocumentNumber = "#######",
                DocumentDate = DateTime.Today,
                DepositId = DepositId,
                MachineId = MachineId,
            };
        }

        private async Task<ProductTransactionRow> _getProductTransactionRow(ProductTransaction productTransaction, int productId, decimal quantity, decimal valuePerUnit, ErpDatabaseContainer dbContext)
        {
            // The product is read without tracking, only to copy its descriptive fields onto the
            // row.
            var product = await dbContext.Products.AsNoTracking().Where(x => x.Id == productId).FirstAsync();

            var productTransationRow = new ProductTransactionRow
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
                MainQuantity = quantity,
                ValuePerUnit = valuePerUnit,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                AlternativeQuantity = quantity,
                VatId = product.VatId,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight,
            };
            productTransaction.ProductTransactionRows.Add(productTransationRow);
            return productTransationRow;
        }

        /// <summary>
        /// Attaches pallets to a saved row. A positive quantity means the row is the produced load
        /// and its new pallets are attached and returned. A negative quantity means an unload: each
        /// selected pallet is either consumed whole or split, and nothing is returned.
        /// </summary>
        private async Task<List<Pallet>> _assignPallets(ProductTransactionRow productTransationRow, List<ColorRecipeInkMakerViewModelPalletItem> palletItems, ErpDatabaseContainer dbContext)
        {
            var pallets = new List<Pallet>();

            var toBeCreated = productTransationRow.MainQuantity > 0;
            // The row's quantities and UDC count are reset to zero before each pallet is passed to
            // AddToTransformation.
            productTransationRow.MainQuantity = 0;
            productTransationRow.AlternativeQuantity = 0;
            productTransationRow.UdcNumber = 0;

            // Unchecked pallets carry quantity 0 and are skipped.
            palletItems = palletItems.Where(x => x.Quantity != 0).ToList();

            if (toBeCreated)
            {
                foreach (var pallet in palletItems.Select(x => x.Pallet))
                {
                    pallet.ProductId = productTransationRow.ProductId;
                    pallet.InboundProductTransactionRow = productTransationRow;
                    // The final true argument is used in the creation branch; the unload branch
                    // passes false.
                    pallet.AddToTransformation(productTransationRow, dbContext, true);
                    pallets.Add(pallet);
                }
            }
            else
            {
                foreach (var palletItem in palletItems)
                {
                    Pallet palletToSave;
                    // A partial take is split off the stored pallet; a full take unloads the
                    // stored pallet as read without tracking.
                    if (palletItem.Quantity != palletItem.Pallet.Quantity)
                    {
                        var newPallet = await SplitPallet(palletItem.Pallet, palletItem.Quantity, productTransationRow, dbContext);
                        palletToSave = newPallet;
                    }
                    else
                    {
                        var existingPallet = await dbContext.Pallets.Where(x => x.Id == palletItem.Pallet.Id).AsNoTracking().FirstAsync();
                        palletToSave = existingPallet;
                    }

                    palletToSave.AddToTransformation(productTransationRow, dbContext, false);
                }
            }
            return pallets;
        }

        /// <summary>
        /// Method that help the handling of a sub pallet from bigger pallet.
        /// The original pallet is unloaded on the given row; a child pallet holding the remaining quantity is added,
        /// and a child pallet holding the requested quantity is returned. Both children are loaded on the given row.
        /// </summary>
        public async Task<Pallet> SplitPallet(Pallet pallet, decimal quantity, ProductTransactionRow productTransationRow, ErpDatabaseContainer dbContext)
        {
            var originalPallet = await dbContext.Pallets.Where(x => x.Id == pallet.Id).FirstAsync();
            originalPallet.OutboundProductTransactionRow = productTransationRow;
            originalPallet.HasBeenDownloaded = true;

            var newOriginalPallet = await dbContext.Pallets.Where(x => x.Id == pallet.Id).AsNoTracking().FirstAsync();
            newOriginalPallet.FatherPallet = originalPallet;
            newOriginalPallet.InboundProductTransactionRow = productTransationRow;
            newOriginalPallet.InboundProductTransactionRowId = null;
            newOriginalPallet.OutboundProductTransactionRow = null;
            newOriginalPallet.OutboundProductTransactionRowId = null;
            newOriginalPallet.HasBeenDownloaded = false;
            // The remainder is taken from the quantity passed in, not from the stored pallet that
            // was just re-read.
            newOriginalPallet.Quantity = pallet.Quantity - quantity;

            dbContext.Pallets.Add(newOriginalPallet);

            var newPallet = await dbContext.Pallets.Where(x => x.Id == pallet.Id).AsNoTracking().FirstAsync();
            newPallet.FatherPallet = originalPallet;
            newPallet.InboundProductTransactionRow = productTransationRow;
            newPallet.InboundProductTransactionRowId = null;
            newPallet.OutboundProductTransactionRow = null;
            newPallet.OutboundProductTransactionRowId = null;
            newPallet.HasBeenDownloaded = false;
            newPallet.Quantity = quantity;

            return newPallet;
        }

        /// <summary>
        /// Each pallet needs its database Id, so this runs only after the pallets have been saved;
        /// the barcode is set to the same code.
        /// </summary>
        public async Task BuildSscc(List<Pallet> pallets, ErpDatabaseContainer dbContext)
        {
            foreach (var pallet in pallets)
            {
                pallet.Sscc = Utility.BuildSscc(pallet.Id, dbContext);
                pallet.Barcode = pallet.Sscc;
            }
        }

        public void ChangeFifoLifoHandling()
        {
            IsFifo = !IsFifo;
        }

        /// <summary>
        /// Chooses the row whose pallets the pallet list shows and scans search; a null source
        /// leaves the current choice unchanged.
        /// </summary>
        public void SelectPalletsList(ColorRecipeInkMakerViewModelItem source)
        {
            if (source == null)
            { return; }

            SelectedRow = source;
        }

        /// <summary>
        /// Only ingredient rows are refreshed; the produced row always reports no stock.
        /// </summary>
        public async void UpdateProductCurrentStock()
        {
            foreach (var row in ColorRecipesCollectionItemViewModels)
            { row.UpdateProductCurrentStock(); }
        }

        /// <summary>
        /// Rows are loaded one after another, each awaited before the next starts.
        /// </summary>
        public async void LoadPallets()
        {
            foreach (var row in ColorRecipesCollectionItemViewModels)
            { await row.LoadPallets(); }
        }

        /// <summary>
        /// Looks for an exact match on SSCC or external reference, and only if there is none, for a
        /// match that contains the scanned text. Exactly one hit is a perfect match. Several hits
        /// return no pallet and a warning. No hits return not found.
        /// </summary>
        private KeyValuePair<InnerEditableListScanResult, NotificationType> _parseScan(string sscc, out ColorRecipeInkMakerViewModelPalletItem pallet)
        {
            //First find exact match
            var result = SelectedRow.Pallets.Where(x => x.Pallet.Sscc == sscc || (x.Pallet.ExternalReference != null && x.Pallet.ExternalReference == sscc)).ToList();
            if (!result.Any())
            { result = SelectedRow.Pallets.Where(x => x.Pallet.Sscc.Contains(sscc) || (x.Pallet.ExternalReference != null && x.Pallet.ExternalReference.Contains(sscc))).ToList(); }

            if (!result.Any())
            {
                pallet = null;
                return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.NotFound, NotificationType.Error);
            }

            if (result.Count == 1)
            {
                pallet = result.First();
                return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.PerfectMatch, NotificationType.Success);
            }
            else if (result.Count > 1)
            {
                pallet = null;
                return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.MultipleResults, NotificationType.Warning);
            }

            pallet = null;
            return new KeyValuePair<InnerEditableListScanResult, NotificationType>(InnerEditableListScanResult.NotFound, NotificationType.Error);
        }

        #endregion Methods

        #region Classes

        /// <summary>
        /// One recipe line or the produced line. It keeps the product, its signed quantity
        /// (negative to unload, positive to load), its pallet choices and a weighted unit value.
        /// _sourceViewModel gives it the header ids and the other rows.
        /// </summary>
        public class ColorRecipeInkMakerViewModelItem : BaseViewModel
        {
            #region Members

            private ProductsDynaSearchListViewModel _productsSearchListViewModel;
            private ColorRecipeInkMakerViewModel _sourceViewModel;
            private Action<int, ErpDatabaseContainer> _productIdCallBack;

            private decimal _quantity;
            private decimal _valuePerUnit;
            private bool? _isUdcHandled;

            /// <summary>
            /// Set only on the produced row; the parent uses it to rescale the ingredient rows when
            /// this quantity changes.
            /// </summary>
            public Action<decimal> QuantityCallBack;

            private ObservableCollection<ColorRecipeInkMakerViewModelPalletItem> _pallets;
            private int _udcNumber;
            private int _depositLocationId;


            private Product _product;
            private decimal? _stock;
            private decimal? _selectedQuantity;


            #endregion Members

            #region Properties

            public ProductsDynaSearchListViewModel ProductsSearchListViewModel
            {
                get
                {
                    if (_productsSearchListViewModel == null)
                    {
                        _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                        int colorId = ProductGroupProductTypes.Color;
                        int paintId = ProductGroupProductTypes.Paint;
                        // The product search offers only products of the color or paint types.
                        _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == colorId || x.ProductTypeId == paintId);
                    }
                    return _productsSearchListViewModel;
                }
            }

            public ColorRecipe ColorRecipe { get; set; }

            public int ProductId
            {
                get
                {
                    // The produced row keeps its product in ColorRecipe.ProductId; ingredient rows
                    // keep theirs in BaseProductId.
                    return !IsLoad ? ColorRecipe.BaseProductId : ColorRecipe.ProductId;
                }

                set
                {
                    // A zero value only raises the change notification; the stored product is left
                    // as it was.
                    if (!value.IsNullOrZero())
                    {
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            Product = dbContext.Products.Include("ProductGroup.Material").Include("MainMeasureUnit").Where(x => x.Id == value).First();
                            if (IsLoad)
                            {
                                // Setting UdcNumber to 0 drops any generated pallets before the
                                // recipe of the new product is loaded.
                                UdcNumber = 0;
                                ColorRecipe.ProductId = value;
                                ProductIdCallBack.Invoke(value, dbContext);
                            }
                            else
                            {
                                ColorRecipe.BaseProductId = value;
                                // An ingredient's pallets are reloaded for its new product.
                                LoadPallets();
                            }
                        }
                    }
                    NotifyPropertyChanged(nameof(ProductId));
                }
            }

            /// <summary>
            /// Set a callback only when this row is the produced item
            /// </summary>
            public Action<int, ErpDatabaseContainer> ProductIdCallBack
            {
                get
                {
                    return _productIdCallBack;
                }

                set
                {
                    _productIdCallBack = value;
                    NotifyPropertyChanged(nameof(UpdateIsUdcHandled));
                }
            }

            /// <summary>
            /// Changing a recipe share recomputes this row from the produced quantity; for example,
            /// producing 200 with 15% gives -30.
            /// </summary>
            public decimal Percentage
            {
                get
                {
                    return ColorRecipe.Percentage;
                }
                set
                {
                    ColorRecipe.Percentage = value;
                    Quantity = -_sourceViewModel.ProducedItem.Quantity * (value / 100);
                    NotifyPropertyChanged(nameof(Quantity));
                    NotifyPropertyChanged(nameof(HasStockWarning));
                    _sourceViewModel.NotifyPropertyChanged(nameof(TotalPercentage));
                }
            }

            public decimal Quantity
            {
                get
                {
                    return _quantity;
                }

                set
                {
                    _quantity = value;
                    if (QuantityCallBack != null)
                    { QuantityCallBack.Invoke(value); }
                    NotifyPropertyChanged(nameof(Quantity));
                    NotifyPropertyChanged(nameof(HasStockWarning));
                }
            }

            public decimal ValuePerUnit
            {
                get
                { return _valuePerUnit; }
                set
                {
                    _valuePerUnit = value;
                    NotifyPropertyChanged(nameof(ValuePerUnit));
                }
            }

            /// <summary>
            /// True only when the selected transaction type, deposit and product group all handle
            /// UDCs. The result is cached after the first full check. While the header, source or
            /// product is missing the answer is false and is not cached, so it is checked again on
            /// the next read.
            /// </summary>
            public bool IsUdcHandled
            {
                get
                {
                    if (!_isUdcHandled.HasValue)
                    {
                        if (_sourceViewModel == null || _sourceViewModel.TransactionTypeId.IsNullOrZero() || _sourceViewModel.DepositId.IsNullOrZero() || ProductId.IsNullOrZero())
                        { return false; }

                        using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            var isTransactionTypeUdcHandled = dbContext.TransactionTypes.Where(x => x.Id == _sourceViewModel.TransactionTypeId).Select(x => x.IsUdcHandled).First();
                            var isDepositUdcHandled = dbContext.Deposits.Where(x => x.Id == _sourceViewModel.DepositId).Select(x => x.IsUdcHandled).First();
                            var isProductGroupUdcHandled = Product.ProductGroup.IsUdcHandled;

                            _isUdcHandled = (isTransactionTypeUdcHandled && isDepositUdcHandled && isProductGroupUdcHandled);
                        }
                    }
                    return _isUdcHandled.Value;
                }
            }

            /// <summary>
            /// Clears the cached flag so the next read queries the database again.
            /// </summary>
            public void UpdateIsUdcHandled()
            {
                _isUdcHandled = null;
                NotifyPropertyChanged(nameof(IsUdcHandled));
            }

            public ObservableCollection<ColorRecipeInkMakerViewModelPalletItem> Pallets
            {
                get
                {
                    if (_pallets == null)
                    { _pallets = new ObservableCollection<ColorRecipeInkMakerViewModelPalletItem>(); }
                    return _pallets;
                }
            }

            /// <summary>
            /// Replaces this row's pallet list with the pallets available today in the selected
            /// deposit for the product. It then finds each pallet's first-ancestor date and unit
            /// value and preselects pallets in the current FIFO/LIFO order.
            /// </summary>
            public async Task LoadPallets()
            {
                if (!IsUdcHandled) //Sometimes it tries to unload stock that doesn't exist
                { return; }

                // The available-pallet query runs on the parent's shared DbContext, not on a
                // short-lived context.
                var availableQuery = DynaTransformationProductTransactionRowPalletModel.GetAvailablePallets(DateTime.Today, _sourceViewModel.DepositId, Product.Id, Product.ProductGroup.Material.ProductTypeId, _sourceViewModel.DbContext);
                var availablePallets = await availableQuery.Include(x => x.DepositLocation).Include(x => x.InboundProductTransactionRow.ProductTransaction).ToListAsync();

                Pallets.Clear();
                foreach (var availablePallet in availablePallets)
                {
                    var palletItem = new ColorRecipeInkMakerViewModelPalletItem(availablePallet, OnSelectedPalletCallBack);
                    Pallets.Add(palletItem);
                    await palletItem.SetFirstAncestorInboundDateAndValuePerUnit(palletItem.Pallet, _sourceViewModel.DbContext);
                }
                await SelectPallets(_sourceViewModel.IsFifo);
            }

            /// <summary>
            /// Called whenever a pallet's quantity or check state changes. It refreshes the totals
            /// and, for an ingredient row, recomputes this row's weighted unit value and the
            /// produced row's unit value.
            /// </summary>
            public void OnSelectedPalletCallBack()
            {
                NotifyPropertyChanged(nameof(TotalPalletQuantity));
                NotifyPropertyChanged(nameof(TotalPalletUdcs));
                if (IsUdcHandled && !IsLoad)
                {
                    var wQuantity = Pallets.Where(x => x.IsChecked && x.ValuePerUnit != 0).Select(x => x.Quantity).DefaultIfEmpty(0).Sum();
                    var wValue = Pallets.Where(x => x.IsChecked && x.ValuePerUnit != 0).Select(x => x.ValuePerUnit * x.Quantity).DefaultIfEmpty(0).Sum();
                    // Unit value averaged over the checked pallets that have a non-zero value: 10
                    // at 2 and 30 at 4 give (20 + 120) / 40 = 3.5.
                    ValuePerUnit = wQuantity != 0 ? Math.Abs(wValue / wQuantity) : 0;

                    var fQuantity = _sourceViewModel.ColorRecipesCollectionItemViewModels.Select(x => x.ValuePerUnit * -x.Quantity).DefaultIfEmpty(0).Sum();
                    // The produced unit value is the total ingredient cost over the produced
                    // quantity; for example, 25 units at 3.5 for 100 produced give 87.5 / 100 =
                    // 0.875.
                    _sourceViewModel.ProducedItem.ValuePerUnit = _sourceViewModel.ProducedItem.Quantity != 0 ? Math.Abs(fQuantity / _sourceViewModel.ProducedItem.Quantity) : 0;
                }
            }

            /// <summary>
            /// Sum of the pallet quantities, or 0 with no pallets; unchecked pallets count as 0.
            /// </summary>
            public decimal TotalPalletQuantity => Pallets.Select(x => x.Quantity).DefaultIfEmpty(0).Sum();

            /// <summary>
            /// Counts only pallets that carry a quantity.
            /// </summary>
            public int TotalPalletUdcs => Pallets.Count(x => x.Quantity != 0);

            public int UdcNumber
            {
                get
                {
                    return _udcNumber;
                }
                set
                {
                    // A new count replaces all generated pallets and spreads the row quantity over
                    // them again.
                    if (_udcNumber != value)
                    {
                        _udcNumber = value;
                        Pallets.Clear();
                        GeneratePallets();
                        NotifyPropertyChanged(nameof(UdcNumber));
                    }
                }
            }

            public int DepositLocationId
            {
                get
                {
                    return _depositLocationId;
                }
                set
                {
                    // A non-zero location is copied onto every pallet in the list; 0 leaves the
                    // pallets as they are.
                    _depositLocationId = value;
                    if (!value.IsNullOrZero())
                        foreach (var pallet in Pallets)
                        {
                            pallet.Pallet.DepositLocationId = value;
                        }
                    NotifyPropertyChanged(nameof(DepositLocationId));
                }
            }


            /// <summary>
            /// Automatic pick for ingredient rows: all pallets are unchecked, then taken in date
            /// order until the row's absolute quantity is covered. Zero quantity, positive quantity
            /// or rows without UDC handling are left alone.
            /// </summary>
            public async Task SelectPallets(bool isFifo)
            {
                if (Quantity == 0 || !IsUdcHandled || Quantity > 0)
                { return; }

                foreach (var pallet in Pallets)
                {
                    pallet.IsChecked = false;
                }
                var quantityLeft = Math.Abs(Quantity);

                var orderedPallets = Pallets.ToList();
                if (isFifo)
                {
                    // FIFO orders oldest first-ancestor date first; LIFO reverses the date. Ties
                    // put pallets that have a father first, then lower Ids.
                    orderedPallets = Pallets.OrderBy(x => x.OriginalInboundDate.Value)
                        .ThenByDescending(x => x.Pallet.FatherPalletId != null).ThenBy(x => x.Pallet.Id)
                        .ToList();
                }
                else
                {
                    orderedPallets = Pallets.OrderByDescending(x => x.OriginalInboundDate.Value)
                        .ThenByDescending(x => x.Pallet.FatherPalletId != null).ThenBy(x => x.Pallet.Id)
                        .ToList();
                }

                foreach (var pallet in orderedPallets.ToList())
                {
                    if (quantityLeft == 0) //Exit if quantity is 0
                    { break; }
                    // A pallet smaller than what is left is checked, which takes its full
                    // quantity. Otherwise only the rest is taken from it. For example, needing 50
                    // from pallets of 30 then 40 takes 30 and then 20, and the loop then stops.
                    if (pallet.Pallet.Quantity < quantityLeft)
                    { pallet.IsChecked = true; }
                    else
                    { pallet.Quantity = quantityLeft; }

                    quantityLeft -= pallet.Quantity;
                }
            }

            /// <summary>
            /// A new product changes the UDC rule and the stock, so both are refreshed.
            /// </summary>
            public Product Product
            {
                get { return _product; }
                set
                {
                    _product = value;
                    UpdateIsUdcHandled();
                    UpdateProductCurrentStock();
                    NotifyPropertyChanged(nameof(Product));
                }
            }

            public decimal? Stock
            {
                get
                {
                    return _stock;
                }

                set
                {
                    _stock = value;
                    NotifyPropertyChanged(nameof(Stock));
                    NotifyPropertyChanged(nameof(HasStockWarning));
                }
            }

            public decimal? SelectedQuantity
            {
                get { return _selectedQuantity; }
                set
                {
                    _selectedQuantity = value;
                    NotifyPropertyChanged(nameof(SelectedQuantity));
                }
            }

            /// <summary>
            /// Warns only for unload rows with a known stock below the quantity taken; for example,
            /// stock 20 against -25 warns.
            /// </summary>
            public bool HasStockWarning
            {
                get
                {
                    if (!Stock.HasValue)
                    {
                        return false;
                    }

                    if (Quantity >= 0)
                    {
                        return false;
                    }

                    return Stock < Math.Abs(Quantity);
                }
            }

            /// <summary>
            /// True for the produced row, the only row created with a product callback.
            /// </summary>
            public bool IsLoad => ProductIdCallBack != null;

            #endregion Properties

            #region Constructors

            /// <summary>
            /// Used for blank ingredient rows and for the produced row, which passes both
            /// callbacks.
            /// </summary>
            public ColorRecipeInkMakerViewModelItem(DynaWindow window, ColorRecipeInkMakerViewModel sourceViewModel, Action<int, ErpDatabaseContainer> productIdCallBack = null, Action<decimal> quantityCallBack = null) : base(true)
            {
                ColorRecipe = new ColorRecipe();
                Window = window;
                _sourceViewModel = sourceViewModel;
                ProductIdCallBack = productIdCallBack;
                QuantityCallBack = quantityCallBack;
            }

            /// <summary>
            /// Wraps an existing recipe for an ingredient row; no callbacks are set, so IsLoad is
            /// false.
            /// </summary>
            public ColorRecipeInkMakerViewModelItem(ColorRecipe colorRecipe, DynaWindow window, ColorRecipeInkMakerViewModel sourceViewModel) : base(true)
            {
                ColorRecipe = colorRecipe;
                Window = window;
                _sourceViewModel = sourceViewModel;
            }
            #endregion Constructors

            #region Methods

            public async Task UpdateProductCurrentStock()
            {
                Stock = await GetProductCurrentStock();
            }

            /// <summary>
            /// Returns null until product, transaction type and deposit are set, and always returns
            /// null for the produced row. Otherwise it reads today's stock in the selected deposit.
            /// </summary>
            public async Task<decimal?> GetProductCurrentStock()
            {
                if (ProductId.IsNullOrZero())
                { return null; }

                if (_sourceViewModel.TransactionTypeId.IsNullOrZero())
                { return null; }

                if (_sourceViewModel.DepositId.IsNullOrZero())
                { return null; }

                if (IsLoad)
                { return null; }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var transactionType = await dbContext.TransactionTypes.Where(x => x.Id == this._sourceViewModel.TransactionTypeId).FirstAsync();
                    // The fiscal and management flags depend on whether the transaction type has
                    // the not-fiscal and not-managed ids.
                    var isFiscal = transactionType.IsFiscalId != DynaTransactionTypeModel.NotFiscalIsFiscalId;
                    var isManagement = transactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId;

                    return await ProductTransactionHelpers.GetProductCurrentStockAsync(dbContext, ProductId, DateTime.Today, null, _sourceViewModel.DepositId, null, null, null, isFiscal, isManagement);
                }
            }

            /// <summary>
            /// Adds UdcNumber new, unsaved pallets with empty codes, then divides the row quantity
            /// among them.
            /// </summary>
            public void GeneratePallets()
            {
                for (int i = 0; i < UdcNumber; i++)
                {
                    Pallet pallet = new Pallet()
                    {
                        Sscc = string.Empty,
                        Barcode = string.Empty,
                        ProductId = ProductId,
                        DepositLocationId = DepositLocationId,
                    };

                    Pallets.Add(new ColorRecipeInkMakerViewModelPalletItem(pallet, OnSelectedPalletCallBack));
                }

                LoadPalletsQuantities();
            }

            public void LoadPalletsQuantities(Action<ColorRecipeInkMakerViewModelPalletItem> onQuantityChanged = null)
            {
                if (!Pallets.Any())
                { return; }

                // Each pallet gets the whole-divisible part and the last one also gets the
                // remainder: 10 over 3 gives a remainder of 1 and 3 each, so 3, 3, 4; 10.5 over 3
                // gives 3, 3, 4.5.
                decimal quantity = 0, reminder = 0;
                reminder = Quantity % UdcNumber;
                quantity = Math.Round((Quantity - reminder) / UdcNumber, 2); //round for 2 decimals
                foreach (var pallet in Pallets)
                {
                    pallet.Quantity = quantity;
                    if (onQuantityChanged != null)
                    { onQuantityChanged.Invoke(pallet); }
                }

                var lastPallet = Pallets.Last();
                lastPallet.Quantity = quantity + reminder;
                if (onQuantityChanged != null)
                { onQuantityChanged.Invoke(lastPallet); }
            }
            #endregion Methods
        }

        /// <summary>
        /// One pallet line in a row's pallet list. It holds the chosen quantity and check state,
        /// keeps them consistent with each other, and reports each change to the owning row through
        /// _onSelectedCallBack.
        /// </summary>
        public class ColorRecipeInkMakerViewModelPalletItem : BaseViewModel
        {
            #region Members

            private Pallet _originalPallet;
            private Pallet _pallet;
            private decimal _quantity;
            private bool _isChecked;
            private decimal _valuePerUnit;
            private DateTime? _originalInboundDate;

            #endregion Members

            #region Properties

            public Pallet OriginalPallet
            {
                get { return _originalPallet; }
                set
                {
                    _originalPallet = value;
                    NotifyPropertyChanged(nameof(OriginalPallet));
                    NotifyPropertyChanged(nameof(HasJustBeenSplitted));
                }
            }

            public Pallet Pallet
            {
                get { return _pallet; }
                set
                {
                    _pallet = value;
                    NotifyPropertyChanged(nameof(Pallet));
                }
            }

            /// <summary>
            /// A new pallet (Id 0) stores the quantity directly on the pallet. For a stored pallet
            /// the value is capped at the pallet's quantity, and the check state is set through the
            /// backing field so the IsChecked setter does not overwrite the quantity.
            /// </summary>
            public decimal Quantity
            {
                get
                { return _quantity; }
                set
                {
                    _quantity = value;
                    if (Pallet.Id.IsNullOrZero())
                    {
                        Pallet.Quantity = value;
                    }
                    else
                    {
                        if (value > Pallet.Quantity)
                        { Quantity = Pallet.Quantity; }
                        if (value > 0 && !IsChecked)
                        {
                            _isChecked = true;
                            NotifyPropertyChanged(nameof(IsChecked));
                        }
                        if (value == 0 && IsChecked)
                        {
                            _isChecked = false;
                            NotifyPropertyChanged(nameof(IsChecked));
                        }
                    }
                    if (_onSelectedCallBack != null)
                    { _onSelectedCallBack.Invoke(); }
                    NotifyPropertyChanged(nameof(Quantity));
                }
            }

            public bool IsChecked
            {
                get
                { return _isChecked; }
                // Checking takes the whole pallet quantity; unchecking sets the quantity to 0.
                set
                {
                    _isChecked = value;
                    Quantity = _isChecked ? Pallet.Quantity : 0;
                    if (_onSelectedCallBack != null)
                    { _onSelectedCallBack.Invoke(); }

                    NotifyPropertyChanged(nameof(IsChecked));
                }
            }

            public bool HasJustBeenSplitted => OriginalPallet != null;

            private Action _onSelectedCallBack { get; set; }

            /// <summary>
            /// True when no selection callback was given.
            /// </summary>
            public bool IsLoad => _onSelectedCallBack == null;

            public decimal ValuePerUnit
            {
                get
                { return _valuePerUnit; }
                set
                {
                    _valuePerUnit = value;
                    NotifyPropertyChanged(nameof(ValuePerUnit));
                }
            }

            public DateTime? OriginalInboundDate
            {
                get { return _originalInboundDate; }
                set
                {
                    _originalInboundDate = value;
                    NotifyPropertyChanged(nameof(OriginalInboundDate));
                }
            }

            #endregion Properties

            #region Constructors

            public ColorRecipeInkMakerViewModelPalletItem(Pallet pallet, Action onSelectedCallBack) : base(true)
            {
                Pallet = pallet;
                _onSelectedCallBack = onSelectedCallBack;
            }

            #endregion Constructors

            #region Methods

            /// <summary>
            /// Follows FatherPalletId up to the pallet with no father, one query per level, and
            /// takes its inbound document date (issue date first) and unit value (invoice value,
            /// then row value, then 0). A pallet split from a split pallet therefore shows the date
            /// and value of the first pallet.
            /// </summary>
            public async Task SetFirstAncestorInboundDateAndValuePerUnit(Pallet pallet, ErpDatabaseContainer dbContext)
            {
                if (pallet.FatherPalletId.HasValue)
                {
                    var originalPallet = await dbContext.Pallets.Where(x => x.Id == pallet.FatherPalletId.Value).Include(x => x.InboundProductTransactionRow.ProductTransaction).FirstAsync();
                    await SetFirstAncestorInboundDateAndValuePerUnit(originalPallet, dbContext);
                }
                else
                {
                    OriginalInboundDate = pallet.InboundProductTransactionRow.ProductTransaction.IssueDate ?? pallet.InboundProductTransactionRow.ProductTransaction.DocumentDate;
                    ValuePerUnit = pallet.InboundProductTransactionRow.InvoiceValuePerUnit ?? pallet.InboundProductTransactionRow.ValuePerUnit ?? 0;
                }
            }

            #endregion Methods
        }

        #endregion Classes
    }
}
