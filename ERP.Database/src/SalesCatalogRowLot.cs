/*
 * Holds one price of a sales price row for a given quantity, optionally linked to an estimate.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// The price of a sales price row for a quantity.
    /// </summary>
    public class SalesCatalogRowLot : BaseEntity
    {
        private int? _estimateId;
        /// <summary>
        /// Price and Quantity are both nullable, so a lot can lack either one, and null differs
        /// from 0.
        /// </summary>
        private decimal? _price;
        private decimal? _quantity;
        /// <summary>
        /// Required int that matches the SalesCatalogRow navigation, with no sync between them
        /// here.
        /// </summary>
        private int _salesCatalogRowId;

        public int? EstimateId
        {
            get { return _estimateId; }
            set { SetProperty(ref _estimateId, value); }
        }

        public decimal? Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int SalesCatalogRowId
        {
            get { return _salesCatalogRowId; }
            set { SetProperty(ref _salesCatalogRowId, value); }
        }

        public virtual Estimate Estimate { get; set; }
        public virtual SalesCatalogRow SalesCatalogRow { get; set; }
    }
}
