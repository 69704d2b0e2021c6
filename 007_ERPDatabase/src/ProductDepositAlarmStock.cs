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
    }
}
