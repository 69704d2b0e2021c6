using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class QualityCatalogQualityRowQuantity : BaseEntity
    {
        private decimal _price;
        private decimal _quantityM2;

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public decimal QuantityM2
        {
            get { return _quantityM2; }
            set { SetProperty(ref _quantityM2, value, nameof(QuantityM2)); }
        }

        public virtual QualityCatalogQualityRow QualityCatalogQualityRow { get; set; }
    }
}
