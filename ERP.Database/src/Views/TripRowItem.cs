/*
 * Holds one delivery line of a trip for display, mostly as plain values filled in when the row is
 * built. Changing the loading zone goes round a loop. The UI writes DepositLoadingZoneId, and the
 * setter passes the new id, TripId and DepositId to the callback registered through
 * SetReloadDepositLoadingZonesAction. The owner later stores the confirmed id with
 * SetDepositLoadingZoneId, and that is what the binding shows. TripId and DepositId are read at
 * the moment of the edit, so they must be set before the row can be edited. The setter does not
 * await the Task that the callback returns.
 */
using Infralution.Localization.Wpf.Properties;
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Threading.Tasks;

namespace ERP.Database.Views
{
    /// <summary>
    /// View row for one delivery line on a trip. Only IsLoading, InfoDeliveryItem, the two
    /// loading-zone flags and DepositLoadingZoneId raise change notifications; the other properties
    /// are set once and the UI does not see later changes to them.
    /// </summary>
    public class TripRowItem: BaseViewItem
    {
        private bool _isLoading;
        /// <summary>
        /// Every assignment raises IsLoading, even when the new value equals the old one, so a
        /// repeated set still makes bindings re-read it.
        /// </summary>
        public bool IsLoading { get => _isLoading; set { _isLoading = value; NotifyPropertyChanged("IsLoading"); } }


        /// <summary>
        /// The row holds this object by reference. Assigning a new DeliveryItem notifies, but
        /// changes made inside the same DeliveryItem raise nothing from this row, because the row
        /// does not subscribe to it.
        /// </summary>
        private DeliveryItem _infoDeliveryItem;

        public DeliveryItem InfoDeliveryItem
        {
            get => _infoDeliveryItem; set
            {
                _infoDeliveryItem = value;
                // The field is written before the notification, so a handler that reads
                // InfoDeliveryItem sees the new object and not the old one.
                NotifyPropertyChanged("InfoDeliveryItem");
            }

        }
        /// <summary>
        /// Arguments are trip id, chosen zone id and deposit id, in that order.
        /// </summary>
        private Func<int, int, int, Task> _setDepositLoadingZoneAction;

        /// <summary>
        /// The two flags below are independent. Nothing here ties them to each other or to whether
        /// a callback is registered, so the owner must keep them consistent.
        /// </summary>
        private bool _canSetDepositLoadingZone;
        public bool CanSetDepositLoadingZone { get => _canSetDepositLoadingZone; set { _canSetDepositLoadingZone = value; NotifyPropertyChanged("CanSetDepositLoadingZone"); } }
        /// <summary>
        /// Neither flag is checked by the DepositLoadingZoneId setter. An edit calls the callback
        /// even when both are false, so any blocking must happen in the UI or in the callback.
        /// </summary>
        private bool _canUpdateDepositLoadingZone;
        public bool CanUpdateDepositLoadingZone { get => _canUpdateDepositLoadingZone; set { _canUpdateDepositLoadingZone = value; NotifyPropertyChanged("CanUpdateDepositLoadingZone"); } }
        private int _depositLoadingZoneId;

        public int DepositLoadingZoneId
        {
            // Reading returns the last value given to SetDepositLoadingZoneId, which is 0 until
            // the first call.
            get => _depositLoadingZoneId; set
            {
                // The setter never stores the value. It only passes it to the registered callback
                // as (TripId, new zone id, DepositId). The field changes only through
                // SetDepositLoadingZoneId, so the binding keeps showing the old zone until that
                // call. If no callback is registered, an edit from the UI is dropped.
                _setDepositLoadingZoneAction?.Invoke(TripId, value, DepositId);
            }
        }
        /// <summary>
        /// Computed from MustShipAllPallets, which raises no notification, so this text refreshes
        /// only when the row is rebuilt. It returns the localized Yes or No button caption and is
        /// null if the resource key is missing.
        /// </summary>
        public string MustShipAllPalletsString
        {
            get
            {
                // The lookup runs again on every read and uses the resource manager's current UI
                // culture. Example: with MustShipAllPallets true and a different UI culture, the
                // next read returns that culture's Yes caption.
                if (MustShipAllPallets)
                    return Resources.ResourceManager.GetString("Default.Actions.Yes.Button.Text");
                else
                    return Resources.ResourceManager.GetString("Default.Actions.No.Button.Text");
            }
        }
        /// <summary>
        /// Stores the zone id without invoking the callback and raises the change so bindings
        /// refresh. Use this to apply a value loaded or confirmed from outside; going through the
        /// property setter would call the callback again.
        /// </summary>
        public void SetDepositLoadingZoneId(int id)
        {
            // Writing the field before notifying means listeners that read DepositLoadingZoneId in
            // their handler get the new id. Calling this with the same id still raises the
            // notification.
            _depositLoadingZoneId = id;
            NotifyPropertyChanged("DepositLoadingZoneId");
        }
        /// <summary>
        /// Replaces any earlier callback, so only one handler is active at a time. Passing null
        /// turns DepositLoadingZoneId edits into no-ops.
        /// </summary>
        public void SetReloadDepositLoadingZonesAction(Func<int, int, int, Task> action)
        {
            // The DepositLoadingZoneId setter reads this field at each edit. A callback registered
            // after the row is bound therefore applies from the next edit onward, with no
            // rebinding needed.
            _setDepositLoadingZoneAction = action;
        }

        /// <summary>
        /// The pallet collection starts empty, so code that reads the rows never meets a null list
        /// unless the property is later set to null.
        /// </summary>
        public TripRowItem()
        {
            TripRowPalletItems = new ObservableCollection<TripRowPalletItem>();
        }

        private int _id;
        /// <summary>
        /// Plain stored fields from here down: no notification and no validation. Nullable ids and
        /// amounts keep null distinct from 0.
        /// </summary>
        public override int Id { get => _id; set { _id = value; } }
        /// <summary>
        /// TripId is the first argument sent on every zone edit. Because it raises no notification,
        /// a later change goes unseen by the UI but is still used by the next edit.
        /// </summary>
        private int _tripId;
        public int TripId { get => _tripId; set { _tripId = value; } }
        private int _deliveryId;
        public int DeliveryId { get => _deliveryId; set { _deliveryId = value; } }
        /// <summary>
        /// CustomerId is not nullable, so a row built without a customer reads 0, while SupplierId
        /// can stay null.
        /// </summary>
        private int _customerId;
        public int CustomerId { get => _customerId; set { _customerId = value; } }
        private int? _supplierId;
        public int? SupplierId { get => _supplierId; set { _supplierId = value; } }
        private int? _holderDepositId;
        public int? HolderDepositId { get => _holderDepositId; set { _holderDepositId = value; } }
        /// <summary>
        /// DepositId is the third argument sent on every zone edit. If it was never set, the
        /// callback receives 0.
        /// </summary>
        private int _depositId;
        public int DepositId { get => _depositId; set { _depositId = value; } }
        private int? _plantId;
        public int? PlantId { get => _plantId; set { _plantId = value; } }
        private int? _destinationId;
        public int? DestinationId { get => _destinationId; set { _destinationId = value; } }
        private int _cityId;
        public int CityId { get => _cityId; set { _cityId = value; } }
        private int? _transportAreaId;
        public int? TransportAreaId { get => _transportAreaId; set { _transportAreaId = value; } }
        private int? _productionOrderRowId;
        public int? ProductionOrderRowId { get => _productionOrderRowId; set { _productionOrderRowId = value; } }
        private int? _productionProductionOrderRowId;
        public int? ProductionProductionOrderRowId { get => _productionProductionOrderRowId; set { _productionProductionOrderRowId = value; } }
        private int? _salesOrderRowId;
        public int? SalesOrderRowId { get => _salesOrderRowId; set { _salesOrderRowId = value; } }
        private int _productId;
        public int ProductId { get => _productId; set { _productId = value; } }
        private int _productGroupId;
        public int ProductGroupId { get => _productGroupId; set { _productGroupId = value; } }
        private int? _productCategoryId;
        public int? ProductCategoryId { get => _productCategoryId; set { _productCategoryId = value; } }
        private string _transportAreaDescription;
        public string TransportAreaDescription { get => _transportAreaDescription; set { _transportAreaDescription = value; } }
        private string _orderCustomerCode;
        public string OrderCustomerCode { get => _orderCustomerCode; set { _orderCustomerCode = value; } }
        private string _orderCustomerName1;
        public string OrderCustomerName1 { get => _orderCustomerName1; set { _orderCustomerName1 = value; } }
        private string _depositCode;
        public string DepositCode { get => _depositCode; set { _depositCode = value; } }
        private string _depositDescription;
        public string DepositDescription { get => _depositDescription; set { _depositDescription = value; } }
        private string _holderCode;
        public string HolderCode { get => _holderCode; set { _holderCode = value; } }
        private string _holderName1;
        public string HolderName1 { get => _holderName1; set { _holderName1 = value; } }
        private string _destinationCode;
        public string DestinationCode { get => _destinationCode; set { _destinationCode = value; } }
        private string _destinationName;
        public string DestinationName { get => _destinationName; set { _destinationName = value; } }
        private string _destinationAddress;
        public string DestinationAddress { get => _destinationAddress; set { _destinationAddress = value; } }
        private string _destinationCap;
        public string DestinationCap { get => _destinationCap; set { _destinationCap = value; } }
        private string _destinationCity;
        public string DestinationCity { get => _destinationCity; set { _destinationCity = value; } }
        private decimal _distance;
        public decimal Distance { get => _distance; set { _distance = value; } }
        private string _orderFullName;
        public string OrderFullName { get => _orderFullName; set { _orderFullName = value; } }
        private string _orderReference;
        public string OrderReference { get => _orderReference; set { _orderReference = value; } }
        private string _productCode;
        public string ProductCode { get => _productCode; set { _productCode = value; } }
        private string _productDescription1;
        public string ProductDescription1 { get => _productDescription1; set { _productDescription1 = value; } }
        private string _productDescription2;
        public string ProductDescription2 { get => _productDescription2; set { _productDescription2 = value; } }
        private string _productDescription3;
        public string ProductDescription3 { get => _productDescription3; set { _productDescription3 = value; } }
        private string _holderProductReference;
        public string HolderProductReference { get => _holderProductReference; set { _holderProductReference = value; } }
        /// <summary>
        /// Both digit counts are stored only. Nothing in this class rounds or formats quantities or
        /// prices with them, and either one is 0 if never set.
        /// </summary>
        private int _decimalsNumber;
        public int DecimalsNumber { get => _decimalsNumber; set { _decimalsNumber = value; } }
        private int _priceDecimalsNumber;
        public int PriceDecimalsNumber { get => _priceDecimalsNumber; set { _priceDecimalsNumber = value; } }
        /// <summary>
        /// ScheduledWeightKg and ScheduledM2 can be null but ScheduledM3 cannot. A missing
        /// scheduled volume therefore reads as 0 and looks the same as a real zero.
        /// </summary>
        private decimal? _scheduledWeightKg;
        public decimal? ScheduledWeightKg { get => _scheduledWeightKg; set { _scheduledWeightKg = value; } }
        private decimal _scheduledM3;
        public decimal ScheduledM3 { get => _scheduledM3; set { _scheduledM3 = value; } }
        private decimal? _scheduledM2;
        public decimal? ScheduledM2 { get => _scheduledM2; set { _scheduledM2 = value; } }
        /// <summary>
        /// The real measurements are not nullable. Each reads 0 until set, so 0 cannot show that no
        /// value was recorded.
        /// </summary>
        private decimal _realWeightKg;
        public decimal RealWeightKg { get => _realWeightKg; set { _realWeightKg = value; } }
        private decimal _realM3;
        public decimal RealM3 { get => _realM3; set { _realM3 = value; } }
        private decimal _realM2;
        public decimal RealM2 { get => _realM2; set { _realM2 = value; } }
        /// <summary>
        /// Both pallet counts can be null, so an unknown count stays apart from zero pallets. Code
        /// that does arithmetic with them must handle null first.
        /// </summary>
        private int? _scheduledUdcNumber;
        public int? ScheduledUdcNumber { get => _scheduledUdcNumber; set { _scheduledUdcNumber = value; } }
        private int? _realUdcNumber;
        public int? RealUdcNumber { get => _realUdcNumber; set { _realUdcNumber = value; } }
        /// <summary>
        /// Stored as given. This class derives no pallet count from it and never divides by it, so
        /// 0 is accepted without error.
        /// </summary>
        private int _quantityPerPallet;
        public int QuantityPerPallet { get => _quantityPerPallet; set { _quantityPerPallet = value; } }
        private int _shippingQuantity;
        public int ShippingQuantity { get => _shippingQuantity; set { _shippingQuantity = value; } }
        /// <summary>
        /// Stored as given. Nothing here computes it from the weight, volume or area fields, so it
        /// can disagree with them unless the loader keeps them in step.
        /// </summary>
        private decimal _truckPercentage;
        public decimal TruckPercentage { get => _truckPercentage; set { _truckPercentage = value; } }
        private int _orderId;
        public int OrderId { get => _orderId; set { _orderId = value; } }
        private int _orderRowNumber;
        public int OrderRowNumber { get => _orderRowNumber; set { _orderRowNumber = value; } }
        /// <summary>
        /// Nothing in this class checks IsLocked. Every setter and the zone callback still run on a
        /// locked row, so any locking must be enforced by the caller.
        /// </summary>
        private bool _isLocked;
        public bool IsLocked { get => _isLocked; set { _isLocked = value; } }
        /// <summary>
        /// TotalQuantity is a decimal while ShippingQuantity is an int. Code that compares or sums
        /// the two mixes types and needs a conversion.
        /// </summary>
        private decimal _totalQuantity;
        public decimal TotalQuantity { get => _totalQuantity; set { _totalQuantity = value; } }
        private int _deliveryModeId;
        public int DeliveryModeId { get => _deliveryModeId; set { _deliveryModeId = value; } }
        private string _deliveryModeCode;
        public string DeliveryModeCode { get => _deliveryModeCode; set { _deliveryModeCode = value; } }
        private string _deliveryModeDescription;
        public string DeliveryModeDescription { get => _deliveryModeDescription; set { _deliveryModeDescription = value; } }
        /// <summary>
        /// Kept as plain text. This class does not parse or check the colour value, so an invalid
        /// value shows up only where it is turned into a brush or colour.
        /// </summary>
        private string _deliveryModeColor;
        public string DeliveryModeColor { get => _deliveryModeColor; set { _deliveryModeColor = value; } }
        private string _pieceSize;
        public string PieceSize { get => _pieceSize; set { _pieceSize = value; } }

        /// <summary>
        /// The scheduled production fields are separate from the ProductionEnd and
        /// ProductionMachine fields below. Nothing here copies one set into the other.
        /// </summary>
        private DateTime? _scheduledProduction;
        public DateTime? ScheduledProduction { get => _scheduledProduction; set { _scheduledProduction = value; } }

        private string _scheduledMachineCode;
        public string ScheduledMachineCode { get => _scheduledMachineCode; set { _scheduledMachineCode = value; } }

        private string _scheduledMachineDescription;
        public string ScheduledMachineDescription { get => _scheduledMachineDescription; set { _scheduledMachineDescription = value; } }

        private decimal? _scheduledQuantity;
        public decimal? ScheduledQuantity { get => _scheduledQuantity; set { _scheduledQuantity = value; } }

        private string _allNotes;
        public string AllNotes { get => _allNotes; set { _allNotes = value; } }

        private string _qualityCode;
        public string QualityCode { get => _qualityCode; set { _qualityCode = value; } }

        private string _palletTypeCode;
        public string PalletTypeCode { get => _palletTypeCode; set { _palletTypeCode = value; } }

        private string _palletTypeDescription;
        public string PalletTypeDescription { get => _palletTypeDescription; set { _palletTypeDescription = value; } }

        /// <summary>
        /// ProducedQuantity and ProducedPallets are stored separately. Nothing here works out one
        /// from the other or from QuantityPerPallet.
        /// </summary>
        private decimal _producedQuantity;
        public decimal ProducedQuantity { get => _producedQuantity; set { _producedQuantity = value; } }

        private int _producedPallets;
        public int ProducedPallets { get => _producedPallets; set { _producedPallets = value; } }

        private DateTime? _productionEnd;
        public DateTime? ProductionEnd { get => _productionEnd; set { _productionEnd = value; } }

        private string _productionMachineCode;
        public string ProductionMachineCode { get => _productionMachineCode; set { _productionMachineCode = value; } }

        private string _productionMachineDescription;
        public string ProductionMachineDescription { get => _productionMachineDescription; set { _productionMachineDescription = value; } }

        private int _sequence;
        public int Sequence { get => _sequence; set { _sequence = value; } }

        /// <summary>
        /// Stored on its own. It is not computed from ProducedQuantity or ProducedPallets, so a row
        /// can say it is produced with zero produced quantity, or the reverse.
        /// </summary>
        private bool _isProduced;
        public bool IsProduced { get => _isProduced; set { _isProduced = value; } }
        private bool _mustShipAllPallets;
        public bool MustShipAllPallets { get => _mustShipAllPallets; set { _mustShipAllPallets = value; } }
        private string _orderDocumentNumber;
        public string OrderDocumentNumber { get => _orderDocumentNumber; set { _orderDocumentNumber = value; } }
        private DateTime? _orderDate;
        public DateTime? OrderDate { get => _orderDate; set { _orderDate = value; } }
        /// <summary>
        /// DeliveryShippingDate is not nullable, unlike OrderDate. An unset value reads as
        /// DateTime.MinValue instead of null, so code that checks for a missing date must test for
        /// that value.
        /// </summary>
        private DateTime _deliveryShippingDate;
        public DateTime DeliveryShippingDate { get => _deliveryShippingDate; set { _deliveryShippingDate = value; } }

        /// <summary>
        /// Held as one string. It is not built from TripRowPalletItems, so adding or removing
        /// pallet rows leaves it unchanged.
        /// </summary>
        private string _palletLocations;
        public string PalletLocations { get => _palletLocations; set { _palletLocations = value; } }

        /// <summary>
        /// The commercial and agent ids are not nullable, so a row with no one assigned reads 0 in
        /// each of them.
        /// </summary>
        private int _commercial3Id;
        public int Commercial3Id { get => _commercial3Id; set { _commercial3Id = value; } }
        private int _commercial2Id;
        public int Commercial2Id { get => _commercial2Id; set { _commercial2Id = value; } }
        private int _commercialId;
        public int CommercialId { get => _commercialId; set { _commercialId = value; } }
        private int _salesAgentId;
        public int SalesAgentId { get => _salesAgentId; set { _salesAgentId = value;} }
        private int _salesAgent2Id;
        public int SalesAgent2Id { get => _salesAgent2Id; set { _salesAgent2Id = value; } }
        /// <summary>
        /// ParsedAmount and ParsedPricePerUnit are stored as given. Nothing here recomputes either
        /// from the other or from a quantity, so keeping them consistent is up to the loader.
        /// </summary>
        private decimal? _parsedAmount;
        public decimal? ParsedAmount { get => _parsedAmount; set { _parsedAmount = value; } }
        private decimal? _parsedPricePerUnit;
        public decimal? ParsedPricePerUnit { get => _parsedPricePerUnit; set { _parsedPricePerUnit = value; } }
        private string _palletDimensions;
        public string PalletDimensions { get => _palletDimensions; set { _palletDimensions = value; } }
        /// <summary>
        /// RealWeight is a separate nullable field next to the non-nullable RealWeightKg. Nothing
        /// keeps the two equal, and one can be null while the other holds a number.
        /// </summary>
        private decimal? _realWeight;
        public decimal? RealWeight { get => _realWeight; set { _realWeight = value; } }
        /// <summary>
        /// PalletTypeWeight is not added to RealWeight or RealWeightKg here. Any gross or net
        /// weight must be computed by the code that reads these values.
        /// </summary>
        private decimal? _palletTypeWeight;
        public decimal? PalletTypeWeight { get => _palletTypeWeight; set { _palletTypeWeight = value; } }

        /// <summary>
        /// Virtual so Entity Framework can proxy and lazy-load the navigation properties.
        /// </summary>
        public virtual TripItem TripItem { get; set; }
        /// <summary>
        /// Assigning a new collection raises no notification. A binding attached to the old
        /// collection keeps showing it, so replacing the list only works before binding or with a
        /// rebuild of the row.
        /// </summary>
        public virtual ObservableCollection<TripRowPalletItem> TripRowPalletItems { get; set; }
    }
}
