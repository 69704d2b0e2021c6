/*
 * Prices a folding carton quality from a supplier's quality catalogues. The given quantity is
 * first turned into sheets, m2 and kg. Each catalogue in force on the date that lists the quality
 * then gets the lowest price among its rows for that quality. The first catalogue with a price is
 * returned, with the quantity and price in the catalogue's unit, plus the minimum quantity when
 * the quantity is below its MinKg. The result is null when the quantity is zero or no catalogue
 * prices the quality.
 */
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Finds a supplier's catalog price for a folding carton quality: the folding carton twin of
    /// CorrugatedSheetQualityCatalogHelper. Folding carton rows are priced per kg; a sheet
    /// weighs grammage (g/m2) times its m2 / 1000 kg; the catalog's minimum is in kg (MinKg).
    /// </summary>
    public static class FoldingCartonQualityCatalogHelper
    {
        public static FoldingCartonQualityCatalogResult GetCatalogPrice(ErpDatabaseContainer dbContext, int qualityId, int supplierId, decimal quantity, int? quantityMeasureUnitId, decimal grammage, decimal m2Sheet, DateTime? date = null)
        {
            if (quantity == 0) return null;
            // A zero sheet area is read as 1 m2, which keeps the divisions by m2Sheet defined.
            if (((decimal?)m2Sheet).IsNullOrZero()) m2Sheet = 1;
            // Only the date part is compared, against today unless a date is given.
            DateTime today = (date ?? DateTime.Today).Date;

            // The quantity in sheets, m2 and kg, from the unit it is given in (sheets when none).
            var quantityMeasureUnitType = quantityMeasureUnitId.IsNullOrZero() ? 0 : dbContext.MeasureUnits.Where(x => x.Id == quantityMeasureUnitId).Select(x => x.Type).First();
            decimal kgPerM2 = grammage / 1000;
            // Example: grammage 300 gives 0.3 kg/m2. Then 1000 sheets of 0.5 m2 give 500 m2, 1000
            // sheets and 150 kg, and 150 kg gives the same three values back.
            decimal quantityM2 = quantityMeasureUnitType == (int)MeasureUnitTypeEnum.SquareMeter ? quantity
                : quantityMeasureUnitType == (int)MeasureUnitTypeEnum.Kilogram ? (kgPerM2 == 0 ? 0 : quantity / kgPerM2)
                : quantity * m2Sheet;
            // Sheets are rounded up to whole sheets when the quantity comes in m2 or kg.
            decimal quantityUnit = quantityMeasureUnitType == (int)MeasureUnitTypeEnum.Unit ? quantity : Math.Ceiling(quantityM2 / m2Sheet);
            decimal quantityKg = quantityMeasureUnitType == (int)MeasureUnitTypeEnum.Kilogram ? quantity : quantityM2 * kgPerM2;

            var qualityCatalogs = dbContext.QualityCatalogs
                .Include("QualityCatalogQualityRows.QualityCatalogQualityRowQuantities")
                .Include("QualityCatalogQualityRows.MeasureUnit")
                .Include(x => x.MeasureUnit)
                .Where(x => !x.IsDeleted && x.SupplierId == supplierId && x.Type == QualityType.FoldingCarton)
                .Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= today && DbFunctions.TruncateTime(x.ExpirationDate) >= today)
                .Where(x => x.QualityCatalogQualityRows.Any(y => !y.IsDeleted && y.QualityId == qualityId))
                .ToList();

            foreach (var qualityCatalog in qualityCatalogs)
            {
                // The cheapest row of the quality, at the first quantity band above the quantity
                // (counted in the row's unit), else at the row's own price.
                decimal? priceKg = qualityCatalog.QualityCatalogQualityRows
                    .Where(x => !x.IsDeleted && x.QualityId == qualityId)
                    .Select(x =>
                    {
                        decimal rowQuantity = x.MeasureUnit?.Type == (int)MeasureUnitTypeEnum.SquareMeter ? quantityM2
                            : x.MeasureUnit?.Type == (int)MeasureUnitTypeEnum.Kilogram ? quantityKg : quantityUnit;
                        // The band's QuantityM2 is compared with the quantity in the row's own
                        // unit. Example: with bands at 1000 and 5000, a quantity of 500 uses the
                        // 1000 band; above 5000 no band matches, and the row's own price is used.
                        var band = x.QualityCatalogQualityRowQuantities.Where(y => !y.IsDeleted && y.QuantityM2 > rowQuantity).OrderBy(y => y.QuantityM2).FirstOrDefault();
                        return (decimal?)(band?.Price ?? x.Price);
                    })
                    .Min();
                // Min over no rows gives null, so a catalogue without a matching row is skipped.
                if (!priceKg.HasValue) continue;

                // Catalogues are taken in the order the query returns them: the first priced one
                // wins, not the cheapest across catalogues.
                int catalogUnitType = qualityCatalog.MeasureUnit.Type;
                int decimals = qualityCatalog.DecimalsNumber ?? 7;
                // Example: 2 per kg at 0.3 kg/m2 is 0.6 per m2, or 0.3 per 0.5 m2 sheet. The price
                // is rounded to the catalogue's decimals, or 7 when they are unset.
                var result = new FoldingCartonQualityCatalogResult
                {
                    QualityCatalogId = qualityCatalog.Id,
                    MeasureUnitId = qualityCatalog.MeasureUnitId,
                    MeasureUnitCode = qualityCatalog.MeasureUnit.Code,
                    CurrentQuantity = _inUnit(catalogUnitType, quantityUnit, quantityM2, quantityKg),
                    CurrentPrice = Math.Round(_priceInUnit(catalogUnitType, priceKg.Value, kgPerM2, m2Sheet), decimals),
                    CurrentPriceKg = priceKg.Value
                };

                // Example: a MinKg of 200 against 150 kg gives a minimum of 666.67 m2, or 1334
                // sheets after rounding up. The minimum price is the same unit price.
                if (qualityCatalog.MinKg > quantityKg)
                {
                    decimal minimumKg = qualityCatalog.MinKg;
                    decimal minimumM2 = kgPerM2 == 0 ? 0 : minimumKg / kgPerM2;
                    result.MinimumQuantity = _inUnit(catalogUnitType, Math.Ceiling(minimumM2 / m2Sheet), minimumM2, minimumKg);
                    result.MinimumPrice = result.CurrentPrice;
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Units other than kg and m2 count as sheets, here and in the price conversion.
        /// </summary>
        private static decimal _inUnit(int measureUnitType, decimal quantityUnit, decimal quantityM2, decimal quantityKg)
        {
            if (measureUnitType == (int)MeasureUnitTypeEnum.Kilogram) return quantityKg;
            if (measureUnitType == (int)MeasureUnitTypeEnum.SquareMeter) return quantityM2;
            return quantityUnit;
        }

        private static decimal _priceInUnit(int measureUnitType, decimal priceKg, decimal kgPerM2, decimal m2Sheet)
        {
            if (measureUnitType == (int)MeasureUnitTypeEnum.Kilogram) return priceKg;
            if (measureUnitType == (int)MeasureUnitTypeEnum.SquareMeter) return priceKg * kgPerM2;
            return priceKg * kgPerM2 * m2Sheet;
        }
    }
}
