using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class CashRegisterMovement : BaseEntity
    {
        private decimal _cashAmount;
        private int _cashRegisterId;
        private decimal _checkAmount;
        private string _description;
        private int? _garbageCollectionId;
        private bool _isLastMovement;
        private int? _productTransactionId;
        private DateTime _timeStamp;
        private int? _tripId;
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

        public decimal CheckAmount
        {
            get { return _checkAmount; }
            set { SetProperty(ref _checkAmount, value, nameof(CheckAmount)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public int? GarbageCollectionId
        {
            get { return _garbageCollectionId; }
            set { SetProperty(ref _garbageCollectionId, value, nameof(GarbageCollectionId)); }
        }

        public bool IsLastMovement
        {
            get { return _isLastMovement; }
            set { SetProperty(ref _isLastMovement, value, nameof(IsLastMovement)); }
        }

        public int? ProductTransactionId
        {
            get { return _productTransactionId; }
            set { SetProperty(ref _productTransactionId, value, nameof(ProductTransactionId)); }
        }

        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { SetProperty(ref _timeStamp, value, nameof(TimeStamp)); }
        }

        public int? TripId
        {
            get { return _tripId; }
            set { SetProperty(ref _tripId, value, nameof(TripId)); }
        }

        public int UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual CashRegister CashRegister { get; set; }
    }
}
