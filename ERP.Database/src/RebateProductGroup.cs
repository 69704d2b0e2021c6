using System;

namespace ERP.Database
{
    /// <summary>
    /// Links a rebate to a product group it covers.
    /// </summary>
    public class RebateProductGroup : BaseEntity
    {
        private int _productGroupId;
        private int _rebateId;

        public int ProductGroupId
        {
            get { return _productGroupId; }
            set { SetProperty(ref _productGroupId, value); }
        }

        public int RebateId
        {
            get { return _rebateId; }
            set { SetProperty(ref _rebateId, value); }
        }
    }
}
