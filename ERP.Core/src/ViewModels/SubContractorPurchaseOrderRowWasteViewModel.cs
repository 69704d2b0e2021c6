/*
 * Walks the user through the sub-items of a subcontractor purchase order row one at a time: each
 * is either skipped or has its waste split into quantities with reasons. Construction loads the
 * movement history and the default subcontractor waste reasons on one database context kept for
 * the whole session, and builds one wrapper per sub-item. Skip and create mark the selected
 * wrapper and move to the next one. On the last wrapper, SaveAsync closes the purchase order row
 * if requested, creates wastes for wrappers marked Created, saves, disposes the context and closes
 * the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ComboBoxItems;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class SubContractorPurchaseOrderRowWasteViewModel : BaseViewModel
    {
        /// <summary>
        /// Where an item stands in this screen: visited (waiting for a choice), skipped, or with its
        /// waste movements to be created.
        /// </summary>
        public enum Status
        {
            Waiting,
            Skipped,
            Created
        }

        #region Commands

        private DelegateCommand _addWasteQuantityCommand;
        private DelegateCommand _deleteWasteQuantityCommand;
        private DelegateCommand _skipWastesCommand;
        private DelegateCommand _createWastesCommand;

        /// <summary>
        /// Each command is created on first access and then reused, so RaiseCanExecuteChanged in
        /// OnValidationTickElapsed reaches the same instance the view uses.
        /// </summary>
        public DelegateCommand AddWasteQuantityCommand
        {
            get
            {
                if (_addWasteQuantityCommand == null)
                {
                    _addWasteQuantityCommand = new DelegateCommand(param =>
                    {
                        AddWasteQuantity();
                    }
                    );
                }
                return _addWasteQuantityCommand;
            }
        }

        public DelegateCommand DeleteWasteQuantityCommand
        {
            get
            {
                if (_deleteWasteQuantityCommand == null)
                {
                    _deleteWasteQuantityCommand = new DelegateCommand(param =>
                    {
                        DeleteWasteQuantity(param as WasteQuantity);
                    }
                    );
                }
                return _deleteWasteQuantityCommand;
            }
        }

        public DelegateCommand SkipWastesCommand
        {
            get
            {
                if (_skipWastesCommand == null)
                {
                    _skipWastesCommand = new DelegateCommand(async param =>
                    {
                        await SkipWastes();
                    }
                    );
                }
                return _skipWastesCommand;
            }
        }

        public DelegateCommand CreateWastesCommand
        {
            get
            {
                if (_createWastesCommand == null)
                {
                    // The second delegate gates execution on CanCreateWastes, which is
                    // re-evaluated on every validation tick.
                    _createWastesCommand = new DelegateCommand(async param =>
                    {
                        await CreateWastes();
                    }, param =>
                    {
                        return CanCreateWastes();
                    }
                    );
                }
                return _createWastesCommand;
            }
        }

        #endregion Commands

        #region Public Fields

        public GetSubContractorPurchaseOrderRowStatusResult Item { get; set; }

        private ObservableCollection<SubContractorPurchaseOrderRowWasteItemWrapper> _items { get; set; }

        public ObservableCollection<SubContractorPurchaseOrderRowWasteItemWrapper> Items
        {
            get
            {
                if (_items == null)
                {
                    _items = new ObservableCollection<SubContractorPurchaseOrderRowWasteItemWrapper>();
                }
                return _items;
            }
        }

        #endregion Public Fields

        #region Selection Items

        private SubContractorPurchaseOrderRowWasteItemWrapper _selectedItem;
        private Dictionary<int, string> _wasteReasonComboItems;

        /// <summary>
        /// Selecting an item that has no status yet marks it Waiting, and an item that already has
        /// a status keeps it; the setter dereferences the value, so it must never be set to null.
        /// </summary>
        public SubContractorPurchaseOrderRowWasteItemWrapper SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                if (!_selectedItem.Status.HasValue)
                {
                    _selectedItem.Status = (int)Status.Waiting;
                }
                NotifyPropertyChanged("SelectedItem");
            }
        }

        public Dictionary<int, string> WasteReasonComboItems
        {
            get
            {
                if (_wasteReasonComboItems == null)
                {
                    using (WasteReasonModel wasteReasonModel = new WasteReasonModel())
                    {
                        // Reason ids become dictionary keys mapped to "code - description"; the
                        // list is loaded once on first access and then cached.
                        _wasteReasonComboItems = wasteReasonModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _wasteReasonComboItems;
            }
        }

        #endregion Selection Items

        #region Private Fields

        /// <summary>
        /// A single context serves loading, closing and saving for the whole session; SaveAsync
        /// disposes it and sets it to null, so nothing may touch the database after saving.
        /// </summary>
        private ErpDatabaseContainer _dbContext { get; set; }
        private ProductTransactionRow _returnProductTransactionRow { get; set; }
        private bool _isClosed;
        private bool _isSaving;

        public bool IsClosed
        {
            get { return _isClosed; }
            set
            {
                _isClosed = value;
                NotifyPropertyChanged("IsClosed");
            }
        }

        #endregion Private Fields

        #region Constructor

        public SubContractorPurchaseOrderRowWasteViewModel(GetSubContractorPurchaseOrderRowStatusResult item, ProductTransactionRow returnProductTransactionRow) : base(true)
        {
            Item = item;
            _returnProductTransactionRow = returnProductTransactionRow;
            // The initializer is async void, so the constructor returns at its first await and
            // Items fills in later; code must not expect Items to be populated straight after
            // construction.
            _initializeViewModel();
        }

        public async void _initializeViewModel()
        {
            _dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            List<GetSubContractorPurchaseOrderRowStatusRowDetailResult> details = await _dbContext.GetSubContractorPurchaseOrderRowStatusRowDetailAsync(Item.PurchaseOrderRowId);
            // Only reasons of the subcontractor type that are flagged default and not deleted are
            // used to prefill waste lines.
            List<int> defaultWasteReasonIds = await _dbContext.WasteReasons.Where(x => x.Type == (int)Enums.WasteReasonType.SubContractor && x.IsDefault && !x.IsDeleted).Select(x => x.Id).ToListAsync();

            foreach (GetSubContractorPurchaseOrderRowStatusResult item in Item.Items)
            {
                // Each sub-item gets only the detail rows matching both its production order row
                // and its product, which become its running stock history.
                Items.Add(new SubContractorPurchaseOrderRowWasteItemWrapper(item,
                    details.Where(x => x.ProductionOrderRowId == item.QuantityProductionOrderRowId && x.ProductId == item.QuantityProductId).ToList(),
                    defaultWasteReasonIds));
            }

            // First throws when Item.Items is empty, so at least one sub-item is required.
            SelectedItem = Items.First();
        }

        /// <summary>
        /// CanCreateWastes depends on quantities and reasons edited inside the wrappers, so the
        /// commands are told to re-query on each tick instead of on each edit.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SkipWastesCommand.RaiseCanExecuteChanged();
            CreateWastesCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        #endregion Constructor

        #region Command Methods

        public async Task SkipWastes()
        {
            // _isSaving blocks a second save while one is running; it is reset only when saving
            // fails, so a failed save can be retried, while a successful one closes the window.
            if (SelectedItem == null || _isSaving)
            {
                return;
            }

            SelectedItem.Status = (int)Status.Skipped;
            int index = Items.IndexOf(SelectedItem);
            // Reaching the last item ends the walk: skipping it saves instead of advancing. With
            // three items, skipping at index 2 gives 2 + 1 == 3 and triggers SaveAsync.
            if (index + 1 == Items.Count)
            {
                _isSaving = true;
                try
                {
                    await SaveAsync();
                }
                catch
                {
                    _isSaving = false;
                    throw;
                }
                return;
            }

            SelectedItem = Items[index + 1];
        }

        public async Task CreateWastes()
        {
            if (SelectedItem == null || _isSaving)
            {
                return;
            }

            // Mirrors SkipWastes except for the status; the quantities stay on the wrapper and are
            // only used at save time.
            SelectedItem.Status = (int)Status.Created;
            int index = Items.IndexOf(SelectedItem);
            if (index + 1 == Items.Count)
            {
                _isSaving = true;
                try
                {
                    await SaveAsync();
                }
                catch
                {
                    _isSaving = false;
                    throw;
                }
                return;
            }

            SelectedItem = Items[index + 1];
        }

        public async Task SaveAsync()
        {
            // ClosePurchaseOrderRow saves on its own, so the closing is committed before the waste
            // movements are created.
            if (IsClosed)
            {
                await ClosePurchaseOrderRow(_dbContext);
            }

            // load return transaction row
            ProductTransactionRow returnTransactionRow = null;
            if (_returnProductTransactionRow != null)
            {
                // The return row is reloaded in this context, with its transaction type and
                // supplier included, so the waste helper receives an entity tracked by the same
                // context it saves with.
                returnTransactionRow = await _dbContext.ProductTransactionRows
                    .Include("ProductTransaction.TransactionType")
                    .Include("ProductTransaction.Supplier")
                    .FirstAsync(x => x.Id == _returnProductTransactionRow.Id);
            }

            // Only wrappers marked Created are passed on; skipped and still waiting ones produce
            // no movements.
            if (Items.Any(x => x.Status.HasValue && x.Status.Value == (int)Status.Created))
            {
                await InboundProductTransactionRowSubContractorHelpers.CreateSubContractorWastes(
                    returnTransactionRow,
                    _dbContext,
                    Items.Where(x => x.Status.HasValue && x.Status.Value == (int)Status.Created).ToList());
            }

            await _dbContext.SaveChangesAsync();
            _dbContext.Dispose();
            _dbContext = null;
            Window.Close();
        }

        public async Task ClosePurchaseOrderRow(ErpDatabaseContainer dbContext)
        {
            // FirstAsync throws if the purchase order row no longer exists.
            PurchaseOrderRow purchaseOrderRow = await dbContext.PurchaseOrderRows.Where(x => x.Id == Item.PurchaseOrderRowId).FirstAsync();
            purchaseOrderRow.IsClosed = true;

            // Matches inbound, subcontractor-unload, non-deleted transaction rows for this
            // purchase order row and production order row; only the last one in the returned list
            // is closed, and none is closed if no row matches.
            List<ProductTransactionRow> productTransactionRows = await dbContext.ProductTransactionRows.Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                && x.ProductTransaction.TransactionType.SubcontractorTreatmentId == DynaTransactionTypeModel.SubcontractorUnloadId
                && x.PurchaseOrderRowId == Item.PurchaseOrderRowId
                && x.ProductionOrderRowId == Item.ProductionOrderRowId
                && !x.IsDeleted).ToListAsync();

            ProductTransactionRow productTransactionRow = productTransactionRows.LastOrDefault();
            if (productTransactionRow != null)
            {
                productTransactionRow.IsClosed = true;
            }

            await dbContext.SaveChangesAsync();
        }

        public void AddWasteQuantity()
        {
            if (SelectedItem == null)
            {
                return;
            }

            // The new line receives whatever waste is still unallocated: with Waste 10 and lines
            // of 4 and 3 it gets 3, while lines of 7 and 5 would give it -2.
            WasteQuantity wasteQuantity = new WasteQuantity
            {
                Quantity = SelectedItem.Waste - SelectedItem.WasteQuantities.Sum(x => x.Quantity),
                ProductTransactionRowId = -1
            };

            SelectedItem.WasteQuantities.Add(wasteQuantity);
        }

        public void DeleteWasteQuantity(WasteQuantity wasteQuantity)
        {
            if (SelectedItem == null)
            {
                return;
            }
            // Removing a line that is not in the list changes nothing.
            SelectedItem.WasteQuantities.Remove(wasteQuantity);
        }

        public bool CanCreateWastes()
        {
            if (SelectedItem == null)
            {
                return false;
            }

            // Every line needs both a non-zero quantity and a chosen reason.
            foreach (WasteQuantity wasteQuantity in SelectedItem.WasteQuantities)
            {
                if (((decimal?)wasteQuantity.Quantity).IsNullOrZero())
                {
                    return false;
                }
                if (wasteQuantity.WasteReasonId.IsNullOrZero())
                {
                    return false;
                }
            }

            // The lines must add up to exactly Waste. Lines of 6 and 4 against 10 pass, but 6 and
            // 3 fail; with no lines the sum is 0, so the check passes only when Waste is 0.
            if (SelectedItem.WasteQuantities.Select(x => x.Quantity).DefaultIfEmpty(0).Sum() != SelectedItem.Waste)
            {
                return false;
            }

            return true;
        }

        #endregion Command Methods

        #region Wrappers

        /// <summary>
        /// Holds the editable state of one sub-item: its stock history, its waste lines, the total
        /// waste and its progress Status.
        /// </summary>
        public class SubContractorPurchaseOrderRowWasteItemWrapper : BaseViewModel
        {
            private ObservableCollection<SubContractorPurchaseOrderRowWasteItemDetailWrapper> _details;
            private ObservableCollection<WasteQuantity> _wasteQuantities;
            private decimal _waste;
            private int? _status;

            public GetSubContractorPurchaseOrderRowStatusResult Item { get; set; }

            public ObservableCollection<SubContractorPurchaseOrderRowWasteItemDetailWrapper> Details
            {
                get
                {
                    if (_details == null)
                    {
                        _details = new ObservableCollection<SubContractorPurchaseOrderRowWasteItemDetailWrapper>();
                    }
                    return _details;
                }
            }

            public ObservableCollection<WasteQuantity> WasteQuantities
            {
                get
                {
                    if (_wasteQuantities == null)
                    {
                        _wasteQuantities = new ObservableCollection<WasteQuantity>();
                    }
                    return _wasteQuantities;
                }
            }

            public decimal Waste
            {
                get
                {
                    return _waste;
                }
                set
                {
                    // The total waste is capped at the item's stock: setting 12 with a stock of 10
                    // stores 10. Item must therefore be assigned before Waste.
                    _waste = Math.Min(value, (decimal)Item.Stock);
                    NotifyPropertyChanged("Waste");
                }
            }

            public int? Status
            {
                get
                {
                    return _status;
                }
                set
                {
                    _status = value;
                    NotifyPropertyChanged("Status");
                }
            }

            public SubContractorPurchaseOrderRowWasteItemWrapper(GetSubContractorPurchaseOrderRowStatusResult item, List<GetSubContractorPurchaseOrderRowStatusRowDetailResult> details, List<int> defaultWasteReasonIds) : base(true)
            {
                Item = item;
                // The whole stock starts as waste.
                Waste = (decimal)item.Stock;

                decimal stock = 0;

                // Each detail's Stock is a running total seeded by the previous detail's Stock,
                // starting from 0.
                foreach (GetSubContractorPurchaseOrderRowStatusRowDetailResult detail in details)
                {
                    Details.Add(new SubContractorPurchaseOrderRowWasteItemDetailWrapper(detail, stock));
                    stock = Details.Last().Stock;
                }

                if (defaultWasteReasonIds.Any())
                {
                    foreach (int wasteReasonId in defaultWasteReasonIds)
                    {
                        WasteQuantities.Add(new WasteQuantity
                        {
                            WasteReasonId = wasteReasonId
                        });
                    }
                    // Only a single default reason gets the full stock; with several, the
                    // quantities stay unset, so create stays disabled until the user splits the
                    // total.
                    if (WasteQuantities.Count == 1)
                    {
                        WasteQuantities.First().Quantity = (decimal)Item.Stock;
                    }
                }
                else
                {
                    // Without default reasons, one line carries the full stock but no reason, so a
                    // reason must be chosen before create is enabled.
                    WasteQuantities.Add(new WasteQuantity
                    {
                        Quantity = (decimal)Item.Stock,
                    });
                }
            }
        }

        public class SubContractorPurchaseOrderRowWasteItemDetailWrapper : BaseViewModel
        {
            public GetSubContractorPurchaseOrderRowStatusRowDetailResult Detail { get; set; }
            public decimal Stock { get; set; }

            public bool IsLoad
            {
                // Load movements, and adjustments with a positive main quantity, add to stock;
                // everything else subtracts.
                get { return Detail.SubcontractorTreatmentId == DynaTransactionTypeModel.SubcontractorLoadId || (Detail.SubcontractorTreatmentId == DynaTransactionTypeModel.AdjustmentValueModeId && Detail.MainQuantity > 0); }
            }

            public SubContractorPurchaseOrderRowWasteItemDetailWrapper(GetSubContractorPurchaseOrderRowStatusRowDetailResult detail, decimal stock) : base(true)
            {
                Detail = detail;
                // Detail must be set first because IsLoad reads it. The sign comes from IsLoad and
                // the size from the absolute quantity: from 10, a load of 5 gives 15, an unload of
                // 4 gives 6, and an adjustment of -3 gives 7.
                Stock = stock + (IsLoad ? 1 : -1) * Math.Abs(detail.MainQuantity);
            }
        }

        #endregion Wrappers
    }
}
