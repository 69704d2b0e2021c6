/*
 * Builds an inbound document from paper-roll pallets that have an outbound movement and no link to
 * a load-type transaction. PaperRolls lazily queries the qualifying pallets, optionally narrowed
 * by the outbound date range. Each roll check runs OnCheckedCallBack, which regroups the checked
 * rolls into one ProductTransactionRows entry per product, copies a deposit, pushes the document
 * date forward and refreshes the totals. CreateDocument saves the header from
 * InboundProductTransactionModel, one row per product and one pallet link per checked roll.
 * Changing a date bound or creating a document goes through PaperRollFilter, which drops the
 * cached rolls and rows so the next read of PaperRolls queries again.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Rolls and rows live in lazily filled caches; setting a cache field to null and raising its
    /// property name is how a reload is triggered.
    /// </summary>
    public class ConsignmentStockAddViewModel : BaseAddViewModel<ConsignmentStockModel, Pallet>
    {
        /// <summary>
        /// Created once and cached, so the RaiseCanExecuteChanged calls in OnCheckedCallBack and
        /// the SelectAllCheck setter reach the same instance the view bound to.
        /// </summary>
        private DelegateCommand _unselectAllCheckCommand;
        public DelegateCommand UnselectAllCheckCommand
        {
            get
            {
                if (_unselectAllCheckCommand == null)
                {
                    _unselectAllCheckCommand = new DelegateCommand(
                        param => UnselectAllCheck(),
                        param => CanUnselectAllCheck());
                }
                return _unselectAllCheckCommand;
            }
        }

        /// <summary>
        /// Its enabled state is re-queried on every validation tick by OnValidationTickElapsed.
        /// </summary>
        private DelegateCommand _createDocumentCommand;
        public DelegateCommand CreateDocumentCommand
        {
            get
            {
                if (_createDocumentCommand == null)
                {
                    _createDocumentCommand = new DelegateCommand(
                        param => CreateDocument(),
                        param => CanCreateDocument());
                }
                return _createDocumentCommand;
            }
        }

        private DateTime? _outboundDateFrom;

        /// <summary>
        /// Lower bound of the outbound document date filter, inclusive; null means no lower bound.
        /// </summary>
        public DateTime? OutboundDateFrom
        {
            get { return _outboundDateFrom; }
            set
            {
                // Compared before assigning so the reload only runs on a real change; setting the
                // same value, including null over null, just renotifies.
                var changed = _outboundDateFrom != value;
                _outboundDateFrom = value;
                if (changed) PaperRollFilter();
                NotifyPropertyChanged("OutboundDateFrom");
            }
        }

        private DateTime? _outboundDateTo;

        public DateTime? OutboundDateTo
        {
            get { return _outboundDateTo; }
            set
            {
                var changed = _outboundDateTo != value;
                _outboundDateTo = value;
                if (changed) PaperRollFilter();
                NotifyPropertyChanged("OutboundDateTo");
            }
        }

        /// <summary>
        /// Guards the PaperRolls getter against starting a second load while one is running; a read
        /// during a load gets the still-null cache.
        /// </summary>
        private bool _isLoading = false;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        private ObservableCollection<ConsignmentStockModel> _paperRolls;

        public ObservableCollection<ConsignmentStockModel> PaperRolls
        {
            get
            {
                if (_paperRolls == null && !IsLoading)
                {
                    IsLoading = true;
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Keeps pallets that are not deleted and are downloaded, have an outbound
                        // row whose transaction type is not NotManaged, came in through a
                        // transaction type whose IsFiscalId is NotFiscal, and have no non-deleted
                        // row-pallet link to a transaction whose type has the Load IsFiscalId. The
                        // Include paths fill product, group, deposit location, deposit, father
                        // pallet and both transaction rows with their headers before the context
                        // is disposed.
                        var entities = db.Pallets
                            .Include(nameof(Pallet.Product))
                            .Include(nameof(Pallet.DepositLocation))
                            .Include(nameof(Pallet.DepositLocation) + "." + nameof(DepositLocation.Deposit))
                            .Include(nameof(Pallet.FatherPallet))
                            .Include(nameof(Pallet.Product) + "." + nameof(Product.ProductGroup))
                            .Include(nameof(Pallet.InboundProductTransactionRow))
                            .Include(nameof(Pallet.InboundProductTransactionRow) + "." + nameof(ProductTransactionRow.ProductTransaction))
                            .Include(nameof(Pallet.OutboundProductTransactionRow))
                            .Include(nameof(Pallet.OutboundProductTransactionRow) + "." + nameof(ProductTransactionRow.ProductTransaction))
                            .Where(x => !x.IsDeleted && x.HasBeenDownloaded)
                            .Where(x => x.OutboundProductTransactionRowId != null)
                            .Where(x => x.InboundProductTransactionRow.ProductTransaction.TransactionType.IsFiscalId == DynaTransactionTypeModel.NotFiscalIsFiscalId)
                            .Where(x => x.OutboundProductTransactionRow.ProductTransaction.TransactionType.IsManagementId != DynaTransactionTypeModel.NotManagedIsManagementId)
                            .Where(x => !x.ProductTransactionRowPallets.Any(y => !y.IsDeleted && y.ProductTransactionRow.ProductTransaction.TransactionType.IsFiscalId == DynaTransactionTypeModel.LoadIsFiscalId));
                        // Both date bounds are inclusive and compare against the outbound
                        // transaction's DocumentDate.
                        if (OutboundDateFrom.HasValue)
                        {
                            entities = entities.Where(x => x.OutboundProductTransactionRow.ProductTransaction.DocumentDate >= OutboundDateFrom.Value);
                        }
                        if (OutboundDateTo.HasValue)
                        {
                            entities = entities.Where(x => x.OutboundProductTransactionRow.ProductTransaction.DocumentDate <= OutboundDateTo.Value);
                        }
                        // Each wrapper gets OnCheckedCallBack as its callback with callbacks
                        // active, so a single click regroups the rows at once; bulk operations
                        // switch it off per roll.
                        _paperRolls = new ObservableCollection<ConsignmentStockModel>(entities.ToList().Select(x => new ConsignmentStockModel(x, () => OnCheckedCallBack()) { IsCallBackActive = true }));
                        IsLoading = false;
                    }
                }
                return _paperRolls;
            }
        }

        public void OnCheckedCallBack()
        {
            // Any unchecked roll clears the select-all flag; the setter with false leaves roll
            // checks untouched, so this only updates the checkbox.
            if (PaperRolls.Any(x => !x.IsChecked))
            {
                SelectAllCheck = false;
            }

            // Deposit and date are adjusted only while something is checked; with nothing checked
            // they keep their last values.
            if (PaperRolls.Any(x => x.IsChecked))
            {
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The deposit is taken from the first checked roll in the list with a
                    // non-zero outbound deposit.
                    var firstRoll = PaperRolls.FirstOrDefault(x => x.IsChecked && x.OutboundDepositId != 0);
                    if (firstRoll != null)
                    {
                        InboundProductTransactionModel.Entity.DepositId = firstRoll.OutboundDepositId;
                    }
                }

                // MinDate is the latest outbound date among checked rolls; the header date is
                // moved up to it when earlier and never moved back. Checked rolls leaving on days
                // 3 and 9 with a header on day 5 set it to day 9; a header on day 12 stays.
                if (MinDate > InboundProductTransactionModel.Entity.DocumentDate) InboundProductTransactionModel.Entity.DocumentDate = MinDate.Value;
            }

            // Product ids are copied with ToList first because rows are removed from
            // ProductTransactionRows inside the loop. Rows are only added when none exists for a
            // product, so each product has at most one row and removing the first match removes
            // it.
            foreach (var productId in ProductTransactionRows.Select(x => x.ProductTransactionRow.ProductId).Distinct().ToList())
            {
                if (!PaperRolls.Any(x => x.IsChecked && x.Entity.ProductId == productId))
                {
                    ProductTransactionRows.Remove(ProductTransactionRows.First(x => x.ProductTransactionRow.ProductId == productId));
                }
            }
            // MainQuantity is the sum of the checked roll quantities and UdcNumber their count:
            // two checked rolls of one product with quantities 120.5 and 80 give 200.5 and 2. A
            // new row starts with only these and ProductId set.
            foreach (var productId in PaperRolls.Where(x => x.IsChecked).Select(x => x.Entity.ProductId).Distinct())
            {
                if (!ProductTransactionRows.Any(x => x.ProductTransactionRow.ProductId == productId))
                {
                    ConsignmentStockProductTransactionCollectionItem consignmentStockProductTransactionCollectionItem = new ConsignmentStockProductTransactionCollectionItem(this)
                    {
                        ProductTransactionRow = new ProductTransactionRow
                        {
                            ProductId = productId,
                            MainQuantity = PaperRolls.Where(x => x.IsChecked && x.Entity.ProductId == productId).Sum(x => x.Entity.Quantity),
                            UdcNumber = PaperRolls.Count(x => x.IsChecked && x.Entity.ProductId == productId)
                        }
                    };

                    ProductTransactionRows.Add(consignmentStockProductTransactionCollectionItem);
                }
                else
                {
                    var consignmentStockProductTransactionCollectionItem = ProductTransactionRows.First(x => x.ProductTransactionRow.ProductId == productId);
                    consignmentStockProductTransactionCollectionItem.ProductTransactionRow.MainQuantity = PaperRolls.Where(x => x.IsChecked && x.Entity.ProductId == productId).Sum(x => x.Entity.Quantity);
                    consignmentStockProductTransactionCollectionItem.ProductTransactionRow.UdcNumber = PaperRolls.Count(x => x.IsChecked && x.Entity.ProductId == productId);

                    // The existing row's entity is changed in place, so the item's Amount and
                    // price decimals are renotified explicitly.
                    consignmentStockProductTransactionCollectionItem.NotifyPropertyChanged("Amount");
                    consignmentStockProductTransactionCollectionItem.NotifyPropertyChanged("ParsedPriceDecimalsNumber");
                }
            }
            // All four totals are derived from the rows, so they are renotified after any
            // regrouping.
            NotifyPropertyChanged("TotalQuantities");
            NotifyPropertyChanged("TotalQuantitiesDecimalsNumber");
            NotifyPropertyChanged("TotalUdcNumbers");
            NotifyPropertyChanged("TotalAmounts");
            UnselectAllCheckCommand.RaiseCanExecuteChanged();
        }

        public ObservableCollection<ConsignmentStockProductTransactionCollectionItem> _productTransactionRows;

        public ObservableCollection<ConsignmentStockProductTransactionCollectionItem> ProductTransactionRows
        {
            get
            {
                if (_productTransactionRows == null)
                {
                    _productTransactionRows = new ObservableCollection<ConsignmentStockProductTransactionCollectionItem>();
                }
                return _productTransactionRows;
            }
        }

        public int TotalQuantitiesDecimalsNumber
        {
            get
            {
                var maxDecimalNumber = 0;
                // Shows 2 decimals with no rows; otherwise the largest DecimalsNumber among the
                // rows' product groups, never below 0, so groups with 0 and 3 give 3.
                if (!ProductTransactionRows.Any()) return 2;
                foreach (var productGroup in ProductTransactionRows.Select(x => x.Product.ProductGroup).Distinct())
                {
                    if (productGroup.DecimalsNumber > maxDecimalNumber)
                    {
                        maxDecimalNumber = productGroup.DecimalsNumber;
                    }
                }
                return maxDecimalNumber;
            }
        }

        public decimal TotalQuantities

        {
            get
            {
                if (!ProductTransactionRows.Any()) return 0;
                return ProductTransactionRows.Sum(x => x.ProductTransactionRow.MainQuantity);
            }
        }
        public decimal TotalUdcNumbers
        {
            get
            {
                if (!ProductTransactionRows.Any()) return 0;
                return ProductTransactionRows.Sum(x => x.ProductTransactionRow.UdcNumber);
            }
        }

        public decimal TotalAmounts

        {
            get
            {
                if (!ProductTransactionRows.Any()) return 0;
                return ProductTransactionRows.Sum(x => x.Amount);
            }
        }
        /// <summary>
        /// Clears the select-all flag while the old rolls are still cached, then drops both caches.
        /// After these notifications the next read of PaperRolls reruns the query with the current
        /// date bounds, rows are empty and totals zero; checks made before the reload are lost.
        /// </summary>
        public void PaperRollFilter()
        {
            SelectAllCheck = false;
            _paperRolls = null;
            _productTransactionRows = null;
            NotifyPropertyChanged("PaperRolls");
            NotifyPropertyChanged("ProductTransactionRows");
            NotifyPropertyChanged("TotalQuantities");
            NotifyPropertyChanged("TotalQuantitiesDecimalsNumber");
            NotifyPropertyChanged("TotalUdcNumbers");
            NotifyPropertyChanged("TotalAmounts");
        }

        private bool _selectAllCheck;

        public bool SelectAllCheck
        {
            get { return _selectAllCheck; }
            set
            {
                _selectAllCheck = value;
                // Only true acts on rolls: each unchecked roll is checked with its callback off,
                // so OnCheckedCallBack runs once after the loop instead of once per roll and, with
                // nothing unchecked, leaves the flag true. Setting false changes only the flag;
                // UnselectAllCheck is what clears checks.
                if (SelectAllCheck)
                {
                    foreach (var roll in PaperRolls.Where(x => !x.IsChecked))
                    {
                        roll.IsCallBackActive = false;
                        roll.IsChecked = true;
                        roll.IsCallBackActive = true;
                    }
                    OnCheckedCallBack();
                }

                NotifyPropertyChanged("SelectAllCheck");
                UnselectAllCheckCommand.RaiseCanExecuteChanged();
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(this.Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
                NotifyPropertyChanged("SuppliersSearchListViewModel");
            }
        }

        private Dictionary<int, string> _transactionTypesComboItems;
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                if (_transactionTypesComboItems == null)
                {
                    using (var transactionTypeModel = new TransactionTypeModel())
                    {
                        // Offers inbound, NotManaged, fiscal (IsFiscalId other than NotFiscal)
                        // types that don't handle UDCs, keyed by Id with "Code - Description"
                        // text. Loaded once and kept for the life of the view model.
                        _transactionTypesComboItems = transactionTypeModel.GetEntities(x => !x.IsDeleted && x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId && x.IsManagementId == DynaTransactionTypeModel.NotManagedIsManagementId && x.IsFiscalId != DynaTransactionTypeModel.NotFiscalIsFiscalId && x.IsUdcHandled == false)
                                        .Select(x => new { TransactionTypeId = x.Id, Description = x.Code + " - " + x.Description })
                                        .ToDictionary(x => x.TransactionTypeId, x => x.Description);
                    }
                }
                return _transactionTypesComboItems;
            }
        }

        public bool ShowHelpTooltip
        {
            get
            {
                // True when no transaction type qualifies, so the document cannot get a valid
                // type.
                return !TransactionTypesComboItems.Any();
            }
        }

        private DynaInboundProductTransactionModel _inboundProductTransactionModel;

        public DynaInboundProductTransactionModel InboundProductTransactionModel
        {
            get
            {
                if (_inboundProductTransactionModel == null)
                {
                    // A fresh header starts in the PrintedStateId state; CreateDocument nulls the
                    // field so the next read builds a new one.
                    _inboundProductTransactionModel = new DynaInboundProductTransactionModel(new ProductTransaction()
                    {
                        StateId = DynaInboundProductTransactionModel.PrintedStateId
                    });
                }

                return _inboundProductTransactionModel;
            }
            set
            {
                _inboundProductTransactionModel = value;
                NotifyPropertyChanged("InboundProductTransactionModel");
            }
        }

        public int TransactionTypeId
        {
            get
            {
                return InboundProductTransactionModel.Entity.TransactionTypeId;
            }
            set
            {
                // The id is stored first so RefreshTransactionTypeModel works from the new type.
                InboundProductTransactionModel.Entity.TransactionTypeId = value;
                InboundProductTransactionModel.RefreshTransactionTypeModel();
                NotifyPropertyChanged("TransactionTypeId");
            }
        }

        /// <summary>
        /// Despite its name this is the latest outbound document date among checked rolls, the
        /// earliest date the inbound document may carry; null while the rolls are not loaded or
        /// none is checked.
        /// </summary>
        public DateTime? MinDate
        {
            get
            {
                if (PaperRolls == null || !PaperRolls.Any(x => x.IsChecked)) return null;
                return PaperRolls.Where(x => x.IsChecked).Select(x => x.OutboundDocumentDate).Max();
            }
        }

        public ConsignmentStockAddViewModel(IEditableListViewModel<ConsignmentStockModel, Pallet> editableListViewModel = null, ConsignmentStockModel entityModel = null)
            : base(editableListViewModel, entityModel)
        {
        }

        public override Task OnValidationTickElapsed()
        {
            // Re-queries CanCreateDocument on each validation tick so the create command follows
            // edits to the header.
            CreateDocumentCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public bool CanUnselectAllCheck()
        {
            // Enabled only while the select-all flag is set; after any roll is unchecked the flag
            // drops and the command stays disabled until select-all is used again.
            return SelectAllCheck;
        }

        public void UnselectAllCheck()
        {
            // Callbacks are off per roll as in select-all; the single OnCheckedCallBack afterwards
            // removes every row, clears the flag when rolls exist and so disables this command.
            foreach (var roll in PaperRolls.Where(x => x.IsChecked))
            {
                roll.IsCallBackActive = false;
                roll.IsChecked = false;
                roll.IsCallBackActive = true;
            }
            OnCheckedCallBack();
        }

        public bool CanCreateDocument()
        {
            // A header without a transaction type (null or zero) is refused before Validate is
            // consulted.
            if (MathExtensions.IsNullOrZero(InboundProductTransactionModel.Entity.TransactionTypeId)) return false;
            return InboundProductTransactionModel.Validate();
        }

        public void CreateDocument()
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Issue date and issue date-time are both taken from the document date.
                InboundProductTransactionModel.Entity.IssueDate = InboundProductTransactionModel.Entity.DocumentDate;
                InboundProductTransactionModel.Entity.IssueDateTime = InboundProductTransactionModel.Entity.DocumentDate;
                db.ProductTransactions.Add(InboundProductTransactionModel.Entity);
                // The header is saved alone first so the database assigns Entity.Id, which each
                // row's ProductTransactionId reads below.
                db.SaveChanges();

                // Rows are numbered from 1 in ProductTransactionRows order, one per product.
                var rowNumber = 1;
                foreach (var item in ProductTransactionRows)
                {
                    DynaInboundProductTransactionRowModel rowModel = new DynaInboundProductTransactionRowModel();
                    rowModel.Entity = new ProductTransactionRow();
                    rowModel.Entity.ProductTransactionId = InboundProductTransactionModel.Entity.Id;
                    rowModel.Entity.ProductTransaction = InboundProductTransactionModel.Entity;
                    rowModel.Entity.RowNumber = rowNumber;
                    rowNumber++;

                    rowModel.ProductId = item.ProductTransactionRow.ProductId;
                    rowModel.MainQuantity = item.ProductTransactionRow.MainQuantity;
                    rowModel.ValuePerUnit = item.ProductTransactionRow.ValuePerUnit;

                    // The invoice unit is copied from the main unit after ProductId has been set
                    // on the row model.
                    rowModel.InvoiceMeasureUnitId = rowModel.MainMeasureUnitId;
                    rowModel.Entity.UdcNumber = item.ProductTransactionRow.UdcNumber;
                    db.ProductTransactionRows.Add(rowModel.Entity);

                    // Each checked roll of the row's product gets a link carrying the roll's full
                    // quantity, so the links of a row add up to its MainQuantity as built in
                    // OnCheckedCallBack.
                    var rolls = PaperRolls.Where(x => x.Entity.ProductId == rowModel.ProductId && x.IsChecked);
                    foreach (var roll in rolls)
                    {
                        var palletRow = new ProductTransactionRowPallet()
                        {
                            ProductTransactionRow = rowModel.Entity,
                            PalletId = roll.Entity.Id,
                            Quantity = roll.Entity.Quantity
                        };
                        db.ProductTransactionRowPallets.Add(palletRow);
                    }
                }

                // Rows and pallet links are written together in this second save.
                db.SaveChanges();
            }

            // Dropping the header makes the getter build a fresh one; PaperRollFilter reloads the
            // rolls and clears rows and checks, and the two notifications refresh fields bound to
            // the old header.
            _inboundProductTransactionModel = null;
            PaperRollFilter();
            NotifyPropertyChanged("InboundProductTransactionModel");
            NotifyPropertyChanged("TransactionTypeId");

        }
    }
}
