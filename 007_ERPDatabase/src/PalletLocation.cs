using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PalletLocation : BaseEntity
    {
        private int? _depositLocationId;
        private int _palletId;
        private int? _tripRowId;
        private int _userId;
        private DateTime _dateTime;

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value, nameof(DepositLocationId)); }
        }

        public int PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value, nameof(PalletId)); }
        }

        public int? TripRowId
        {
            get { return _tripRowId; }
            set { SetProperty(ref _tripRowId, value, nameof(TripRowId)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value, nameof(DateTime)); }
        }

        public virtual DepositLocation DepositLocation { get; set; }
    }
}
