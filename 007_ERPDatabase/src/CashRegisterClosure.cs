using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CashRegisterClosure : BaseEntity
    {
        private decimal _cashAmount;
        private int _cashRegisterId;
        private DateTime _timeStamp;
        private int _userId;

        public decimal CashAmount
        {
            get { return _cashAmount; }
            set { SetProperty(ref _cashAmount, value, nameof(CashAmount)); }
        }

        public int CashRegisterId
        {
            get { return _cashRegisterId; }
            set { SetProperty(ref _cashRegisterId, value, nameof(CashRegisterId)); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value, nameof(TimeStamp)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
    }
}
