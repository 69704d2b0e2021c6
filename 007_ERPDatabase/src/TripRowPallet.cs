using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class TripRowPallet : BaseEntity
    {
        private int _palletId;
        private decimal _quantity;
        private int _tripRowId;

        public int PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value, nameof(PalletId)); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int TripRowId
        {
            get { return _tripRowId; }
            set { SetProperty(ref _tripRowId, value, nameof(TripRowId)); }
        }

        public virtual Pallet Pallet { get; set; }
        public virtual TripRow TripRow { get; set; }
    }
}
