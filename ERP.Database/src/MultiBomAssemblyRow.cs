using System;

namespace ERP.Database
{
    /// <summary>
    /// A product used by an assembly step of a multi-part bill of materials, at a ratio.
    /// </summary>
    public class MultiBomAssemblyRow : BaseEntity
    {
        private int _multiBomAssemblyId;
        private int _productId;
        private decimal _ratio;

        public int MultiBomAssemblyId
        {
            get { return _multiBomAssemblyId; }
            set { SetProperty(ref _multiBomAssemblyId, value); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public decimal Ratio
        {
            get { return _ratio; }
            set { SetProperty(ref _ratio, value); }
        }

        public virtual Product Product { get; set; }
    }
}
