using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CarrierMovement : BaseEntity
    {
        private int? _carrierId;
        private int _carrierLocationId;
        private DateTime _dateTime;
        private int? _tripId;
        private int _userId;

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value, nameof(CarrierId)); }
        }

        public int CarrierLocationId
        {
            get { return _carrierLocationId; }
            set { SetProperty(ref _carrierLocationId, value, nameof(CarrierLocationId)); }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value, nameof(DateTime)); }
        }

        public int? TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value, nameof(TripId)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual CarrierLocation CarrierLocation { get; set; }
        public virtual Trip Trip { get; set; }
    }
}
