/*
 * Register and user are held as plain ids with no navigation properties, so showing their names
 * needs a separate lookup; each setter raises PropertyChanged only when the value actually
 * changes.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A closure of a cash register: the cash amount counted, by which user and when.
    /// </summary>
    public class CashRegisterClosure : BaseEntity
    {
        private decimal _cashAmount;
        /// <summary>
        /// Non-nullable, so a closure built without these ids keeps 0, which no stored row's key
        /// has.
        /// </summary>
        private int _cashRegisterId;
        private DateTime _timeStamp;
        private int _userId;

        public decimal CashAmount
        {
            get { return _cashAmount; }
            set { SetProperty(ref _cashAmount, value); }
        }

        public int CashRegisterId
        {
            get { return _cashRegisterId; }
            set { SetProperty(ref _cashRegisterId, value); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
    }
}
