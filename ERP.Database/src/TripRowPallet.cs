/*
 * Links one pallet to one trip row with a decimal quantity, holding both the raw ids and the
 * Pallet and TripRow objects, and passing each scalar through the base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A pallet loaded on a trip row, with its quantity.
    /// </summary>
    public class TripRowPallet : BaseEntity
    {
        private int _palletId;
        /// <summary>
        /// Decimal, so fractional pallet quantities are accepted.
        /// </summary>
        private decimal _quantity;
        private int _tripRowId;

        public int PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value); }
        }

        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int TripRowId
        {
            get { return _tripRowId; }
            set { SetProperty(ref _tripRowId, value); }
        }

        public virtual Pallet Pallet { get; set; }
        public virtual TripRow TripRow { get; set; }
    }
}
