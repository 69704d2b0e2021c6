using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    /// <summary>
    /// One quantity lot of a sales catalog row in the price selection, with its price per square
    /// metre worked out as for the order and quote rows beside it.
    /// </summary>
    public class SalesCatalogRowLotItem
    {
        #region [ PROPERTIES ]

        public SalesCatalogRowLot SalesCatalogRowLot { get; set; }

        /// <summary>
        /// Zero when the product has no square-metre figure or the lot no price.
        /// </summary>
        public decimal PriceM2 { get; }

        #endregion [ PROPERTIES ]

        #region [ CONSTRUCTORS ]

        public SalesCatalogRowLotItem(SalesCatalogRowLot salesCatalogRowLot, ErpDatabaseContainer dbContext)
        {
            SalesCatalogRowLot = salesCatalogRowLot;

            decimal m2 = Models.BomModel.GetM2UnitFromProduct(salesCatalogRowLot.SalesCatalogRow?.ProductId, dbContext);
            PriceM2 = !((decimal?)m2).IsNullOrZero() ? salesCatalogRowLot.Price.GetValueOrDefault() / m2 : decimal.Zero;
        }

        #endregion [ CONSTRUCTORS ]
    }
}
