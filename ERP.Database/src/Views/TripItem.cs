/*
 * Represents a transport trip for display: header data about the carrier, driver, plates, dates,
 * notes and weighing, plus a collection of TripRowItem rows that most computed properties
 * aggregate. Those getters recompute on each read. First-stop values are taken after ordering rows
 * by Sequence, lists are comma-joined distinct row values, and totals sum real and scheduled
 * quantities, pallets, volumes and weights, giving zero when there are no rows. The weight deltas
 * compare the weighed NetWeight with row-based sums and stay null until NetWeight is set. Only the
 * two WMS_ properties raise a change notification when set; all other setters just store the
 * value.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace ERP.Database.Views
{
    public class TripItem : BaseViewItem
    {
        private int _id;
        private int? _carrierId;
        private int _statusId;
        private string _documentNumber;
        private DateTime _transportDateTime;
        private DateTime _loadDateTime;
        private string _carrierDescription;
        private string _carrierPhoneNumber;
        private string _customerIds;
        private string _customerDestinationIds;
        private bool _isReady;
        private bool _isEditing;
        private bool _isClosed;
        private string _trailerLicensePlate;
        private string _carrierTypeNameResourceKey;
        private string _driverName;
        private string _driverPhoneNumber;
        private string _supplierCarrierDescription;
        private string _allNotes;
        private string _licensePlate;
        private string _description;
        private decimal? _netWeight;
        private decimal? _grossWeight;
        private decimal? _tareWeight;
        private bool _hasBeenWeighted;
        private bool _hasFaultedMeasurement;
        private bool _needsSecondMeasureMent;
        public override int Id { get => _id; set => _id = value; }
        public int? CarrierId { get => _carrierId; set => _carrierId = value; }
        public int StatusId { get => _statusId; set => _statusId = value; }
        public string DocumentNumber { get => _documentNumber; set => _documentNumber = value; }
        public DateTime TransportDateTime { get => _transportDateTime; set => _transportDateTime = value; }
        public DateTime LoadDateTime { get => _loadDateTime; set => _loadDateTime = value; }
        public string CarrierDescription { get => _carrierDescription; set => _carrierDescription = value; }
        public string CarrierPhoneNumber { get => _carrierPhoneNumber; set => _carrierPhoneNumber = value; }
        public string CustomerIds { get => _customerIds; set => _customerIds = value; }
        public string CustomerDestinationIds { get => _customerDestinationIds; set => _customerDestinationIds = value; }
        public bool IsReady { get => _isReady; set => _isReady = value; }
        public bool IsEditing { get => _isEditing; set => _isEditing = value; }
        public bool IsClosed { get => _isClosed; set => _isClosed = value; }
        public string TrailerLicensePlate { get => _trailerLicensePlate; set => _trailerLicensePlate = value; }
        public string CarrierTypeNameResourceKey { get => _carrierTypeNameResourceKey; set => _carrierTypeNameResourceKey = value; }
        public string DriverName { get => _driverName; set => _driverName = value; }
        public string DriverPhoneNumber { get => _driverPhoneNumber; set => _driverPhoneNumber = value; }
        public string SupplierCarrierDescription { get => _supplierCarrierDescription; set => _supplierCarrierDescription = value; }
        public string AllNotes { get => _allNotes; set => _allNotes = value; }
        public string LicensePlate { get => _licensePlate; set => _licensePlate = value; }
        public string Description { get => _description; set => _description = value; }
        public decimal? NetWeight { get => _netWeight; set => _netWeight = value; }
        public decimal? GrossWeight { get => _grossWeight; set => _grossWeight = value; }
        public decimal? TareWeight { get => _tareWeight; set => _tareWeight = value; }
        public bool HasBeenWeighted { get => _hasBeenWeighted; set => _hasBeenWeighted = value; }
        public bool HasFaultedMeasurement { get => _hasFaultedMeasurement; set => _hasFaultedMeasurement = value; }
        public bool NeedsSecondMeasureMent { get => _needsSecondMeasureMent; set => _needsSecondMeasureMent = value; }

        /// <summary>
        /// Rows are sorted by Sequence, so the stop with the lowest sequence wins. Ties keep
        /// collection order because OrderBy is stable, and no rows yields null.
        /// </summary>
        public string FirstDestinationName
        {
            get
            {
                return TripRowItems.OrderBy(x => x.Sequence).Select(x => x.DestinationName).FirstOrDefault();
            }
        }

        /// <summary>
        /// Uses the same ordering as FirstDestinationName and returns that row's HolderName1.
        /// </summary>
        public string FirstHolderName
        {
            get
            {
                return TripRowItems.OrderBy(x => x.Sequence).Select(x => x.HolderName1).FirstOrDefault();
            }
        }

        /// <summary>
        /// Duplicates are dropped with the default string comparison, keeping first-seen order, so
        /// destinations A, B, A give "A, B". No rows gives an empty string, and a null name joins
        /// as an empty entry.
        /// </summary>
        public string DestinationNames
        {
            get
            {
                return string.Join(", ", TripRowItems.Select(x => x.DestinationName).Distinct().ToList());
            }
        }

        /// <summary>
        /// Rows whose area id is null or zero are left out before de-duplication, so a trip whose
        /// rows have no area shows an empty string.
        /// </summary>
        public string TransportAreas
        {
            get
            {
                return string.Join(", ", TripRowItems.Where(x => x.TransportAreaId.HasValue && x.TransportAreaId != 0).Select(x => x.TransportAreaDescription).Distinct().ToList());
            }
        }

        /// <summary>
        /// Lists each deposit description once, in first-seen row order.
        /// </summary>
        public string DistinctDeposits
        {
            get
            {
                return string.Join(", ", TripRowItems.Select(x => x.DepositDescription).Distinct().ToList());
            }
        }

        /// <summary>
        /// Uses the same ordering as FirstDestinationName and returns the city of the
        /// lowest-sequence row.
        /// </summary>
        public string FirstDestinationCity
        {
            get
            {
                return TripRowItems.OrderBy(x => x.Sequence).Select(x => x.DestinationCity).FirstOrDefault();
            }
        }

        /// <summary>
        /// Sums the rows' loaded quantities; DefaultIfEmpty makes a trip without rows total zero.
        /// </summary>
        public decimal TotalQuantity
        {
            get
            {
                return TripRowItems.Select(x => x.TotalQuantity).DefaultIfEmpty(decimal.Zero).Sum();
            }
        }

        /// <summary>
        /// Row pallet counts are nullable. Sum skips null entries, and the ?? 0 turns the nullable
        /// result into an int, so rows with 3, null and 2 pallets give 5.
        /// </summary>
        public int TotalUdc
        {
            get
            {
                return TripRowItems.Select(x => x.RealUdcNumber).DefaultIfEmpty(0).Sum() ?? 0;
            }
        }

        /// <summary>
        /// Sums the loaded volume over all rows, giving zero when there are none.
        /// </summary>
        public decimal TotalM3
        {
            get
            {
                return TripRowItems.Select(x => x.RealM3).DefaultIfEmpty(decimal.Zero).Sum();
            }
        }

        /// <summary>
        /// Planned counterpart of TotalUdc, summing ScheduledUdcNumber with the same null handling.
        /// </summary>
        public int TheoricUdc
        {
            get
            {
                return TripRowItems.Select(x => x.ScheduledUdcNumber).DefaultIfEmpty(0).Sum() ?? 0;
            }
        }

        /// <summary>
        /// Planned quantity, zero with no rows; LoadPercentage divides by this value.
        /// </summary>
        public decimal TheoricQuantity
        {
            get
            {
                return TripRowItems.Select(x => x.ShippingQuantity).DefaultIfEmpty(0).Sum();
            }
        }

        public decimal TheoricM3
        {
            get
            {
                return TripRowItems.Select(x => x.ScheduledM3).DefaultIfEmpty(decimal.Zero).Sum();
            }
        }

        /// <summary>
        /// A row without a scheduled weight counts as zero, so rows with 100, null and 50 give 150.
        /// </summary>
        public decimal TheoricKG
        {
            get
            {
                return TripRowItems.Select(x => x.ScheduledWeightKg ?? decimal.Zero).DefaultIfEmpty(decimal.Zero).Sum();
            }
        }

        /// <summary>
        /// Sums the rows' loaded weights; GoodsNetWeightDelta compares the weighed goods against
        /// this figure.
        /// </summary>
        public decimal LoadedKG
        {
            get
            {
                return TripRowItems.Select(x => x.RealWeightKg).DefaultIfEmpty(decimal.Zero).Sum();
            }
        }

        /// <summary>
        /// The weighed net weight less the weight of the loaded pallets (each row's pallet type
        /// weight times its loaded pallets); null until the trip is weighed.
        /// </summary>
        public decimal? GoodsNetWeight => NetWeight - TripRowItems.Sum(x => x.PalletTypeWeight.GetValueOrDefault() * x.RealUdcNumber.GetValueOrDefault());

        /// <summary>
        /// How far the weighed goods are from the weight loaded by the rows.
        /// </summary>
        public decimal? GoodsNetWeightDelta => GoodsNetWeight - LoadedKG;

        /// <summary>
        /// How far the weighed net weight is from the planned one.
        /// </summary>
        public decimal? TheoricWeightDelta => NetWeight - TheoricKG;

        /// <summary>
        /// How far the weighed net weight is from the rows' real weights.
        /// </summary>
        public decimal? RealWeightDelta => NetWeight - RealWeightSum;

        public bool HasRows
        {
            get
            {
                return TripRowItems.Any();
            }
        }

        /// <summary>
        /// Gives loaded quantity as a percentage of the planned one, capped at 100. For example, 80
        /// loaded of 200 planned gives 40, while 250 of 200 gives 125 and is capped to 100. A
        /// planned total of zero or less returns 0, which also avoids dividing by zero.
        /// </summary>
        public decimal LoadPercentage
        {
            get
            {
                if (TheoricQuantity > 0)
                {
                    var _percentage = (TotalQuantity * 100) / TheoricQuantity;
                    return _percentage <= 100 ? _percentage : 100;
                }
                return 0;
            }
        }
        /// <summary>
        /// True when the trip itself has notes. Only when it has none are the rows checked, and
        /// then any row with non-empty notes makes it true.
        /// </summary>
        public bool HasNotes
        {
            get
            {
                return string.IsNullOrEmpty(AllNotes) ? TripRowItems.Select(x => x.AllNotes).Any(x => !string.IsNullOrEmpty(x)) : true;
            }
        }
        /// <summary>
        /// Null when there are no rows, so RealWeightDelta stays null instead of reporting the
        /// whole net weight as a difference. Rows with a null RealWeight add zero.
        /// </summary>
        public decimal? RealWeightSum
        {
            get
            {
                if (TripRowItems != null && TripRowItems.Any())
                {
                    return TripRowItems.Sum(x => x.RealWeight ?? 0);
                }
                return null;
            }
        }
        /// <summary>
        /// Every aggregate above reads this collection. The constructor fills it with an empty
        /// collection so those getters work on a new trip.
        /// </summary>
        public virtual ObservableCollection<TripRowItem> TripRowItems { get; set; }
        
        public TripItem()
        {
            TripRowItems = new ObservableCollection<TripRowItem>();
        }

        /// <summary>
        /// Stored rather than computed from the rows, so whatever loads the trip must set it.
        /// </summary>
        private decimal _WMS_LoadPercentage;
        public decimal WMS_LoadPercentage
        {
            get
            {
                return _WMS_LoadPercentage;
            }
            set
            {
                _WMS_LoadPercentage = value;
                // NotifyPropertyChanged comes from BaseViewItem and is raised on every set, even
                // when the value is unchanged.
                NotifyPropertyChanged("WMS_LoadPercentage");
            }
        }

        /// <summary>
        /// A stored flag set from outside, like WMS_LoadPercentage; nothing here derives it from
        /// the rows.
        /// </summary>
        private bool _WMS_AllRowsProduced;
        public bool WMS_AllRowsProduced
        {
            get
            {
                return _WMS_AllRowsProduced;
            }
            set
            {
                _WMS_AllRowsProduced = value;
                NotifyPropertyChanged("WMS_AllRowsProduced");
            }
        }
    }
}
