/*
 * Entity for one scheduled arrival of a purchase order row, holding a quantity, dates and a
 * delivery mode. Its properties set through the base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A scheduled arrival of a purchase order row: quantity, date, original date and delivery mode.
    /// </summary>
    public class Arrival : BaseEntity
    {
        private int _deliveryModeId;
        private int _purchaseOrderRowId;
        private int _sequence;
        private DateTime _shippingDate;
        private decimal _shippingQuantity;
        /// <summary>
        /// Held apart from ShippingDate, so the shipping date can change while this one keeps the
        /// earlier value. Both are non-nullable DateTime, so an unset one reads as
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _originalDate;

        public int DeliveryModeId
        {
            get { return _deliveryModeId; }
            set { SetProperty(ref _deliveryModeId, value); }
        }

        public int PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value); }
        }

        /// <summary>
        /// Distinguishes the several arrivals of the same purchase order row.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public DateTime ShippingDate
        {
            get { return _shippingDate; }
            set { SetProperty(ref _shippingDate, value); }
        }

        public decimal ShippingQuantity
        {
            get { return _shippingQuantity; }
            set { SetProperty(ref _shippingQuantity, value); }
        }

        public DateTime OriginalDate
        {
            get { return _originalDate; }
            set { SetProperty(ref _originalDate, value); }
        }

        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
        public virtual DeliveryMode DeliveryMode { get; set; }
    }
}
