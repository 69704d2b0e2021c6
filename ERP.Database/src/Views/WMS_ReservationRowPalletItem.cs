/*
 * Entity for one pallet line of a reservation row: a pallet id and a decimal quantity, tied to its
 * row by ReservationRowId and the virtual ReservationRowItem navigation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Views
{
    public class WMS_ReservationRowPalletItem : BaseViewItem
    {
        #region Properties

        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _reservationRowId;
        public int ReservationRowId
        {
            get { return _reservationRowId; }
            set { _reservationRowId = value; }
        }

        private decimal _quantity;
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        private int _palletId;
        public int PalletId
        {
            get { return _palletId; }
            set { _palletId = value; }
        }        
               
        /// <summary>
        /// Stays null unless lazy loading is on or the query includes it. ReservationRowId is a
        /// separate member and is not derived from this one.
        /// </summary>
        public virtual WMS_ReservationRowItem ReservationRowItem { get; set; }

        #endregion
    }
}
