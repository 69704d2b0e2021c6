using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a user to a cash register they may use.
    /// </summary>
    public class CashRegisterUser : BaseEntity
    {
        private int _userId;
        private int _cashRegisterId;

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public int CashRegisterId
        {
            get { return _cashRegisterId; }
            set { SetProperty(ref _cashRegisterId, value); }
        }
    }
}
