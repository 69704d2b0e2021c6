/*
 * Models one row of a trip as an entity with ids for its delivery, delivery mode, deposit and
 * trip, and optional ids for destination, plant, product, transport type and holder deposit. It
 * also holds distance, shipped quantity, cubic metres and a sequence number. Each scalar setter
 * passes its backing field by ref to the base class's SetProperty. Navigation properties expose
 * the related objects, and TripRowPallets collects TripRowPallet objects, each of which carries
 * its own TripRowId and TripRow reference.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A stop of a trip: delivery, destination, product, quantity, volume and pallets.
    /// </summary>
    public class TripRow : BaseEntity
    {
        /// <summary>
        /// Non-nullable ids such as this one start at 0 on a new instance and stay 0 until
        /// assigned, while the nullable ids below start as null.
        /// </summary>
        private int _deliveryId;
        private int _deliveryModeId;
        private int _depositId;
        private int? _destinationId;
        /// <summary>
        /// Distance and TruckloadM3 are decimal, so fractional values keep exact base-10 precision;
        /// ShippingQuantity is a whole int.
        /// </summary>
        private decimal _distance;
        /// <summary>
        /// HasBeenEdited and IsClosed are plain flags that this class never sets by itself.
        /// </summary>
        private bool _hasBeenEdited;
        private int? _holderDepositId;
        private bool _isClosed;
        private bool _isThirdParty;
        private int? _plantId;
        private int? _productId;
        /// <summary>
        /// Sequence is a plain int with no uniqueness or ordering check here, so two rows of one
        /// trip can hold the same value.
        /// </summary>
        private int _sequence;
        private int _shippingQuantity;
        private int? _transportTypeId;
        private int _tripId;
        private decimal _truckloadM3;
        private int? _udcNumber;

        public TripRow()
        {
            // A new row starts with an empty pallet collection, so pallets can be added without a
            // null check; the public setter can still replace it or set it to null.
            TripRowPallets = new ObservableCollection<TripRowPallet>();
        }

        public int DeliveryId
        {
            get { return _deliveryId; }
            set { SetProperty(ref _deliveryId, value); }
        }

        public int DeliveryModeId
        {
            get { return _deliveryModeId; }
            set { SetProperty(ref _deliveryModeId, value); }
        }

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value); }
        }

        public int? DestinationId
        {
            get { return _destinationId; }
            set { SetProperty(ref _destinationId, value); }
        }

        public decimal Distance
        {
            get { return _distance; }
            set { SetProperty(ref _distance, value); }
        }

        public bool HasBeenEdited
        {
            get { return _hasBeenEdited; }
            set { SetProperty(ref _hasBeenEdited, value); }
        }

        public int? HolderDepositId
        {
            get { return _holderDepositId; }
            set { SetProperty(ref _holderDepositId, value); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value); }
        }

        public bool IsThirdParty
        {
            get { return _isThirdParty; }
            set { SetProperty(ref _isThirdParty, value); }
        }

        public int? PlantId
        {
            get { return _plantId; }
            set { SetProperty(ref _plantId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int ShippingQuantity
        {
            get { return _shippingQuantity; }
            set { SetProperty(ref _shippingQuantity, value); }
        }

        public int? TransportTypeId
        {
            get { return _transportTypeId; }
            set { SetProperty(ref _transportTypeId, value); }
        }

        public int TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value); }
        }

        public decimal TruckloadM3
        {
            get { return _truckloadM3; }
            set { SetProperty(ref _truckloadM3, value); }
        }

        public int? UdcNumber
        {
            get { return _udcNumber; }
            set { SetProperty(ref _udcNumber, value); }
        }

        public virtual Delivery Delivery { get; set; }
        public virtual Destination Destination { get; set; }
        public virtual Deposit HolderDeposit { get; set; }
        public virtual Plant Plant { get; set; }
        public virtual Trip Trip { get; set; }
        /// <summary>
        /// ObservableCollection raises CollectionChanged whenever a pallet is added, removed or
        /// replaced.
        /// </summary>
        public virtual ObservableCollection<TripRowPallet> TripRowPallets { get; set; }
    }
}
