using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class MultiBomAssemblyRow : BaseEntity
    {
        private int _multiBomAssemblyId;
        private int _productId;
        private decimal _ratio;

        public int MultiBomAssemblyId
        {
            get { return _multiBomAssemblyId; }
            set { SetProperty(ref _multiBomAssemblyId, value, nameof(MultiBomAssemblyId)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value, nameof(Ratio)); }
        }

        public virtual Product Product { get; set; }
    }
}
