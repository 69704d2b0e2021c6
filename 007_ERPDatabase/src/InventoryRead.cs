using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class InventoryRead : BaseEntity
    {
        private int? _palletId;
        private decimal _quantity;
        private string _sscc;
        private int _status;
        private int _inventoryId;

        public int? PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value, nameof(PalletId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public string Sscc
        {
            get { return _sscc; }
            set { SetProperty(ref _sscc, value, nameof(Sscc)); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, nameof(Status)); }
        }

        public int InventoryId
        {
            get { return _inventoryId; }
            set { SetProperty(ref _inventoryId, value, nameof(InventoryId)); }
        }
    }
}
