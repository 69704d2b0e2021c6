/*
 * Finds a supplier's price for a corrugated sheet quality from its quality catalogs, per square
 * metre and per sheet. The product overloads read the quality and sheet dimensions first, and
 * every path ends in _getCatalogPrices. That method turns the quantity into sheets, square metres
 * and linear metres and loads the catalogs valid for the dates. Catalogs whose minimum quantity
 * the order meets are preferred. When none qualify, all valid ones are priced and each result also
 * carries the minimum quantity and its price. Prices come from the quality rows and their quantity
 * tiers, else from a flute price plus one price per paper layer.
 */
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Domain.Helpers
{
	public static class CorrugatedSheetQualityCatalogHelper
	{
		/// <summary>
		/// Resolves the product's quality, sheet length and area per sheet, then delegates to the
		/// quality overload. Returns null when the product lookup yields nothing.
		/// </summary>
		public static List<CorrugatedSheetQualityCatalogResult> GetCatalogPrices(ErpDatabaseContainer dbContext, int productId, int supplierId, decimal quantity, int? quantityMeasureUnitId, DateTime? effectiveDate, DateTime? expirationDate)
		{
			var product = QualityHelper.GetQualityAndDimensionsFromProduct(dbContext, productId);
			if (product == null) return null;

			return GetCatalogPrices(dbContext, product.Quality.Id, supplierId, quantity, quantityMeasureUnitId, product.SheetLength, product.M2Sheet, effectiveDate, expirationDate);
		}

		/// <summary>
		/// Uses the same product lookup as GetCatalogPrices, but returns only the single cheapest
		/// row price of the chosen catalog, or null.
		/// </summary>
		public static CorrugatedSheetQualityCatalogResult GetCatalogPrice(ErpDatabaseContainer dbContext, int productId, int supplierId, decimal quantity, int? quantityMeasureUnitId, DateTime? effectiveDate, DateTime? expirationDate)
		{
			var product = QualityHelper.GetQualityAndDimensionsFromProduct(dbContext, productId);
			if (product == null) return null;

			return GetCatalogPrice(dbContext, product.Quality.Id, supplierId, quantity, quantityMeasureUnitId, product.SheetLength, product.M2Sheet, effectiveDate, expirationDate);
		}

		/// <summary>
		/// Returns one price per supplier row of the first catalog that prices the quality. Missing
		/// effectiveDate and expirationDate are set to today further down.
		/// </summary>
		public static List<CorrugatedSheetQualityCatalogResult> GetCatalogPrices(ErpDatabaseContainer dbContext, int qualityId, int supplierId, decimal quantity, int? quantityMeasureUnitId, decimal sheetLength, decimal m2Sheet, DateTime? effectiveDate = null, DateTime? expirationDate = null)
		{
			return _getCatalogPrices(dbContext, qualityId, supplierId, quantity, quantityMeasureUnitId, sheetLength, m2Sheet, effectiveDate, expirationDate, false);
		}

		/// <summary>
		/// Asks for one result only, so the list holds at most one entry and its first element is
		/// returned. Returns null when no catalog prices the quality.
		/// </summary>
		public static CorrugatedSheetQualityCatalogResult GetCatalogPrice(ErpDatabaseContainer dbContext, int qualityId, int supplierId, decimal quantity, int? quantityMeasureUnitId, decimal sheetLength, decimal m2Sheet, DateTime? effectiveDate = null, DateTime? expirationDate = null)
		{
			var result = _getCatalogPrices(dbContext, qualityId, supplierId, quantity, quantityMeasureUnitId, sheetLength, m2Sheet, effectiveDate, expirationDate, true);

			if (result == null) return null;
			return result.FirstOrDefault();
		}

		/// <summary>
		/// Returns null on a zero quantity, when no catalog matches, or when no matching catalog
		/// prices the quality. The firstOrDefault flag goes on to the row pricing and chooses
		/// between one cheapest price and one price per supplier row.
		/// </summary>
		private static List<CorrugatedSheetQualityCatalogResult> _getCatalogPrices(ErpDatabaseContainer dbContext, int qualityId, int supplierId, decimal quantity, int? quantityMeasureUnitId, decimal sheetLength, decimal m2Sheet, DateTime? effectiveDate, DateTime? expirationDate, bool firstOrDefault)
		{
			if (quantity == 0) return null;
			// Keeps a zero area from reaching the divisions by m2Sheet below.
			if (((decimal?)m2Sheet).IsNullOrZero()) m2Sheet = 1;
			// Without dates, the catalog must already be effective today and not yet expired
			// today.
			if (effectiveDate == null) effectiveDate = DateTime.Today;
			if (expirationDate == null) expirationDate = DateTime.Today;

			var isMeasureUnit = false;
			// The unit type is 0 when no unit is given, and that case is handled as area. An
			// unknown unit id makes First throw.
			var quantityMeasureUnitType = quantityMeasureUnitId.IsNullOrZero() ? 0 : dbContext.MeasureUnits.Where(x => x.Id == quantityMeasureUnitId).Select(x => x.Type).First();
			// A quantity in sheets is kept as it is. Any other unit is taken as square metres and
			// rounded up to whole sheets: 100 m² at 1.5 m² per sheet gives 66.67, so 67 sheets.
			var quantityUnit = quantityMeasureUnitType == (int)MeasureUnitTypeEnum.Unit
				? quantity
				: Math.Ceiling(quantity / m2Sheet);
			// Square metres are not rounded to whole sheets, so 100 m² stays 100 while the sheet
			// count above is 67.
			var quantityM2 = quantityMeasureUnitType == (int)MeasureUnitTypeEnum.Unit ? quantity * m2Sheet : quantity;
			// Linear metres come from whole sheets times the sheet length divided by 1000: 67
			// sheets with length 1200 give 80.4.
			var quantityLm = quantityUnit * (sheetLength / 1000);
			// Is 0 when the quality is missing or has no flute.
			var fluteDefinitionId = dbContext.Qualities.Where(x => x.Id == qualityId).Select(x => x.FluteId).DefaultIfEmpty(0).FirstOrDefault() ?? 0;
			// The first pass keeps only catalogs whose minimum quantities the order meets.
			var qualityCatalogs = _getQualityCatalogs(dbContext, supplierId, effectiveDate.Value, expirationDate.Value, quantityM2, quantityLm, fluteDefinitionId, true);

			if (!qualityCatalogs.Any())
			{
				// This is the fallback pass, which takes catalogs without the minimum check.
				// isMeasureUnit records that each result must then carry the minimum quantity and
				// its price.
				isMeasureUnit = true;
				qualityCatalogs = _getQualityCatalogs(dbContext, supplierId, effectiveDate.Value, expirationDate.Value, quantityM2, quantityLm, fluteDefinitionId, false);
			}
			if (!qualityCatalogs.Any()) return null;

			var results = new List<CorrugatedSheetQualityCatalogResult>();
			// Catalogs are tried in query order, and the method returns with the first one that
			// yields a price. Later catalogs are not looked at.
			foreach (var qualityCatalog in qualityCatalogs)
			{
				// Is 0 when this catalog's minimum is met, otherwise the square metres the minimum
				// requires.
				var parsedQuantityM2 = _getMinimumQuantityM2(qualityCatalog, quantityM2, quantityLm, fluteDefinitionId, (sheetLength / 1000), m2Sheet);
				var parsedQuantityUnit = Math.Ceiling(parsedQuantityM2 / m2Sheet);
				// A catalog priced per sheet reports its current quantity and price in sheets;
				// otherwise both are in square metres.
				var isMeasureUnitCurrency = qualityCatalog.MeasureUnit.Type == (int)MeasureUnitTypeEnum.Unit;
				var pricesM2 = _getPriceM2(dbContext, qualityCatalog, qualityId, quantityUnit, quantityM2, firstOrDefault);

				if (pricesM2 != null)
				{
					foreach (var priceM2Result in pricesM2)
					{
						var priceM2 = priceM2Result.Item1;
						// Gives the price per sheet: 0.50 per m² on 1.5 m² sheets gives 0.75. It
						// is rounded to the catalog's DecimalsNumber, or to 7 decimals when that
						// is null, while the square-metre price stays unrounded.
						var price = priceM2 * m2Sheet;
						var result = new CorrugatedSheetQualityCatalogResult
						{
							QualityCatalogId = qualityCatalog.Id,
							QualitySupplierId = priceM2Result.Item2?.Id,
							QualitySupplierDescription = priceM2Result.Item2?.Description,
							CatalogSupplierId = qualityCatalog.SupplierId,
							CatalogSupplierFullName = qualityCatalog.Supplier.Code + " - " + qualityCatalog.Supplier.Name1,
							EffectiveDate = qualityCatalog.EffectiveDate,
							ExpirationDate = qualityCatalog.ExpirationDate,
							MeasureUnitId = qualityCatalog.MeasureUnitId,
							MeasureUnitCode = qualityCatalog.MeasureUnit.Code,
							CurrentQuantity = isMeasureUnitCurrency ? quantityUnit : quantityM2,
							CurrentPrice = isMeasureUnitCurrency ? Math.Round(price, qualityCatalog.DecimalsNumber ?? 7) : priceM2,
							CurrentPriceM2 = priceM2,
							CurrentPriceUnit = Math.Round(price, qualityCatalog.DecimalsNumber ?? 7),
							CatalogQuantity = priceM2Result.Item3
						};

						// The supplier's ECT comes from its latest non-deleted specification
						// effective by today, regardless of effectiveDate.
						if (!result.QualitySupplierId.IsNullOrZero())
						{
							var qualitySupplierSpecification = dbContext.QualitySupplierSpecifications
								.Where(x => !x.IsDeleted)
								.Where(x => x.QualitySupplierId == result.QualitySupplierId)
								.Where(x => x.EffectiveDate <= DateTime.Today)
								.OrderByDescending(x => x.EffectiveDate)
								.FirstOrDefault();

							if (qualitySupplierSpecification != null)
							{
								result.QualitySupplierEct = qualitySupplierSpecification.Ect;
							}
						}

						// Fallback results are priced again at the minimum quantity with the same
						// supplier, so the tier matching the minimum order applies.
						if (isMeasureUnit)
						{
							var minimumPriceM2 = _getPriceM2(dbContext, qualityCatalog, qualityId, parsedQuantityUnit, parsedQuantityM2, firstOrDefault, priceM2Result.Item2).First().Item1;
							var minimumPrice = minimumPriceM2 * m2Sheet;

							result.MinimumQuantity = isMeasureUnitCurrency ? parsedQuantityUnit : parsedQuantityM2;
							result.MinimumPrice = isMeasureUnitCurrency ? Math.Round(minimumPrice, qualityCatalog.DecimalsNumber ?? 7) : (decimal?)minimumPriceM2;
							result.MinimumPriceM2 = minimumPriceM2;
							result.MinimumPriceUnit = Math.Round(minimumPrice, qualityCatalog.DecimalsNumber ?? 7);
							result.MinimumQuantityM2 = parsedQuantityM2;
							result.MinimumQuantityUnit = parsedQuantityUnit;
						}

						results.Add(result);
					}

					return results;
				}
			}

			return null;
		}

		/// <summary>
		/// Eager-loads the rows, tiers, units and suppliers that the later in-memory pricing reads
		/// from each catalog. Dates are compared on the day only, so the time of day on either side
		/// plays no part.
		/// </summary>
		private static List<QualityCatalog> _getQualityCatalogs(ErpDatabaseContainer dbContext, int supplierId, DateTime effectiveDate, DateTime expirationDate, decimal quantityM2, decimal quantityLm, int fluteDefinitionId, bool shouldCheckMinimumQuantity)
		{
			var qualityCatalogs = dbContext.QualityCatalogs
				.Include("QualityCatalogQualityRows.QualityCatalogQualityRowQuantities")
				.Include("QualityCatalogQualityRows.MeasureUnit")
				.Include("QualityCatalogQualityRows.QualitySupplier")
				.Include("QualityCatalogPaperTypeRows")
				.Include("QualityCatalogFluteDefinitionRows")
				.Include("QualityCatalogMinimumQuantities")
				.Include(x => x.MeasureUnit)
				.Include(x => x.Supplier)
				.Where(x => !x.IsDeleted)
				.Where(x => x.SupplierId == supplierId)
				.Where(x => DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate))
				.Where(x => DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate))
				.Where(x => x.Type != QualityType.ByFluteWithoutMinimumQuantity);

			// Catalog-level minimums apply only when the catalog has no non-deleted minimum row
			// for the quality's flute. With such rows, at least one of them must have both MinLm
			// and MinM2 met. Both limits must be reached, so 80.4 linear metres against a MinLm of
			// 100 excludes the catalog whatever the area.
			if (shouldCheckMinimumQuantity)
			{
				Expression<Func<QualityCatalog, bool>> minimumQuantityFilter = x => true;

				Expression<Func<QualityCatalog, bool>> filter1 = catalog => catalog.QualityCatalogMinimumQuantities.Where(minimum => !minimum.IsDeleted).Where(minimum => minimum.FluteDefinitionId == fluteDefinitionId).Any();
				Expression<Func<QualityCatalog, bool>> filter2 = catalog => !catalog.QualityCatalogMinimumQuantities.Where(minimum => !minimum.IsDeleted).Where(minimum => minimum.FluteDefinitionId == fluteDefinitionId).Any();

				var filter3 = PredicateBuilder.And(filter1, catalog => catalog.QualityCatalogMinimumQuantities
					.Where(minimum => !minimum.IsDeleted)
					.Where(minimum => minimum.FluteDefinitionId == fluteDefinitionId && minimum.MinLm <= quantityLm && minimum.MinM2 <= quantityM2)
					.Any());

				var filter4 = PredicateBuilder.And(filter2, catalog => catalog.MinLm <= quantityLm && catalog.MinM2 <= quantityM2);

				minimumQuantityFilter = PredicateBuilder.Or(filter3, filter4);

				qualityCatalogs = qualityCatalogs.Where(minimumQuantityFilter);
			}

			return qualityCatalogs.ToList();
		}

		/// <summary>
		/// Returns 0 when the order meets the minimum, otherwise the area of the smallest
		/// whole-sheet run that covers both limits. Only the first non-deleted minimum row for the
		/// flute is read, and the catalog's own MinLm and MinM2 apply when there is none.
		/// </summary>
		private static decimal _getMinimumQuantityM2(QualityCatalog qualityCatalog, decimal quantityM2, decimal quantityLm, int fluteDefinitionId, decimal parsedSheetLength, decimal m2Sheet)
		{
			var minimumQuantity = qualityCatalog.QualityCatalogMinimumQuantities
				.Where(minimum => !minimum.IsDeleted)
				.Where(minimum => minimum.FluteDefinitionId == fluteDefinitionId)
				.FirstOrDefault();

			if (minimumQuantity != null)
			{
				if (minimumQuantity.MinLm > quantityLm || minimumQuantity.MinM2 > quantityM2)
				{
					// A MinLm of 500 on 1.2 m sheets needs ceil(416.67) = 417 sheets, which is
					// 625.5 m² at 1.5 m² each and beats a MinM2 of 600.
					var minimumPieces = Math.Ceiling(minimumQuantity.MinLm / parsedSheetLength);
					var minimumQuantityM2 = minimumPieces * m2Sheet;
					var parsedM2 = Math.Max(minimumQuantityM2, minimumQuantity.MinM2);

					return parsedM2;
				}

				return 0;
			}
			else
			{
				if (qualityCatalog.MinLm > quantityLm || qualityCatalog.MinM2 > quantityM2)
				{
					var minimumPieces = Math.Ceiling(qualityCatalog.MinLm / parsedSheetLength);
					var minimumQuantityM2 = minimumPieces * m2Sheet;
					var parsedM2 = Math.Max(minimumQuantityM2, qualityCatalog.MinM2);

					return parsedM2;
				}

				return 0;
			}
		}

		/// <summary>
		/// Quality rows take precedence. Paper-type pricing is used only when the catalog has no
		/// row for the quality or for the given supplier, and it yields one entry with no supplier
		/// and catalog quantity 0. Returns null when neither source prices the quality.
		/// </summary>
		private static List<(decimal, QualitySupplier, decimal)> _getPriceM2(ErpDatabaseContainer dbContext, QualityCatalog qualityCatalog, int qualityId, decimal quantityUnit, decimal quantityM2, bool firstOrDefault, QualitySupplier qualitySupplier = null)
		{
			var qualityRowsPriceM2 = _getQualityRowsPriceM2(qualityCatalog, qualityId, quantityUnit, quantityM2, firstOrDefault, qualitySupplier);
			if (qualityRowsPriceM2 != null) return qualityRowsPriceM2;

			var paperTypePriceM2 = _getPaperTypePriceM2(dbContext, qualityCatalog, qualityId, quantityUnit, quantityM2);
			if (!paperTypePriceM2.HasValue) return null;

			return new List<(decimal, QualitySupplier, decimal)>
			{
				(paperTypePriceM2.Value, null, 0)
			};
		}

		/// <summary>
		/// Each tuple holds the price per square metre, the supplier and the chosen tier's
		/// threshold, which is 0 for a base price. With a supplier given, only that supplier's rows
		/// are read and one entry is returned whatever firstOrDefault says.
		/// </summary>
		private static List<(decimal, QualitySupplier, decimal)> _getQualityRowsPriceM2(QualityCatalog qualityCatalog, int qualityId, decimal quantityUnit, decimal quantityM2, bool firstOrDefault = true, QualitySupplier qualitySupplier = null)
		{
			if (qualitySupplier == null)
			{
				if (!qualityCatalog.QualityCatalogQualityRows.Any(y => !y.IsDeleted && y.QualityId == qualityId)) return null;

				var qualityCatalogQualityRows = qualityCatalog.QualityCatalogQualityRows
					.Where(x => !x.IsDeleted)
					.Where(x => x.QualityId == qualityId)
					.ToList();

				// A tier's QuantityM2 is compared with square metres when the row's unit is
				// Surface, and with the sheet count otherwise. The chosen tier is the smallest
				// threshold strictly above the quantity, so tiers 1000 and 5000 with 1000 ordered
				// give the 5000 tier. With no tier above the quantity, the row's own Price applies
				// and the catalog quantity is 0, also for one row among others that have such a tier.
				if (qualityCatalogQualityRows.Any(x => x.QualityCatalogQualityRowQuantities.Any(y => !y.IsDeleted && y.QuantityM2 > (x.MeasureUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter ? quantityM2 : quantityUnit))))
				{
					if (firstOrDefault)
					{
						(decimal, QualitySupplier, decimal)? firstResult = null;

						// Keeps the cheapest supplier price; on equal prices the earlier row stays.
						foreach (var supplierResult in qualityCatalogQualityRows.Select(x => x.QualityCatalogQualityRowQuantities.OrderBy(y => y.QuantityM2).Where(y => y.QuantityM2 > (x.MeasureUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter ? quantityM2 : quantityUnit)).Select(y => (y.Price, y.QualityCatalogQualityRow.QualitySupplier, y.QuantityM2)).DefaultIfEmpty((x.Price, x.QualitySupplier, (decimal)0)).First()).ToList())
						{
							if (firstResult == null) firstResult = supplierResult;
							else if (firstResult.Value.Item1 > supplierResult.Item1) firstResult = supplierResult;
						}

						return new List<(decimal, QualitySupplier, decimal)>
						{
							(firstResult.Value.Item1, firstResult.Value.Item2, firstResult.Value.Item3)
						};
					}
					
					// Returns one entry per row, in row order, each with its own tier or base
					// price.
					return qualityCatalogQualityRows.Select(x => x.QualityCatalogQualityRowQuantities.OrderBy(y => y.QuantityM2).Where(y => y.QuantityM2 > (x.MeasureUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter ? quantityM2 : quantityUnit)).Select(y => (y.Price, y.QualityCatalogQualityRow.QualitySupplier, y.QuantityM2)).DefaultIfEmpty((x.Price, x.QualitySupplier, (decimal)0)).First()).ToList();
				}

				// No row has a tier above the quantity, so each row's base price counts; the
				// cheapest wins and the earlier row is kept on a tie.
				if (firstOrDefault)
				{
					(decimal, QualitySupplier, decimal)? firstResult = null;

					foreach (var firstResultForEach in qualityCatalogQualityRows.Select(z => (z.Price, z.QualitySupplier, (decimal)0)).ToList())
					{
						if (firstResult == null) firstResult = firstResultForEach;
						else if (firstResult.Value.Item1 > firstResultForEach.Item1) firstResult = firstResultForEach;
					}

					return new List<(decimal, QualitySupplier, decimal)>
					{
						(firstResult.Value.Item1, firstResult.Value.Item2, firstResult.Value.Item3)
					};
				}

				return qualityCatalogQualityRows.Select(z => (z.Price, z.QualitySupplier, (decimal)0)).ToList();
			}
			else
			{
				if (!qualityCatalog.QualityCatalogQualityRows.Any(y => !y.IsDeleted && y.QualityId == qualityId && y.QualitySupplierId == qualitySupplier.Id)) return null;

				var qualityCatalogQualityRows = qualityCatalog.QualityCatalogQualityRows
					.Where(x => !x.IsDeleted)
					.Where(x => x.QualityId == qualityId && x.QualitySupplierId == qualitySupplier.Id)
					.ToList();

				if (qualityCatalogQualityRows.Any(x => x.QualityCatalogQualityRowQuantities.Any(y => !y.IsDeleted && y.QuantityM2 > (x.MeasureUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter ? quantityM2 : quantityUnit))))
				{
					// With a given supplier only its rows count. The first row's tier is taken (its
					// own Price when none of its tiers lies above the quantity), or the lowest base
					// price when no row has a tier above the quantity.
					var qualityCatalogQualityRow = qualityCatalogQualityRows.Select(x => x.QualityCatalogQualityRowQuantities.OrderBy(y => y.QuantityM2).Where(y => y.QuantityM2 > (x.MeasureUnit.Type == (int)MeasureUnitTypeEnum.SquareMeter ? quantityM2 : quantityUnit)).DefaultIfEmpty(new QualityCatalogQualityRowQuantity { Price = x.Price }).First()).FirstOrDefault();

					// A row with no tier above the quantity yields a placeholder whose QuantityM2
					// is 0, so the catalog quantity reads 0 for its base price.
					return new List<(decimal, QualitySupplier, decimal)>
					{
						(qualityCatalogQualityRow.Price, qualitySupplier, qualityCatalogQualityRow.QuantityM2)
					};
				}

				// Min throws on an empty sequence, but the check above guarantees at least one
				// row.
				return new List<(decimal, QualitySupplier, decimal)>
				{
					(qualityCatalogQualityRows.Select(z => z.Price).Min(), qualitySupplier, 0)
				};
			}
		}

		/// <summary>
		/// Prices a quality as the catalog's flute row price less its discount, plus one paper-type
		/// price for each layer the quality has. A layer without a price makes the whole result
		/// null, so the catalog offers no price at all. For example, 0.30 less 0.02, plus 0.10
		/// outer liner, 0.05 first flute and 0.08 inner liner gives 0.51.
		/// </summary>
		private static decimal? _getPaperTypePriceM2(ErpDatabaseContainer dbContext, QualityCatalog qualityCatalog, int qualityId, decimal quantityUnit, decimal quantityM2)
		{
			var quality = dbContext.Qualities.Where(x => x.Id == qualityId).First();
			if (!qualityCatalog.QualityCatalogFluteDefinitionRows.Any(x => x.FluteDefinitionId == quality.FluteId && !x.IsDeleted)) return null;

			// Flute layers are matched on paper type and on the flute definition at the same
			// position in this list. Liners are matched with no flute definition.
			var ondulacoes = QualityHelper.GetFlutes(quality, dbContext);
			var qualityCatalogQualityRow = qualityCatalog.QualityCatalogFluteDefinitionRows.Where(x => x.FluteDefinitionId == quality.FluteId && !x.IsDeleted).First();
			var priceM2 = qualityCatalogQualityRow.Price - qualityCatalogQualityRow.Discount;

			if (quality.OuterlinerId != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.OuterlinerId.Value);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			if (quality.Flute1Id != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.Flute1Id.Value, ondulacoes[0]?.Id);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			if (quality.Flute2Id != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.Flute2Id.Value, ondulacoes[1]?.Id);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			if (quality.Flute3Id != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.Flute3Id.Value, ondulacoes[2]?.Id);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			if (quality.Innerliner1Id != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.Innerliner1Id.Value);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			if (quality.Innerliner2Id != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.Innerliner2Id.Value);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			if (quality.Innerliner3Id != null)
			{
				var paperTypePrice = _getPaperTypePrice(qualityCatalog, quality.Innerliner3Id.Value);
				if (paperTypePrice == null) return null;
				priceM2 += paperTypePrice.Value;
			}

			return priceM2;
		}

		/// <summary>
		/// Liner lookups pass no fluteId, so only rows whose FluteDefinitionId is null match them.
		/// When several rows match, the first one's price is used.
		/// </summary>
		private static decimal? _getPaperTypePrice(QualityCatalog qualityCatalog, int paperTypeId, int? fluteId = null)
		{
			if (!qualityCatalog.QualityCatalogPaperTypeRows.Any(x => (x.PaperTypeId == paperTypeId) && (x.FluteDefinitionId == fluteId) && !x.IsDeleted)) return null;

			return qualityCatalog.QualityCatalogPaperTypeRows.Where(x => x.PaperTypeId == paperTypeId && (x.FluteDefinitionId == fluteId) && !x.IsDeleted).Select(x => x.Price).FirstOrDefault();
		}
	}
}
