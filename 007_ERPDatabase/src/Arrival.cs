using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Arrival : BaseEntity
    {
        private int _deliveryModeId;
        private int _purchaseOrderRowId;
        private int _sequence;
        private DateTime _shippingDate;
        private decimal _shippingQuantity;
        private DateTime _originalDate;

        public int DeliveryModeId
        {
            get { return _deliveryModeId; }
            set { SetProperty(ref _deliveryModeId, value, nameof(DeliveryModeId)); }
        }

        public int PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value, nameof(PurchaseOrderRowId)); }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value, nameof(Sequence)); }
        }

        public DateTime ShippingDate
        {
            get { return _shippingDate; }
            set { SetProperty(ref _shippingDate, value, nameof(ShippingDate)); }
        }

        public decimal ShippingQuantity
        {
            get { return _shippingQuantity; }
            set { SetProperty(ref _shippingQuantity, value, nameof(ShippingQuantity)); }
        }

        public DateTime OriginalDate
        {
            get { return _originalDate; }
            set { SetProperty(ref _originalDate, value, nameof(OriginalDate)); }
        }

        public virtual PurchaseOrderRow PurchaseOrderRow { get; set; }
        public virtual DeliveryMode DeliveryMode { get; set; }
    }
}
