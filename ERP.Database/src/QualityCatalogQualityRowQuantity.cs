using System;

namespace ERP.Database
{
    /// <summary>
    /// The price of a quality price row up to a quantity in square metres.
    /// </summary>
    public class QualityCatalogQualityRowQuantity : BaseEntity
    {
        private decimal _price;
        private decimal _quantityM2;

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal QuantityM2
        {
            get { return _quantityM2; }
            set { SetProperty(ref _quantityM2, value); }
        }

        public virtual QualityCatalogQualityRow QualityCatalogQualityRow { get; set; }
    }
}
