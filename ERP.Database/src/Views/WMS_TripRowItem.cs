/*
 * Describes one row of a trip on the warehouse side. It is a flat record of the ids and display
 * texts of its delivery, order row, customer, destination, product and production schedule. It
 * links up to its parent WMS_TripItem and down to the TripRowPalletItem entries kept for it. The
 * computed flags compare the planned ShippingQuantity with TotalQuantity and check for notes,
 * recalculating on every read. The constructor creates an empty pallet collection, while the
 * parent link stays null until it is assigned.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    public class WMS_TripRowItem : BaseViewItem
    {
        private int _id;
        private int _tripId;
        private int _deliveryId;
        /// <summary>
        /// A whole number, while TotalQuantity is decimal; the pallet flags below cast this value
        /// to decimal before comparing.
        /// </summary>
        private int _shippingQuantity;
        private int _customerId;
        /// <summary>
        /// These ids are nullable, so the supplier, holder deposit, plant, destination, city and
        /// the production and sales order rows may each be absent, unlike DepositId and CustomerId.
        /// </summary>
        private int? _supplierId;
        private int? _holderDepositId;
        private int _depositId;
        private int? _plantId;
        private int? _destinationId;
        private int? _cityId;
        private int? _productionOrderRowId;
        private int? _salesOrderRowId;
        private int _orderRowNumber;
        private int _orderId;
        private bool _isLocked;
        private int _productId;
        private int _productGroupId;
        private int _productTypeId;
        private int _productCategoryId;
        private string _holderName;
        private string _destinationName;
        private string _destinationCity;
        private string _orderFullName;
        private string _productCode;
        private string _productDescription1;
        private decimal _totalQuantity;
        private int? _scheduledUdcNumber;
        private string _deliveryModeCode;
        private string _deliveryModeColor;
        private string _pieceSize;
        private DateTime? _scheduledProduction;
        private DateTime? _productionEnd;
        private string _allNotes;
        private int _sequence;
        private decimal? _palletM3;
        private decimal? _fluteM3;
        private string _productCustomerReference;
        private string _palletDimensions;
        private bool _mustShipAllPallets;
        private bool _hasPalletInStockQuantity;
        /// <summary>
        /// Kept apart from HasPalletInStockQuantity; no getter here ties that flag to this count.
        /// </summary>
        private int? _palletInStockQuantity;
        private string _finishedProductDescription1;

        public override int Id { get => _id; set => _id = value; }
        public int TripId { get => _tripId; set => _tripId = value; }
        public int DeliveryId { get => _deliveryId; set => _deliveryId = value; }
        public int ShippingQuantity { get => _shippingQuantity; set => _shippingQuantity = value; }
        public int CustomerId { get => _customerId; set => _customerId = value; }
        public int? SupplierId { get => _supplierId; set => _supplierId = value; }
        public int? HolderDepositId { get => _holderDepositId; set => _holderDepositId = value; }
        public int DepositId { get => _depositId; set => _depositId = value; }
        public int? PlantId { get => _plantId; set => _plantId = value; }
        public int? DestinationId { get => _destinationId; set => _destinationId = value; }
        public int? CityId { get => _cityId; set => _cityId = value; }
        public int? ProductionOrderRowId { get => _productionOrderRowId; set => _productionOrderRowId = value; }
        public int? SalesOrderRowId { get => _salesOrderRowId; set => _salesOrderRowId = value; }
        public int OrderRowNumber { get => _orderRowNumber; set => _orderRowNumber = value; }
        public int OrderId { get => _orderId; set => _orderId = value; }
        public bool IsLocked { get => _isLocked; set => _isLocked = value; }
        public int ProductId { get => _productId; set => _productId = value; }
        public int ProductGroupId { get => _productGroupId; set => _productGroupId = value; }
        public int ProductTypeId { get => _productTypeId; set => _productTypeId = value; }
        public int ProductCategoryId { get => _productCategoryId; set => _productCategoryId = value; }
        public string HolderName { get => _holderName; set => _holderName = value; }
        public string DestinationName { get => _destinationName; set => _destinationName = value; }
        public string DestinationCity { get => _destinationCity; set => _destinationCity = value; }
        public string OrderFullName { get => _orderFullName; set => _orderFullName = value; }
        public string ProductCode { get => _productCode; set => _productCode = value; }
        public string ProductDescription1 { get => _productDescription1; set => _productDescription1 = value; }
        public decimal TotalQuantity { get => _totalQuantity; set => _totalQuantity = value; }
        public int? ScheduledUdcNumber { get => _scheduledUdcNumber; set => _scheduledUdcNumber = value; }
        public string DeliveryModeCode { get => _deliveryModeCode; set => _deliveryModeCode = value; }
        public string DeliveryModeColor { get => _deliveryModeColor; set => _deliveryModeColor = value; }
        public string PieceSize { get => _pieceSize; set => _pieceSize = value; }
        public DateTime? ScheduledProduction { get => _scheduledProduction; set => _scheduledProduction = value; }
        public DateTime? ProductionEnd { get => _productionEnd; set => _productionEnd = value; }
        public string AllNotes { get => _allNotes; set => _allNotes = value; }
        public int Sequence { get => _sequence; set => _sequence = value; }
        public decimal? PalletM3 { get => _palletM3; set => _palletM3 = value; }
        public decimal? FluteM3 { get => _fluteM3; set => _fluteM3 = value; }
        public string ProductCustomerReference { get => _productCustomerReference; set => _productCustomerReference = value; }
        public string PalletDimensions { get => _palletDimensions; set => _palletDimensions = value; }
        public bool MustShipAllPallets { get => _mustShipAllPallets; set => _mustShipAllPallets = value; }
        public bool HasPalletInStockQuantity { get => _hasPalletInStockQuantity; set => _hasPalletInStockQuantity = value; }
        public int? PalletInStockQuantity { get => _palletInStockQuantity; set => _palletInStockQuantity = value; }
        public string FinishedProductDescription1 { get => _finishedProductDescription1; set => _finishedProductDescription1 = value; }
        /// <summary>
        /// For any pair of values exactly one of the three pallet flags is true. ShippingQuantity
        /// 10 with TotalQuantity 10.0 is perfect, with 9.5 it sets HasLessPallets, and with 12 it
        /// sets HasMorePallets.
        /// </summary>
        public bool HasPerfectPallets
        {
            get
            {
                return (decimal)ShippingQuantity == TotalQuantity;
            }
        }

        /// <summary>
        /// True when the planned ShippingQuantity exceeds TotalQuantity, as with 12 planned against
        /// 10.
        /// </summary>
        public bool HasLessPallets
        {
            get
            {
                return (decimal)ShippingQuantity > TotalQuantity;
            }
        }
        /// <summary>
        /// True when TotalQuantity exceeds the planned ShippingQuantity, as with 10 planned against
        /// 10.5.
        /// </summary>
        public bool HasMorePallets
        {
            get
            {
                return (decimal)ShippingQuantity < TotalQuantity;
            }
        }

        /// <summary>
        /// Any non-empty note text counts, including text made only of whitespace.
        /// </summary>
        public bool HasNotes
        {
            get
            {
                return !string.IsNullOrEmpty(AllNotes);
            }
        }
        /// <summary>
        /// The parent trip. The constructor does not set it, so it is null until assigned.
        /// </summary>
        public virtual WMS_TripItem TripItem { get; set; }

        /// <summary>
        /// The pallets attached to this row; for a new row the collection starts empty and
        /// non-null.
        /// </summary>
        public virtual ObservableCollection<TripRowPalletItem> TripRowPalletItems { get; set; }

        public WMS_TripRowItem()
        {
            TripRowPalletItems = new ObservableCollection<TripRowPalletItem>();
        }
    }
}
