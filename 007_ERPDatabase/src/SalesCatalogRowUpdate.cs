using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SalesCatalogRowUpdate : BaseEntity
    {
        private DateTime? _date;
        private int _originalSalesCatalogRowId;
        private int? _userId;

        public DateTime? Date
        {
            get { return _date; }
            set { SetProperty(ref _date, value, nameof(Date)); }
        }

        public int OriginalSalesCatalogRowId
        {
            get { return _originalSalesCatalogRowId; }
            set { SetProperty(ref _originalSalesCatalogRowId, value, nameof(OriginalSalesCatalogRowId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }
    }
}
