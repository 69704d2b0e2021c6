/*
 * Runs a roll-cut production screen with three jobs: grouping production order rows into
 * combinations, queuing scanned paper-roll pallets for unloading, and turning both into product
 * transactions. Loaded rows are combined under a new program number by writing routing-combination
 * status records, and a combination can be picked into SelectedProductionOrderRows or
 * soft-deleted. Scans run on a background task through _parseScan against the shared DbContext and
 * add matching pallets to UnloadPallets. CreateProductTransaction consumes UnloadPallets as unload
 * rows per deposit and product, splits any surplus off one pallet as waste, writes the load rows
 * to the chosen deposit, numbers the documents and exports them. OnValidationTickElapsed
 * periodically re-evaluates the two gated commands.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Estimates;
using ERP.Domain.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using Notification.Wpf;

namespace ERP.Core.ViewModels.RollCutProductions
{
    public class RollCutProductionViewModel : BaseViewModel
    {
        public RollCutProductionViewModel() : base(true)
        {
            // Both loads are started without being awaited, so the constructor returns before the
            // rows and the machine id arrive; each opens its own database context.
            LoadProductionOrderRows();
            LoadRollCutProductionMachineId();
        }

        /// <summary>
        /// Overload for callers without a context: it opens one on the selected connection string
        /// and disposes it after the rows are loaded.
        /// </summary>
        public async Task LoadProductionOrderRows()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                await LoadProductionOrderRows(dbContext);
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch, sorted by ProgramNumber and then FullName, so rows of
        /// one combination sit together. Callers that already hold a context pass it in to reuse it
        /// after a save.
        /// </summary>
        public async Task LoadProductionOrderRows(ErpDatabaseContainer dbContext)
        {
            ProductionOrderRows.Clear();

            var tmpItems = await dbContext.GetRollCutProductionProgramNumberPerOrderAsync();
            foreach (var item in tmpItems.OrderBy(x => x.ProgramNumber).ThenBy(x => x.FullName))
            {
                ProductionOrderRows.Add(item);
                // Yields after each add, so the list fills item by item instead of in one block.
                await Task.Delay(1);
            }
        }

        /// <summary>
        /// Looks up the machine whose code is stored under the roll-cut production setting. If no
        /// non-deleted machine has that code, MachineId keeps its current value (0 at start), and
        /// CanCreateProductTransaction stays false until a machine is picked.
        /// </summary>
        public async Task LoadRollCutProductionMachineId()
        {
            var rollCutProductionMachineCode = AppSettings.GetValue<string>("DepositInformations.RollCutProductionMachineCode");
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var rollCutProductionMachine = await dbContext.Machines.FirstOrDefaultAsync(x => x.Code == rollCutProductionMachineCode && !x.IsDeleted);
                if (rollCutProductionMachine != null)
                {
                    MachineId = rollCutProductionMachine.Id;
                }
            }
        }

        /// <summary>
        /// Returns null for an empty code, otherwise a triple of result code, notification type
        /// and, only on a single match, a new pallet view model. An exact match on Sscc or
        /// ExternalReference is tried first; a substring match is used only when that finds
        /// nothing. For example, a partial code contained in two pallets' SSCCs gives
        /// MultipleResults with a warning, and nothing is queued.
        /// </summary>
        private async Task<Tuple<InnerEditableListScanResult, NotificationType, RollCutPalletViewModel>> _parseScan(string sscc)
        {
            if (string.IsNullOrEmpty(sscc))
            {
                return null;
            }

            // Pallets already queued are excluded, so scanning the same pallet again yields
            // NotFound instead of adding it twice.
            var palletIds = UnloadPallets.Select(x => x.Pallet.Id).ToList();
            var paperRollId = ProductGroupProductTypes.PaperRoll;
            // Candidates are paper rolls that are in stock: received on a non-suspended inbound
            // row, not yet issued, not downloaded and not deleted. DepositLocation is included
            // because CreateProductTransaction groups unload pallets by DepositLocation.DepositId.
            var pallets = DbContext.Pallets.Where(x => x.Product.ProductGroup.Material.ProductTypeId == paperRollId && x.OutboundProductTransactionRowId == null && x.InboundProductTransactionRowId != null && !x.InboundProductTransactionRow.IsSuspended && !palletIds.Contains(x.Id) && !x.HasBeenDownloaded && !x.IsDeleted).Include(x => x.DepositLocation).Include(x => x.InboundProductTransactionRow.ProductTransaction);

            // The query composed above only runs here and on the fallback below, each time with
            // its own filter.
            var searchedPallets = await pallets.Where(x => x.Sscc == sscc || x.ExternalReference != null && x.ExternalReference == sscc).ToListAsync();
            if (!searchedPallets.Any())
            {
                searchedPallets = await pallets.Where(x => x.Sscc.Contains(sscc) || x.ExternalReference != null && x.ExternalReference.Contains(sscc)).ToListAsync();
            }

            if (!searchedPallets.Any())
            {
                return new Tuple<InnerEditableListScanResult, NotificationType, RollCutPalletViewModel>(InnerEditableListScanResult.NotFound, NotificationType.Error, null);
            }

            if (searchedPallets.Count == 1)
            {
                return new Tuple<InnerEditableListScanResult, NotificationType, RollCutPalletViewModel>(InnerEditableListScanResult.PerfectMatch, NotificationType.Success, searchedPallets.Select(x => new RollCutPalletViewModel(x)).First());
            }

            if (searchedPallets.Count > 1)
            {
                return new Tuple<InnerEditableListScanResult, NotificationType, RollCutPalletViewModel>(InnerEditableListScanResult.MultipleResults, NotificationType.Warning, null);
            }

            return new Tuple<InnerEditableListScanResult, NotificationType, RollCutPalletViewModel>(InnerEditableListScanResult.NotFound, NotificationType.Error, null);
        }

        #region Command

        /// <summary>
        /// Each command is created on first read and reused; the combine and create commands use
        /// Can methods that OnValidationTickElapsed re-queries periodically.
        /// </summary>
        private DelegateCommand _combineProductionOrderRowsCommand;
        public DelegateCommand CombineProductionOrderRowsCommand =>
            _combineProductionOrderRowsCommand ??
            (_combineProductionOrderRowsCommand = new DelegateCommand(param => CombineProductionOrderRows()
            , param => CanCombineProductionOrderRows()));

        private DelegateCommand _selectCombinationCommand;
        /// <summary>
        /// The command parameter is passed on unchanged; SelectCombination expects the items of one
        /// combination group.
        /// </summary>
        public DelegateCommand SelectCombinationCommand =>
            _selectCombinationCommand ??
            (_selectCombinationCommand = new DelegateCommand(param => SelectCombination(param)
            ));

        private DelegateCommand _clearCombinationCommand;
        public DelegateCommand ClearCombinationCommand =>
            _clearCombinationCommand ??
            (_clearCombinationCommand = new DelegateCommand(param => ClearCombination()
            ));

        private DelegateCommand _deleteCombinationCommand;
        public DelegateCommand DeleteCombinationCommand =>
            _deleteCombinationCommand ??
            (_deleteCombinationCommand = new DelegateCommand(param => DeleteCombination()
            ));

        private DelegateCommand _removeUnloadPalletCommand;
        public DelegateCommand RemoveUnloadPalletCommand =>
            _removeUnloadPalletCommand ??
            (_removeUnloadPalletCommand = new DelegateCommand(param => RemoveUnloadPallet(param)
            ));

        private DelegateCommand _createProductTransactionCommand;
        public DelegateCommand CreateProductTransactionCommand =>
            _createProductTransactionCommand ??
            (_createProductTransactionCommand = new DelegateCommand(param => CreateProductTransaction()
            , param => CanCreateProductTransaction()));

        /// <summary>
        /// Waste is unloaded by default; the command below only flips this flag, which
        /// GetWastePallet reads to decide whether to return the waste part.
        /// </summary>
        private bool _shouldUnloadWastes = true;
        private DelegateCommand m_shouldUnloadWastes;
        public DelegateCommand ShouldUnloadWastesCommand =>
            m_shouldUnloadWastes = m_shouldUnloadWastes ?? new DelegateCommand(param => ShouldUnloadWastes = !ShouldUnloadWastes);

        #endregion Command

        #region Datasource

        private ObservableCollection<GetRollCutProductionProgramNumberPerOrderResult> _productionOrderRows;
        /// <summary>
        /// Filled by LoadProductionOrderRows; the IsSelected flags on these items drive
        /// CombineProductionOrderRows.
        /// </summary>
        public ObservableCollection<GetRollCutProductionProgramNumberPerOrderResult> ProductionOrderRows => _productionOrderRows ?? (_productionOrderRows = new ObservableCollection<GetRollCutProductionProgramNumberPerOrderResult>());

        private ObservableCollection<GetRollCutProductionProgramNumberPerOrderResultItem> _selectedProductionOrderRows;
        /// <summary>
        /// Holds the wrapped rows of the one combination picked by SelectCombination; their
        /// quantities, pallets and IsClosed flags feed CreateProductTransaction, and their Id and
        /// ProgramNumber identify records for DeleteCombination.
        /// </summary>
        public ObservableCollection<GetRollCutProductionProgramNumberPerOrderResultItem> SelectedProductionOrderRows => _selectedProductionOrderRows ?? (_selectedProductionOrderRows = new ObservableCollection<GetRollCutProductionProgramNumberPerOrderResultItem>());

        private GetRollCutProductionProgramNumberPerOrderResultItem _selectedProductionOrderRow;
        public GetRollCutProductionProgramNumberPerOrderResultItem SelectedProductionOrderRow
        {
            get { return _selectedProductionOrderRow; }
            set
            {
                _selectedProductionOrderRow = value;
                NotifyPropertyChanged("SelectedProductionOrderRow");
            }
        }

        private Dictionary<int, string> _transactionTypesComboItems;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            // Built once on first read and cached for the view model's lifetime. It lists only
            // positive-sign, UDC-handled transaction types of the transformation treatment, keyed
            // by Id with "Code - Description" text.
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        var dynaTransformationTreatmentId = DynaTransactionTypeModel.TransformationTreatmentId;
                        _transactionTypesComboItems = transactionTypeModel.GetEntities(x => x.IsUdcHandled && !x.IsDeleted && x.TreatmentId == dynaTransformationTreatmentId && x.AllowedSign == TransactionTypeAllowedSign.Positive).Select(x => new Tuple<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }

                return _transactionTypesComboItems;
            }
        }

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        var subcontractorWorkDepositTypesId = DepositModel.SubcontractorWorkDepositTypesId;
                        // Deposits of the subcontractor-work type are left out, along with deleted
                        // deposits and any not handled as UDC.
                        _depositsComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.DepositTypeId != subcontractorWorkDepositTypesId && x.IsUdcHandled).Select(x => new Tuple<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }

                return _depositsComboItems;
            }
        }

        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new Tuple<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }

                return _machinesComboItems;
            }
        }

        private Dictionary<int, string> _depositLocationComboItems;
        public Dictionary<int, string> DepositLocationComboItems
        {
            get
            {
                if (_depositLocationComboItems == null)
                {
                    using (var depositLocationModel = new DepositLocationModel())
                    {
                        // Filtered by the DepositId current at first read and then cached; setting
                        // DepositId later does not rebuild this list here.
                        _depositLocationComboItems = depositLocationModel.GetEntities(x => !x.IsDeleted && x.DepositId == DepositId).Select(x => new Tuple<int, string>(x.Id, x.Code + " - " + x.Description)).ToDictionary(x => x.Item1, x => x.Item2);
                    }
                }
                return _depositLocationComboItems;
            }
        }

        private int _transactionTypeId;
        /// <summary>
        /// TransactionTypeId, MachineId and DepositId use 0 for "not chosen", which
        /// CanCreateProductTransaction rejects through IsNullOrZero.
        /// </summary>
        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set
            {
                _transactionTypeId = value;
                NotifyPropertyChanged("TransactionTypeId");
            }
        }

        private int _machineId;
        public int MachineId
        {
            get { return _machineId; }
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
            }
        }

        private int _depositId;
        public int DepositId
        {
            get { return _depositId; }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        public bool ShouldUnloadWastes
        {
            get => _shouldUnloadWastes;
            set
            {
                _shouldUnloadWastes = value;
                NotifyPropertyChanged(nameof(ShouldUnloadWastes));
            }
        }

        #endregion Datasource

        #region Pallet

        private ObservableCollection<RollCutPalletViewModel> _unloadPallets;
        public ObservableCollection<RollCutPalletViewModel> UnloadPallets => _unloadPallets ?? (_unloadPallets = new ObservableCollection<RollCutPalletViewModel>());

        /// <summary>
        /// Computed on every read; DefaultIfEmpty makes an empty list give 0. For example, pallets
        /// of 800 and 1200 give 2000. It raises no change event itself, so code that edits
        /// UnloadPallets notifies this and UnloadPalletsUdcNumber explicitly.
        /// </summary>
        public decimal UnloadPalletsQuantity => UnloadPallets.Select(x => x.Pallet.Quantity).DefaultIfEmpty().Sum();

        public int UnloadPalletsUdcNumber => UnloadPallets.Count;

        private InnerEditableListScanResult? _lastScanResult;
        public InnerEditableListScanResult? LastScanResult
        {
            get => _lastScanResult;
            set
            {
                // The setter marshals both the store and the notification onto the UI dispatcher,
                // so it can be assigned from any thread.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _lastScanResult = value;
                    NotifyPropertyChanged(nameof(LastScanResult));
                });
            }
        }

        /// <summary>
        /// Allows one holder at a time; the scan task below waits on it so lookups run one after
        /// another.
        /// </summary>
        private readonly SemaphoreSlim _scanLock = new SemaphoreSlim(1, 1);

        private string _scannedSscc;
        public string ScannedSscc
        {
            get => _scannedSscc;
            // Every non-empty value starts a background lookup. The field is then cleared and
            // notified, so the input is empty for the next scan while the lookup runs.
            set
            {
                _scannedSscc = value;
                if (!string.IsNullOrEmpty(_scannedSscc))
                {
                    // Local copy, because the task clears _scannedSscc before it parses.
                    var scannedSscc = _scannedSscc;
                    Task.Run(async () =>
                    {
                        var newSscc = RawMaterialUsagesViewModel.FormatSSCC(scannedSscc);
                        _scannedSscc = string.Empty;
                        NotifyPropertyChanged(nameof(ScannedSscc));

                        // One scan at a time: the lookup runs on the shared DbContext and must see
                        // the pallets added by the previous scan.
                        await _scanLock.WaitAsync();
                        try
                        {
                            var scanResult = await _parseScan(newSscc);
                            // Adding to UnloadPallets and sending the alert happen on the UI
                            // dispatcher, since the collection and notifications are used from the
                            // UI.
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Null means the formatted code came out empty; nothing is added
                                // or reported.
                                if (scanResult == null)
                                    return;

                                if (scanResult.Item3 != null)
                                {
                                    UnloadPallets.Add(scanResult.Item3);
                                    NotifyPropertyChanged(nameof(UnloadPalletsQuantity));
                                    NotifyPropertyChanged(nameof(UnloadPalletsUdcNumber));
                                }

                                // Title depends on whether a pallet was found; the message text
                                // comes from the resource key that matches the result code.
                                NotificationAlertManager.Send(scanResult.Item3 != null ? App.Resources.GetByKey("Entities.RowMaterialUsage.Properties.SsccFound.Label") : App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), DynaOutboundProductTransactionRowPalletsInnerEditableListViewModel.GetErrorResourceKey(scanResult.Item1), scanResult.Item2, "");
                            });
                        }
                        finally
                        {
                            // Released in finally so that a failing lookup does not block every
                            // later scan.
                            _scanLock.Release();
                        }
                    });
                }

                // Runs right away on the setter's thread, before the background task finishes.
                NotifyPropertyChanged(nameof(ScannedSscc));
            }
        }

        public void RemoveUnloadPallet(object param)
        {
            if (param == null)
                return;

            // A parameter that is not a RollCutPalletViewModel becomes null after the cast, and
            // nothing is removed.
            UnloadPallets.Remove(param as RollCutPalletViewModel);

            NotifyPropertyChanged(nameof(UnloadPalletsQuantity));
            NotifyPropertyChanged(nameof(UnloadPalletsUdcNumber));
        }

        #endregion Pallet

        public bool CanCombineProductionOrderRows()
        {
            // Combining needs at least one ticked row; CombineProductionOrderRows works on all
            // ticked rows.
            var isOk = ProductionOrderRows.Any(x => x.IsSelected);
            return isOk;
        }

        /// <summary>
        /// First checks that every ticked row's product has a BOM and stops at the first missing
        /// one, before anything is written. It then draws one program number from the counter and
        /// adds one routing-combination status per ticked row. Sharing that program number is what
        /// groups the rows into a combination. All records are saved in one call, and the list is
        /// then reloaded with the same context.
        /// </summary>
        public async Task CombineProductionOrderRows()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var item in ProductionOrderRows.Where(x => x.IsSelected))
                {
                    var bomDefinition = await dbContext.Boms.FirstOrDefaultAsync(x => x.ProductId == item.ProductId);
                    if (bomDefinition == null)
                    {
                        NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), App.Resources.GetByKey("RollCutProductionViewModel.MissingBom.Label"), NotificationType.Error, "");
                        return;
                    }
                }

                var programNumber = 0;
                // The counter is the one registered for the
                // ProductionOrderRowRoutingCombinationStatus entity; without it no program number
                // can be drawn, so nothing is written.
                var counter = dbContext.Counters.FirstOrDefault(x => x.Table.EntityName == "ProductionOrderRowRoutingCombinationStatus" && !x.IsDeleted);
                if (counter == null)
                {
                    NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), App.Resources.GetByKey("Entities.Customer.Properties.Counter.Label") + " " + App.Resources.GetByKey("Default.Messages.Missing.Label"), NotificationType.Error, "");
                    return;
                }
                else
                {
                    using (var counterModel = new CounterModel(counter))
                    {
                        var programNumberStr = counterModel.GetNextAvailableCodeAndId(out _);
                        // A counter code that is not a whole number leaves programNumber at 0,
                        // since TryParse sets its output to 0 on failure.
                        int.TryParse(programNumberStr, out var programNumberInt);
                        programNumber = programNumberInt;
                    }
                }

                foreach (var item in ProductionOrderRows.Where(x => x.IsSelected))
                {
                    // BOM detail with its production quality and the component routings are loaded
                    // eagerly, because GetLastBomRouting and the quality codes and layer ids are
                    // read below.
                    var bomDefinition = await dbContext.Boms.Include(x => x.BomDetail.ProductionQuality).Include("BomComponents.BomRouting").FirstOrDefaultAsync(x => x.ProductId == item.ProductId);

                    var productionOrderRow = await dbContext.ProductionOrderRows.FirstAsync(x => x.Id == item.Id);
                    var fluteDefinitionId = await dbContext.FluteDefinitions.Where(x => x.IsDeleted).Select(x => x.Id).FirstAsync();

                    // Machine and Outs come from the last BOM routing: Outs is NumberIn times
                    // NumberOut, so 2 in and 3 out gives 6. SheetsScheduled truncates the order
                    // row quantity, so 1250.7 becomes 1250. A missing SalesRollSize is stored as
                    // 0, and all produced and waste counters start at 0.
                    var productionOrderRowRoutingCombinationStatus = new ProductionOrderRowRoutingCombinationStatus()
                    {
                        TimeStamp = DateTime.Now,
                        FileName = "Dynapack",
                        ProgramNumber = programNumber,
                        RunNumber = 0,
                        MachineId = bomDefinition.GetLastBomRouting().MachineId,
                        BoardGrade = bomDefinition.BomDetail.ProductionQuality.Code,
                        FluteDefinitionId = fluteDefinitionId,
                        RollSize = bomDefinition.BomDetail.SalesRollSize ?? 0,
                        MetersScheduled = 0,
                        MetersProduced = 0,
                        OuterlinerId = bomDefinition.BomDetail.ProductionQuality.OuterlinerId,
                        Flute1Id = bomDefinition.BomDetail.ProductionQuality.Flute1Id,
                        Innerliner1Id = bomDefinition.BomDetail.ProductionQuality.Innerliner1Id,
                        Flute2Id = bomDefinition.BomDetail.ProductionQuality.Flute2Id,
                        Innerliner2Id = bomDefinition.BomDetail.ProductionQuality.Innerliner2Id,
                        Flute3Id = bomDefinition.BomDetail.ProductionQuality.Flute3Id,
                        Innerliner3Id = bomDefinition.BomDetail.ProductionQuality.Innerliner3Id,
                        SheetWidth = bomDefinition.BomDetail.SheetWidth,
                        SheetLength = bomDefinition.BomDetail.SheetLength,
                        Outs = bomDefinition.GetLastBomRouting().NumberIn * bomDefinition.GetLastBomRouting().NumberOut,
                        SheetsScheduled = decimal.ToInt32(productionOrderRow.Quantity),
                        SheetsProduced = 0,
                        DrCorrRunReference = 0,
                        Sequence = 0,
                        ProductionOrderRowId = item.Id,
                        SheetsWaste = 0
                    };

                    dbContext.ProductionOrderRowRoutingCombinationStatus.Add(productionOrderRowRoutingCombinationStatus);
                }

                var savedItemsCount = await dbContext.SaveChangesAsync();
                // A result of -1 is treated as a failed save: the error is shown and the ticked
                // rows and selection are kept.
                if (savedItemsCount == -1)
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error, "");
                    return;
                }

                ClearCombination();
                await LoadProductionOrderRows(dbContext);
            }
        }

        /// <summary>
        /// Expects a read-only collection of result rows, such as the items of one grouped
        /// combination. It replaces the current selection and wraps each row in a new item.
        /// </summary>
        public void SelectCombination(object item)
        {
            if (item == null)
                return;

            ClearCombination();

            var items = item as ReadOnlyObservableCollection<object>;
            foreach (var singleItem in items)
            {
                SelectedProductionOrderRows.Add(new GetRollCutProductionProgramNumberPerOrderResultItem(singleItem as GetRollCutProductionProgramNumberPerOrderResult));
            }
        }

        public void ClearCombination()
        {
            SelectedProductionOrderRows.Clear();
            // Clearing the single selected row as well keeps it from pointing at an item no longer
            // in SelectedProductionOrderRows.
            SelectedProductionOrderRow = null;
        }

        /// <summary>
        /// Soft-deletes the live status record that matches each selected row's Id and
        /// ProgramNumber; rows with no matching record are skipped. Saves once, then clears the
        /// selection and reloads the list with the same context.
        /// </summary>
        public async Task DeleteCombination()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                foreach (var item in SelectedProductionOrderRows)
                {
                    var existingCombination = await dbContext.ProductionOrderRowRoutingCombinationStatus.FirstOrDefaultAsync(x => x.ProductionOrderRowId == item.Result.Id && x.ProgramNumber == item.Result.ProgramNumber && !x.IsDeleted);
                    if (existingCombination != null)
                        existingCombination.IsDeleted = true;
                }

                await dbContext.SaveChangesAsync();
                ClearCombination();
                await LoadProductionOrderRows(dbContext);
            }
        }

        /// <summary>
        /// Gates the create command. It requires that no save is running, transaction type, deposit
        /// and machine are chosen, pallets are queued, a combination is selected, and no load
        /// pallet has quantity 0. The loaded total must not exceed the unloaded total. Any surplus
        /// must fit strictly inside one pallet of the first product, matching what
        /// GetWasteSourcePallet will pick during the save.
        /// </summary>
        public bool CanCreateProductTransaction()
        {
            if (_isSaving)
            {
                return false;
            }

            if (((int?)TransactionTypeId).IsNullOrZero() || ((int?)DepositId).IsNullOrZero() || ((int?)MachineId).IsNullOrZero())
            {
                return false;
            }

            if (!UnloadPallets.Any())
            {
                return false;
            }

            if (!SelectedProductionOrderRows.Any())
            {
                return false;
            }

            foreach (var item in SelectedProductionOrderRows)
            {
                if (item.Pallets.Any(x => x.Quantity == 0))
                {
                    return false;
                }
            }

            var loadedQuantity = SelectedProductionOrderRows.Where(x => x.Quantity != 0).Select(x => x.Quantity).Sum();
            var unloadedQuantity = UnloadPalletsQuantity;
            if (loadedQuantity > unloadedQuantity)
            {
                return false;
            }

            // Example: 1500 loaded against 2000 unloaded leaves 500 of waste. A pallet of that
            // product holding more than 500 is needed; one of exactly 500 does not qualify.
            var wasteQuantity = unloadedQuantity - loadedQuantity;
            if (wasteQuantity > 0)
            {
                // The product of the first queued pallet in scan order, since Distinct keeps
                // first-seen order; only pallets of that product may supply waste.
                var productId = UnloadPallets.Select(x => x.Pallet.ProductId).Distinct().First();
                if (!UnloadPallets.Any(x => x.Pallet.Quantity > wasteQuantity && x.Pallet.ProductId == productId))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// True while CreateProductTransaction runs, so CanCreateProductTransaction returns false
        /// and the command is disabled on the next validation tick. Every exit path of the save
        /// resets it.
        /// </summary>
        private bool _isSaving = false;
        /// <summary>
        /// Creates one product transaction per deposit of the unloaded pallets, with one unload row
        /// per product. A second row marked as waste is added when waste is split off. The load
        /// rows of the selected combination go into the transaction for DepositId. It saves in
        /// stages, numbers all transactions from one counter, exports each one and resets the
        /// screen.
        /// </summary>
        public async Task CreateProductTransaction()
        {
            // Rechecks the quantity rule at run time; DefaultIfEmpty(0) makes an empty selection
            // sum to 0.
            if (SelectedProductionOrderRows.Select(x => x.Quantity).DefaultIfEmpty(0).Sum() > UnloadPalletsQuantity)
            {
                NotificationAlertManager.Send(App.Resources.GetByKey("Entities.Default.Properties.Error.Label"), $"{App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.ProductionQuantity.Label")} > {App.Resources.GetByKey("Entities.ProductTransaction.Properties.Consumption.Label")}", NotificationType.Error, "");
                return;
            }

            _isSaving = true;
            var productTransactions = new List<ProductTransaction>();
            var productTransactionsByDeposit = new Dictionary<int, ProductTransaction>();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var savedItemsCount = 0;

                //
                // DEPOSIT GROUP
                //

                var wasteQuantity = GetWasteQuantity();
                // The source pallet is picked once, before grouping; the loop below splits it only
                // in the deposit and product group it belongs to.
                var wasteSourcePallet = GetWasteSourcePallet(wasteQuantity);

                // Relies on DepositLocation having been loaded with each scanned pallet.
                var depositIds = UnloadPallets.Select(x => x.Pallet.DepositLocation.DepositId).Distinct().ToList();
                // Each deposit gets its own list copy, so replacing the waste source in one list
                // does not touch UnloadPallets or the other lists.
                var unloadPalletsByDeposit = depositIds.ToDictionary(depositId => depositId, depositId => UnloadPallets.Where(x => x.Pallet.DepositLocation.DepositId == depositId).ToList());

                // Unload transactions are created per deposit and reused through
                // productTransactionsByDeposit, so one deposit never gets two documents.
                foreach (var depositId in depositIds)
                {
                    //
                    // GET OR CREATE PRODUCT TRANSACTION BY DEPOSIT
                    //

                    var productTransaction = _getOrCreateProductTransaction(depositId, productTransactions, productTransactionsByDeposit, dbContext);

                    //
                    // UNLOAD GROUP
                    //

                    var depositPallets = unloadPalletsByDeposit[depositId];
                    var productIds = depositPallets.Select(x => x.Pallet.ProductId).Distinct().ToList();
                    foreach (var productId in productIds)
                    {
                        // Each distinct product in the deposit gets its own unload row.
                        var productTransactionRow = await _getProductTransactionRow(productTransaction, productId, dbContext);

                        //
                        // PRODUCT TRANSACTIONS ROW
                        //

                        savedItemsCount = await dbContext.SaveChangesAsync();
                        // Saving here gives the new row its database Id, which GetWastePallet
                        // writes into the source pallet's OutboundProductTransactionRowId.
                        if (savedItemsCount != -1)
                        {
                            //
                            // WASTE FOR EACH UNLOAD PRODUCT GROUP
                            //

                            Pallet wastePallet = null;
                            // Applies only in the deposit and product group that holds the source
                            // pallet; clearing wasteSourcePallet afterwards keeps the split to one
                            // time.
                            if (wasteSourcePallet != null && wasteSourcePallet.Pallet.ProductId == productId && depositPallets.Contains(wasteSourcePallet))
                            {
                                var splitResult = await GetWastePallet(wasteQuantity, wasteSourcePallet, productTransactionRow, dbContext);

                                savedItemsCount = await dbContext.SaveChangesAsync();
                                if (savedItemsCount == -1)
                                {
                                    // If the split cannot be saved, this product's pallets are
                                    // left unassigned and the loop moves to the next product.
                                    continue;
                                }

                                // The source entry is replaced by its consumption part, so the
                                // assignment below unloads the reduced quantity. For example, a
                                // 1200 source with 500 waste is consumed as 700.
                                depositPallets[depositPallets.IndexOf(wasteSourcePallet)] = splitResult.Item1;
                                wastePallet = splitResult.Item2;
                                wasteSourcePallet = null;
                            }

                            //
                            // ASSIGN PALLET GROUP TO THE SAME PRODUCT
                            //

                            await _assignPallets(productTransactionRow, depositPallets.Where(x => x.Pallet.ProductId == productId).ToList(), false, dbContext);

                            savedItemsCount = await dbContext.SaveChangesAsync();
                            // A waste pallet exists only when ShouldUnloadWastes was true during
                            // the split. It goes to a second row of the same product, marked with
                            // the waste label in Description3.
                            if (savedItemsCount != -1 && wastePallet != null)
                            {
                                var wasteProductTransactionRow = await _getProductTransactionRow(productTransaction, productId, dbContext);
                                wasteProductTransactionRow.Description3 = App.Resources.GetByKey("Entities.Machine.Properties.Waste.Label");

                                savedItemsCount = await dbContext.SaveChangesAsync();
                                if (savedItemsCount != -1)
                                {
                                    await _assignPallets(wasteProductTransactionRow, new List<RollCutPalletViewModel> { new RollCutPalletViewModel(wastePallet) }, false, dbContext);
                                    savedItemsCount = await dbContext.SaveChangesAsync();
                                    if (savedItemsCount != -1)
                                    {
                                        wastePallet = null;
                                    }
                                }
                            }
                        }
                    }
                }

                //
                // LOAD GROUP
                //

                foreach (var loadRow in SelectedProductionOrderRows.Where(x => x.Quantity != 0))
                {
                    // Every load row goes into the transaction for the chosen DepositId, which is
                    // the same object as an unload transaction when a pallet came from that
                    // deposit.
                    var productTransaction = _getOrCreateProductTransaction(DepositId, productTransactions, productTransactionsByDeposit, dbContext);
                    // Unlike unload rows, load rows are linked to the production order row they
                    // produce for.
                    var productTransactionRow = await _getProductTransactionRow(productTransaction, loadRow.Result.ProductId, dbContext, loadRow.Result.Id);

                    //
                    // PRODUCT TRANSACTIONS ROW
                    //

                    savedItemsCount = await dbContext.SaveChangesAsync();
                    if (savedItemsCount != -1)
                    {
                        // A load item marked closed closes its production order row before its
                        // pallets are assigned.
                        if (loadRow.IsClosed)
                        {
                            var productionOrderRow = await dbContext.ProductionOrderRows.FirstOrDefaultAsync(x => x.Id == loadRow.Result.Id);
                            if (productionOrderRow != null)
                            {
                                productionOrderRow.IsClosed = true;
                                savedItemsCount = await dbContext.SaveChangesAsync();
                                if (savedItemsCount == -1)
                                {
                                    continue;
                                }
                            }
                        }

                        //
                        // ASSIGN PALLET TO THE SAME PRODUCTION ORDER ROW
                        //

                        var newPallets = await _assignPallets(productTransactionRow, loadRow.Pallets.ToList(), true, dbContext);
                        // Null means DepositId has no usable inbound location; it is recorded as a
                        // failed save so the final check reports an error.
                        if (newPallets == null)
                        {
                            savedItemsCount = -1;
                        }
                        else
                        {
                            savedItemsCount = await dbContext.SaveChangesAsync();
                            if (savedItemsCount != -1)
                            {
                                // Runs after the save because the SSCC is built from each pallet's
                                // Id. BuildSscc contains no await, so it completes before the
                                // following save even though the call is not awaited.
                                BuildSscc(newPallets, dbContext);

                                savedItemsCount = await dbContext.SaveChangesAsync();
                            }
                        }
                    }
                }

                //
                // GENERATE UNIQUE DOCUMENT NUMBER IF ALL THE INSERTS WERE SUCCESSFUL
                //

                if (savedItemsCount == -1 || !productTransactions.Any())
                {
                    // These failure paths return before the reset at the end, so scanned pallets
                    // and the selected combination stay on screen.
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error, "");
                    _isSaving = false;
                    return;
                }

                // Puts the chosen deposit's transaction first, so it selects the counter below and
                // gets suffix /1.
                productTransactions = productTransactions.OrderBy(x => x.DepositId == DepositId ? 0 : 1).ToList();
                var acc = await dbContext.Tables.Where(x => x.EntityName == "ProductTransaction" && !x.IsDeleted).Select(x => x.Id).FirstAsync();
                var defaultCounterModel = CountersViewModel.GetCounter(acc, SessionHandler.GetUser(), dbContext);
                var transaction = await dbContext.TransactionTypes.Where(x => x.Id == TransactionTypeId).FirstOrDefaultAsync();
                // The counter model depends on the first transaction and the chosen transaction
                // type, with the default counter for the ProductTransaction table as its base.
                var counterModel = DynaTransformationProductTransactionModel.GetCounterModel(productTransactions.First(), transaction, defaultCounterModel, dbContext);
                // With no counter model the transactions keep the placeholder number from
                // _getProductTransaction.
                if (counterModel != null)
                {
                    var documentNumber = counterModel.GetNextAvailableCodeAndId(out var documentNumberCounterId);

                    for (var i = 0; i < productTransactions.Count; i++)
                    {
                        // One number is shared: if the counter gives "A123" and there are three
                        // transactions, they become "A123/1", "A123/2" and "A123/3", while a
                        // single transaction gets "A123" alone.
                        productTransactions[i].DocumentNumber = productTransactions.Count > 1 ? $"{documentNumber}/{i + 1}" : documentNumber;
                        productTransactions[i].DocumentNumberCounterId = documentNumberCounterId;
                    }
                }

                //
                // SAVE ALL THE INSERTS
                //

                savedItemsCount = await dbContext.SaveChangesAsync();
                if (savedItemsCount == -1)
                {
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Default_Messages_SaveError_Snackbar, NotificationType.Error, "");
                    _isSaving = false;
                    return;
                }

                //
                // EXPORT SHIPPING TO FILE
                //

                foreach (var item in productTransactions)
                {
                    // Each export loads its transaction again by Id in a separate context, after
                    // the final save. It uses the view's window, or the application's main window
                    // when no window is set.
                    using (var labelsDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    using (var transformationProductTransactionModel = new DynaTransformationProductTransactionModel(item.Id, labelsDbContext))
                    {
                        await DynaTransformationProductTransactionEditViewModel.TryExport(transformationProductTransactionModel, labelsDbContext, (Window ?? Application.Current.MainWindow) as MetroWindow);
                    }
                }

                // Reports every document number created in this run.
                NotificationAlertManager.Send(Properties.Resources.Default_Messages_SaveSuccess_Snackbar, Properties.Resources.Entities_ReturnManager_Properties_CreatedDocument_Label + " " + string.Join(", ", productTransactions.Select(x => x.DocumentNumber)), NotificationType.Success, "");
            }

            //
            // RESET STUFF
            //

            UnloadPallets.Clear();
            // The quantity and count are derived, so they are notified by hand after the clear.
            NotifyPropertyChanged(nameof(UnloadPalletsQuantity));
            NotifyPropertyChanged(nameof(UnloadPalletsUdcNumber));
            ClearCombination();
            // Uses the overload that opens its own context, because the save context was disposed
            // when its using block ended.
            await LoadProductionOrderRows();
            _isSaving = false;
        }

        /// <summary>
        /// Returns the transaction already made for the deposit or creates one. A new one is added
        /// to the context, to the ordered list used for numbering and export, and to the
        /// per-deposit lookup.
        /// </summary>
        private ProductTransaction _getOrCreateProductTransaction(int depositId, List<ProductTransaction> productTransactions, Dictionary<int, ProductTransaction> productTransactionsByDeposit, ErpDatabaseContainer dbContext)
        {
            if (productTransactionsByDeposit.TryGetValue(depositId, out var productTransaction))
            {
                return productTransaction;
            }

            var rawMaterialUsage = _getProductTransaction(depositId);
            dbContext.ProductTransactions.Add(rawMaterialUsage);
            productTransactions.Add(rawMaterialUsage);
            productTransactionsByDeposit.Add(depositId, rawMaterialUsage);
            return rawMaterialUsage;
        }

        /// <summary>
        /// The "#######" document number stays until the numbering step replaces it. Date, type and
        /// machine come from the screen.
        /// </summary>
        private ProductTransaction _getProductTransaction(int depositId)
        {
            var productTransaction = new ProductTransaction
            {
                TransactionTypeId = TransactionTypeId,
                DocumentNumber = "#######",
                DocumentDate = DateTime.Today,
                DepositId = depositId,
                MachineId = MachineId
            };

            return productTransaction;
        }

        /// <summary>
        /// Copies the product's descriptive fields from an untracked read; missing grammage and
        /// dimensions become 0 and both quantities start at 0. The row is appended to the
        /// transaction's rows, so RowNumber follows the current count: a product's unload row as
        /// the first row is 1, and its waste row right after is 2.
        /// </summary>
        private async Task<ProductTransactionRow> _getProductTransactionRow(ProductTransaction productTransaction, int productId, ErpDatabaseContainer dbContext, int? productionOrderRowId = null)
        {
            var product = await dbContext.Products.AsNoTracking().FirstAsync(x => x.Id == productId);
            var productTransactionRow = new ProductTransactionRow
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
                Dimension1 = product.Dimension1 ?? 0.0M,
                Dimension2 = product.Dimension2 ?? 0.0M,
                Dimension3 = product.Dimension3 ?? 0.0M,
                MainMeasureUnitId = product.MainMeasureUnitId,
                MainQuantity = 0.0M,
                AlternativeMeasureUnitId = product.AlternativeMeasureUnitId,
                AlternativeQuantity = 0.0M,
                VatId = product.VatId,
                ConaiId = product.ConaiId,
                ConaiWeight = product.ConaiWeight,

                ProductionOrderRowId = productionOrderRowId
            };
            productTransaction.ProductTransactionRows.Add(productTransactionRow);
            return productTransactionRow;
        }

        /// <summary>
        /// Zero-quantity items are dropped first. Loads move each new pallet into the deposit's
        /// inbound location and return them for SSCC building. Unloads reload each pallet as a
        /// tracked entity and record a paper-roll combination under the selected program number,
        /// and they return an empty list.
        /// </summary>
        private async Task<List<Pallet>> _assignPallets(ProductTransactionRow productTransationRow, List<RollCutPalletViewModel> palletItems, bool isLoad, ErpDatabaseContainer dbContext)
        {
            var pallets = new List<Pallet>();

            palletItems = palletItems.Where(x => x.Quantity != 0).ToList();
            if (isLoad)
            {
                // Prefers the deposit's default inbound location and then its first non-deleted
                // location; DefaultIfEmpty(0) turns "none" into 0.
                var inboundLocationId = await dbContext.Deposits.Where(x => x.Id == DepositId && x.DefaultInboundLocationId != null).Select(x => x.DefaultInboundLocationId.Value).DefaultIfEmpty(0).FirstAsync();
                if (inboundLocationId == 0)
                {
                    inboundLocationId = await dbContext.DepositLocations.Where(x => x.DepositId == DepositId && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).FirstAsync();
                }

                if (inboundLocationId == 0)
                {
                    return null;
                }

                foreach (var pallet in palletItems.Select(x => x.Pallet))
                {
                    pallet.DepositLocationId = inboundLocationId;
                    pallet.InboundProductTransactionRow = productTransationRow;
                    pallet.AddToTransformation(productTransationRow, dbContext);
                    pallets.Add(pallet);
                }
            }
            else
            {
                foreach (var palletItem in palletItems)
                {
                    var pallet = await dbContext.Pallets.Where(x => x.Id == palletItem.Pallet.Id).FirstAsync();
                    pallet.AddToTransformation(productTransationRow, dbContext, false);

                    var transformationInfo = new PaperRollCombination
                    {
                        PalletId = pallet.Id,
                        ProgramNumber = SelectedProductionOrderRows.First().Result.ProgramNumber ?? 0,
                        RunNumber = 0,
                        DrCorrRunReference = 0
                    };
                    dbContext.PaperRollCombinations.Add(transformationInfo);
                }
            }

            return pallets;
        }

        /// <summary>
        /// Sets both Sscc and Barcode to a code built from each pallet's Id, so the pallets must
        /// already have been saved.
        /// </summary>
        public async Task BuildSscc(List<Pallet> pallets, ErpDatabaseContainer dbContext)
        {
            foreach (var pallet in pallets)
            {
                pallet.Sscc = Utility.BuildSscc(pallet.Id, dbContext, false);
                pallet.Barcode = pallet.Sscc;
            }
        }

        /// <summary>
        /// Surplus of unloaded over loaded quantity, never negative. For example, 1500 loaded and
        /// 2000 unloaded give 500, while 2000 loaded and 1500 unloaded give 0.
        /// </summary>
        public decimal GetWasteQuantity()
        {
            var loadedQuantity = SelectedProductionOrderRows.Where(x => x.Quantity != 0).Select(x => x.Quantity).Sum();
            var unloadedQuantity = UnloadPalletsQuantity;
            var wasteQuantity = 0M;
            if (loadedQuantity < unloadedQuantity)
            {
                wasteQuantity = unloadedQuantity - loadedQuantity;
            }

            return wasteQuantity;
        }

        /// <summary>
        /// Returns null when there is no waste or no pallets. Otherwise it takes the last queued
        /// pallet of the first product whose quantity is strictly above the waste. For example,
        /// pallets of 600, 900 and 800 with 500 waste give the 800 one.
        /// </summary>
        public RollCutPalletViewModel GetWasteSourcePallet(decimal wasteQuantity)
        {
            if (wasteQuantity == 0 || !UnloadPallets.Any())
                return null;

            var productId = UnloadPallets.Select(x => x.Pallet.ProductId).Distinct().First();
            var wasteSourcePallet = UnloadPallets.Where(x => x.Pallet.Quantity > wasteQuantity && x.Pallet.ProductId == productId).LastOrDefault();
            return wasteSourcePallet;
        }

        /// <summary>
        /// Splits the source into consumption and waste parts, then marks the source as issued to
        /// the row and as downloaded. Both parts keep the source's SSCC and barcode. In
        /// UnloadPallets the source is swapped for the consumption part. It returns the consumption
        /// part and, when ShouldUnloadWastes is false, null instead of the waste pallet.
        /// </summary>
        public async Task<Tuple<RollCutPalletViewModel, Pallet>> GetWastePallet(decimal wasteQuantity, RollCutPalletViewModel wasteSourcePallet, ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            var sourcePallet = await dbContext.Pallets.Where(x => x.Id == wasteSourcePallet.Pallet.Id).FirstAsync();
            // The split uses the quantity on the queued view model's pallet, not the freshly
            // loaded entity.
            var sourceQuantity = wasteSourcePallet.Pallet.Quantity;
            var pallets = new List<Pallet>();
            await Task.Run(() =>
            {
                // Quantities are listed consumption first and waste second; for a 1200 source with
                // 500 waste that is 700 and 500.
                var splitRows = DynaTransformationProductTransactionRowPalletModel.Split(
                                                new ProductTransactionRowPallet { Pallet = sourcePallet, Quantity = sourceQuantity, ProductTransactionRow = productTransactionRow },
                                                productTransactionRow,
                                                new List<decimal> { sourceQuantity - wasteQuantity, wasteQuantity },
                                                dbContext);
                pallets = splitRows.Select(x => x.Pallet).ToList();
            });

            sourcePallet.OutboundProductTransactionRowId = productTransactionRow.Id;
            sourcePallet.HasBeenDownloaded = true;

            foreach (var pallet in pallets)
            {
                pallet.Sscc = wasteSourcePallet.Pallet.Sscc;
                pallet.Barcode = wasteSourcePallet.Pallet.Barcode;
            }

            // Both halves are found again by quantity; when the waste equals half the source (1000
            // split into 500 and 500), the waste lookup skips the pallet taken for consumption.
            var consumptionSplitPallet = pallets.Where(x => x.Quantity == sourceQuantity - wasteQuantity).First();
            var consumptionPallet = new RollCutPalletViewModel(consumptionSplitPallet);
            UnloadPallets.Add(consumptionPallet);
            UnloadPallets.Remove(wasteSourcePallet);

            var wastePallet = ShouldUnloadWastes ? pallets.Where(x => x.Quantity == wasteQuantity && x != consumptionSplitPallet).First() : null;
            return new Tuple<RollCutPalletViewModel, Pallet>(consumptionPallet, wastePallet);
        }

        /// <summary>
        /// The conditions of both gated commands depend on collections and flags that raise no
        /// command events, so each validation tick re-queries them.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CombineProductionOrderRowsCommand.RaiseCanExecuteChanged();
            CreateProductTransactionCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }
    }
}
