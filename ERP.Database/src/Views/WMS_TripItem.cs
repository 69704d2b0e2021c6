/*
 * Represents a transport trip as a view item whose summary values are derived from its
 * TripRowItems. Shipping quantities are summed as the expected amount and row totals as the loaded
 * amount, and the two give a load percentage capped at 100. Section combines that percentage with
 * whether the load date is today, to group trips under "Active" or under their load date. Other
 * getters pick the first row's holder and destination, check trip and row notes, and test the
 * rows' pallet stock flags. All of them read the current rows on every access, so nothing is
 * cached.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace ERP.Database.Views
{
    public class WMS_TripItem: BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set { _id = value; } }
        private int? _carrierId;
        public int? CarrierId { get => _carrierId; set { _carrierId = value; } }
        private string _documentNumber;
        public string DocumentNumber { get => _documentNumber; set { _documentNumber = value; } }
        private int _statusId;
        public int StatusId { get => _statusId; set { _statusId = value; } }
        private DateTime _transportDateTime;
        public DateTime TransportDateTime { get => _transportDateTime; set { _transportDateTime = value; } }
        private DateTime _loadDateTime;
        public DateTime LoadDateTime { get => _loadDateTime; set { _loadDateTime = value; } }
        private bool _isReady;
        public bool IsReady { get => _isReady; set { _isReady = value; } }
        private string _trailerLicensePlate;
        public string TrailerLicensePlate { get => _trailerLicensePlate; set { _trailerLicensePlate = value; } }
        private string _licensePlate;
        public string LicensePlate { get => _licensePlate; set { _licensePlate = value; } }
        private string _supplierCarrierDescription;
        public string SupplierCarrierDescription { get => _supplierCarrierDescription; set { _supplierCarrierDescription = value; } }

        private string _carrierTypeNameResourceKey;
        public string CarrierTypeNameResourceKey { get => _carrierTypeNameResourceKey; set { _carrierTypeNameResourceKey = value; } }

        private string _driverName;
        public string DriverName { get => _driverName; set { _driverName = value; } }
        private string _carrierDescription;
        public string CarrierDescription { get => _carrierDescription; set { _carrierDescription = value; } }
        private string _carrierPhoneNumber;
        public string CarrierPhoneNumber { get => _carrierPhoneNumber; set { _carrierPhoneNumber = value; } }
        private string _allNotes;
        public string AllNotes { get => _allNotes; set { _allNotes = value; } }

        private bool _canAddRowsFromWMS;
        public bool CanAddRowsFromWMS { get => _canAddRowsFromWMS; set { _canAddRowsFromWMS = value; } }

        private string _description;
        public string Description { get => _description; set { _description = value; } }

        private bool _shouldAutoCreateOutbound;
        public bool ShouldAutoCreateOutbound { get => _shouldAutoCreateOutbound; set { _shouldAutoCreateOutbound = value; } }

        /// <summary>
        /// These take the value from the first row only, or null when the trip has no rows.
        /// </summary>
        public string FirstHolderName => TripRowItems.Select(x => x.HolderName).FirstOrDefault();
        public string FirstDestinationName => TripRowItems.Select(x => x.DestinationName).FirstOrDefault();
        public string FirstDestinationCity => TripRowItems.Select(x => x.DestinationCity).FirstOrDefault();
        /// <summary>
        /// Notes on the trip itself are enough; only when they are null or empty are the rows'
        /// notes checked.
        /// </summary>
        public bool HasNotes
        {
            get
            {
                if (string.IsNullOrEmpty(AllNotes))
                    return TripRowItems.Select(x => x.AllNotes).Any(x => !string.IsNullOrEmpty(x));
                else
                    return true;
            }
        }
        /// <summary>
        /// Only the date part is compared, so any load time today counts, measured against the
        /// local clock.
        /// </summary>
        public bool IsDueToday => LoadDateTime.Date == DateTime.Today;
        /// <summary>
        /// DefaultIfEmpty(0) makes an empty trip sum to 0 and not fail, which LoadPercentage relies
        /// on.
        /// </summary>
        public decimal TheoricQuantity => TripRowItems.Select(x => x.ShippingQuantity).DefaultIfEmpty(0).Sum();
        public decimal TotalQuantity => TripRowItems.Select(x => x.TotalQuantity).DefaultIfEmpty(0).Sum();

        public decimal LoadPercentage
        {
            get
            {
                // The guard leaves a trip with no expected quantity at 0 percent and avoids
                // dividing by zero.
                if(TheoricQuantity > 0)
                {
                    var percentage = (TotalQuantity * 100) / TheoricQuantity;
                    // For example, 30 loaded against 120 expected gives 25, and 150 against 120
                    // gives 125, which is capped to 100.
                    return percentage > 100 ? 100 : percentage;
                }
                else return 0;
            }
        }
        public string Section {
            get
            {
                // A trip loading today, or one with any quantity already loaded, is "Active"; any
                // other trip is labelled with its load date as dd/MM/yyyy.
                if (IsDueToday || LoadPercentage > 0) return "Active";
                else return $"{LoadDateTime:dd/MM/yyyy}";
            }
        }

        /// <summary>
        /// All returns true for an empty row collection, so a trip without rows counts as fully
        /// produced.
        /// </summary>
        public bool AllRowsProduced => TripRowItems.All(x => x.HasPalletInStockQuantity);

        /// <summary>
        /// A row counts if its flag is set or if its pallet stock quantity is positive, even when
        /// the flag is false.
        /// </summary>
        public bool AnyStocks => TripRowItems.Any(x => x.HasPalletInStockQuantity || x.PalletInStockQuantity > 0);

        public WMS_TripItem()
        {
            // The collection starts empty so that the computed getters work on a new trip before
            // any rows are added.
            TripRowItems = new ObservableCollection<WMS_TripRowItem>();
        }
        public virtual ObservableCollection<WMS_TripRowItem> TripRowItems { get; set; }
    }
}
