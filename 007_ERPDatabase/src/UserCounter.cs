using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class UserCounter : BaseEntity
    {
        private int _counterId;
        private int _userId;

        public int CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value, nameof(CounterId)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
    }
}
