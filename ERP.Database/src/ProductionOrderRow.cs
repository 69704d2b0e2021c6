/*
 * Holds one production order row as plain data: which product, how much of it, when, and under
 * which quality, certification and tool, plus links to its contract row, order, estimate, sales
 * order row, quote row and successor row. Every scalar setter passes its private field by
 * reference to SetProperty from BaseEntity. No value is computed from another here: the quantity
 * fields, the Database-prefixed fields and the StocksReport fields are each set on their own. The
 * constructor gives every collection an empty ObservableCollection.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A production order row: product, quantities, dates, quality and routings, with its deliveries and pallets.
    /// </summary>
    public class ProductionOrderRow : BaseEntity
    {
        /// <summary>
        /// Plain bools such as BlockedByPlanning, IsClosed and ShouldSync start false on a new row.
        /// Their bool? neighbours (DatabaseShouldSync, HasProducedQuantity,
        /// HasProductionPlanningStatus, IsProductToAssembly) start null, so code reading them has
        /// to handle three states.
        /// </summary>
        private bool _blockedByPlanning;
        private int? _certificationId;
        /// <summary>
        /// A non-nullable int with a ContractRow reference, so a new row reads 0 here.
        /// OriginalRollProductId and QuoteRowId are also plain ints that default to 0, and they
        /// have no reference property.
        /// </summary>
        private int _contractRowId;
        private string _customerReference;
        /// <summary>
        /// The customer reference date and row number are nullable, so a row can carry a
        /// CustomerReference string without either of them.
        /// </summary>
        private DateTime? _customerReferenceDate;
        private int? _customerReferenceRow;
        /// <summary>
        /// Kept beside the non-nullable ProductionDate, as DatabaseShouldSync is kept beside
        /// ShouldSync. These are separate fields, and setting one of a pair leaves the other
        /// unchanged.
        /// </summary>
        private DateTime? _databaseProductionDate;
        private bool? _databaseShouldSync;
        private int? _declarationId;
        /// <summary>
        /// The discounts are nullable here, unlike those in ProductCategoryDiscount, so null means
        /// that no discount was given.
        /// </summary>
        private decimal? _discount1;
        private decimal? _discount2;
        private int? _estimateId;
        private bool? _hasProducedQuantity;
        private bool? _hasProductionPlanningStatus;
        private bool _isClosed;
        private bool? _isProductToAssembly;
        /// <summary>
        /// JobNumber, JobRowNumber and RowNumber are plain ints that default to 0. No uniqueness or
        /// order among rows is checked here.
        /// </summary>
        private int _jobNumber;
        private int _jobRowNumber;
        /// <summary>
        /// The overruns are optional decimals. No ordering is checked, so a minimum of 10 with a
        /// maximum of 5 is stored exactly as given.
        /// </summary>
        private decimal? _maximumOverrun;
        private decimal? _minimumOverrun;
        private int? _orderId;
        private int? _orderLeadTimeProductId;
        /// <summary>
        /// The quantity fields are independent decimals. For example, a Quantity of 1000 and a
        /// ProducedQuantity of 1200 are both kept as set, because no quantity here caps or is
        /// derived from another.
        /// </summary>
        private decimal _orderedQuantity;
        private decimal _originalQuantity;
        private int _originalRollProductId;
        private decimal _producedQuantity;
        private int _productId;
        /// <summary>
        /// Not nullable, so a new row reads DateTime.MinValue until it is assigned.
        /// </summary>
        private DateTime _productionDate;
        private int _productionOrderId;
        /// <summary>
        /// The mode is a plain int, while the id of its combo box item is nullable and matches the
        /// ProductionOrderRowRoutingsModeIdComboBoxItem reference. Setting one does not update the
        /// other.
        /// </summary>
        private int _productionOrderRowRoutingsModeId;
        private int? _productionOrderRowRoutingsModeIdComboBoxItemId;
        private DateTime? _productionPlanningDateTime;
        private decimal _productionQuantity;
        private int? _qualityId;
        private decimal _quantity;
        /// <summary>
        /// RequirementId is optional, RequirementQuantity is a plain decimal that defaults to 0m,
        /// and Requirements is free text; none of them depends on the others.
        /// </summary>
        private int? _requirementId;
        private decimal _requirementQuantity;
        private string _requirements;
        private int _rowNumber;
        private int? _salesOrderRowId;
        /// <summary>
        /// The sheet sizes are ints, so they hold whole numbers and read 0 on a new row.
        /// </summary>
        private int _sheetLength;
        private int _sheetWidth;
        private decimal? _shippingQuantity;
        private bool _shouldSync;
        /// <summary>
        /// StocksReportAllDepositsStock is not nullable and reads 0m by default, while the produced
        /// and shipping StocksReport values are nullable.
        /// </summary>
        private decimal _stocksReportAllDepositsStock;
        private decimal? _stocksReportProducedQuantity;
        private decimal? _stocksReportShippingQuantity;
        /// <summary>
        /// Points at another record of this same type, matching the SuccessorProductionOrderRow
        /// reference, so rows can form a chain; null means that no successor is set.
        /// </summary>
        private int? _successorProductionOrderRowId;
        /// <summary>
        /// The third-party customer's address, location and name are stored as free text on the
        /// row, with no Customer reference behind them.
        /// </summary>
        private string _thirdPartyCustomerAddress;
        private string _thirdPartyCustomerLocation;
        private string _thirdPartyCustomerName;
        private int? _toolId;
        /// <summary>
        /// Nullable, so null marks a row where no ratio was given, distinct from a ratio of 0.
        /// </summary>
        private decimal? _appliedRatio;
        private int _quoteRowId;

        /// <summary>
        /// Every collection is created here, so Add works on a new row without a null check. The
        /// public setters still allow any collection to be replaced.
        /// </summary>
        public ProductionOrderRow()
        {
            Deliveries = new ObservableCollection<Delivery>();
            Pallets = new ObservableCollection<Pallet>();
            ProductTransactionRows = new ObservableCollection<ProductTransactionRow>();
            ProductionOrderRowLots = new ObservableCollection<ProductionOrderRowLot>();
            ProductionOrderRowRoutingStatus = new ObservableCollection<ProductionOrderRowRoutingStatus>();
            ProductionOrderRowRoutings = new ObservableCollection<ProductionOrderRowRouting>();
            ReservationRows = new ObservableCollection<ReservationRow>();
        }

        public bool BlockedByPlanning
        {
            get { return _blockedByPlanning; }
            set { SetProperty(ref _blockedByPlanning, value); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value); }
        }

        public int ContractRowId
        {
            get { return _contractRowId; }
            set { SetProperty(ref _contractRowId, value); }
        }

        public string CustomerReference
        {
            get { return _customerReference; }
            set { SetProperty(ref _customerReference, value); }
        }

        public DateTime? CustomerReferenceDate
        {
            get { return _customerReferenceDate; }
            set { SetProperty(ref _customerReferenceDate, value); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value); }
        }

        public DateTime? DatabaseProductionDate
        {
            get { return _databaseProductionDate; }
            set { SetProperty(ref _databaseProductionDate, value); }
        }

        public bool? DatabaseShouldSync
        {
            get { return _databaseShouldSync; }
            set { SetProperty(ref _databaseShouldSync, value); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value); }
        }

        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value); }
        }

        public int? EstimateId
        {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value); }
        }

        public bool? HasProducedQuantity
        {
            get { return _hasProducedQuantity; }
            set { SetProperty(ref _hasProducedQuantity, value); }
        }

        public bool? HasProductionPlanningStatus
        {
            get { return _hasProductionPlanningStatus; }
            set { SetProperty(ref _hasProductionPlanningStatus, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public bool? IsProductToAssembly
        {
            get { return _isProductToAssembly; }
            set { SetProperty(ref _isProductToAssembly, value); }
        }

        public int JobNumber
        {
            get { return _jobNumber; }
            set { SetProperty(ref _jobNumber, value); }
        }

        public int JobRowNumber
        {
            get { return _jobRowNumber; }
            set { SetProperty(ref _jobRowNumber, value); }
        }

        public decimal? MaximumOverrun
        {
            get { return _maximumOverrun; }
            set { SetProperty(ref _maximumOverrun, value); }
        }

        public decimal? MinimumOverrun
        {
            get { return _minimumOverrun; }
            set { SetProperty(ref _minimumOverrun, value); }
        }

        public int? OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value); }
        }

        public int? OrderLeadTimeProductId
        {
            get { return _orderLeadTimeProductId; }
            set { SetProperty(ref _orderLeadTimeProductId, value); }
        }

        public decimal OrderedQuantity
        {
            get { return _orderedQuantity; }
            set { SetProperty(ref _orderedQuantity, value); }
        }

        public decimal OriginalQuantity
        {
            get { return _originalQuantity; }
            set { SetProperty(ref _originalQuantity, value); }
        }

        public int OriginalRollProductId
        {
            get { return _originalRollProductId; }
            set { SetProperty(ref _originalRollProductId, value); }
        }

        public decimal ProducedQuantity
        {
            get { return _producedQuantity; }
            set { SetProperty(ref _producedQuantity, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public DateTime ProductionDate
        {
            get { return _productionDate; }
            set { SetProperty(ref _productionDate, value); }
        }

        public int ProductionOrderId
        {
            get { return _productionOrderId; }
            set { SetProperty(ref _productionOrderId, value); }
        }

        /// <summary>
        /// Like the other scalar properties, this only reads its field or assigns it through
        /// SetProperty.
        /// </summary>
        public int ProductionOrderRowRoutingsModeId
        {
            get { return _productionOrderRowRoutingsModeId; }
            set { SetProperty(ref _productionOrderRowRoutingsModeId, value); }
        }

        public int? ProductionOrderRowRoutingsModeIdComboBoxItemId
        {
            get { return _productionOrderRowRoutingsModeIdComboBoxItemId; }
            set { SetProperty(ref _productionOrderRowRoutingsModeIdComboBoxItemId, value); }
        }

        public DateTime? ProductionPlanningDateTime
        {
            get { return _productionPlanningDateTime; }
            set { SetProperty(ref _productionPlanningDateTime, value); }
        }

        public decimal ProductionQuantity
        {
            get { return _productionQuantity; }
            set { SetProperty(ref _productionQuantity, value); }
        }

        public int? QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value); }
        }

        public decimal RequirementQuantity
        {
            get { return _requirementQuantity; }
            set { SetProperty(ref _requirementQuantity, value); }
        }

        public string Requirements
        {
            get { return _requirements; }
            set { SetProperty(ref _requirements, value); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value); }
        }

        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value); }
        }

        public int SheetLength
        {
            get { return _sheetLength; }
            set { SetProperty(ref _sheetLength, value); }
        }

        public int SheetWidth
        {
            get { return _sheetWidth; }
            set { SetProperty(ref _sheetWidth, value); }
        }

        public decimal? ShippingQuantity
        {
            get { return _shippingQuantity; }
            set { SetProperty(ref _shippingQuantity, value); }
        }

        public bool ShouldSync
        {
            get { return _shouldSync; }
            set { SetProperty(ref _shouldSync, value); }
        }

        public decimal StocksReportAllDepositsStock
        {
            get { return _stocksReportAllDepositsStock; }
            set { SetProperty(ref _stocksReportAllDepositsStock, value); }
        }

        public decimal? StocksReportProducedQuantity
        {
            get { return _stocksReportProducedQuantity; }
            set { SetProperty(ref _stocksReportProducedQuantity, value); }
        }

        public decimal? StocksReportShippingQuantity
        {
            get { return _stocksReportShippingQuantity; }
            set { SetProperty(ref _stocksReportShippingQuantity, value); }
        }

        public int? SuccessorProductionOrderRowId
        {
            get { return _successorProductionOrderRowId; }
            set { SetProperty(ref _successorProductionOrderRowId, value); }
        }

        public string ThirdPartyCustomerAddress
        {
            get { return _thirdPartyCustomerAddress; }
            set { SetProperty(ref _thirdPartyCustomerAddress, value); }
        }

        public string ThirdPartyCustomerLocation
        {
            get { return _thirdPartyCustomerLocation; }
            set { SetProperty(ref _thirdPartyCustomerLocation, value); }
        }

        public string ThirdPartyCustomerName
        {
            get { return _thirdPartyCustomerName; }
            set { SetProperty(ref _thirdPartyCustomerName, value); }
        }


        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value); }
        }

        public decimal? AppliedRatio
        {
            get { return _appliedRatio; }
            set { SetProperty(ref _appliedRatio, value); }
        }

        public int QuoteRowId
        {
            get { return _quoteRowId; }
            set { SetProperty(ref _quoteRowId, value); }
        }

        /// <summary>
        /// These references are virtual, so a derived type can override them. Each may be null
        /// whatever its id holds, because this class never loads them.
        /// </summary>
        public virtual Certification Certification { get; set; }
        public virtual ContractRow ContractRow { get; set; }
        public virtual Declaration Declaration { get; set; }
        public virtual Order Order { get; set; }
        public virtual Product Product { get; set; }
        public virtual ComboBoxItem ProductionOrderRowRoutingsModeIdComboBoxItem { get; set; }
        public virtual Quality Quality { get; set; }
        /// <summary>
        /// ObservableCollection reports rows being added or removed through CollectionChanged.
        /// Edits to properties inside a row are not reported by the collection itself.
        /// </summary>
        public virtual ObservableCollection<Delivery> Deliveries { get; set; }
        public virtual ObservableCollection<Pallet> Pallets { get; set; }
        public virtual ObservableCollection<ProductTransactionRow> ProductTransactionRows { get; set; }
        public virtual ObservableCollection<ProductionOrderRowLot> ProductionOrderRowLots { get; set; }
        public virtual ObservableCollection<ProductionOrderRowRoutingStatus> ProductionOrderRowRoutingStatus { get; set; }
        public virtual ObservableCollection<ProductionOrderRowRouting> ProductionOrderRowRoutings { get; set; }
        public virtual ObservableCollection<ReservationRow> ReservationRows { get; set; }
        public virtual Estimate Estimate { get; set; }
        /// <summary>
        /// A self-reference, reached through SuccessorProductionOrderRowId.
        /// </summary>
        public virtual ProductionOrderRow SuccessorProductionOrderRow { get; set; }
        public virtual Tool Tool { get; set; }
    }
}
