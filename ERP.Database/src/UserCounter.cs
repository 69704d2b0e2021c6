using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a user to a counter they use.
    /// </summary>
    public class UserCounter : BaseEntity
    {
        private int _counterId;
        private int _userId;

        public int CounterId
        {
            get { return _counterId; }
            set { SetProperty(ref _counterId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
    }
}
