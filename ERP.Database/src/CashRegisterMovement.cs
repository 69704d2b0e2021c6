/*
 * Records one movement of a cash register: cash and check amounts kept apart, the user and time,
 * and optional links to a product transaction, a trip or a garbage collection. Each value is
 * stored through SetProperty from BaseEntity.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A cash or check movement of a cash register, tied to a transaction, trip or garbage collection.
    /// </summary>
    public class CashRegisterMovement : BaseEntity
    {
        /// <summary>
        /// CashAmount and CheckAmount are separate decimals. The class keeps no total and puts no
        /// sign or range on either.
        /// </summary>
        private decimal _cashAmount;
        private int _cashRegisterId;
        private decimal _checkAmount;
        private string _description;
        /// <summary>
        /// The three optional links are independent nullable ids, so a movement may carry none, one
        /// or several of them. Only CashRegister has a navigation property here.
        /// </summary>
        private int? _garbageCollectionId;
        /// <summary>
        /// A stored flag: setting it on one movement does not clear it on the register's other
        /// movements.
        /// </summary>
        private bool _isLastMovement;
        private int? _productTransactionId;
        private DateTime _timeStamp;
        private int? _tripId;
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

        public decimal CheckAmount
        {
            get { return _checkAmount; }
            set { SetProperty(ref _checkAmount, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int? GarbageCollectionId
        {
            get { return _garbageCollectionId; }
            set { SetProperty(ref _garbageCollectionId, value); }
        }

        public bool IsLastMovement
        {
            get { return _isLastMovement; }
            set { SetProperty(ref _isLastMovement, value); }
        }

        public int? ProductTransactionId
        {
            get { return _productTransactionId; }
            set { SetProperty(ref _productTransactionId, value); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value); }
        }

        public int? TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual CashRegister CashRegister { get; set; }
    }
}
