using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Sales prices from the customers' price lists: the list row of a customer, product and
    /// currency in force on the dates asked (the destination's own row before the customer's
    /// general one), and the quantity lot of that row the quantity falls in.
    /// </summary>
    public static class SalesCatalogRowHelper
    {
        /// <summary>
        /// Whether lot quantities are lower limits ("from": a lot applies from its quantity up)
        /// rather than upper limits ("to": a lot applies up to its quantity).
        /// </summary>
        public const string QuantityFromToSetting = "SalesCatalogs.ShouldHandleSalesCatalogRowLotsQuantityFromTo";

        /// <summary>
        /// The price of the lot the quantity falls in; 0 when no list row or lot applies.
        /// </summary>
        public static decimal GetSalesCatalogRowLotPrice(int customerId, int? destinationId, int currencyId, int productId, decimal quantity,
            out SalesCatalogRow salesCatalogRow, DateTime effectiveDate, DateTime expirationDate, ErpDatabaseContainer dbContext = null)
        {
            if (dbContext != null)
                return _getPrice(dbContext, customerId, destinationId, currencyId, productId, quantity, out salesCatalogRow, effectiveDate, expirationDate);
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return _getPrice(context, customerId, destinationId, currencyId, productId, quantity, out salesCatalogRow, effectiveDate, expirationDate);
            }
        }

        /// <summary>
        /// The lot of the list row that prices the quantity, or null when there is none.
        /// </summary>
        public static SalesCatalogRowLot GetCatalogPrice(ErpDatabaseContainer dbContext, int customerId, int? destinationId, int currencyId, int productId, decimal quantity,
            DateTime effectiveDate, DateTime expirationDate)
        {
            var row = GetSalesCatalogRow(dbContext, customerId, destinationId, currencyId, productId, effectiveDate, expirationDate);
            return row == null ? null : GetLot(row.SalesCatalogRowLots, quantity, AppSettings.GetValue<bool>(QuantityFromToSetting));
        }

        /// <summary>
        /// The customer's list row for the product and currency in force between the dates: the
        /// destination's own row first, else one for no particular destination; the latest
        /// starting one wins.
        /// </summary>
        public static SalesCatalogRow GetSalesCatalogRow(ErpDatabaseContainer dbContext, int customerId, int? destinationId, int currencyId, int productId,
            DateTime effectiveDate, DateTime expirationDate)
        {
            var rows = dbContext.SalesCatalogRows.Include(x => x.SalesCatalogRowLots)
                .Where(x => !x.IsDeleted && x.ProductId == productId && x.CustomerId == customerId && x.CurrencyId == currencyId)
                .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate))
                .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate))
                .Where(x => x.DestinationId == null || x.DestinationId == destinationId)
                .ToList();
            return rows
                .OrderBy(x => x.DestinationId == null ? 1 : 0)
                .ThenByDescending(x => x.EffectiveDate)
                .FirstOrDefault();
        }

        /// <summary>
        /// The lot the quantity falls in. With lower limits it is the lot of the highest quantity
        /// not above it; with upper limits the lot of the lowest quantity not below it. Null when
        /// the quantity lies outside every lot.
        /// </summary>
        public static SalesCatalogRowLot GetLot(IEnumerable<SalesCatalogRowLot> lots, decimal quantity, bool quantitiesAreLowerLimits)
        {
            var live = (lots ?? Enumerable.Empty<SalesCatalogRowLot>()).Where(x => !x.IsDeleted && x.Quantity.HasValue);
            return quantitiesAreLowerLimits
                ? live.Where(x => x.Quantity <= quantity).OrderByDescending(x => x.Quantity).FirstOrDefault()
                : live.Where(x => x.Quantity >= quantity).OrderBy(x => x.Quantity).FirstOrDefault();
        }

        private static decimal _getPrice(ErpDatabaseContainer dbContext, int customerId, int? destinationId, int currencyId, int productId, decimal quantity,
            out SalesCatalogRow salesCatalogRow, DateTime effectiveDate, DateTime expirationDate)
        {
            salesCatalogRow = GetSalesCatalogRow(dbContext, customerId, destinationId, currencyId, productId, effectiveDate, expirationDate);
            if (salesCatalogRow == null)
                return 0;
            var lot = GetLot(salesCatalogRow.SalesCatalogRowLots, quantity, AppSettings.GetValue<bool>(QuantityFromToSetting));
            return lot?.Price ?? 0;
        }
    }
}
