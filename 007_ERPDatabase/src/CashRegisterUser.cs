using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CashRegisterUser : BaseEntity
    {
        private int _userId;
        private int _cashRegisterId;

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public int CashRegisterId
        {
            get { return _cashRegisterId; }
            set { SetProperty(ref _cashRegisterId, value, nameof(CashRegisterId)); }
        }
    }
}
