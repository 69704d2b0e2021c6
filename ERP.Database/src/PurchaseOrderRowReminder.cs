using System;

namespace ERP.Database
{
    /// <summary>
    /// A reminder sent for a purchase order row, by which user and when.
    /// </summary>
    public class PurchaseOrderRowReminder : BaseEntity
    {
        private DateTime _date;
        private int _purchaseOrderRowId;
        private int? _userId;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value); }
        }

        public int PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }
    }
}
