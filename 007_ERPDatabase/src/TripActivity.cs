using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class TripActivity : BaseEntity
    {
        private int? _depositLoadingZoneId;
        private DateTime? _endedAt;
        private DateTime? _startedAt;
        private int _tripId;
        private int _userId;

        public int? DepositLoadingZoneId
        {
            get { return _depositLoadingZoneId; }
            set { SetProperty(ref _depositLoadingZoneId, value, nameof(DepositLoadingZoneId)); }
        }

        public DateTime? EndedAt
        {
            get { return _endedAt; }
            set { SetProperty(ref _endedAt, value, nameof(EndedAt)); }
        }

        public DateTime? StartedAt
        {
            get { return _startedAt; }
            set { SetProperty(ref _startedAt, value, nameof(StartedAt)); }
        }

        public int TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value, nameof(TripId)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual DepositLoadingZone DepositLoadingZone { get; set; }
    }
}
