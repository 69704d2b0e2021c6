/*
 * Looks up a supplier's purchase price for a product or a subcontractor work. The overload without
 * a context opens one on the selected connection and delegates. The other overload filters the
 * catalogues in the database, picks one row per catalogue in memory and keeps the cheapest.
 * _toResult builds the result from the catalogue and the row, with the current fields starting
 * equal to the catalogue fields.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Helpers.CatalogHelpers
{
    /// <summary>
    /// The purchase price of a product (or a subcontractor work) in a supplier's purchase
    /// catalogues.
    /// </summary>
    public static class PurchaseCatalogRowHelper
    {
        public static PurchaseCatalogResult GetCatalogPrice(DateTime effectiveDate, DateTime expirationDate, int supplierId,
            int subcontractorWorkId, int? productId, decimal quantity, int currencyId = 0)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetCatalogPrice(dbContext, effectiveDate, expirationDate, supplierId, subcontractorWorkId, productId, quantity, currencyId);
            }
        }

        /// <summary>
        /// Among the supplier's catalogues in force over the dates for the product (and the work,
        /// when one is named) and in the currency (any when 0), each gives the price of its row
        /// with the highest quantity break not above the quantity (its lowest break when the
        /// quantity is below all of them); the cheapest wins. Null when no supplier, product or
        /// catalogue row is found.
        /// </summary>
        public static PurchaseCatalogResult GetCatalogPrice(ErpDatabaseContainer dbContext, DateTime effectiveDate, DateTime expirationDate,
            int supplierId, int subcontractorWorkId, int? productId, decimal quantity, int currencyId = 0)
        {
            if (supplierId.IsNullOrZero() || (productId.IsNullOrZero() && subcontractorWorkId.IsNullOrZero()))
                return null;

            // A zero work becomes null, so a product lookup matches only catalogues that have no
            // work.
            int? workId = subcontractorWorkId.IsNullOrZero() ? (int?)null : subcontractorWorkId;
            // Dates are compared on the date part only: a catalogue qualifies when it starts on or
            // before effectiveDate and expires on or after expirationDate.
            var catalogs = dbContext.PurchaseCatalogs
                .Include(x => x.PurchaseCatalogRows)
                .Include(x => x.Supplier).Include(x => x.Product).Include(x => x.SubcontractorWork).Include(x => x.MeasureUnit)
                .Where(x => !x.IsDeleted && x.SupplierId == supplierId)
                .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate))
                .Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate))
                .Where(x => x.SubcontractorWorkId == workId);
            // Without a product, catalogues of any product for the work are candidates.
            if (!productId.IsNullOrZero())
                catalogs = catalogs.Where(x => x.ProductId == productId);
            if (!currencyId.IsNullOrZero())
                catalogs = catalogs.Where(x => x.CurrencyId == currencyId);

            PurchaseCatalogResult best = null;
            foreach (var catalog in catalogs.ToList())
            {
                // Rows without a price are skipped, and the rest are ordered by their quantity
                // break.
                var rows = catalog.PurchaseCatalogRows.Where(x => !x.IsDeleted && x.ValuePerUnit.HasValue).OrderBy(x => x.Quantity).ToList();
                // Example: breaks of 100, 500 and 1000 with a quantity of 700 pick the 500 row; a
                // quantity of 50 picks the 100 row.
                var row = rows.LastOrDefault(x => x.Quantity <= quantity) ?? rows.FirstOrDefault();
                if (row == null)
                    continue;
                var result = _toResult(catalog, row);
                // Compares prices before exchange; on a tie, the catalogue found first is kept.
                if (best == null || result.CurrentValuePerUnit < best.CurrentValuePerUnit)
                    best = result;
            }
            return best;
        }

        private static PurchaseCatalogResult _toResult(PurchaseCatalog catalog, PurchaseCatalogRow row)
        {
            decimal valuePerUnit = row.ValuePerUnit.GetValueOrDefault();
            // A positive exchange rate divides the price: 10 at a rate of 2 gives 5. Any other
            // rate leaves the price unchanged.
            decimal exchanged = catalog.ExchangeRateValue > 0 ? valuePerUnit / catalog.ExchangeRateValue : valuePerUnit;
            return new PurchaseCatalogResult
            {
                PurchaseCatalogRowId = row.Id,
                Supplier = catalog.Supplier,
                SubcontractorWork = catalog.SubcontractorWork,
                Product = catalog.Product,
                EffectiveDate = catalog.EffectiveDate,
                ExpirationDate = catalog.ExpirationDate,
                PurchaseCatalogMeasureUnitId = catalog.MeasureUnitId.GetValueOrDefault(),
                PurchaseCatalogMeasureUnitCode = catalog.MeasureUnit?.Code,
                PurchaseCatalogQuantity = row.Quantity,
                PurchaseCatalogValuePerUnit = valuePerUnit,
                PurchaseCatalogExchangedValuePerUnit = exchanged,
                CurrentMeasureUnitId = catalog.MeasureUnitId.GetValueOrDefault(),
                CurrentMeasureUnitCode = catalog.MeasureUnit?.Code,
                CurrentQuantity = row.Quantity,
                CurrentValuePerUnit = valuePerUnit,
                CurrentExchangedValuePerUnit = exchanged,
                MinimumAmount = catalog.MinimumAmount,
                Discount1 = row.Discount1,
                Discount2 = row.Discount2
            };
        }
    }
}
