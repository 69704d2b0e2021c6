/*
 * Stores one timed activity of a trip as an entity: the trip and user it belongs to, an optional
 * loading zone, and nullable start and end times. Every setter hands its backing field by ref to
 * the base class's SetProperty instead of assigning it directly.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A loading activity of a trip at a loading zone, with its start and end.
    /// </summary>
    public class TripActivity : BaseEntity
    {
        private int? _depositLoadingZoneId;
        /// <summary>
        /// Start and end are nullable and set independently of each other; nothing here requires
        /// EndedAt to be later than StartedAt.
        /// </summary>
        private DateTime? _endedAt;
        private DateTime? _startedAt;
        private int _tripId;
        private int _userId;

        public int? DepositLoadingZoneId
        {
            get { return _depositLoadingZoneId; }
            set { SetProperty(ref _depositLoadingZoneId, value); }
        }

        public DateTime? EndedAt
        {
            get { return _endedAt; }
            set { SetProperty(ref _endedAt, value); }
        }

        public DateTime? StartedAt
        {
            get { return _startedAt; }
            set { SetProperty(ref _startedAt, value); }
        }

        public int TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual DepositLoadingZone DepositLoadingZone { get; set; }
    }
}
