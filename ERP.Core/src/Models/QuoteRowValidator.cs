/*
 * Validates a quote row held in a BaseModel, checking the wrapped QuoteRow entity. Simple
 * per-field rules check required keys and decimal sizes. Two custom rules then query the database
 * through a fresh ErpDatabaseContainer. The first, unless CustomizedCode.IsVellalor() is true and
 * only when the blocking setting is on, rejects a unit price below the estimate's unit price. The
 * second, only when CustomizedCode.IsObnora() is true, rejects lowering the quantity of an already
 * stored row.
 */
#region Using Directives

using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Data.Entity;
using System.Linq;

using ERP.Domain.Components;
using ERP.Core.Components;
using ERP.Domain.Utilities;

#endregion

namespace ERP.Core.Models
{
    /// <summary>
    /// Defines the <see cref="QuoteRowValidator" />
    /// </summary>
    public class QuoteRowValidator : AbstractValidator<BaseModel<QuoteRow, IGenericTable<ITableField>>>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="QuoteRowValidator"/> class.
        /// </summary>
        public QuoteRowValidator()
        {
            // NotEqual(0) treats zero as an unset key; together with NotNull, a product must be
            // chosen.
            RuleFor(quoteRowModel => quoteRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // No NotNull here, so a row with no estimate passes; only an explicit zero id fails.
            RuleFor(quoteRowModel => quoteRowModel.Entity.EstimateId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            // NotEmpty rejects zero as well as null. ScalePrecision(4, 15) allows at most 4
            // decimal places and 15 digits in total, so 12.34567 fails.
            RuleFor(quoteRowModel => quoteRowModel.Entity.Quantity).NotEmpty().ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            // Allows up to 7 decimal places and 17 digits in total. The custom rule below compares
            // prices at only 4 decimals.
            RuleFor(quoteRowModel => quoteRowModel.Entity.Price).ScalePrecision(7, 17).WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"));
            RuleFor(quoteRowModel => quoteRowModel.Entity.Discount1).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"));
            RuleFor(quoteRowModel => quoteRowModel.Entity.Discount2).ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Discount.Label"));
            RuleFor(quoteRowModel => quoteRowModel.Entity.IsClosed).NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.Status.Label"));
            RuleFor(quoteRowModel => quoteRowModel.Entity.ClosingCodeId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            // Runs on the whole entity because it needs EstimateId, the Estimate navigation and
            // Price together.
            RuleFor(quoteRowModel => quoteRowModel.Entity).Custom((quoteRow , context) =>
            {
                if (CustomizedCode.IsVellalor())
                {
                    return;
                }

                // When this setting is false, the price check is skipped entirely and the rule
                // never adds a failure.
                bool validatorIsBlocking = AppSettings.GetValue<bool>("Quotes.IsQuotesPriceValidatorBlocking");

                if (validatorIsBlocking)
                {
                    // A saved estimate is read from the database. The else branch handles an
                    // estimate that exists only in memory on the row.
                    if (!quoteRow.EstimateId.IsNullOrZero())
                    {
                        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Takes the undeleted top-level detail with the lowest structure
                            // sequence. Estimate is included for its Quantity. First throws if the
                            // estimate has no such detail.
                            EstimateDetail estimateDetail = db.EstimateDetails.Where(x => !x.IsDeleted)
                                                                              .Where(x => x.EstimateId == quoteRow.EstimateId)
                                                                              .Where(x => x.EstimateStructureDetail.FatherEstimateStructureDetailId == null)
                                                                              .Include("Estimate").OrderBy(x => x.EstimateStructureDetail.Sequence).First();

                            // The minimum unit price is the detail's total divided by the estimate
                            // quantity, with both sides rounded to 4 decimals. For example, 100 /
                            // 3 gives 33.3333: a price of 33.33331 passes, while 33.3332 fails.
                            if (System.Math.Round(quoteRow.Price, 4) < System.Math.Round((estimateDetail.Price / estimateDetail.Estimate.Quantity), 4))
                            {
                                context.AddFailure(Resources.Validator_ValidationRules_Custom_Quotes_Price);
                            }
                        }
                    }
                    else
                    {
                        // Without an id or an Estimate object there is nothing to compare against,
                        // so the row passes.
                        if (quoteRow.Estimate != null)
                        {
                            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            {
                                // This query is limited to the structure details used by the
                                // estimate's undeleted lines, so it returns the lowest-sequence
                                // top-level one among them, and First throws when none exist.
                                var estimateStructureDetailIds = quoteRow.Estimate.EstimateDetails.Where(x => !x.IsDeleted)
                                                                                                  .Select(x => x.EstimateStructureDetailId)
                                                                                                  .ToList();
                                EstimateStructureDetail estimateStructureDetail = db.EstimateStructureDetails
                                                                                    .Where(x=>!x.IsDeleted)
                                                                                    .Where(x => estimateStructureDetailIds.Contains(x.Id))
                                                                                    .Where(x => !x.EstimateStructure.IsDeleted)
                                                                                    .Where(x=>x.FatherEstimateStructureDetailId == null)
                                                                                    .OrderBy(x=>x.Sequence).First();

                                // Matches the chosen structure detail back to the in-memory
                                // estimate line. Its Price is that line's unsaved value.
                                EstimateDetail estimateDetail = quoteRow.Estimate.EstimateDetails.Where(x => !x.IsDeleted)
                                                                                                 .Where(x => x.EstimateStructureDetailId == estimateStructureDetail.Id)
                                                                                                 .First();

                                // Same comparison as above, but divided by the in-memory
                                // estimate's Quantity.
                                if (System.Math.Round(quoteRow.Price, 4) < System.Math.Round((estimateDetail.Price / quoteRow.Estimate.Quantity), 4))
                                {
                                    context.AddFailure(Resources.Validator_ValidationRules_Custom_Quotes_Price);
                                }
                            }
                        }
                    }
                }
            });

            RuleFor(quoteRowModel => quoteRowModel.Entity).Custom((quoteRow, context) =>
            {
                if (CustomizedCode.IsObnora())
                {
                    // A null or zero quantity skips this rule; it is left to the NotEmpty rule on
                    // Quantity.
                    if (!quoteRow.Quantity.IsNullOrZero())
                    {
                        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // Loads the stored version of the row by Id to compare quantities
                            // before and after the edit.
                            QuoteRow editingQuoteRow = db.QuoteRows.Where(x => !x.IsDeleted)
                                                                   .Where(x => x.Id == quoteRow.Id)
                                                                   .FirstOrDefault();

                            // A row not yet saved, or one marked deleted, finds nothing and
                            // passes.
                            if (editingQuoteRow != null)
                            {
                                // Only a decrease fails: a stored quantity of 10 accepts 10 or 12
                                // but rejects 8.
                                if (quoteRow.Quantity < editingQuoteRow.Quantity)
                                {
                                    context.AddFailure(App.Resources.GetByKey("Validator.ValidationRules.Custom.QuoteRowQuantity"));
                                }
                            }
                        }
                    }
                }
            });
        }

        #endregion Constructors
    }
}
