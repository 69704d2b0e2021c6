/*
 * Holds one row of a trip-checking view that joins a product transaction row with the trip that
 * carries it. The row covers document and holder details, the trip carrier and its costs,
 * quantities with their percentage shares, the outbound address and distance, the trip invoice and
 * pallet counts. Every stored value sits in a private field behind a plain get/set property, with
 * no validation and no change notification. Only three read-only properties compute anything:
 * whether transport cost may still be calculated, whether an invoice can be generated, and the
 * summed trip cost. No call order is required; the computed properties read whatever has been set
 * at the time.
 */
using System;

namespace ERP.Database.Views
{
    /// <summary>
    /// Extends BaseViewItem, supplying its Id through the _id field; every other member is declared
    /// here.
    /// </summary>
    public class TripProductTransactionRowCheckItem : BaseViewItem
    {
        #region Fields

        /// <summary>
        /// The Nullable&lt;int&gt; ids stay null where the row has no such link, while the plain
        /// int and decimal fields read 0 until they are assigned.
        /// </summary>
        private int _id;
        private Nullable<int> _customerId;
        private Nullable<int> _supplierId;
        private Nullable<int> _machineId;
        private Nullable<int> _holderDepositId;
        private int _depositId;
        private Nullable<int> _destinationId;
        private Nullable<int> _plantId;
        private Nullable<int> _carrierId;
        private int _transactionTypeId;
        private int _tripId;
        private string _documentNumber;
        private string _productTransactionInvoiceNumber;
        private string _externalDocumentNumber;
        private DateTime _documentDate;
        private Nullable<DateTime> _transportDateTime;
        private string _depositCode;
        private string _depositDescription;
        private string _holderCode;
        private string _holderName1;
        private string _holderDestinationCode;
        private string _holderDestinationName1;
        private string _holderDestinationName2;
        private string _holderDestinationName3;
        private string _holderDestinationAddress;
        private string _holderDestinationCityName;
        private string _holderDestinationProvinceCode;
        private Nullable<DateTime> _customerIssueDate;
        private string _tripDocumentNumber;
        private DateTime _tripTransportDateTime;
        private Nullable<int> _tripCarrierId;
        private Nullable<int> _tripCarrierSupplierId;
        private Nullable<int> _tripCarrierVehicleTypeId;
        private string _tripCarrierDescription;
        /// <summary>
        /// Null here is treated as zero by TripTotalCost, and null or zero both count as no cost in
        /// CanGenerateInvoice.
        /// </summary>
        private Nullable<decimal> _tripCost;
        private Nullable<decimal> _tripExtraCost;
        private decimal _mainQuantity;
        private decimal _weightKg;
        private decimal _m2;
        private decimal _m3;
        private decimal _rowAmount;
        /// <summary>
        /// The five percentage fields are stored as supplied; nothing in this class derives them
        /// from MainQuantity, RowAmount, WeightKg, M3 or M2.
        /// </summary>
        private decimal _quantityPercentage;
        private decimal _amountPercentage;
        private decimal _weightPercentage;
        private decimal _m3Percentage;
        private decimal _m2Percentage;
        private string _transactionTypeCode;
        private string _transactionTypeDescription;
        private int _outboundCityId;
        private string _outboundFullAddress;
        private string _outboundParsedFullAddress;
        private decimal _outboundDistance;
        private Nullable<int> _outboundTransportAreaId;
        private int _returnJourneys;
        /// <summary>
        /// Trip-wide totals are stored per row and are not computed from other rows.
        /// </summary>
        private int _tripTotalDestinations;
        private int _tripTotalDeposits;
        private int _tripTotalReturnJourneys;
        private string _tripCarrierVehicleTypeCode;
        private int _tripCarrierVehicleTypeM3;
        /// <summary>
        /// The invoice number and date below decide CanCalculateTransportCost.
        /// </summary>
        private Nullable<int> _tripInvoiceProductTransactionRowId;
        private Nullable<DateTime> _tripInvoiceDate;
        private string _tripInvoiceNumber;
        private bool _isGroupage;
        private decimal _rowAmountWeight;
        private string _tripSupplierName1;
        private string _tripSupplierCode;
        private string _tripDriverName;
        private string _tripLicensePlate;
        private string _tripTrailerLicensePlate;
        private int _returnedProductTransactionInJourneys;
        private decimal _distance;
        private int _udcNumber;
        private decimal _returnedPallets;
        private decimal _palletMovementsSum;
        private bool _isInbound;
        private bool _isOutbound;
        #endregion

        #region Contructors
        /// <summary>
        /// Assigns nothing, so strings and nullable fields start as null, numbers as 0, bools as
        /// false and non-nullable DateTime fields as DateTime.MinValue.
        /// </summary>
        public TripProductTransactionRowCheckItem() : base()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// True only while the trip has neither an invoice number nor an invoice date.
        /// IsNullOrEmpty treats null and "" as missing, but a whitespace-only number counts as
        /// present and blocks the calculation. For example, a null number with a null date gives
        /// true, while a null number with any date set gives false.
        /// </summary>
        public bool CanCalculateTransportCost
        {
            get
            {
                return string.IsNullOrEmpty(TripInvoiceNumber) && !TripInvoiceDate.HasValue;
            }
        }

        /// <summary>
        /// True when either cost holds a non-zero value, including a negative one. The null checks
        /// matter because a lifted comparison of null with 0 using != is true, so without them a
        /// null cost would count as chargeable. For example, TripCost null with TripExtraCost 5
        /// gives true, and both 0 gives false. The invoice fields are not consulted here.
        /// </summary>
        public bool CanGenerateInvoice
        {
            get
            {
                return (TripCost != null && TripCost != 0) || (TripExtraCost != null && TripExtraCost != 0);
            }
        }

        /// <summary>
        /// Treats each missing cost as zero before adding. For example, TripCost 120.50 with
        /// TripExtraCost null gives 120.50. Both null gives 0, which cannot be told apart from two
        /// zero costs.
        /// </summary>
        public decimal TripTotalCost
        {
            get
            {
                return (TripCost ?? 0) + (TripExtraCost ?? 0);
            }
        }
        /// <summary>
        /// Implements the base class's Id by reading and writing _id directly.
        /// </summary>
        public override int Id { get => _id; set => _id = value; }
        public int? CustomerId { get => _customerId; set => _customerId = value; }
        public int? SupplierId { get => _supplierId; set => _supplierId = value; }
        public int? MachineId { get => _machineId; set => _machineId = value; }
        public int? HolderDepositId { get => _holderDepositId; set => _holderDepositId = value; }
        /// <summary>
        /// DepositId is non-nullable and reads 0 when unset, unlike HolderDepositId, which can be
        /// null.
        /// </summary>
        public int DepositId { get => _depositId; set => _depositId = value; }
        public int? DestinationId { get => _destinationId; set => _destinationId = value; }
        public int? PlantId { get => _plantId; set => _plantId = value; }
        public int? CarrierId { get => _carrierId; set => _carrierId = value; }
        public int TransactionTypeId { get => _transactionTypeId; set => _transactionTypeId = value; }
        public int TripId { get => _tripId; set => _tripId = value; }
        public string DocumentNumber { get => _documentNumber; set => _documentNumber = value; }
        public string ProductTransactionInvoiceNumber { get => _productTransactionInvoiceNumber; set => _productTransactionInvoiceNumber = value; }
        public string ExternalDocumentNumber { get => _externalDocumentNumber; set => _externalDocumentNumber = value; }
        /// <summary>
        /// DocumentDate is non-nullable and reads DateTime.MinValue when never set, while
        /// TransportDateTime below can be null.
        /// </summary>
        public DateTime DocumentDate { get => _documentDate; set => _documentDate = value; }
        public DateTime? TransportDateTime { get => _transportDateTime; set => _transportDateTime = value; }
        public string DepositCode { get => _depositCode; set => _depositCode = value; }
        public string DepositDescription { get => _depositDescription; set => _depositDescription = value; }
        public string HolderCode { get => _holderCode; set => _holderCode = value; }
        public string HolderName1 { get => _holderName1; set => _holderName1 = value; }
        public string HolderDestinationCode { get => _holderDestinationCode; set => _holderDestinationCode = value; }
        public string HolderDestinationName1 { get => _holderDestinationName1; set => _holderDestinationName1 = value; }
        public string HolderDestinationName2 { get => _holderDestinationName2; set => _holderDestinationName2 = value; }
        public string HolderDestinationName3 { get => _holderDestinationName3; set => _holderDestinationName3 = value; }
        public string HolderDestinationAddress { get => _holderDestinationAddress; set => _holderDestinationAddress = value; }
        public string HolderDestinationCityName { get => _holderDestinationCityName; set => _holderDestinationCityName = value; }
        public string HolderDestinationProvinceCode { get => _holderDestinationProvinceCode; set => _holderDestinationProvinceCode = value; }
        public DateTime? CustomerIssueDate { get => _customerIssueDate; set => _customerIssueDate = value; }
        public string TripDocumentNumber { get => _tripDocumentNumber; set => _tripDocumentNumber = value; }
        /// <summary>
        /// Non-nullable, so an unset trip date reads DateTime.MinValue rather than null.
        /// </summary>
        public DateTime TripTransportDateTime { get => _tripTransportDateTime; set => _tripTransportDateTime = value; }
        public int? TripCarrierId { get => _tripCarrierId; set => _tripCarrierId = value; }
        public int? TripCarrierSupplierId { get => _tripCarrierSupplierId; set => _tripCarrierSupplierId = value; }
        public int? TripCarrierVehicleTypeId { get => _tripCarrierVehicleTypeId; set => _tripCarrierVehicleTypeId = value; }
        public string TripCarrierDescription { get => _tripCarrierDescription; set => _tripCarrierDescription = value; }
        public decimal? TripCost { get => _tripCost; set => _tripCost = value; }
        public decimal? TripExtraCost { get => _tripExtraCost; set => _tripExtraCost = value; }
        public decimal MainQuantity { get => _mainQuantity; set => _mainQuantity = value; }
        public decimal WeightKg { get => _weightKg; set => _weightKg = value; }
        public decimal M2 { get => _m2; set => _m2 = value; }
        public decimal M3 { get => _m3; set => _m3 = value; }
        public decimal RowAmount { get => _rowAmount; set => _rowAmount = value; }
        public decimal QuantityPercentage { get => _quantityPercentage; set => _quantityPercentage = value; }
        public decimal AmountPercentage { get => _amountPercentage; set => _amountPercentage = value; }
        public decimal WeightPercentage { get => _weightPercentage; set => _weightPercentage = value; }
        public decimal M3Percentage { get => _m3Percentage; set => _m3Percentage = value; }
        public decimal M2Percentage { get => _m2Percentage; set => _m2Percentage = value; }
        public string TransactionTypeCode { get => _transactionTypeCode; set => _transactionTypeCode = value; }
        public string TransactionTypeDescription { get => _transactionTypeDescription; set => _transactionTypeDescription = value; }
        public int OutboundCityId { get => _outboundCityId; set => _outboundCityId = value; }
        public string OutboundFullAddress { get => _outboundFullAddress; set => _outboundFullAddress = value; }
        public string OutboundParsedFullAddress { get => _outboundParsedFullAddress; set => _outboundParsedFullAddress = value; }
        public decimal OutboundDistance { get => _outboundDistance; set => _outboundDistance = value; }
        public int? OutboundTransportAreaId { get => _outboundTransportAreaId; set => _outboundTransportAreaId = value; }
        public int ReturnJourneys { get => _returnJourneys; set => _returnJourneys = value; }
        public int TripTotalDestinations { get => _tripTotalDestinations; set => _tripTotalDestinations = value; }
        public int TripTotalDeposits { get => _tripTotalDeposits; set => _tripTotalDeposits = value; }
        public int TripTotalReturnJourneys { get => _tripTotalReturnJourneys; set => _tripTotalReturnJourneys = value; }
        public string TripCarrierVehicleTypeCode { get => _tripCarrierVehicleTypeCode; set => _tripCarrierVehicleTypeCode = value; }
        /// <summary>
        /// Stored as an int, so it holds whole values, unlike the decimal M3 of the row itself.
        /// </summary>
        public int TripCarrierVehicleTypeM3 { get => _tripCarrierVehicleTypeM3; set => _tripCarrierVehicleTypeM3 = value; }
        public int? TripInvoiceProductTransactionRowId { get => _tripInvoiceProductTransactionRowId; set => _tripInvoiceProductTransactionRowId = value; }
        /// <summary>
        /// Setting either this date or TripInvoiceNumber switches CanCalculateTransportCost to
        /// false.
        /// </summary>
        public DateTime? TripInvoiceDate { get => _tripInvoiceDate; set => _tripInvoiceDate = value; }
        public string TripInvoiceNumber { get => _tripInvoiceNumber; set => _tripInvoiceNumber = value; }
        /// <summary>
        /// A stored flag only; it is not derived from TripTotalDestinations or TripTotalDeposits.
        /// </summary>
        public bool IsGroupage { get => _isGroupage; set => _isGroupage = value; }
        public decimal RowAmountWeight { get => _rowAmountWeight; set => _rowAmountWeight = value; }
        public string TripSupplierName1 { get => _tripSupplierName1; set => _tripSupplierName1 = value; }
        public string TripSupplierCode { get => _tripSupplierCode; set => _tripSupplierCode = value; }
        public string TripDriverName { get => _tripDriverName; set => _tripDriverName = value; }
        public string TripLicensePlate { get => _tripLicensePlate; set => _tripLicensePlate = value; }
        public string TripTrailerLicensePlate { get => _tripTrailerLicensePlate; set => _tripTrailerLicensePlate = value; }
        public int ReturnedProductTransactionInJourneys { get => _returnedProductTransactionInJourneys; set => _returnedProductTransactionInJourneys = value; }
        public decimal Distance { get => _distance; set => _distance = value; }
        public int UdcNumber { get => _udcNumber; set => _udcNumber = value; }
        public decimal ReturnedPallets { get => _returnedPallets; set => _returnedPallets = value; }
        public decimal PalletMovementsSum { get => _palletMovementsSum; set => _palletMovementsSum = value; }

        /// <summary>
        /// IsInbound and IsOutbound are independent flags; nothing here keeps them exclusive, so
        /// both may be true or both false.
        /// </summary>
        public bool IsInbound { get => _isInbound; set => _isInbound = value; }

        public bool IsOutbound { get => _isOutbound; set => _isOutbound = value; }
        #endregion
    }
}
