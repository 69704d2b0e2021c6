using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductionOrderRow : BaseEntity
    {
        private bool _blockedByPlanning;
        private int? _certificationId;
        private int _contractRowId;
        private string _customerReference;
        private DateTime? _customerReferenceDate;
        private int? _customerReferenceRow;
        private DateTime? _databaseProductionDate;
        private bool? _databaseShouldSync;
        private int? _declarationId;
        private decimal? _discount1;
        private decimal? _discount2;
        private int? _estimateId;
        private bool? _hasProducedQuantity;
        private bool? _hasProductionPlanningStatus;
        private bool _isClosed;
        private bool? _isProductToAssembly;
        private int _jobNumber;
        private int _jobRowNumber;
        private decimal? _maximumOverrun;
        private decimal? _minimumOverrun;
        private int? _orderId;
        private int? _orderLeadTimeProductId;
        private decimal _orderedQuantity;
        private decimal _originalQuantity;
        private int _originalRollProductId;
        private decimal _producedQuantity;
        private int _productId;
        private DateTime _productionDate;
        private int _productionOrderId;
        private int _productionOrderRowRoutingsModeId;
        private int? _productionOrderRowRoutingsModeIdComboBoxItemId;
        private DateTime? _productionPlanningDateTime;
        private decimal _productionQuantity;
        private int? _qualityId;
        private decimal _quantity;
        private int? _requirementId;
        private decimal _requirementQuantity;
        private string _requirements;
        private int _rowNumber;
        private int? _salesOrderRowId;
        private int _sheetLength;
        private int _sheetWidth;
        private decimal? _shippingQuantity;
        private bool _shouldSync;
        private decimal _stocksReportAllDepositsStock;
        private decimal? _stocksReportProducedQuantity;
        private decimal? _stocksReportShippingQuantity;
        private int? _successorProductionOrderRowId;
        private string _thirdPartyCustomerAddress;
        private string _thirdPartyCustomerLocation;
        private string _thirdPartyCustomerName;
        private int? _toolId;
        private decimal? _appliedRatio;
        private int _quoteRowId;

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
            set { SetProperty(ref _blockedByPlanning, value, nameof(BlockedByPlanning)); }
        }

        public int? CertificationId
        {
            get { return _certificationId; }
            set { SetProperty(ref _certificationId, value, nameof(CertificationId)); }
        }

        public int ContractRowId
        {
            get { return _contractRowId; }
            set { SetProperty(ref _contractRowId, value, nameof(ContractRowId)); }
        }

        public string CustomerReference
        {
            get { return _customerReference; }
            set { SetProperty(ref _customerReference, value, nameof(CustomerReference)); }
        }

        public DateTime? CustomerReferenceDate
        {
            get { return _customerReferenceDate; }
            set { SetProperty(ref _customerReferenceDate, value, nameof(CustomerReferenceDate)); }
        }

        public int? CustomerReferenceRow
        {
            get { return _customerReferenceRow; }
            set { SetProperty(ref _customerReferenceRow, value, nameof(CustomerReferenceRow)); }
        }

        public DateTime? DatabaseProductionDate
        {
            get { return _databaseProductionDate; }
            set { SetProperty(ref _databaseProductionDate, value, nameof(DatabaseProductionDate)); }
        }

        public bool? DatabaseShouldSync
        {
            get { return _databaseShouldSync; }
            set { SetProperty(ref _databaseShouldSync, value, nameof(DatabaseShouldSync)); }
        }

        public int? DeclarationId
        {
            get { return _declarationId; }
            set { SetProperty(ref _declarationId, value, nameof(DeclarationId)); }
        }

        public decimal? Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value, nameof(Discount1)); }
        }

        public decimal? Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value, nameof(Discount2)); }
        }

        public int? EstimateId
        {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value, nameof(EstimateId)); }
        }

        public bool? HasProducedQuantity
        {
            get { return _hasProducedQuantity; }
            set { SetProperty(ref _hasProducedQuantity, value, nameof(HasProducedQuantity)); }
        }

        public bool? HasProductionPlanningStatus
        {
            get { return _hasProductionPlanningStatus; }
            set { SetProperty(ref _hasProductionPlanningStatus, value, nameof(HasProductionPlanningStatus)); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value, nameof(IsClosed)); }
        }

        public bool? IsProductToAssembly
        {
            get { return _isProductToAssembly; }
            set { SetProperty(ref _isProductToAssembly, value, nameof(IsProductToAssembly)); }
        }

        public int JobNumber
        {
            get { return _jobNumber; }
            set { SetProperty(ref _jobNumber, value, nameof(JobNumber)); }
        }

        public int JobRowNumber
        {
            get { return _jobRowNumber; }
            set { SetProperty(ref _jobRowNumber, value, nameof(JobRowNumber)); }
        }

        public decimal? MaximumOverrun
        {
            get { return _maximumOverrun; }
            set { SetProperty(ref _maximumOverrun, value, nameof(MaximumOverrun)); }
        }

        public decimal? MinimumOverrun
        {
            get { return _minimumOverrun; }
            set { SetProperty(ref _minimumOverrun, value, nameof(MinimumOverrun)); }
        }

        public int? OrderId
        {
            get { return _orderId; }
            set { SetProperty(ref _orderId, value, nameof(OrderId)); }
        }

        public int? OrderLeadTimeProductId
        {
            get { return _orderLeadTimeProductId; }
            set { SetProperty(ref _orderLeadTimeProductId, value, nameof(OrderLeadTimeProductId)); }
        }

        public decimal OrderedQuantity
        {
            get { return _orderedQuantity; }
            set { SetProperty(ref _orderedQuantity, value, nameof(OrderedQuantity)); }
        }

        public decimal OriginalQuantity
        {
            get { return _originalQuantity; }
            set { SetProperty(ref _originalQuantity, value, nameof(OriginalQuantity)); }
        }

        public int OriginalRollProductId
        {
            get { return _originalRollProductId; }
            set { SetProperty(ref _originalRollProductId, value, nameof(OriginalRollProductId)); }
        }

        public decimal ProducedQuantity
        {
            get { return _producedQuantity; }
            set { SetProperty(ref _producedQuantity, value, nameof(ProducedQuantity)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public DateTime ProductionDate
        {
            get { return _productionDate; }
            set { SetProperty(ref _productionDate, value, nameof(ProductionDate)); }
        }

        public int ProductionOrderId
        {
            get { return _productionOrderId; }
            set { SetProperty(ref _productionOrderId, value, nameof(ProductionOrderId)); }
        }

        public int ProductionOrderRowRoutingsModeId
        {
            get { return _productionOrderRowRoutingsModeId; }
            set { SetProperty(ref _productionOrderRowRoutingsModeId, value, nameof(ProductionOrderRowRoutingsModeId)); }
        }

        public int? ProductionOrderRowRoutingsModeIdComboBoxItemId
        {
            get { return _productionOrderRowRoutingsModeIdComboBoxItemId; }
            set { SetProperty(ref _productionOrderRowRoutingsModeIdComboBoxItemId, value, nameof(ProductionOrderRowRoutingsModeIdComboBoxItemId)); }
        }

        public DateTime? ProductionPlanningDateTime
        {
            get { return _productionPlanningDateTime; }
            set { SetProperty(ref _productionPlanningDateTime, value, nameof(ProductionPlanningDateTime)); }
        }

        public decimal ProductionQuantity
        {
            get { return _productionQuantity; }
            set { SetProperty(ref _productionQuantity, value, nameof(ProductionQuantity)); }
        }

        public int? QualityId
        {
            get { return _qualityId; }
            set { SetProperty(ref _qualityId, value, nameof(QualityId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int? RequirementId
        {
            get { return _requirementId; }
            set { SetProperty(ref _requirementId, value, nameof(RequirementId)); }
        }

        public decimal RequirementQuantity
        {
            get { return _requirementQuantity; }
            set { SetProperty(ref _requirementQuantity, value, nameof(RequirementQuantity)); }
        }

        public string Requirements
        {
            get { return _requirements; }
            set { SetProperty(ref _requirements, value, nameof(Requirements)); }
        }

        public int RowNumber
        {
            get { return _rowNumber; }
            set { SetProperty(ref _rowNumber, value, nameof(RowNumber)); }
        }

        public int? SalesOrderRowId
        {
            get { return _salesOrderRowId; }
            set { SetProperty(ref _salesOrderRowId, value, nameof(SalesOrderRowId)); }
        }

        public int SheetLength
        {
            get { return _sheetLength; }
            set { SetProperty(ref _sheetLength, value, nameof(SheetLength)); }
        }

        public int SheetWidth
        {
            get { return _sheetWidth; }
            set { SetProperty(ref _sheetWidth, value, nameof(SheetWidth)); }
        }

        public decimal? ShippingQuantity
        {
            get { return _shippingQuantity; }
            set { SetProperty(ref _shippingQuantity, value, nameof(ShippingQuantity)); }
        }

        public bool ShouldSync
        {
            get { return _shouldSync; }
            set { SetProperty(ref _shouldSync, value, nameof(ShouldSync)); }
        }

        public decimal StocksReportAllDepositsStock
        {
            get { return _stocksReportAllDepositsStock; }
            set { SetProperty(ref _stocksReportAllDepositsStock, value, nameof(StocksReportAllDepositsStock)); }
        }

        public decimal? StocksReportProducedQuantity
        {
            get { return _stocksReportProducedQuantity; }
            set { SetProperty(ref _stocksReportProducedQuantity, value, nameof(StocksReportProducedQuantity)); }
        }

        public decimal? StocksReportShippingQuantity
        {
            get { return _stocksReportShippingQuantity; }
            set { SetProperty(ref _stocksReportShippingQuantity, value, nameof(StocksReportShippingQuantity)); }
        }

        public int? SuccessorProductionOrderRowId
        {
            get { return _successorProductionOrderRowId; }
            set { SetProperty(ref _successorProductionOrderRowId, value, nameof(SuccessorProductionOrderRowId)); }
        }

        public string ThirdPartyCustomerAddress
        {
            get { return _thirdPartyCustomerAddress; }
            set { SetProperty(ref _thirdPartyCustomerAddress, value, nameof(ThirdPartyCustomerAddress)); }
        }

        public string ThirdPartyCustomerLocation
        {
            get { return _thirdPartyCustomerLocation; }
            set { SetProperty(ref _thirdPartyCustomerLocation, value, nameof(ThirdPartyCustomerLocation)); }
        }

        public string ThirdPartyCustomerName
        {
            get { return _thirdPartyCustomerName; }
            set { SetProperty(ref _thirdPartyCustomerName, value, nameof(ThirdPartyCustomerName)); }
        }


        public int? ToolId
        {
            get { return _toolId; }
            set { SetProperty(ref _toolId, value, nameof(ToolId)); }
        }

        public decimal? AppliedRatio
        {
            get { return _appliedRatio; }
            set { SetProperty(ref _appliedRatio, value, nameof(AppliedRatio)); }
        }

        public int QuoteRowId
        {
            get { return _quoteRowId; }
            set { SetProperty(ref _quoteRowId, value, nameof(QuoteRowId)); }
        }

        public virtual Certification Certification { get; set; }
        public virtual ContractRow ContractRow { get; set; }
        public virtual Declaration Declaration { get; set; }
        public virtual Order Order { get; set; }
        public virtual Product Product { get; set; }
        public virtual ComboBoxItem ProductionOrderRowRoutingsModeIdComboBoxItem { get; set; }
        public virtual Quality Quality { get; set; }
        public virtual ObservableCollection<Delivery> Deliveries { get; set; }
        public virtual ObservableCollection<Pallet> Pallets { get; set; }
        public virtual ObservableCollection<ProductTransactionRow> ProductTransactionRows { get; set; }
        public virtual ObservableCollection<ProductionOrderRowLot> ProductionOrderRowLots { get; set; }
        public virtual ObservableCollection<ProductionOrderRowRoutingStatus> ProductionOrderRowRoutingStatus { get; set; }
        public virtual ObservableCollection<ProductionOrderRowRouting> ProductionOrderRowRoutings { get; set; }
        public virtual ObservableCollection<ReservationRow> ReservationRows { get; set; }
        public virtual Estimate Estimate { get; set; }
        public virtual ProductionOrderRow SuccessorProductionOrderRow { get; set; }
        public virtual Tool Tool { get; set; }
    }
}
