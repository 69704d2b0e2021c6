using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseLimit : BaseEntity
    {
        private int? _userId;
        private decimal? _limit;

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public decimal? Limit
        {
            get { return _limit; }
            set { SetProperty(ref _limit, value, nameof(Limit)); }
        }
    }
}
