/*
 * Wraps one product transaction row for the row screens. It exposes flags and derived values the
 * screens bind to, and reads related data (product, orders, delivery, quality, units, BOM data)
 * through a database context that each database-backed getter opens and disposes. Most of the
 * logic handles pallets: pallets lists are built on first read around the row's pallet links, and
 * change handlers carry pallet quantities up to TotalPalletQuantity and, while the main quantity
 * follows the pallets, into the row's quantity. Screens set IsConstructorRunning while they build
 * the row so the handlers leave the quantity alone, and call SetPropertyChangedEvents before
 * deposit location changes can reach the pallets. A static query helper filters rows for the
 * cleaner report.
 */
using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class ProductTransactionRowModel : BaseModel<ProductTransactionRow, IGenericTable<ITableField>>
    {
        private bool _areThereRelatedPallets;

        private ProductModel _productModel;

        private PurchaseOrderRowModel _purchaseOrderRowModel;

        private ProductionOrderRowModel _productionOrderRowModel;

        private ReservationRow _reservationRow;

        private DeliveryModel _deliveryModel;

        private decimal? _discountValue;

        private decimal _amount;

        /// <summary>
        /// Setting it raises PropertyChanged, which OnModelPropertyChanged, once attached by
        /// SetPropertyChangedEvents, uses to copy the value onto every pallet linked to the row.
        /// </summary>
        public int DepositLocationId
        {
            get => _depositLocationId;
            set
            {
                _depositLocationId = value;
                NotifyPropertyChanged();
            }
        }

        public decimal? AlternativeValuePerUnit
        {
            get => _alternativaValuePerUnit;
            set
            {
                _alternativaValuePerUnit = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Compared with configured ids by IsLoad and IsUnload. UpdateTotalPalletQuantity uses
        /// IsLoad to decide whether a transformation row counts all of its pallets or only the
        /// checked ones.
        /// </summary>
        public int TransformationModeId
        {
            get => _transformationModeId;
            set
            {
                _transformationModeId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The row's amount as the rows' rule computes it: an unsaved row from the entity in
        /// memory, a saved one by its id.
        /// </summary>
        public decimal Amount => Entity.Id.IsNullOrZero()
            ? ProductTransactionHelpers.GetRowAmount(Entity)
            : ProductTransactionHelpers.GetRowAmount(Entity.Id);

        /// <summary>
        /// Set by the row screens while they build the row, so that the handlers below can tell
        /// that setup apart from the user's edits.
        /// </summary>
        public bool IsConstructorRunning { get; set; }

        /// <summary>
        /// One of the three direction flags set by the screen. UpdateTotalPalletQuantity tests
        /// IsInbound first, so if several flags are true, the inbound rule decides the pallet
        /// total.
        /// </summary>
        public bool IsInbound
        {
            get => _isInbound;
            set
            {
                _isInbound = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The pallet logic here does not read this flag. Any row that is neither inbound nor a
        /// transformation uses the outbound list's checked pallets, whatever this flag says.
        /// </summary>
        public bool IsOutbound
        {
            get => _isOutbound;
            set
            {
                _isOutbound = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Selects the transformation pallets list in ClearExternalCodes and
        /// UpdateTotalPalletQuantity. It also sends the pallet total through
        /// TransformationMainQuantity, which applies the sign, instead of writing
        /// Entity.MainQuantity directly.
        /// </summary>
        public bool IsTransformation
        {
            get => _isTransformation;
            set
            {
                _isTransformation = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The pallets lists of the row's screens. A screen clears a list by setting it to null;
        /// the next read builds it again from the pallets linked to the row.
        /// </summary>
        public ProductTransactionRowPalletsEditableListViewModel InboundProductTransactionRowPalletsEditableListViewModel
        {
            // The ??= builds the list on first read, and again after a screen sets it to null.
            // Inbound models get no IsChecked handler, because every inbound pallet counts toward
            // the total.
            get => _inboundProductTransactionRowPalletsEditableListViewModel ??= BuildProductTransactionRowPalletsEditableListViewModel(false);
            set
            {
                _inboundProductTransactionRowPalletsEditableListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public ProductTransactionRowPalletsEditableListViewModel OutboundProductTransactionRowPalletsEditableListViewModel
        {
            // Built with the IsChecked handler, because outbound totals count only the checked
            // pallets.
            get => _outboundProductTransactionRowPalletsEditableListViewModel ??= BuildProductTransactionRowPalletsEditableListViewModel(true);
            set
            {
                _outboundProductTransactionRowPalletsEditableListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public ProductTransactionRowPalletsEditableListViewModel TransformationProductTransactionRowPalletsEditableListViewModel
        {
            // Also built with the IsChecked handler. For an unloading transformation only checked
            // pallets count. A loading one sums all pallets, so a check there only triggers a
            // recompute that gives the same total.
            get => _transformationProductTransactionRowPalletsEditableListViewModel ??= BuildProductTransactionRowPalletsEditableListViewModel(true);
            set
            {
                _transformationProductTransactionRowPalletsEditableListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The quantity held by the row's pallets (the checked ones where pallets are picked).
        /// </summary>
        public decimal TotalPalletQuantity
        {
            get => _totalPalletQuantity;
            set
            {
                _totalPalletQuantity = value;
                NotifyPropertyChanged();
            }
        }

        public Deposit Deposit
        {
            get => _deposit;
            set
            {
                _deposit = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Also sets the sign of the transformation quantities: true stores them positive, false
        /// negative (see TransformationMainQuantity).
        /// </summary>
        public bool IsDepositLocationAvailable
        {
            get => _isDepositLocationAvailable;
            set
            {
                _isDepositLocationAvailable = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Containers (UDC) are handled only when the product's group, the transaction's deposit
        /// and the transaction type all enable it.
        /// </summary>
        public bool IsUdcHandled
        {
            get
            {
                // With no product, or no loaded transaction header, there is nothing to look up.
                // The row counts as not handled, and no database context is opened.
                if (MathExtensions.IsNullOrZero(Entity.ProductId) || Entity.ProductTransaction == null)
                {
                    return false;
                }

                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Each flag has its own query. DefaultIfEmpty(false) makes a missing product,
                // deposit or type read as not handled, so First does not throw on an empty result.
                bool productIsHandled = erpDatabaseContainer.Products.Where(x => x.Id == Entity.ProductId).Select(x => x.ProductGroup.IsUdcHandled).DefaultIfEmpty(false).First();
                bool depositIsHandled = erpDatabaseContainer.Deposits.Where(x => x.Id == Entity.ProductTransaction.DepositId).Select(x => x.IsUdcHandled).DefaultIfEmpty(false).First();
                bool transactionTypeIsHandled = erpDatabaseContainer.TransactionTypes.Where(x => x.Id == Entity.ProductTransaction.TransactionTypeId).Select(x => x.IsUdcHandled).DefaultIfEmpty(false).First();

                return productIsHandled && depositIsHandled && transactionTypeIsHandled;
            }
        }

        /// <summary>
        /// Bound to the containers button. Each read repeats the three queries of IsUdcHandled.
        /// </summary>
        public bool IsUdcButtonActive => IsUdcHandled;

        /// <summary>
        /// Uses the type on the loaded header and falls back to GetTransactionType when the header
        /// or its type is missing. The account type checks below compare the type's ids with
        /// configured values, so a null type makes each of them false.
        /// </summary>
        private TransactionType RowTransactionType => Entity.ProductTransaction?.TransactionType ?? GetTransactionType(Entity);

        public bool IsTransformationTreated => RowTransactionType?.TreatmentId == _transformationId;

        /// <summary>
        /// The AppSettings keys hold combo box item ids. The configured id is read again on every
        /// access.
        /// </summary>
        public bool IsTransfer => RowTransactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Deposit");

        public bool IsCustomerRelated => RowTransactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Customer");

        public bool IsSupplierRelated => RowTransactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Supplier");

        public bool IsMachineRelated => RowTransactionType?.AccountTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeAccountTypes:Machine");

        /// <summary>
        /// Read from the row's TransformationModeId, not from the transaction type, so it follows
        /// the mode chosen on the row itself.
        /// </summary>
        public bool IsLoad => TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");

        public bool IsUnload => TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");

        /// <summary>
        /// A third-party product category does not match a transaction type whose fiscal setting
        /// is load or unload (the rows' category alert); any other category, or none, matches.
        /// </summary>
        public bool IsCategoryMatchingTransactionType
        {
            get
            {
                // Read once into a local, because RowTransactionType can call GetTransactionType
                // on each access.
                TransactionType transactionType = RowTransactionType;
                // With no category or no type there is nothing to compare, so the row matches
                // without a query.
                if (MathExtensions.IsNullOrZero(Entity.ProductCategoryId) || transactionType == null)
                {
                    return true;
                }

                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // A category id with no record reads as not third party, which makes the row
                // match.
                bool isThirdParty = erpDatabaseContainer.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId).Select(x => x.IsThirdParty).DefaultIfEmpty(false).First();

                // Example: a third-party category with a load type gives true && true, negated to
                // false, so the alert shows. A category that is not third party gives true
                // whatever the type.
                return !(isThirdParty && (transactionType.IsFiscalId == DynaTransactionTypeModel.LoadIsFiscalId || transactionType.IsFiscalId == DynaTransactionTypeModel.UnloadIsFiscalId));
            }
        }

        public string DocumentNumber => Entity.ProductTransaction?.DocumentNumber;

        public string TransactionTypeDescription => RowTransactionType?.Description;

        public string HolderFullName
        {
            get
            {
                if (Entity.ProductTransaction == null)
                {
                    return string.Empty;
                }

                // Code and name come from a ProductTransactionModel built over the header. Empty
                // parts are dropped, so code C01 and name Mill give "C01 - Mill", and a name alone
                // gives just the name with no separator.
                ProductTransactionModel productTransactionModel = new ProductTransactionModel(Entity.ProductTransaction);
                return string.Join(" - ", new[] { productTransactionModel.HolderCode?.Trim(), productTransactionModel.HolderName?.Trim() }.Where(x => !string.IsNullOrEmpty(x)));
            }
        }

        public string DepositFullName
        {
            get
            {
                // A missing header and a header without a loaded deposit both give an empty
                // string.
                Deposit deposit = Entity.ProductTransaction?.Deposit;
                if (deposit == null)
                {
                    return string.Empty;
                }

                // Trimmed and joined as in HolderFullName; for example, code D1 with no
                // description gives "D1".
                return string.Join(" - ", new[] { deposit.Code?.Trim(), deposit.Description?.Trim() }.Where(x => !string.IsNullOrEmpty(x)));
            }
        }

        /// <summary>
        /// The quantity the row loads into, or unloads from, the given deposit (type), in the main and
        /// in the alternative unit, as IsSignPositive tells the direction.
        /// </summary>
        public decimal LoadedQuantity => _loadedQuantity.GetValueOrDefault();

        /// <summary>
        /// Reads 0 until LoadUnloadedQuantity has run, because the backing field starts out null.
        /// </summary>
        public decimal UnloadedQuantity => _unloadedQuantity.GetValueOrDefault();

        /// <summary>
        /// IsSignPositive decides the direction for the deposit type (0 when null) and the deposit.
        /// If it answers true, the absolute main and alternative quantities go here; otherwise both
        /// loaded fields become 0. Example: main quantity -12 with a positive answer loads 12. Only
        /// LoadedQuantity raises a change.
        /// </summary>
        public void LoadLoadedQuantity(bool ignorePositive, bool isFiscal, int? depositTypeId, int? depositId)
        {
            _loadedQuantity = IsSignPositive(depositTypeId.GetValueOrDefault(), depositId) ? Math.Abs(Entity.MainQuantity) : decimal.Zero;
            _loadedAlternativeQuantity = IsSignPositive(depositTypeId.GetValueOrDefault(), depositId) ? Math.Abs(Entity.AlternativeQuantity) : decimal.Zero;
            NotifyPropertyChanged(nameof(LoadedQuantity));
        }

        /// <summary>
        /// The mirror of LoadLoadedQuantity. When IsSignPositive answers false, the absolute
        /// quantities go here, for example -12 unloads 12; when it answers true, both unloaded
        /// fields become 0. Only UnloadedQuantity raises a change.
        /// </summary>
        public void LoadUnloadedQuantity(bool ignorePositive, bool isFiscal, int? depositTypeId, int? depositId)
        {
            _unloadedQuantity = IsSignPositive(depositTypeId.GetValueOrDefault(), depositId) ? decimal.Zero : Math.Abs(Entity.MainQuantity);
            _unloadedAlternativeQuantity = IsSignPositive(depositTypeId.GetValueOrDefault(), depositId) ? decimal.Zero : Math.Abs(Entity.AlternativeQuantity);
            NotifyPropertyChanged(nameof(UnloadedQuantity));
        }

        /// <summary>
        /// The row's own handlers: a deposit location set on the row goes to its pallets, unless
        /// AssignDepositLocationId was turned off for that one assignment.
        /// </summary>
        public void SetPropertyChangedEvents()
        {
            // Removing before adding means repeated calls still leave the handler attached only
            // once.
            PropertyChanged -= OnModelPropertyChanged;
            PropertyChanged += OnModelPropertyChanged;
        }

        public void UnsetPropertyChangedEvents()
        {
            // After this, deposit location changes stay on the row and no longer reach its
            // pallets.
            PropertyChanged -= OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DepositLocationId))
            {
                // When AssignDepositLocationId is false, exactly one change is skipped. The flag
                // goes back to true, so the next change is copied to the pallets again.
                if (!AssignDepositLocationId)
                {
                    AssignDepositLocationId = true;
                    return;
                }

                // Links without a loaded Pallet are skipped. The value is written to the pallet
                // entity itself, not to the link.
                foreach (ProductTransactionRowPallet productTransactionRowPallet in Entity.ProductTransactionRowPallets.Where(x => x.Pallet != null))
                {
                    productTransactionRowPallet.Pallet.DepositLocationId = DepositLocationId;
                }
            }
        }

        /// <summary>
        /// A pallet's quantity edited on the pallet goes to its link with the row, whose handler
        /// then recomputes the totals.
        /// </summary>
        public void OnPalletPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Quantity changes sent by a Pallet are handled; other properties and senders are
            // ignored.
            if (e.PropertyName == nameof(Pallet.Quantity) && sender is Pallet pallet)
            {
                // Links are matched by reference, so a pallet linked more than once updates every
                // link. Writing the link's Quantity raises
                // OnProductTransactionRowPalletPropertyChanged wherever that handler is attached.
                foreach (ProductTransactionRowPallet productTransactionRowPallet in Entity.ProductTransactionRowPallets.Where(x => x.Pallet == pallet))
                {
                    // A pallet quantity that is null is stored on the link as 0.
                    productTransactionRowPallet.Quantity = (decimal?)pallet.Quantity ?? decimal.Zero;
                }
            }
        }

        /// <summary>
        /// A change in a pallet's quantity recomputes the pallets' total and, while the main
        /// quantity follows the pallets, the row's quantity.
        /// </summary>
        public void OnProductTransactionRowPalletPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProductTransactionRowPallet.Quantity))
            {
                UpdateTotalPalletQuantity();
            }
        }

        /// <summary>
        /// Checking or unchecking a pallet recomputes the total of the checked pallets.
        /// </summary>
        public void OnCheckedPalletPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ProductTransactionRowPalletModel.IsChecked))
            {
                UpdateTotalPalletQuantity();
            }
        }

        /// <summary>
        /// Pallets put into or taken out of the inbound pallets list take or drop the handlers
        /// that carry their quantities to the row, and the pallets' total is recomputed.
        /// </summary>
        public void OnInboundCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // OldItems and NewItems are null for some actions; a Reset carries neither. Each
            // therefore falls back to an empty sequence. Removed items lose their handlers before
            // new items gain them, so a moved item, present in both, ends up attached once.
            foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in e.OldItems?.OfType<ProductTransactionRowPalletModel>() ?? Enumerable.Empty<ProductTransactionRowPalletModel>())
            {
                // The pallet handler is attached and detached only when the link has a loaded
                // Pallet. The link handler is handled either way.
                if (productTransactionRowPalletModel.Entity.Pallet != null)
                {
                    productTransactionRowPalletModel.Entity.Pallet.PropertyChanged -= OnPalletPropertyChanged;
                }
                productTransactionRowPalletModel.Entity.PropertyChanged -= OnProductTransactionRowPalletPropertyChanged;
            }
            // New links get both handlers: the pallet's quantity flows to the link, and the link's
            // quantity flows to the totals.
            foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in e.NewItems?.OfType<ProductTransactionRowPalletModel>() ?? Enumerable.Empty<ProductTransactionRowPalletModel>())
            {
                if (productTransactionRowPalletModel.Entity.Pallet != null)
                {
                    productTransactionRowPalletModel.Entity.Pallet.PropertyChanged += OnPalletPropertyChanged;
                }
                productTransactionRowPalletModel.Entity.PropertyChanged += OnProductTransactionRowPalletPropertyChanged;
            }

            // Runs after every collection change, including a Reset, so the total follows the list
            // even when no handler was touched.
            UpdateTotalPalletQuantity();
        }

        /// <summary>
        /// Empties the external references of the row's pallets.
        /// </summary>
        public void ClearExternalCodes()
        {
            // A transformation row clears the transformation list; any other row clears the
            // inbound list. Reading the property builds the list if no screen has built it yet.
            ProductTransactionRowPalletsEditableListViewModel palletsList = IsTransformation ? TransformationProductTransactionRowPalletsEditableListViewModel : InboundProductTransactionRowPalletsEditableListViewModel;
            foreach (ProductTransactionRowPalletModel productTransactionRowPalletModel in palletsList.ModelsList.Where(x => x.Entity.Pallet != null))
            {
                productTransactionRowPalletModel.Entity.Pallet.ExternalReference = null;
                // Raised on the wrapping model so that bindings to that model refresh.
                productTransactionRowPalletModel.NotifyPropertyChanged(nameof(Pallet.ExternalReference));
            }
        }

        /// <summary>
        /// Wraps each link of the entity's pallets collection, in order, in a new model inside a
        /// fresh list. With arePalletsChecked, each model's IsChecked changes go to
        /// OnCheckedPalletPropertyChanged. Pallet and link quantity handlers are not added here;
        /// OnInboundCollectionChanged adds them when it is attached to a list's collection changes.
        /// </summary>
        private ProductTransactionRowPalletsEditableListViewModel BuildProductTransactionRowPalletsEditableListViewModel(bool arePalletsChecked)
        {
            ProductTransactionRowPalletsEditableListViewModel palletsList = new ProductTransactionRowPalletsEditableListViewModel(false);
            foreach (ProductTransactionRowPallet productTransactionRowPallet in Entity.ProductTransactionRowPallets)
            {
                ProductTransactionRowPalletModel productTransactionRowPalletModel = new ProductTransactionRowPalletModel(productTransactionRowPallet);
                if (arePalletsChecked)
                {
                    productTransactionRowPalletModel.PropertyChanged += OnCheckedPalletPropertyChanged;
                }

                palletsList.ModelsList.Add(productTransactionRowPalletModel);
            }

            return palletsList;
        }

        /// <summary>
        /// Decides which pallets count and where to read them. Then, unless the row is still being
        /// built, it copies the total into the row's quantity.
        /// </summary>
        private void UpdateTotalPalletQuantity()
        {
            // Example: an inbound row with pallets of 10, 20 and 5 totals 35. An outbound row with
            // only the 10 and the 5 checked totals 15.
            if (IsInbound || (IsTransformation && IsLoad))
            {
                // Pallets made by the row: all of them count, from the row's list once a screen
                // has built it.
                ProductTransactionRowPalletsEditableListViewModel palletsList = IsInbound ? _inboundProductTransactionRowPalletsEditableListViewModel : _transformationProductTransactionRowPalletsEditableListViewModel;
                // The backing fields are read directly, so this branch never builds a list. When
                // no list exists yet, the entity's links are summed instead.
                TotalPalletQuantity = palletsList != null
                    ? palletsList.ModelsList.Sum(x => x.Entity.Quantity)
                    : Entity.ProductTransactionRowPallets.Sum(x => x.Quantity);
            }
            else
            {
                // Here the properties are read, so a list is built from the links on demand before
                // the checked pallets are counted.
                ProductTransactionRowPalletsEditableListViewModel palletsList = IsTransformation ? TransformationProductTransactionRowPalletsEditableListViewModel : OutboundProductTransactionRowPalletsEditableListViewModel;
                // Only checked models count; when none is checked, the total is 0.
                TotalPalletQuantity = palletsList.ModelsList.Where(x => x.IsChecked).Sum(x => x.Entity.Quantity);
            }

            // Setup must be over and IsMainQuantityAutoUpdated must be true; otherwise only
            // TotalPalletQuantity changes.
            if (!IsConstructorRunning && IsMainQuantityAutoUpdated)
            {
                if (IsTransformation)
                {
                    // Goes through the setter so the sign follows IsDepositLocationAvailable: a
                    // total of 35 with no location available is stored as -35.
                    TransformationMainQuantity = TotalPalletQuantity;
                }
                else
                {
                    // Rows that are not transformations take the total as it is.
                    Entity.MainQuantity = TotalPalletQuantity;
                }
            }
        }

        private int _depositLocationId;

        private decimal? _alternativaValuePerUnit;

        private bool _isInbound;

        /// <summary>
        /// Null until the inbound property is first read, and again after a screen sets it to null.
        /// UpdateTotalPalletQuantity tests this field for null directly.
        /// </summary>
        private ProductTransactionRowPalletsEditableListViewModel _inboundProductTransactionRowPalletsEditableListViewModel;

        private bool _isOutbound;

        private ProductTransactionRowPalletsEditableListViewModel _outboundProductTransactionRowPalletsEditableListViewModel;

        private bool _isTransformation;

        /// <summary>
        /// Same lifecycle as the inbound field. UpdateTotalPalletQuantity reads it directly only
        /// for loading transformations.
        /// </summary>
        private ProductTransactionRowPalletsEditableListViewModel _transformationProductTransactionRowPalletsEditableListViewModel;

        private decimal _totalPalletQuantity;

        private Deposit _deposit;

        private int _transformationModeId;

        private decimal _turnoverAmount;

        private ProductModel _linkedProductModel;

        private decimal _startingStockValueExistence;

        private decimal _loadValue;

        private decimal _unloadValue;

        private decimal _currentStockValueExistence;

        private bool _isProductionOrderReadOnly;

        private TransactionTypeModel _childTransactionTypeModel;

        public PaperType _paperReportPaperType;

        private string _paperReportHolderCode;

        private string _paperReportHolderDescription;

        private KeyValuePair<decimal, int>[] _paperReportsQuantityAndUdcNumber;

        public KeyValuePair<decimal, int> _paperReportRowTotal;

        private ProductModel _reportProductModel;

        private string _transactionDocumentNumber;

        private string _documentDate;

        private string _issueDate;

        private string _transactionDescription;

        private string _transactionStatus;

        private bool _isLoadedQuantityVisible;

        /// <summary>
        /// Null until LoadLoadedQuantity runs; LoadedQuantity reads null as 0.
        /// </summary>
        private decimal? _loadedQuantity;

        private decimal? _loadedAlternativeQuantity;

        public decimal _totalLoadedQuantity;

        public decimal _totalLoadedAlternativeQuantity;

        private bool _isUnloadedQuantityVisible;

        /// <summary>
        /// Null until LoadUnloadedQuantity runs; UnloadedQuantity reads null as 0.
        /// </summary>
        private decimal? _unloadedQuantity;

        private decimal? _unloadedAlternativeQuantity;

        public decimal _totalUnloadedQuantity;

        public decimal _totalUnloadedAlternativeQuantity;

        private decimal _balance;

        private decimal _balancePerUnit;

        private decimal? _loadValuePerUnit;

        private decimal _alternativeBalance;

        private decimal _alternativeBalancePerUnit;

        private decimal _initialBalance;

        private decimal _alternativeInitialBalance;

        private bool _shouldSeeInitialBalance;

        private bool _shouldSeeBalance;

        private bool _shouldSeeHolderDetail;

        private decimal? _expensePerUnit;

        private decimal _initialPricePerUnit;

        private decimal _loadPricePerUnit;

        private decimal _unloadPricePerUnit;

        private bool _isStockLoading;

        private int _totalPallets;

        private int _palletIndex;

        public string FormattedMainQuantity
        {
            get
            {
                // Math.Floor rounds toward minus infinity, so 12.7 shows "12" and -12.3 shows
                // "-13".
                return Math.Floor(base.Entity.MainQuantity).ToString();
            }
        }

        public SalesOrderRowModel SalesOrderRowModel
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                if (!MathExtensions.IsNullOrZero(base.Entity.DeliveryId))
                {
                    // The delivery is read only for its sales order row id. That row is then
                    // loaded with its Order, so the returned model carries the order header.
                    Delivery delivery = erpDatabaseContainer.Deliveries.Where((Delivery x) => x.Id == Entity.DeliveryId).FirstOrDefault();
                    SalesOrderRow salesOrderRow = erpDatabaseContainer.SalesOrderRows.Include("Order").Where((SalesOrderRow x) => x.Id == delivery.SalesOrderRowId).FirstOrDefault();
                    if (salesOrderRow != null)
                    {
                        return new SalesOrderRowModel(salesOrderRow);
                    }
                }

                // A row without a delivery, or without a matching sales order row, gives null.
                return null;
            }
        }

        public Quality Quality
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The product's own quality, when it has one, is returned as it is.
                Quality qualityFromProduct = QualityHelper.GetQualityFromProduct(erpDatabaseContainer, base.Entity.ProductId);
                // When the product itself has no quality, a finished good under the Rennebex
                // customisation takes the production quality from its BOM detail. This needs extra
                // database round trips through Product and BomDetail.
                if (qualityFromProduct == null && CustomizedCode.IsRennebex() && Product.ProductGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood)
                {
                    // Product and BomDetail each open their own context. A product with no BOM
                    // detail gives null.
                    return BomDetail?.ProductionQuality;
                }

                return qualityFromProduct;
            }
        }

        public QualitySupplier QualitySupplier
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // When the row comes from a purchase order, the supplier quality set on that live
                // purchase order row wins.
                if (base.Entity.PurchaseOrderRowId.HasValue)
                {
                    QualitySupplier qualitySupplier = erpDatabaseContainer.PurchaseOrderRows.Where((PurchaseOrderRow x) => !x.IsDeleted && x.Id == Entity.PurchaseOrderRowId && x.QualitySupplierId != null).Select((PurchaseOrderRow x) => x.QualitySupplier).FirstOrDefault();
                    if (qualitySupplier != null)
                    {
                        return qualitySupplier;
                    }
                }

                // Otherwise the supplier on the transaction header and the row's Quality together
                // select a live quality supplier record. Both must be present.
                int? supplierId = erpDatabaseContainer.ProductTransactions.Where((ProductTransaction x) => x.Id == Entity.ProductTransactionId).Select((ProductTransaction x) => x.SupplierId).FirstOrDefault();
                if (!supplierId.IsNullOrZero())
                {
                    // Quality opens its own context and may make further queries of its own.
                    Quality quality = Quality;
                    if (quality != null)
                    {
                        return erpDatabaseContainer.QualitySuppliers.Where((QualitySupplier x) => x.SupplierId == supplierId && x.QualityId == quality.Id && !x.IsDeleted).FirstOrDefault();
                    }
                }

                // Null when neither path finds a record.
                return null;
            }
        }

        public string FullName
        {
            get
            {
                // A row not yet attached to a transaction has no full name, and no query is made.
                if (MathExtensions.IsNullOrZero(base.Entity.ProductTransactionId))
                {
                    return string.Empty;
                }

                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The :00 format pads the row number to two digits: document B-15 with row 3 gives
                // "B-15.03", while row 123 stays "123".
                return erpDatabaseContainer.ProductTransactions.Where((ProductTransaction x) => x.Id == Entity.ProductTransactionId).AsNoTracking().FirstOrDefault().DocumentNumber + "." + $"{base.Entity.RowNumber:00}";
            }
        }

        /// <summary>
        /// Like the lookups below, it returns an untracked copy from a context that is gone on
        /// return. Read only the included paths, and save changes to it elsewhere.
        /// </summary>
        public PurchaseOrderRow PurchaseOrderRow
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.PurchaseOrderRows.Include("PurchaseOrder").Include("PurchaseOrder.Supplier").Where((PurchaseOrderRow x) => x.Id == Entity.PurchaseOrderRowId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Loaded with the order and its customer, so both can be read from the detached copy.
        /// </summary>
        public ProductionOrderRow ProductionOrderRow
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.ProductionOrderRows.Include("Order").Include("Order.Customer").Where((ProductionOrderRow x) => x.Id == Entity.ProductionOrderRowId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Loaded with the sales order row, its order and the customer, for reading once detached.
        /// </summary>
        public Delivery Delivery
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.Deliveries.Include("SalesOrderRow").Include("SalesOrderRow.Order").Include("SalesOrderRow.Order.Customer")
                    .Where((Delivery x) => x.Id == Entity.DeliveryId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Includes the product group and its material. TripValue and Quality read
        /// ProductGroup.Material.ProductTypeId through it.
        /// </summary>
        public Product Product
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.Products.Include("ProductGroup.Material").Where((Product x) => x.Id == Entity.ProductId)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Null when the row has no category or the id matches no record.
        /// </summary>
        public ProductCategory ProductCategory
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.ProductCategories.Where((ProductCategory x) => x.Id == Entity.ProductCategoryId).AsNoTracking()
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// The unit lookups query MeasureUnits by the matching id on the entity, and give null when
        /// none matches.
        /// </summary>
        public MeasureUnit MainMeasureUnit
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.MeasureUnits.Where((MeasureUnit x) => x.Id == Entity.MainMeasureUnitId).AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public MeasureUnit AlternativeMeasureUnit
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.MeasureUnits.Where((MeasureUnit x) => x.Id == Entity.AlternativeMeasureUnitId).AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public MeasureUnit InvoiceMeasureUnit
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                return erpDatabaseContainer.MeasureUnits.Where((MeasureUnit x) => x.Id == Entity.InvoiceMeasureUnitId).AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public decimal StandardPrice
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                Product product = erpDatabaseContainer.Products.Where((Product x) => x.Id == Entity.ProductId).AsNoTracking().FirstOrDefault();
                if (product != null)
                {
                    return product.StandardPrice;
                }

                // A row with no matching product has a standard price of 0.
                return decimal.Zero;
            }
        }

        public int QuantityFromBomRouting
        {
            get
            {
                // Applies only when the setting is on and the row has a product; otherwise the
                // result is 0.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldTransformationUseBomPalletQuantity") && !MathExtensions.IsNullOrZero(base.Entity.ProductId))
                {
                    using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // First choice: the routing of the first live component that uses this
                    // product, if it sets a non-zero quantity per pallet.
                    BomRouting bomRouting = erpDatabaseContainer.BomComponents.Where((BomComponent x) => x.ProductId == Entity.ProductId && !x.IsDeleted).Include("BomRouting").Select((BomComponent x) => x.BomRouting)
                        .FirstOrDefault();
                    if (bomRouting != null && !bomRouting.QuantityPerPallet.IsNullOrZero())
                    {
                        return bomRouting.QuantityPerPallet.Value;
                    }

                    // Fallback: the BOM of that component, loaded with all its components'
                    // routings.
                    Bom bom = erpDatabaseContainer.BomComponents.Where((BomComponent x) => x.ProductId == Entity.ProductId && !x.IsDeleted).Include("Bom.BomComponents.BomRouting").FirstOrDefault()?.Bom;
                    if (bom != null)
                    {
                        // Among routed components, the one last in Sequence order decides.
                        // Example: sequences 10, 20 and 30 take the quantity of the 30 routing. No
                        // routed component, or a null quantity, gives 0.
                        return bom.BomComponents.Where((BomComponent x) => x.BomRoutingId.HasValue).OrderBy((BomComponent x) => x.BomRouting.Sequence).ToList()
                            .LastOrDefault()?.BomRouting.QuantityPerPallet ?? 0;
                    }
                }

                return 0;
            }
        }

        public decimal TripM3
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The routing last in Sequence order among the routed components of any BOM for
                // this product. The ordering runs in the database, and the last item is taken in
                // memory.
                BomRouting bomRouting = erpDatabaseContainer.BomComponents.Where((BomComponent x) => x.BomRouting != null && x.Bom.ProductId == Entity.ProductId).OrderBy((BomComponent x) => x.BomRouting.Sequence).Select((BomComponent x) => x.BomRouting)
                    .ToList()
                    .LastOrDefault();
                if (bomRouting != null)
                {
                    // The three pallet dimensions are multiplied, with missing ones as 0, and
                    // divided by 1,000,000,000. Example: 1200, 800 and 1000 give 0.96; with
                    // UdcNumber 10 the result is 9.6. A single missing dimension makes the result
                    // 0.
                    decimal num = (decimal)(bomRouting.PalletOverallWidth ?? 0) * (decimal)(bomRouting.PalletOverallLength ?? 0) * (decimal)(bomRouting.PalletOverallHeight ?? 0) / new decimal(1000000000);
                    return num * base.Entity.UdcNumber;
                }

                // A product with no routed BOM component gives 0.
                return decimal.Zero;
            }
        }

        public decimal TripValue
        {
            get
            {
                int finishedGood = ProductGroupProductTypes.FinishedGood;
                // Only finished goods have a trip value. Each read of Product opens its own
                // context.
                if (Product.ProductGroup.Material.ProductTypeId == finishedGood)
                {
                    // A finished good with no invoice value per unit, but tied to a delivery or a
                    // production order, takes TransferAmount. Any other finished good takes
                    // Amount.
                    if (MathExtensions.IsNullOrZero(base.Entity.InvoiceValuePerUnit) && (!MathExtensions.IsNullOrZero(base.Entity.DeliveryId) || !MathExtensions.IsNullOrZero(base.Entity.ProductionOrderRowId)))
                    {
                        return TransferAmount;
                    }

                    return Amount;
                }

                return decimal.Zero;
            }
        }

        public decimal TransformationMainQuantity
        {
            get
            {
                // Read as a magnitude; the sign is kept only in the entity.
                return Math.Abs(base.Entity.MainQuantity);
            }
            set
            {
                // Example: setting -8 stores +8 when a location is available and -8 when not. Both
                // transformation quantities raise a change, since they share the same sign rule.
                base.Entity.MainQuantity = Math.Abs(value) * (IsDepositLocationAvailable ? 1 : (-1));
                NotifyPropertyChanged("TransformationMainQuantity");
                NotifyPropertyChanged("TransformationAlternativeQuantity");
            }
        }

        public decimal TransformationAlternativeQuantity
        {
            get
            {
                return Math.Abs(base.Entity.AlternativeQuantity);
            }
            set
            {
                // Same sign rule as the main quantity: the input's own sign is discarded, and
                // IsDepositLocationAvailable alone decides it.
                base.Entity.AlternativeQuantity = Math.Abs(value) * (IsDepositLocationAvailable ? 1 : (-1));
                NotifyPropertyChanged("TransformationAlternativeQuantity");
                NotifyPropertyChanged("TransformationMainQuantity");
            }
        }

        /// <summary>
        /// Reads the entity's Product navigation, not the Product property, so it makes no query of
        /// its own here.
        /// </summary>
        public bool HasDescription2 => !string.IsNullOrEmpty(base.Entity.Product.Description2);

        public bool HasDescription3 => !string.IsNullOrEmpty(base.Entity.Product.Description3);

        public Product ProductAsync
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // The same query as Product, but without AsNoTracking. The context is still
                // disposed on return.
                return erpDatabaseContainer.Products.Include("ProductGroup.Material").Where((Product x) => x.Id == Entity.ProductId).FirstOrDefault();
            }
        }

        public List<ProductTransactionRowPallet> ProductTransactionRowPallets
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Queried by the row's saved id, so an unsaved row gets no links and links added
                // in memory are not included. Deleted links are filtered out.
                return erpDatabaseContainer.ProductTransactionRowPallets.Include("Pallet").Where((ProductTransactionRowPallet x) => x.ProductTransactionRowId == Entity.Id && !x.IsDeleted).ToList();
            }
        }

        public BomDetail BomDetail
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Lazy loading is turned off, so only the four included paths are filled on the
                // returned object.
                erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
                // Takes the first detail of any BOM for the product. With several, which one comes
                // back depends on the database, since there is no ordering.
                return erpDatabaseContainer.BomDetails.Include("Bom").Include("Bom.Product").Include("ProductionQuality").Include("RequestQuality")
                    .Where((BomDetail x) => x.Bom.ProductId == Entity.ProductId)
                    .FirstOrDefault();
            }
        }

        public Certification Certification
        {
            get
            {
                using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                // Only a live certification is returned; a deleted one gives null.
                return erpDatabaseContainer.Certifications.Where((Certification x) => x.Id == Entity.CertificationId && !x.IsDeleted).FirstOrDefault();
            }
        }

        public string CertificationRegistrationCode => AppSettings.GetValue("AdministrativeInformations.HeadquartersInformation.CertificationRegistrationCode");

        public string CertificationCodeDescription
        {
            get
            {
                // Reads the entity's Certification navigation, not the Certification property
                // above, so it applies no deleted filter.
                if (base.Entity.Certification != null)
                {
                    return base.Entity.Certification.Code + " - " + base.Entity.Certification.Description;
                }

                return string.Empty;
            }
        }

        public string DeclarationFullName
        {
            get
            {
                // Code and description are joined even when one of them is empty, unlike
                // HolderFullName.
                if (base.Entity.Declaration != null)
                {
                    return base.Entity.Declaration.Code + " - " + base.Entity.Declaration.Description;
                }

                return string.Empty;
            }
        }

        public List<Note> DeliveryNotes
        {
            get
            {
                List<Note> collection;
                if (!MathExtensions.IsNullOrZero(base.Entity.DeliveryId))
                {
                    using DeliveryModel deliveryModel = new DeliveryModel(base.Entity.Delivery);
                    collection = deliveryModel.PrintableNotes.ToList();
                }
                else
                {
                    // A row without a delivery gets a new empty list, never null.
                    return new List<Note>();
                }

                return collection;
            }
        }
    

        /// <summary>
        /// The rows of the cleaner report: the live rows of the live documents whose number holds
        /// the one given, of the product (else of the group), of the customer and dated in the
        /// period given; a filter left empty takes every row, the end day counts whole.
        /// </summary>
        public static IQueryable<ProductTransactionRow> WhereCleanerReport(IQueryable<ProductTransactionRow> rows, string documentNumber, int? productGroupId, int? productId, int? customerId, DateTime? startDate, DateTime? endDate)
        {
            // Deleted rows, and rows of deleted documents, are always excluded, whatever filters
            // follow.
            rows = rows.Where(x => !x.IsDeleted && !x.ProductTransaction.IsDeleted);
            if (!string.IsNullOrWhiteSpace(documentNumber))
            {
                // The number is trimmed, then matched as a substring: " 15 " finds both A15 and
                // 150.
                var number = documentNumber.Trim();
                rows = rows.Where(x => x.ProductTransaction.DocumentNumber.Contains(number));
            }
            // A product id takes priority over a group id. When both are null or 0, products are
            // not filtered.
            if (!MathExtensions.IsNullOrZero(productId))
                rows = rows.Where(x => x.ProductId == productId);
            else if (!MathExtensions.IsNullOrZero(productGroupId))
                rows = rows.Where(x => x.Product.ProductGroupId == productGroupId);
            if (!MathExtensions.IsNullOrZero(customerId))
                rows = rows.Where(x => x.ProductTransaction.CustomerId == customerId);
            if (startDate.HasValue)
            {
                // The time of day is dropped, so the whole start day is included.
                var from = startDate.Value.Date;
                rows = rows.Where(x => x.ProductTransaction.DocumentDate >= from);
            }
            if (endDate.HasValue)
            {
                // The end day counts whole: an end at 14:00 becomes midnight of the next day, and
                // the comparison is strict.
                var to = endDate.Value.Date.AddDays(1);
                rows = rows.Where(x => x.ProductTransaction.DocumentDate < to);
            }
            // Still a query: nothing runs until the caller enumerates it, and the caller may add
            // further filters.
            return rows;
        }
    }
}
