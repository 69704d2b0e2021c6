/*
 * Holds a pallet quantity for a trip row, linked both by TripRowId and by two virtual navigation
 * properties, TripRowItem and WMS_TripRowItem, which are set independently of that id.
 */
using System;

namespace ERP.Database.Views
{
    public class TripRowPalletItem : BaseViewItem
    {
        private Int32 _id;
        private Int32 _tripRowId;
        private Decimal _quantity;
        private Int32 _palletId;
        public override Int32 Id { get { return this._id; } set { this._id = value; } }
        public Int32 TripRowId { get => _tripRowId; set => _tripRowId = value; }
        public Decimal Quantity { get => _quantity; set => _quantity = value; }
        public Int32 PalletId { get => _palletId; set => _palletId = value; }
        public virtual TripRowItem TripRowItem { get; set; }
        public virtual WMS_TripRowItem WMS_TripRowItem { get; set; }
    }
}
