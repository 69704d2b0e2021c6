using ERP.Database;
using ERP.Domain;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// Prices a sheet from the customer's sheets catalog, as the price selection screen reads it:
    /// the catalog of the customer in the currency, in force on the day; its row for the quality
    /// whose quantity bracket is the smallest covering the quantity; that row's format for the
    /// exact sheet size when there is one.
    /// </summary>
    public static class SheetsCatalogRowFormatHelper
    {
        /// <summary>
        /// The net price of the matching format, else of the matching row; 0 when none matches.
        /// <paramref name="priceMeasureUnitId"/> is the catalog's price unit (0 without a catalog).
        /// <paramref name="onFound"/> receives the catalog, row and format found (each null when
        /// missing). The distance and carriage type take no part in the catalog price.
        /// </summary>
        public static decimal GetSheetsCatalogRowFormatPrice(int customerId, int? currencyId, int qualityId, decimal quantity, decimal sheetWidth, decimal sheetLength, decimal distance, int? carriageTypeId, out int priceMeasureUnitId, DateTime? date = null, ErpDatabaseContainer dbContext = null, Action<SheetsCatalog, SheetsCatalogRow, SheetsCatalogRowFormat> onFound = null)
        {
            var context = dbContext ?? new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
            try
            {
                var day = (date ?? DateTime.Today).Date;

                var sheetsCatalog = context.SheetsCatalogs.Where(x => !x.IsDeleted && x.CustomerId == customerId)
                    .Where(x => currencyId == null || x.CurrencyId == currencyId)
                    .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= day && DbFunctions.TruncateTime(x.ExpirationDate) >= day)
                    .OrderByDescending(x => x.EffectiveDate)
                    .FirstOrDefault();

                SheetsCatalogRow sheetsCatalogRow = null;
                SheetsCatalogRowFormat sheetsCatalogRowFormat = null;
                if (sheetsCatalog != null)
                {
                    sheetsCatalogRow = context.SheetsCatalogRows.Include(x => x.SheetsCatalog)
                        .Where(x => !x.IsDeleted && x.SheetsCatalogId == sheetsCatalog.Id && x.QualityId == qualityId && x.Quantity >= quantity)
                        .OrderBy(x => x.Quantity)
                        .FirstOrDefault();
                }

                if (sheetsCatalogRow != null)
                {
                    sheetsCatalogRowFormat = context.SheetsCatalogRowFormats
                        .FirstOrDefault(x => !x.IsDeleted && x.SheetsCatalogRowId == sheetsCatalogRow.Id && x.SheetWidth == sheetWidth && x.SheetLength == sheetLength);
                }

                priceMeasureUnitId = sheetsCatalog?.PriceMeasureUnitId ?? 0;
                onFound?.Invoke(sheetsCatalog, sheetsCatalogRow, sheetsCatalogRowFormat);

                return sheetsCatalogRowFormat?.NetPrice ?? sheetsCatalogRow?.NetPrice ?? 0;
            }
            finally
            {
                if (dbContext == null)
                {
                    context.Dispose();
                }
            }
        }
    }
}
