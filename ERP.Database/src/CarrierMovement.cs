/*
 * Logs one passage of a carrier through a CarrierLocation, holding the location, optional carrier
 * and trip, user and time. Values are stored through SetProperty, and only the location and trip
 * have navigation properties.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A carrier's passage through a location during a trip, with its time and user.
    /// </summary>
    public class CarrierMovement : BaseEntity
    {
        /// <summary>
        /// Nullable, so a movement can be logged without a carrier; UserId, by contrast, defaults
        /// to zero when unset.
        /// </summary>
        private int? _carrierId;
        private int _carrierLocationId;
        private DateTime _dateTime;
        private int? _tripId;
        private int _userId;

        public int? CarrierId
        {
            get { return _carrierId; }
            set { SetProperty(ref _carrierId, value); }
        }

        public int CarrierLocationId
        {
            get { return _carrierLocationId; }
            set { SetProperty(ref _carrierLocationId, value); }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value); }
        }

        public int? TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual CarrierLocation CarrierLocation { get; set; }
        public virtual Trip Trip { get; set; }
    }
}
