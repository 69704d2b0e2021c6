using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ProductCategoryDiscount : BaseEntity
    {
        private decimal _discount1;
        private decimal _discount2;
        private int _productCategoryId;
        private int _supplierId;

        public decimal Discount1
        {
            get { return _discount1; }
            set { SetProperty(ref _discount1, value, nameof(Discount1)); }
        }

        public decimal Discount2
        {
            get { return _discount2; }
            set { SetProperty(ref _discount2, value, nameof(Discount2)); }
        }

        public int ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value, nameof(ProductCategoryId)); }
        }

        public int SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }
    }
}
