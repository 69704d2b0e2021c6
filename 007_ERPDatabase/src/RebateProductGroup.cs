using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class RebateProductGroup : BaseEntity
    {
        private int _productGroupId;
        private int _rebateId;

        public int ProductGroupId
        {
            get { return _productGroupId; }
            set { SetProperty(ref _productGroupId, value, nameof(ProductGroupId)); }
        }

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value, nameof(RebateId)); }
        }
    }
}
