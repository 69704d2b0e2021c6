/*
 * Builds the list of price choices a customer's sheets catalogs offer for the current production
 * quality and sheet size. GetDataAsync runs two queries in one database context. One finds catalog
 * rows that have no format for the requested width and length. The other finds the formats that
 * match that size exactly. Both queries use the same customer, quality and date-window filters,
 * and both respect the flags that let expired or not-yet-effective catalogs through. The two
 * result sets are mapped to SheetsCatalogRowItem, joined into one list and sorted so the latest
 * expiration comes first.
 */
namespace ERP.Core.ViewModels.SheetsOrderRows
{
    #region Using

    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain;
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Threading.Tasks;

    #endregion

    public partial class SheetsPriceSelectionViewModel : BaseViewModel
    {
        /// <summary>
        /// Reads CustomerId, ProductionQualityId, Date, SheetLength, the sheet width inputs and the
        /// two Show flags from the view model. It does not change them. Both queries take
        /// _currentCancellationToken, so a cancellation stops whichever query is running and ends
        /// the method with an exception instead of a partial list.
        /// </summary>
        public async Task<List<SheetsCatalogRowItem>> GetDataAsync()
        {
            // The context is disposed when this block ends. Both queries are awaited into lists
            // inside it, so nothing is read lazily after disposal.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // This product type id selects the product groups whose DecimalsNumber and
                // PriceDecimalsNumber give the precision of every returned item.
                int finishedGood = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                // When the order row uses the sales roll size, that value replaces SheetWidth in
                // both queries. A missing SalesRollSize becomes 0. In that case only formats
                // stored with width 0 can match, and every catalog row without such a format is
                // treated as generic.
                int sheetWidth = DynaSheetsOrderRowModel.ShouldUseSalesRollSize ? SalesRollSize.GetValueOrDefault() : SheetWidth;

                // Generic catalog rows are rows of this customer and quality that have no
                // non-deleted format of exactly sheetWidth by SheetLength. For example, a row with
                // formats 1000x700 and 1200x800 is returned here for a request of 1100x800 but not
                // for 1200x800. The size-specific price for the matching size comes from the
                // second query instead. TruncateTime compares calendar days only. A catalog
                // expiring on the same day as Date, at any hour, still counts as valid. Width and
                // length are projected as 0, which marks these items as size-independent. Both
                // precision fields come from the first non-deleted finished-good product group the
                // database returns.
                var catalogRows = await dbContext.SheetsCatalogRows.Where(x => !x.IsDeleted)
                                                                            .Where(x => x.SheetsCatalog.CustomerId == CustomerId)
                                                                            .Where(x => x.QualityId == ProductionQualityId)
                                                                            .Where(x => ShowExpiredSheetsCatalogRows || DbFunctions.TruncateTime(x.SheetsCatalog.ExpirationDate) >= DbFunctions.TruncateTime(Date))
                                                                            .Where(x => ShowFutureSheetsCatalogRows || DbFunctions.TruncateTime(x.SheetsCatalog.EffectiveDate) <= DbFunctions.TruncateTime(Date))
                                                                            .Where(x => !x.SheetsCatalogRowFormats.Where(y => !y.IsDeleted)
                                                                                                                  .Where(y => y.SheetsCatalogRow.SheetsCatalog.CustomerId == CustomerId)
                                                                                                                  .Where(y => y.SheetsCatalogRow.QualityId == ProductionQualityId)
                                                                                                                  .Where(y => y.SheetWidth == sheetWidth)
                                                                                                                  .Where(y => y.SheetLength == SheetLength)
                                                                                                                  .Any())
                                                                            .Select(x => new
                                                                            {
                                                                                PriceMeasureUnitCode = x.SheetsCatalog.PriceMeasureUnit.Code,
                                                                                QuantityMeasureUnitCode = x.SheetsCatalog.QuantityMeasureUnit.Code,
                                                                                SheetsCatalogDescription = x.SheetsCatalog.Description,
                                                                                x.SheetsCatalog.EffectiveDate,
                                                                                x.SheetsCatalog.ExpirationDate,
                                                                                QualityCode = x.Quality.Code,
                                                                                QualityDescription = x.Quality.Description,
                                                                                SheetWidth = 0,
                                                                                SheetLength = 0,
                                                                                x.Quantity,
                                                                                Price = x.NetPrice,
                                                                                DecimalsNumber = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Material.ProductTypeId == finishedGood).Select(x => x.DecimalsNumber).FirstOrDefault(),
                                                                                PriceDecimalsNumber = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Material.ProductTypeId == finishedGood).Select(x => x.PriceDecimalsNumber).FirstOrDefault()
                                                                            })
                                                                                .ToListAsync(_currentCancellationToken);

                // Formats whose width and length equal the requested size. The date filters are
                // the same as above but reached through the parent row and catalog. The price is
                // the format's own NetPrice. The quantity, measure units, descriptions and quality
                // come from the parent row and catalog. A row excluded by the first query appears
                // here once for each matching format.
                var catalogFormats = await dbContext.SheetsCatalogRowFormats.Where(x => !x.IsDeleted)
                                                                    .Where(x => x.SheetsCatalogRow.SheetsCatalog.CustomerId == CustomerId)
                                                                    .Where(x => x.SheetsCatalogRow.QualityId == ProductionQualityId)
                                                                    .Where(x => x.SheetWidth == sheetWidth)
                                                                    .Where(x => x.SheetLength == SheetLength)
                                                                    .Where(x => ShowExpiredSheetsCatalogRows || DbFunctions.TruncateTime(x.SheetsCatalogRow.SheetsCatalog.ExpirationDate) >= DbFunctions.TruncateTime(Date))

                                                                    .Where(x => ShowFutureSheetsCatalogRows || DbFunctions.TruncateTime(x.SheetsCatalogRow.SheetsCatalog.EffectiveDate) <= DbFunctions.TruncateTime(Date))
                                                                  .Select(x => new
                                                                    {
                                                                        PriceMeasureUnitCode = x.SheetsCatalogRow.SheetsCatalog.PriceMeasureUnit.Code,
                                                                        QuantityMeasureUnitCode = x.SheetsCatalogRow.SheetsCatalog.QuantityMeasureUnit.Code,
                                                                        SheetsCatalogDescription = x.SheetsCatalogRow.SheetsCatalog.Description,
                                                                        x.SheetsCatalogRow.SheetsCatalog.EffectiveDate,
                                                                        x.SheetsCatalogRow.SheetsCatalog.ExpirationDate,
                                                                        QualityCode = x.SheetsCatalogRow.Quality.Code,
                                                                        QualityDescription = x.SheetsCatalogRow.Quality.Description,
                                                                        x.SheetWidth,
                                                                        x.SheetLength,
                                                                        x.SheetsCatalogRow.Quantity,
                                                                        Price = x.NetPrice,
                                                                        DecimalsNumber = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Material.ProductTypeId == finishedGood).Select(x => x.DecimalsNumber).FirstOrDefault(),
                                                                        PriceDecimalsNumber = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Material.ProductTypeId == finishedGood).Select(x => x.PriceDecimalsNumber).FirstOrDefault()
                                                                    })
                                                                    .ToListAsync(_currentCancellationToken);

                // Converts the generic rows into items. The constructor takes Quantity before
                // width and length, so the argument order here differs from the order of the
                // projection above.
                var rows = catalogRows.Select(x => new SheetsCatalogRowItem(x.PriceMeasureUnitCode,
                                                                          x.QuantityMeasureUnitCode,
                                                                          x.SheetsCatalogDescription,
                                                                          x.EffectiveDate,
                                                                          x.ExpirationDate,
                                                                          x.QualityCode,
                                                                          x.QualityDescription,
                                                                          x.Quantity,
                                                                          x.SheetWidth,
                                                                          x.SheetLength,
                                                                          x.Price,
                                                                          x.DecimalsNumber, 
                                                                          x.PriceDecimalsNumber)).ToList();

                // The width and length of each format are passed through an int cast, because the
                // constructor takes int sizes. Generic rows pass the literal 0 directly.
                var formats = catalogFormats.Select(x => new SheetsCatalogRowItem(x.PriceMeasureUnitCode,
                                                                          x.QuantityMeasureUnitCode,
                                                                          x.SheetsCatalogDescription,
                                                                          x.EffectiveDate,
                                                                          x.ExpirationDate,
                                                                          x.QualityCode,
                                                                          x.QualityDescription,
                                                                          x.Quantity,
                                                                          (int)x.SheetWidth,
                                                                          (int)x.SheetLength,
                                                                          x.Price, 
                                                                          x.DecimalsNumber, 
                                                                          x.PriceDecimalsNumber)).ToList();

                // Generic rows come before formats in the concatenation. OrderByDescending is a
                // stable sort, so items with the same expiration date keep that order, with
                // generic rows ahead of size-specific ones. A null ExpirationDate sorts last under
                // descending order. If neither query finds anything, the result is an empty list,
                // not null.
                return rows.Concat(formats).OrderByDescending(x => x.ExpirationDate).ToList();
            }
        }
    }
}
