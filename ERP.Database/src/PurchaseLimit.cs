/*
 * Stores a spending cap for a user, with both the user key and the limit nullable so that either
 * can be left unset; there is no navigation property to the user.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The purchase limit of a user.
    /// </summary>
    public class PurchaseLimit : BaseEntity
    {
        private int? _userId;
        /// <summary>
        /// Null means no limit is recorded, which differs from a limit of zero.
        /// </summary>
        private decimal? _limit;

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public decimal? Limit
        {
            get { return _limit; }
            set { SetProperty(ref _limit, value); }
        }
    }
}
