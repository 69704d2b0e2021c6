using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductDepositAlarmStock : BaseEntity
    {
        private int _depositId;
        private int _productId;
        private decimal? _alarmStock;
        private decimal? _minimumStock;

        public int DepositId
        {
            get { return _depositId; }
            set { SetProperty(ref _depositId, value, nameof(DepositId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal? AlarmStock
        {
            get { return _alarmStock; }
            set { SetProperty(ref _alarmStock, value, nameof(AlarmStock)); }
        }

        public decimal? MinimumStock
        {
            get { return _minimumStock; }
            set { SetProperty(ref _minimumStock, value, nameof(MinimumStock)); }
        }
    }
}
