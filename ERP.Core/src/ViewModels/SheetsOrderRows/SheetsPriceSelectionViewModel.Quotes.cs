/*
 * Finds open, non-deleted quote rows whose product has a non-deleted BOM of sheet type 1 matching
 * the view model's current sheet fields, and returns them newest first as QuoteRowItem objects.
 * The filter values are read from view model properties when the query runs, and the database call
 * can be cancelled through _currentCancellationToken.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.SheetsOrderRows
{
    public partial class SheetsPriceSelectionViewModel : Base.BaseViewModel
    {
        private async Task<List<QuoteRowItem>> GetQuotesAllAsync()
        {
            // A new context is opened for each call and disposed when the method returns.
            using var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            // The same value is used by the Any filter and by the FirstOrDefault pick, so the
            // detail read for each row comes from a BOM that passed the filter.
            var sheetType = 1;

    		// Expiry is compared by date only, so a quote that expires on Date is still shown and
    		// a null expiration date never excludes a row. Only the first matching BOM's detail is
    		// compared, and sheet length is checked against ComparisonSheetLength.
    		var quotes = await context.QuoteRows
                .Where(x => !x.IsDeleted && !x.IsClosed)
                .Where(x => FilterQuotesByCustomer ? x.Quote.CustomerId == CustomerId : true)
                .Where(x => ShowExpiredQuoteRows ? true : x.Quote.ExpirationDate == null || DbFunctions.TruncateTime(x.Quote.ExpirationDate) >= DbFunctions.TruncateTime(Date))
                .Where(x => x.Product.Boms.Any(y => !y.IsDeleted && y.Type == sheetType))
                .Select(x => new
                {
                    QuoteRow = x,
                    BomDetail = x.Product.Boms
                        .Where(y => !y.IsDeleted && y.Type == sheetType)
                        .Select(y => y.BomDetail)
                        .FirstOrDefault()
                })
                .Where(x => x.BomDetail.ProductionQualityId == ProductionQualityId) // Campi vitali
                .Where(x => x.BomDetail.RequestQualityId == RequestQualityId) // Campi vitali
                .Where(x => x.BomDetail.SalesRollSize == SalesRollSize)
                .Where(x => x.BomDetail.SheetWidth == SheetWidth) // Campi vitali
                .Where(x => x.BomDetail.SheetLength == ComparisonSheetLength)
                .Where(x => x.BomDetail.CertificationId == CertificationId)
                .Where(x => x.BomDetail.DeclarationId == DeclarationId)
                .Select(x => new
                {
                    DocumentNumber = x.QuoteRow.Quote.DocumentNumber,
                    DocumentDate = x.QuoteRow.Quote.Date,
                    ExpirationDate = x.QuoteRow.Quote.ExpirationDate,
                    CustomerCode = x.QuoteRow.Quote.Customer.Code,
                    CustomerName1 = x.QuoteRow.Quote.Customer.Name1,
                    Price = x.QuoteRow.Price,
                    CustomerReference = x.QuoteRow.Quote.CustomerReference,
                    Quantity = x.QuoteRow.Quantity,
					DecimalsNumber = x.QuoteRow.Product.ProductGroup.DecimalsNumber,
					PriceDecimalsNumber = x.QuoteRow.Product.ProductGroup.PriceDecimalsNumber
                })
				.OrderByDescending(x => x.DocumentDate)
                .AsNoTracking()
                .ToListAsync(_currentCancellationToken);

            // Runs in memory after ToListAsync, because LINQ to Entities cannot translate a
            // constructor call that takes arguments; the date order is kept.
            var ret = quotes.Select(x => new QuoteRowItem(
                x.DocumentNumber,
                x.DocumentDate,
                x.ExpirationDate,
                x.CustomerCode,
                x.CustomerName1,
                x.Price,
                x.CustomerReference,
                x.Quantity,
				x.DecimalsNumber,
				x.PriceDecimalsNumber)
				)
				.ToList();

			// Returns an empty list when no quote row matches.
			return ret;
		}
	}
}
