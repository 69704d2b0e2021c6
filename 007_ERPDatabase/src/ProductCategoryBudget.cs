using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductCategoryBudget : BaseEntity
    {
        private int? _productCategoryId;

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value, nameof(ProductCategoryId)); }
        }
    }
}
