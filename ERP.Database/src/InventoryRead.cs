/*
 * Records one pallet read during a stock count: an optional pallet id, an optional quantity, the
 * SSCC text that was read, and a status. InventoryId ties the read to its count.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One pallet read during a stock count, with its quantity and SSCC.
    /// </summary>
    public class InventoryRead : BaseEntity
    {
        /// <summary>
        /// PalletId and Sscc are stored independently, so a read can carry an SSCC with no pallet
        /// id, or the other way round. Nothing here checks that the two match.
        /// </summary>
        private int? _palletId;
        private decimal? _quantity;
        private string _sscc;
        /// <summary>
        /// Status is a raw int with no fixed set of values in this class, and a new read starts at
        /// 0.
        /// </summary>
        private int _status;
        private int _inventoryId;

        public int? PalletId
        {
            get { return _palletId; }
            set { SetProperty(ref _palletId, value); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public string Sscc
        {
            get { return _sscc; }
            set { SetProperty(ref _sscc, value); }
        }

        public int Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value); }
        }

        public int InventoryId
        {
            get { return _inventoryId; }
            set { SetProperty(ref _inventoryId, value); }
        }
    }
}
