using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class RebateProductCategory : BaseEntity
    {
        private int _productCategoryId;
        private int _rebateId;

        public int ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value, nameof(ProductCategoryId)); }
        }

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value, nameof(RebateId)); }
        }
    }
}
