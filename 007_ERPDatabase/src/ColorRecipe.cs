using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ColorRecipe : BaseEntity
    {
        private int _baseProductId;
        private decimal _percentage;
        private int _productId;

        public int BaseProductId
        {
            get { return _baseProductId; }
            set { SetProperty(ref _baseProductId, value, nameof(BaseProductId)); }
        }

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value, nameof(Percentage)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }
    }
}
