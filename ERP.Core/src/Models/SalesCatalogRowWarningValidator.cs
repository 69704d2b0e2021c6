/*
 * Looks in the database for another non-deleted sales catalog row with the same customer,
 * currency, product and destination whose date range overlaps this row's range, and adds one
 * failure naming the first match's dates. The check runs only once customer, currency and product
 * are set and both dates give non-empty text; otherwise no failure is added. Each validation opens
 * its own database context from the selected connection string and disposes it when the lookup
 * ends.
 */
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class SalesCatalogRowWarningValidator : AbstractValidator<BaseModel<SalesCatalogRow, IGenericTable<ITableField>>>
    {
        public SalesCatalogRowWarningValidator()
        {
            // The rule targets Entity, so the lambda's salesCatalogRowModel is the SalesCatalogRow
            // itself, and IsNew and Id are read from it.
            RuleFor(salesCatalogRowModel => salesCatalogRowModel.Entity).Custom((salesCatalogRowModel, context) =>
            {
                if (!salesCatalogRowModel.CustomerId.IsNullOrZero())
                {
                    if (!salesCatalogRowModel.CurrencyId.IsNullOrZero())
                    {
                        if (!salesCatalogRowModel.ProductId.IsNullOrZero())
                        {
                            // A date with no value converts to an empty string and stops the check
                            // before any query runs.
                            if (!string.IsNullOrEmpty(salesCatalogRowModel.EffectiveDate.ToString()))
                            {
                                if (!string.IsNullOrEmpty(salesCatalogRowModel.ExpirationDate.ToString()))
                                {
                                    using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                    {
                                        // A stored row conflicts when either of this row's dates
                                        // falls inside its range, or when this range encloses it;
                                        // all bounds are inclusive. With a stored range of 1 to 31
                                        // March, 15 March to 15 April matches by its start and 1
                                        // February to 30 April by enclosure. Excluding a saved
                                        // row's own Id stops it from matching itself.
                                        SalesCatalogRow salesCatalogRow =
                                            dbContext.SalesCatalogRows
                                            .Where(x =>
                                            !x.IsDeleted
                                            &&
                                            x.CustomerId == salesCatalogRowModel.CustomerId
                                            &&
                                            x.CurrencyId == salesCatalogRowModel.CurrencyId
                                            &&
                                            x.ProductId == salesCatalogRowModel.ProductId
                                            &&
                                            x.DestinationId == salesCatalogRowModel.DestinationId
                                            &&
                                            (salesCatalogRowModel.IsNew || (!salesCatalogRowModel.IsNew && x.Id != salesCatalogRowModel.Id))
                                            &&
                                            ((salesCatalogRowModel.EffectiveDate >= x.EffectiveDate && salesCatalogRowModel.EffectiveDate <= x.ExpirationDate)
                                            ||
                                            (salesCatalogRowModel.ExpirationDate >= x.EffectiveDate && salesCatalogRowModel.ExpirationDate <= x.ExpirationDate)
                                            ||
                                            (salesCatalogRowModel.EffectiveDate <= x.EffectiveDate && salesCatalogRowModel.ExpirationDate >= x.ExpirationDate)))
                                            .FirstOrDefault();

                                        // Only the first match is reported, with its dates written
                                        // as day/month/year.
                                        if (salesCatalogRow != null)
                                        {
                                            context.AddFailure(
                                                $"{Resources.Entities_SalesCatalogRow_Validators_AlreadyExistSalesCatalog_Label} " +
                                                $"({Resources.Entities_Default_Properties_From_Label} {salesCatalogRow.EffectiveDate:dd/MM/yyyy} " +
                                                $"{Resources.Entities_Default_Properties_To_Label} {salesCatalogRow.ExpirationDate:dd/MM/yyyy})");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            });
        }
    }
}
