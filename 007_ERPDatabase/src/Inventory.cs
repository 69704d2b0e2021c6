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
    }
}
