using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a rebate to a product category it covers.
    /// </summary>
    public class RebateProductCategory : BaseEntity
    {
        private int _productCategoryId;
        private int _rebateId;

        public int ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value); }
        }
    }
}
