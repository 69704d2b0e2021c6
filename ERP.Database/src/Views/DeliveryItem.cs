/*
 * Holds one flat row of a delivery view: order, customer, destination, product, production
 * scheduling, trip and outbound-document values, each exposed through a plain get/set property. A
 * few text columns pack lists of records, and lazy getters split them into RoutingInfo lists that
 * are cached in private fields on first read. String properties then join those lists back into
 * single-line text, and MissingRoutingCycleString compares the planned routing with the real one.
 * The setters of the packed columns do not clear the caches, so those columns must be set before
 * any parsed property is first read. A few further read-only properties turn flags and truck
 * percentages into display text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Database.Views
{
    /// <summary>
    /// Id overrides the base member; every other property here is either a plain field wrapper or
    /// computed from other members of this class.
    /// </summary>
    public class DeliveryItem : BaseViewItem
    {
        /// <summary>
        /// One record split out of a packed text column; every member is a string, so values keep
        /// the exact text of the source, trimmed but never converted.
        /// </summary>
        public class RoutingInfo
        {
            /// <summary>
            /// Filled from the first segment of every record kind parsed below, planned routing,
            /// real routing and material lists alike.
            /// </summary>
            public string MachineCode { get; set; }
            /// <summary>
            /// Set only by ParsedRealRoutingCycle, from the second segment; records from every
            /// other parser leave it null.
            /// </summary>
            public string ScheduleStatus { get; set; }
            /// <summary>
            /// Set only by the four material parsers, from the second segment; routing records
            /// leave it null.
            /// </summary>
            public string ProductCode { get; set; }
            /// <summary>
            /// Kept as raw text from the third segment of a material record, so no numeric check or
            /// rounding happens; "100" and "100.00" stay different strings.
            /// </summary>
            public string Quantity { get; set; }
            public string Udc { get; set; }
            /// <summary>
            /// Set only by the two ordered-material parsers, from the fourth segment, and kept as
            /// written with no date parsing or culture conversion.
            /// </summary>
            public string DeliveryDate { get; set; }
        }

        #region Fields
        /// <summary>
        /// Backing fields: one per simple property, with nullable types wherever the property
        /// exposes a nullable value.
        /// </summary>
        private int _id;
        private int _customerId;
        private int? _supplierId;
        private int? _depositId;
        private int? _destinationId;
        private int? _plantId;
        private int _cityId;
        private int? _transportAreaId;
        private int _deliveryModeId;
        private int _productId;
        private int _productGroupId;
        private int? _productCategoryId;
        private string _deliveryModeCode;
        private string _deliveryModeDescription;
        private string _transportAreaDescription;
        private string _orderCustomerCode;
        private string _orderCustomerName1;
        private string _orderCustomerName2;
        private string _orderCustomerName3;
        private string _holderCode;
        private string _holderName1;
        private string _holderName2;
        private string _holderName3;
        private string _destinationCode;
        private string _destinationName;
        private string _destinationName2;
        private string _destinationName3;
        private string _destinationAddress;
        private string _destinationCap;
        private string _destinationCity;
        /// <summary>
        /// Plain stored flag; IsLate_Export reads it to produce localized yes/no text.
        /// </summary>
        private bool _isLate;
        private string _orderFullName;
        private string _orderReference;
        private string _productCode;
        private string _productDescription1;
        private string _productDescription2;
        private string _productDescription3;
        private string _holderProductReference;
        /// <summary>
        /// Stored as given; nothing in this class rounds Price or any quantity with DecimalsNumber
        /// or PriceDecimalsNumber.
        /// </summary>
        private int _decimalsNumber;
        private int _priceDecimalsNumber;
        private decimal _price;
        private decimal _orderRowQuantity;
        /// <summary>
        /// ShippingQuantity is an int while OrderRowQuantity is a decimal, so the two are not
        /// directly comparable without a conversion.
        /// </summary>
        private int _shippingQuantity;
        private DateTime _shippingDate;
        private decimal _totalWeightKg;
        private decimal _totalM3;
        private decimal _totalM2;
        private int _udcNumber;
        private int _quantityPerPallet;
        private bool _isTheOnlyDelivery;
        private string _palletDimensions;
        /// <summary>
        /// Nullable dates here mean "no value"; non-nullable ShippingDate defaults to
        /// DateTime.MinValue when never set.
        /// </summary>
        private DateTime? _scheduledProduction;
        private string _scheduledMachineCode;
        private string _scheduledMachineDescription;
        private decimal? _scheduledQuantity;
        private bool _isProduced;
        private int? _tripId;
        private int? _tripRowId;
        private string _tripDocumentNumber;
        private DateTime? _tripTransportDateTime;
        private int? _productTransactionId;
        private int? _productTransactionRowId;
        private string _productTransactionDocumentNumber;
        private DateTime? _productTransactionDocumentDate;
        private bool _isAvailable;
        private bool _isSheets;
        private string _deliveryModeColor;
        private int? _salesOrderRowId;
        private int? _productionOrderRowId;
        private int? _productionProductionOrderRowId;
        private string _palletTypeCode;
        private string _palletTypeDescription;
        private string _pieceSize;
        private string _allNotes;
        private string _qualityCode;
        private string _qualityDescription;
        /// <summary>
        /// Tri-state flag: null stays distinct from false, unlike IsLate.
        /// </summary>
        private bool? _salesOrderRowIsClosed;
        private DateTime? _productionEnd;
        private string _productionMachineCode;
        private string _productionMachineDescription;
        private int? _transactionTypeId;
        private decimal? _productDimension1;
        private decimal? _productDimension2;
        private decimal? _productDimension3;
        private string _productGroupDescription;
        private string _productCategoryDescription;
        private bool _isProductionDelivery;
        private decimal _unitM3;
        private decimal _unitM2;
        private bool _shouldUsePalletStocks;
        private string _currentTimetable;
        private int _commercial3Id;
        private int _commercial2Id;
        private int _commercialId;
        private int _salesAgentId;
        private int _salesAgent2Id;
        private decimal _distance;
        private int? _salesOrderId;
        private int? _productionOrderId;
        private int? _lastScheduledDepositId;
        private string _lastScheduledDepositCode;
        private string _palletDeposits;
        private string _bomCode;
        private int? _bomId;
        private string _destinationProvince;
        private string _destinationRegion;
        private int? _businessUnitId;
        private string _businessUnitCode;
        private string _customerStatisticalGroup;
        private string _palletLocations;
        /// <summary>
        /// Tri-state flag; IsLocked_Export maps both null and false to the "No" text.
        /// </summary>
        private bool? _isLocked;
        private string _preferredVehicleType;
        private decimal? _preferredTruckPercentage;
        private decimal? _preferredTruckM3;
        private string _defaultVehicleType;
        private decimal? _defaultTruckPercentage;
        private decimal? _defaultTruckM3;
        private string _carriageTypeCode;
        private string _carriageTypeDescription;
        private DateTime? _maxLoadDate;
        /// <summary>
        /// Plain stored value; nothing in this class computes or parses it.
        /// </summary>
        private decimal? _parsedAmount;
        private string _outboundTransactionTypeCode;
        private string _outboundTransactionTypeDescription;
        private string _outboundDocumentNumber;
        private DateTime? _outboundDocumentDate;
        private DateTime? _outboundTransportDateTime;
        private decimal? _outboundMainQuantity;
        private string _outboundMainMeasureUnit;
        private decimal? _outboundValuePerUnit;
        private decimal? _outboundInvoiceQuantity;
        private string _outboundInvoiceMeasureUnit;
        private decimal? _outboundInvoiceValuePerUnit;
        private string _scheduledTripDocumentNumber;
        private DateTime? _scheduledTripTransportDateTime;
        private string _scheduledTripCarrierDescription;
        private int? _scheduledTripShippingQuantity;
        private string _scheduledTripDeliveryModeCode;
        private string _scheduledTripDeliveryModeDescription;
        private string _scheduledTripDeliveryModeColor;
        private int? _outboundUdcNumber;
        private decimal? _truckPercentage;
        private string _programNumbers;
        /// <summary>
        /// Numeric status of the row as a whole, separate from the per-machine ScheduleStatus
        /// strings that ParsedRealRoutingCycle extracts.
        /// </summary>
        private int? _scheduleStatus;
        private int? _pieceWidth;
        private int? _pieceLength;
        private bool? _productionOrderRowIsClosed;
        /// <summary>
        /// Packed source for ParsedRoutingCycle: machine codes separated by '-'.
        /// </summary>
        private string _routingCycle;
        /// <summary>
        /// Packed source for ParsedRealRoutingCycle: '-'-separated entries, each of the form code
        /// '\' status.
        /// </summary>
        private string _realRoutingCycle;
        /// <summary>
        /// Packed sources for the material lists: records separated by '%', with fields inside a
        /// record separated by '\'.
        /// </summary>
        private string _orderedRawMaterial;
        private string _arrivedRawMaterial;
        private string _reservedRawMaterial;
        private string _orderedSubcontractorMaterial;
        private string _arrivedSubcontractorMaterial;
        /// <summary>
        /// Created on first read of InfoNotes and then reused.
        /// </summary>
        private ObservableCollection<string> _infoNotes;
        /// <summary>
        /// Lazy caches for the Parsed* properties: null means "not yet parsed". Once built, a list
        /// is kept even if its source string changes later.
        /// </summary>
        private List<RoutingInfo> _parsedRealRoutingCycle;
        private List<RoutingInfo> _parsedRoutingCycle;
        private List<RoutingInfo> _parsedOrderedRawMaterial;
        private List<RoutingInfo> _parsedArrivedRawMaterial;
        private List<RoutingInfo> _parsedReservedRawMaterial;
        private List<RoutingInfo> _parsedOrderedSubcontractorMaterial;
        private List<RoutingInfo> _parsedArrivedSubcontractorMaterial;
        #endregion

        #region Properties
        /// <summary>
        /// Overrides the base class Id and is backed by _id like the other properties.
        /// </summary>
        public override int Id { get => _id; set => _id = value; }
        public int CustomerId { get => _customerId; set => _customerId = value; }
        public int? SupplierId { get => _supplierId; set => _supplierId = value; }
        public int? DepositId { get => _depositId; set => _depositId = value; }
        public int? DestinationId { get => _destinationId; set => _destinationId = value; }
        public int? PlantId { get => _plantId; set => _plantId = value; }
        public int CityId { get => _cityId; set => _cityId = value; }
        public int? TransportAreaId { get => _transportAreaId; set => _transportAreaId = value; }
        public int DeliveryModeId { get => _deliveryModeId; set => _deliveryModeId = value; }
        public int ProductId { get => _productId; set => _productId = value; }
        public int ProductGroupId { get => _productGroupId; set => _productGroupId = value; }
        public int? ProductCategoryId { get => _productCategoryId; set => _productCategoryId = value; }
        public string DeliveryModeCode { get => _deliveryModeCode; set => _deliveryModeCode = value; }
        public string DeliveryModeDescription { get => _deliveryModeDescription; set => _deliveryModeDescription = value; }
        public string TransportAreaDescription { get => _transportAreaDescription; set => _transportAreaDescription = value; }
        public string OrderCustomerCode { get => _orderCustomerCode; set => _orderCustomerCode = value; }
        public string OrderCustomerName1 { get => _orderCustomerName1; set => _orderCustomerName1 = value; }
        public string OrderCustomerName2 { get => _orderCustomerName2; set => _orderCustomerName2 = value; }
        public string OrderCustomerName3 { get => _orderCustomerName3; set => _orderCustomerName3 = value; }
        public string HolderCode { get => _holderCode; set => _holderCode = value; }
        public string HolderName1 { get => _holderName1; set => _holderName1 = value; }
        public string HolderName2 { get => _holderName2; set => _holderName2 = value; }
        public string HolderName3 { get => _holderName3; set => _holderName3 = value; }
        public string DestinationCode { get => _destinationCode; set => _destinationCode = value; }
        public string DestinationName { get => _destinationName; set => _destinationName = value; }
        public string DestinationName2 { get => _destinationName2; set => _destinationName2 = value; }
        public string DestinationName3 { get => _destinationName3; set => _destinationName3 = value; }
        public string DestinationAddress { get => _destinationAddress; set => _destinationAddress = value; }
        public string DestinationCap { get => _destinationCap; set => _destinationCap = value; }
        public string DestinationCity { get => _destinationCity; set => _destinationCity = value; }
        public bool IsLate { get => _isLate; set => _isLate = value; }
        public string OrderFullName { get => _orderFullName; set => _orderFullName = value; }
        public string OrderReference { get => _orderReference; set => _orderReference = value; }
        public string ProductCode { get => _productCode; set => _productCode = value; }
        public string ProductDescription1 { get => _productDescription1; set => _productDescription1 = value; }
        public string ProductDescription2 { get => _productDescription2; set => _productDescription2 = value; }
        public string ProductDescription3 { get => _productDescription3; set => _productDescription3 = value; }
        public string HolderProductReference { get => _holderProductReference; set => _holderProductReference = value; }
        /// <summary>
        /// Only stored here; no formatting in this class reads either decimals count.
        /// </summary>
        public int DecimalsNumber { get => _decimalsNumber; set => _decimalsNumber = value; }
        public int PriceDecimalsNumber { get => _priceDecimalsNumber; set => _priceDecimalsNumber = value; }
        public decimal Price { get => _price; set => _price = value; }
        public decimal OrderRowQuantity { get => _orderRowQuantity; set => _orderRowQuantity = value; }
        public int ShippingQuantity { get => _shippingQuantity; set => _shippingQuantity = value; }
        public DateTime ShippingDate { get => _shippingDate; set => _shippingDate = value; }
        public decimal TotalWeightKg { get => _totalWeightKg; set => _totalWeightKg = value; }
        public decimal TotalM3 { get => _totalM3; set => _totalM3 = value; }
        public decimal TotalM2 { get => _totalM2; set => _totalM2 = value; }
        public int UdcNumber { get => _udcNumber; set => _udcNumber = value; }
        public int QuantityPerPallet { get => _quantityPerPallet; set => _quantityPerPallet = value; }
        public bool IsTheOnlyDelivery { get => _isTheOnlyDelivery; set => _isTheOnlyDelivery = value; }
        public string PalletDimensions { get => _palletDimensions; set => _palletDimensions = value; }
        public DateTime? ScheduledProduction { get => _scheduledProduction; set => _scheduledProduction = value; }
        public string ScheduledMachineCode { get => _scheduledMachineCode; set => _scheduledMachineCode = value; }
        public string ScheduledMachineDescription { get => _scheduledMachineDescription; set => _scheduledMachineDescription = value; }
        public decimal? ScheduledQuantity { get => _scheduledQuantity; set => _scheduledQuantity = value; }
        public bool IsProduced { get => _isProduced; set => _isProduced = value; }
        public int? TripId { get => _tripId; set => _tripId = value; }
        public int? TripRowId { get => _tripRowId; set => _tripRowId = value; }
        public string TripDocumentNumber { get => _tripDocumentNumber; set => _tripDocumentNumber = value; }
        public DateTime? TripTransportDateTime { get => _tripTransportDateTime; set => _tripTransportDateTime = value; }
        public int? ProductTransactionId { get => _productTransactionId; set => _productTransactionId = value; }
        public int? ProductTransactionRowId { get => _productTransactionRowId; set => _productTransactionRowId = value; }
        public string ProductTransactionDocumentNumber { get => _productTransactionDocumentNumber; set => _productTransactionDocumentNumber = value; }
        public DateTime? ProductTransactionDocumentDate { get => _productTransactionDocumentDate; set => _productTransactionDocumentDate = value; }
        public bool IsAvailable { get => _isAvailable; set => _isAvailable = value; }
        public bool IsSheets { get => _isSheets; set => _isSheets = value; }
        public string DeliveryModeColor { get => _deliveryModeColor; set => _deliveryModeColor = value; }
        public int? SalesOrderRowId { get => _salesOrderRowId; set => _salesOrderRowId = value; }
        public int? ProductionOrderRowId { get => _productionOrderRowId; set => _productionOrderRowId = value; }
        public int? ProductionProductionOrderRowId { get => _productionProductionOrderRowId; set => _productionProductionOrderRowId = value; }
        public string PalletTypeCode { get => _palletTypeCode; set => _palletTypeCode = value; }
        public string PalletTypeDescription { get => _palletTypeDescription; set => _palletTypeDescription = value; }
        public string PieceSize { get => _pieceSize; set => _pieceSize = value; }
        public string AllNotes { get => _allNotes; set => _allNotes = value; }
        public string QualityCode { get => _qualityCode; set => _qualityCode = value; }
        public string QualityDescription { get => _qualityDescription; set => _qualityDescription = value; }
        public bool? SalesOrderRowIsClosed { get => _salesOrderRowIsClosed; set => _salesOrderRowIsClosed = value; }
        public DateTime? ProductionEnd { get => _productionEnd; set => _productionEnd = value; }
        public string ProductionMachineCode { get => _productionMachineCode; set => _productionMachineCode = value; }
        public string ProductionMachineDescription { get => _productionMachineDescription; set => _productionMachineDescription = value; }
        public int? TransactionTypeId { get => _transactionTypeId; set => _transactionTypeId = value; }
        public decimal? ProductDimension1 { get => _productDimension1; set => _productDimension1 = value; }
        public decimal? ProductDimension2 { get => _productDimension2; set => _productDimension2 = value; }
        public decimal? ProductDimension3 { get => _productDimension3; set => _productDimension3 = value; }
        public string ProductGroupDescription { get => _productGroupDescription; set => _productGroupDescription = value; }
        public string ProductCategoryDescription { get => _productCategoryDescription; set => _productCategoryDescription = value; }
        public bool IsProductionDelivery { get => _isProductionDelivery; set => _isProductionDelivery = value; }
        public decimal UnitM3 { get => _unitM3; set => _unitM3 = value; }
        public decimal UnitM2 { get => _unitM2; set => _unitM2 = value; }
        public bool ShouldUsePalletStocks { get => _shouldUsePalletStocks; set => _shouldUsePalletStocks = value; }
        public string CurrentTimetable { get => _currentTimetable; set => _currentTimetable = value; }
        public int Commercial3Id { get => _commercial3Id; set => _commercial3Id = value; }
        public int Commercial2Id { get => _commercial2Id; set => _commercial2Id = value; }
        public int CommercialId { get => _commercialId; set => _commercialId = value; }
        public int SalesAgentId { get => _salesAgentId; set => _salesAgentId = value; }
        public int SalesAgent2Id { get => _salesAgent2Id; set => _salesAgent2Id = value; }
        public decimal Distance { get => _distance; set => _distance = value; }
        public int? SalesOrderId { get => _salesOrderId; set => _salesOrderId = value; }
        public int? ProductionOrderId { get => _productionOrderId; set => _productionOrderId = value; }
        public int? LastScheduledDepositId { get => _lastScheduledDepositId; set => _lastScheduledDepositId = value; }
        public string LastScheduledDepositCode { get => _lastScheduledDepositCode; set => _lastScheduledDepositCode = value; }
        public string PalletDeposits { get => _palletDeposits; set => _palletDeposits = value; }
        public string BomCode { get => _bomCode; set => _bomCode = value; }
        public int? BomId { get => _bomId; set => _bomId = value; }
        public string DestinationProvince { get => _destinationProvince; set => _destinationProvince = value; }
        public string DestinationRegion { get => _destinationRegion; set => _destinationRegion = value; }
        public int? BusinessUnitId { get => _businessUnitId; set => _businessUnitId = value; }
        public string BusinessUnitCode { get => _businessUnitCode; set => _businessUnitCode = value; }
        public string CustomerStatisticalGroup { get => _customerStatisticalGroup; set => _customerStatisticalGroup = value; }
        public string PalletLocations { get => _palletLocations; set => _palletLocations = value; }
        public bool? IsLocked { get => _isLocked; set => _isLocked = value; }
        public string PreferredVehicleType { get => _preferredVehicleType; set => _preferredVehicleType = value; }
        public decimal? PreferredTruckPercentage { get => _preferredTruckPercentage; set => _preferredTruckPercentage = value; }
        public decimal? PreferredTruckM3 { get => _preferredTruckM3; set => _preferredTruckM3 = value; }
        public string DefaultVehicleType { get => _defaultVehicleType; set => _defaultVehicleType = value; }
        public decimal? DefaultTruckPercentage { get => _defaultTruckPercentage; set => _defaultTruckPercentage = value; }
        public decimal? DefaultTruckM3 { get => _defaultTruckM3; set => _defaultTruckM3 = value; }
        public string CarriageTypeCode { get => _carriageTypeCode; set => _carriageTypeCode = value; }
        public string CarriageTypeDescription { get => _carriageTypeDescription; set => _carriageTypeDescription = value; }
        public DateTime? MaxLoadDate { get => _maxLoadDate; set => _maxLoadDate = value; }
        public decimal? ParsedAmount { get => _parsedAmount; set => _parsedAmount = value; }
        public string OutboundTransactionTypeCode { get => _outboundTransactionTypeCode; set => _outboundTransactionTypeCode = value; }
        public string OutboundTransactionTypeDescription { get => _outboundTransactionTypeDescription; set => _outboundTransactionTypeDescription = value; }
        public string OutboundDocumentNumber { get => _outboundDocumentNumber; set => _outboundDocumentNumber = value; }
        public DateTime? OutboundDocumentDate { get => _outboundDocumentDate; set => _outboundDocumentDate = value; }
        public DateTime? OutboundTransportDateTime { get => _outboundTransportDateTime; set => _outboundTransportDateTime = value; }
        public decimal? OutboundMainQuantity { get => _outboundMainQuantity; set => _outboundMainQuantity = value; }
        public string OutboundMainMeasureUnit { get => _outboundMainMeasureUnit; set => _outboundMainMeasureUnit = value; }
        public decimal? OutboundValuePerUnit { get => _outboundValuePerUnit; set => _outboundValuePerUnit = value; }
        public decimal? OutboundInvoiceQuantity { get => _outboundInvoiceQuantity; set => _outboundInvoiceQuantity = value; }
        public string OutboundInvoiceMeasureUnit { get => _outboundInvoiceMeasureUnit; set => _outboundInvoiceMeasureUnit = value; }
        public decimal? OutboundInvoiceValuePerUnit { get => _outboundInvoiceValuePerUnit; set => _outboundInvoiceValuePerUnit = value; }
        public string ScheduledTripDocumentNumber { get => _scheduledTripDocumentNumber; set => _scheduledTripDocumentNumber = value; }
        public DateTime? ScheduledTripTransportDateTime { get => _scheduledTripTransportDateTime; set => _scheduledTripTransportDateTime = value; }
        public string ScheduledTripCarrierDescription { get => _scheduledTripCarrierDescription; set => _scheduledTripCarrierDescription = value; }
        public int? ScheduledTripShippingQuantity { get => _scheduledTripShippingQuantity; set => _scheduledTripShippingQuantity = value; }
        public string ScheduledTripDeliveryModeCode { get => _scheduledTripDeliveryModeCode; set => _scheduledTripDeliveryModeCode = value; }
        public string ScheduledTripDeliveryModeDescription { get => _scheduledTripDeliveryModeDescription; set => _scheduledTripDeliveryModeDescription = value; }
        public string ScheduledTripDeliveryModeColor { get => _scheduledTripDeliveryModeColor; set => _scheduledTripDeliveryModeColor = value; }
        public int? OutboundUdcNumber { get => _outboundUdcNumber; set => _outboundUdcNumber = value; }
        public decimal? TruckPercentage { get => _truckPercentage; set => _truckPercentage = value; }
        public string ProgramNumbers { get => _programNumbers; set => _programNumbers = value; }
        public int? ScheduleStatus { get => _scheduleStatus; set => _scheduleStatus = value; }
        public int? PieceWidth { get => _pieceWidth; set => _pieceWidth = value; }
        public int? PieceLength { get => _pieceLength; set => _pieceLength = value; }
        public bool? ProductionOrderRowIsClosed { get => _productionOrderRowIsClosed; set => _productionOrderRowIsClosed = value; }
        /// <summary>
        /// Raw planned routing; after ParsedRoutingCycle has been read once, a new value set here
        /// does not change that cached list.
        /// </summary>
        public string RoutingCycle { get => _routingCycle; set => _routingCycle = value; }
        /// <summary>
        /// Raw real routing; the same caching rule applies with ParsedRealRoutingCycle.
        /// </summary>
        public string RealRoutingCycle { get => _realRoutingCycle; set => _realRoutingCycle = value; }
        /// <summary>
        /// Auto-property with no backing field in the region above; otherwise it behaves like the
        /// others.
        /// </summary>
        public string CallOffReference { get; set; }
        /// <summary>
        /// Setting any of these five packed material strings after the matching Parsed* property
        /// has been read has no effect on that cached list.
        /// </summary>
        public string OrderedRawMaterial { get => _orderedRawMaterial; set => _orderedRawMaterial = value; }
        public string ArrivedRawMaterial { get => _arrivedRawMaterial; set => _arrivedRawMaterial = value; }
        public string ReservedRawMaterial { get => _reservedRawMaterial; set => _reservedRawMaterial = value; }
        public string OrderedSubcontractorMaterial { get => _orderedSubcontractorMaterial; set => _orderedSubcontractorMaterial = value; }
        public string ArrivedSubcontractorMaterial { get => _arrivedSubcontractorMaterial; set => _arrivedSubcontractorMaterial = value; }
        /// <summary>
        /// Related check row exposed as an overridable property; this class only stores the
        /// reference.
        /// </summary>
        public virtual DeliveryCheckItem DeliveryCheckItem { get; set; }

        /// <summary>
        /// Read-only collection with no setter, so callers add and remove notes on the one
        /// instance; observers of the collection see those changes.
        /// </summary>
        public ObservableCollection<string> InfoNotes
        {
            get
            {
                // Lazy creation means an item whose notes are never read never allocates the
                // collection, and the first read always returns an empty, non-null collection.
                if (_infoNotes == null)
                    _infoNotes = new ObservableCollection<string>();
                return _infoNotes;
            }
        }

        /// <summary>
        /// No HasValue check here: a null DefaultTruckPercentage formats as empty text, so the
        /// result is just "%". The "0.##" pattern keeps at most two decimals, for example 12.5
        /// gives "12.5%", 33.333 gives "33.33%" and 40 gives "40%", with the current culture's
        /// decimal separator.
        /// </summary>
        public string DefaultTruckPercentage_Exportation => string.Format("{0:0.##}", DefaultTruckPercentage) + "%";
        /// <summary>
        /// Same "0.##" formatting as the default variant, but a null value gives an empty string
        /// instead of a bare "%".
        /// </summary>
        public string PreferredTruckPercentage_Exportation => PreferredTruckPercentage.HasValue ? string.Format("{0:0.##}", PreferredTruckPercentage) + "%" : string.Empty;

        /// <summary>
        /// The yes/no text is looked up through the localization resource manager on every read, so
        /// it follows the current UI culture; null and false both give the "No" text.
        /// </summary>
        public string IsLocked_Export => IsLocked == true ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");

        /// <summary>
        /// IsLate is a non-nullable bool, so the "== true" test is a plain true/false choice
        /// between the two localized strings.
        /// </summary>
        public string IsLate_Export => IsLate == true ? Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text") : Infralution.Localization.Wpf.Properties.Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
        #endregion

        #region Non Exported Properties
        /// <summary>
        /// Parses RealRoutingCycle into one record per routing step, each with a machine code and
        /// status, and skips steps whose code is "ACQ".
        /// </summary>
        public List<RoutingInfo> ParsedRealRoutingCycle
        {
            get
            {
                // The list is built only on the first read; later reads return the same instance,
                // so callers that change it affect every later reader.
                if (_parsedRealRoutingCycle == null)
                {
                    _parsedRealRoutingCycle = new List<RoutingInfo>();
                    // A null or empty source leaves the cached list empty rather than null.
                    if (!string.IsNullOrEmpty(RealRoutingCycle))
                    {
                        // Each entry must hold a '\' separator, because data[1] is read; an entry
                        // without one throws IndexOutOfRangeException. For example "M1\2 - ACQ\1 -
                        // M3\0" yields M1 with status "2" and M3 with status "0".
                        foreach (var p in RealRoutingCycle.Split('-'))
                        {
                            var data = p.Split('\\');
                            // The comparison is case-sensitive and made after trimming, so "ACQ"
                            // is skipped but "acq" is kept. The planned routing applies no such
                            // filter, so an ACQ step in RoutingCycle always appears in
                            // MissingRoutingCycleString.
                            if (data[0].Trim() != "ACQ")
                                _parsedRealRoutingCycle.Add(new RoutingInfo
                                {
                                    MachineCode = data[0].Trim(),
                                    ScheduleStatus = data[1].Trim(),
                                });
                        }
                    }
                }
                return _parsedRealRoutingCycle;
            }
        }

        /// <summary>
        /// Parses RoutingCycle into records that carry only a machine code;
        /// MissingRoutingCycleString keeps every planned code that has no equal code in
        /// ParsedRealRoutingCycle.
        /// </summary>
        public List<RoutingInfo> ParsedRoutingCycle
        {
            get
            {
                if (_parsedRoutingCycle == null)
                {
                    _parsedRoutingCycle = new List<RoutingInfo>();
                    // As with the real routing, a null or empty source gives an empty cached list.
                    if (!string.IsNullOrEmpty(RoutingCycle))
                    {
                        // Splitting on '-' keeps order and duplicates, and a machine code that
                        // itself contains '-' would come apart. For example "M1 - M2 - M4" gives
                        // M1, M2 and M4; against a real routing "M1\2", the missing text is "M2 -
                        // M4".
                        foreach (var p in RoutingCycle.Split('-'))
                        {
                            _parsedRoutingCycle.Add(new RoutingInfo
                            {
                                MachineCode = p.Trim(),
                            });
                        }
                    }
                }
                return _parsedRoutingCycle;
            }
        }

        /// <summary>
        /// Parses OrderedRawMaterial; each '%'-separated record must have at least four
        /// '\'-separated fields, or reading data[3] throws IndexOutOfRangeException.
        /// </summary>
        public List<RoutingInfo> ParsedOrderedRawMaterial
        {
            get
            {
                if (_parsedOrderedRawMaterial == null)
                {
                    _parsedOrderedRawMaterial = new List<RoutingInfo>();
                    // A null or empty source leaves the list empty, so OrderedRawMaterialString
                    // becomes an empty string.
                    if (!string.IsNullOrEmpty(OrderedRawMaterial))
                    {
                        // For example "M1\P9\100\01/02" gives MachineCode M1, ProductCode P9,
                        // Quantity "100" and DeliveryDate "01/02". Fields beyond the fourth are
                        // ignored.
                        foreach (var p in OrderedRawMaterial.Split('%'))
                        {
                            var data = p.Split('\\');
                            _parsedOrderedRawMaterial.Add(new RoutingInfo
                            {
                                MachineCode = data[0].Trim(),
                                ProductCode = data[1].Trim(),
                                Quantity = data[2].Trim(),
                                DeliveryDate = data[3].Trim()
                            });
                        }
                    }
                }
                return _parsedOrderedRawMaterial;
            }
        }

        /// <summary>
        /// Parses ArrivedRawMaterial like the ordered list but reads only three fields, so a record
        /// needs at least two '\' separators.
        /// </summary>
        public List<RoutingInfo> ParsedArrivedRawMaterial
        {
            get
            {
                if (_parsedArrivedRawMaterial == null)
                {
                    _parsedArrivedRawMaterial = new List<RoutingInfo>();
                    if (!string.IsNullOrEmpty(ArrivedRawMaterial))
                    {
                        // A trailing '%' yields an empty record whose single field makes data[1]
                        // throw, so the source must not end with the separator.
                        foreach (var p in ArrivedRawMaterial.Split('%'))
                        {
                            var data = p.Split('\\');
                            _parsedArrivedRawMaterial.Add(new RoutingInfo
                            {
                                MachineCode = data[0].Trim(),
                                ProductCode = data[1].Trim(),
                                Quantity = data[2].Trim(),
                            });
                        }
                    }
                }
                return _parsedArrivedRawMaterial;
            }
        }

        /// <summary>
        /// Same three-field layout as ParsedArrivedRawMaterial; ArrivedRawMaterialString appends
        /// these records after the arrived ones.
        /// </summary>
        public List<RoutingInfo> ParsedReservedRawMaterial
        {
            get
            {
                if (_parsedReservedRawMaterial == null)
                {
                    _parsedReservedRawMaterial = new List<RoutingInfo>();
                    if (!string.IsNullOrEmpty(ReservedRawMaterial))
                    {
                        // Records are added in source order, and that order carries through to the
                        // exported text.
                        foreach (var p in ReservedRawMaterial.Split('%'))
                        {
                            var data = p.Split('\\');
                            _parsedReservedRawMaterial.Add(new RoutingInfo
                            {
                                MachineCode = data[0].Trim(),
                                ProductCode = data[1].Trim(),
                                Quantity = data[2].Trim(),
                            });
                        }
                    }
                }
                return _parsedReservedRawMaterial;
            }
        }

        /// <summary>
        /// Same four-field layout and failure rule as ParsedOrderedRawMaterial, applied to
        /// OrderedSubcontractorMaterial.
        /// </summary>
        public List<RoutingInfo> ParsedOrderedSubcontractorMaterial
        {
            get
            {
                if (_parsedOrderedSubcontractorMaterial == null)
                {
                    _parsedOrderedSubcontractorMaterial = new List<RoutingInfo>();
                    if (!string.IsNullOrEmpty(OrderedSubcontractorMaterial))
                    {
                        // For example "S1\P2\5\03/04" gives one record: S1, P2, "5", "03/04".
                        foreach (var p in OrderedSubcontractorMaterial.Split('%'))
                        {
                            var data = p.Split('\\');
                            _parsedOrderedSubcontractorMaterial.Add(new RoutingInfo
                            {
                                MachineCode = data[0].Trim(),
                                ProductCode = data[1].Trim(),
                                Quantity = data[2].Trim(),
                                DeliveryDate = data[3].Trim()
                            });
                        }
                    }
                }
                return _parsedOrderedSubcontractorMaterial;
            }
        }

        /// <summary>
        /// Same three-field layout as the arrived raw material, applied to
        /// ArrivedSubcontractorMaterial.
        /// </summary>
        public List<RoutingInfo> ParsedArrivedSubcontractorMaterial
        {
            get
            {
                if (_parsedArrivedSubcontractorMaterial == null)
                {
                    _parsedArrivedSubcontractorMaterial = new List<RoutingInfo>();
                    if (!string.IsNullOrEmpty(ArrivedSubcontractorMaterial))
                    {
                        // A null or empty source gives an empty list and therefore an empty
                        // ArrivedSubcontractorMaterialString.
                        foreach (var p in ArrivedSubcontractorMaterial.Split('%'))
                        {
                            var data = p.Split('\\');
                            _parsedArrivedSubcontractorMaterial.Add(new RoutingInfo
                            {
                                MachineCode = data[0].Trim(),
                                ProductCode = data[1].Trim(),
                                Quantity = data[2].Trim(),
                            });
                        }
                    }
                }
                return _parsedArrivedSubcontractorMaterial;
            }
        }

        /// <summary>
        /// Builds one export line per ordered record, joined with " | ". For example "M1 -&gt; P9 x
        /// 100 x 01/02". An empty source gives an empty string.
        /// </summary>
        /// <summary>
        /// The machines of the planned routing that the real routing does not show yet, as
        /// "M2 - M4".
        /// </summary>
        public string MissingRoutingCycleString => string.Join(" - ", ParsedRoutingCycle
            .Where(x => !ParsedRealRoutingCycle.Any(y => y.MachineCode == x.MachineCode))
            .Select(x => x.MachineCode));

        /// <summary>
        /// The delivery date is printed exactly as stored, so its format depends only on the source
        /// text.
        /// </summary>
        public string OrderedRawMaterialString => string.Join(" | ", ParsedOrderedRawMaterial.Select(x => $"{x.MachineCode} -> {x.ProductCode} x {x.Quantity} x {x.DeliveryDate}"));
        /// <summary>
        /// Arrived records come first, followed by reserved ones, in one list. For example one
        /// arrived "M1\P9\60" and one reserved "M1\P9\40" give "M1 -&gt; P9 x 60 | M1 -&gt; P9 x
        /// 40".
        /// </summary>
        public string ArrivedRawMaterialString => string.Join(" | ", ParsedArrivedRawMaterial.Concat(ParsedReservedRawMaterial).Select(x => $"{x.MachineCode} -> {x.ProductCode} x {x.Quantity}"));
        /// <summary>
        /// Same pattern as the ordered raw material text, over the subcontractor records; no
        /// records gives an empty string.
        /// </summary>
        public string OrderedSubcontractorMaterialString => string.Join(" | ", ParsedOrderedSubcontractorMaterial.Select(x => $"{x.MachineCode} -> {x.ProductCode} x {x.Quantity} x {x.DeliveryDate}"));
        /// <summary>
        /// Three-part text with no date, because the arrived subcontractor records never set
        /// DeliveryDate.
        /// </summary>
        public string ArrivedSubcontractorMaterialString => string.Join(" | ", ParsedArrivedSubcontractorMaterial.Select(x => $"{x.MachineCode} -> {x.ProductCode} x {x.Quantity}"));
        #endregion
    }
}
