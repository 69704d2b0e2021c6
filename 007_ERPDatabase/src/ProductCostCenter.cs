using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductCostCenter : BaseEntity
    {
        private int _costCenterId;
        private int _productId;

        public int CostCenterId
        {
            get { return _costCenterId; }
            set { SetProperty(ref _costCenterId, value, nameof(CostCenterId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public virtual CostCenter CostCenter { get; set; }
    }
}
