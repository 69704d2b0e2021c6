using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class SalesCatalogRowLot : BaseEntity
    {
        private int? _estimateId;
        private decimal? _price;
        private decimal? _quantity;
        private int _salesCatalogRowId;

        public int? EstimateId
        {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value, nameof(EstimateId)); }
        }

        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value, nameof(Quantity)); }
        }

        public int SalesCatalogRowId
        {
            get { return _salesCatalogRowId; }
            set { SetProperty(ref _salesCatalogRowId, value, nameof(SalesCatalogRowId)); }
        }

        public virtual Estimate Estimate { get; set; }
        public virtual SalesCatalogRow SalesCatalogRow { get; set; }
    }
}
