using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Inventory : BaseEntity
    {
        private string _inventoryReads;
        private int _status;
        private int? _depositLocationId;
        private bool _isClosed;
        private int? _customerId;
        private DateTime _dateTime;
        private int? _depositId;
        private bool _isModeLoad;
        private int? _productId;
        private int? _productionOrderRowId;
        private int _startingUserId;

        public string InventoryReads
        {
            get { return _inventoryReads; }
            set { SetProperty(ref _inventoryReads, value, nameof(InventoryReads)); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, nameof(Status)); }
        }

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value, nameof(DepositLocationId)); }
        }

        public bool IsClosed
        {
            get { return _isClosed; }
            set { SetProperty(ref _isClosed, value, nameof(IsClosed)); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value, nameof(CustomerId)); }
        }

        public DateTime DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value, nameof(DateTime)); }
        }

        public int? DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        public bool IsModeLoad
        {
            get { return _isModeLoad; }
            set { SetProperty(ref _isModeLoad, value, nameof(IsModeLoad)); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            set { SetProperty(ref _productionOrderRowId, value, nameof(ProductionOrderRowId)); }
        }

        public int StartingUserId
        {
            get { return _startingUserId; }
            set { SetProperty(ref _startingUserId, value, nameof(StartingUserId)); }
        }
    }
}
