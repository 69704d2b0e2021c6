/*
 * Adds warning rules for a quote row, but only when the "Quotes.IsQuotesPriceValidatorBlocking"
 * setting is false. The first rule flags a row price below the unit price of the estimate's
 * lowest-sequence top-level detail. That detail comes from the database when EstimateId is set,
 * and from the attached Estimate otherwise. The second rule passes the product's non-deleted bill
 * of materials to SystemStatusHelper and records each message it reports. Each rule opens its own
 * database context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
	public class QuoteRowWarningValidator : AbstractValidator<BaseModel<QuoteRow, IGenericTable<ITableField>>>
	{
		public QuoteRowWarningValidator()
		{
			// The setting is read once at construction, so an existing validator keeps its rules
			// if the setting changes later.
			var isQuotesPriceValidatorBlocking = AppSettings.GetValue<bool>("Quotes.IsQuotesPriceValidatorBlocking");

			if (!isQuotesPriceValidatorBlocking)
			{
				RuleFor(quoteRowModel => quoteRowModel.Entity).Custom((quoteRow, context) =>
				{
					if (CustomizedCode.IsVellalor())
					{
						return;
					}

					if (!quoteRow.EstimateId.IsNullOrZero())
					{
						using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
						{
							// Including Estimate loads the Quantity used below. First throws if
							// the estimate has no undeleted top-level detail.
							var estimateDetail = db.EstimateDetails.Where(x => !x.IsDeleted
																			   && x.EstimateId == quoteRow.EstimateId
																			   && x.EstimateStructureDetail.FatherEstimateStructureDetailId == null)
															 .Include("Estimate")
															 .OrderBy(x => x.EstimateStructureDetail.Sequence)
															 .First();

							// For example, a detail price of 250 over quantity 4 gives 62.5, so a
							// row price of 62.49 fails, while 62.49999 rounds to 62.5 and passes.
							if (Math.Round(quoteRow.Price, 4) <
								Math.Round(estimateDetail.Price / estimateDetail.Estimate.Quantity, 4))
							{
								context.AddFailure(Resources.Validator_ValidationRules_Custom_Quotes_Price);
							}
						}
					}
					else if (quoteRow.Estimate != null)
					{
						using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
						{
							// The database only orders the in-memory detail ids by structure
							// sequence.
							var estimateStructureDetailIds = quoteRow.Estimate.EstimateDetails.Where(x => !x.IsDeleted)
																	  .Select(x => (int?)x.EstimateStructureDetailId)
																	  .ToList();

							var estimateStructureDetail = db.EstimateStructureDetails
															.Where(x => !x.IsDeleted && !x.EstimateStructure.IsDeleted && x.FatherEstimateStructureDetailId == null
																		&& estimateStructureDetailIds.Contains((int?)x.Id))
															.OrderBy(x => x.Sequence)
															.First();

							// First throws when no in-memory detail matches the chosen structure.
							var estimateDetail = quoteRow.Estimate.EstimateDetails.Where(x => !x.IsDeleted && x.EstimateStructureDetailId == estimateStructureDetail.Id).First();

							if (Math.Round(quoteRow.Price, 4) <
								Math.Round(estimateDetail.Price / quoteRow.Estimate.Quantity, 4))
							{
								context.AddFailure(Resources.Validator_ValidationRules_Custom_Quotes_Price);
							}
						}
					}
				});

				RuleFor(quoteRowModel => quoteRowModel.Entity).Custom((quoteRow, context) =>
				{
					using (var db = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
					{
						// With no matching bill, the projected int becomes 0 rather than null,
						// which IsNullOrZero also rejects.
						int? bomId = db.Boms.Where(x => x.ProductId == quoteRow.ProductId && !x.IsDeleted)
										   .Select(x => x.Id)
										   .FirstOrDefault();

						if (!bomId.IsNullOrZero())
						{
							// The row number is padded to two digits, so row 7 gives "07:
							// message".
							SystemStatusHelper.ShouldWarnSystemStatus(db, (int)bomId, message => { context.AddFailure($"{quoteRow.RowNumber:00}: {message}"); });
						}
					}
				});
			}
		}
	}
}
