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
    }
}
