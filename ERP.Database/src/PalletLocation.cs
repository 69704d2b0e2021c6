/*
 * Records one placement of a pallet: the required pallet and user ids, an optional deposit
 * location and trip row, and the time of the placement. Setters go through SetProperty from
 * BaseEntity, and only DepositLocation has a navigation property.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The deposit location a pallet was put in, by which user and when.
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
            set { SetProperty(ref _depositLocationId, value); }
        }

        public int PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value); }
        }

        /// <summary>
        /// Optional; null when the placement is not tied to a trip row.
        /// </summary>
        public int? TripRowId
        {
            get { return _tripRowId; }
            set { SetProperty(ref _tripRowId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        /// <summary>
        /// The property shares its name with its type, which C# allows by resolving the name from
        /// context. A new instance reads DateTime.MinValue until this is set.
        /// </summary>
        public DateTime DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value); }
        }

        public virtual DepositLocation DepositLocation { get; set; }
    }
}
