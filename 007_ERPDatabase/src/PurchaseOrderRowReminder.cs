using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseOrderRowReminder : BaseEntity
    {
        private DateTime _date;
        private int _purchaseOrderRowId;
        private int? _userId;

        public DateTime Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public int PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set { SetProperty(ref _purchaseOrderRowId, value, nameof(PurchaseOrderRowId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
    }
}
