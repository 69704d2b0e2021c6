/*
 * Builds FluentValidation rules that flag questionable dates and missing pallet movements on a
 * product transaction model. The constructor registers four independent checks on the same model:
 * a transport-date window for new entities only, a document-date versus transport-date comparison,
 * a pallet-movement check that applies only to the inbound subtype, and an issue-date gap limit
 * read from app settings. The custom rules report through context.AddFailure.
 */
using System;
using System.Linq;

using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;

namespace ERP.Core.Models
{
    public class DynaInboundProductTransactionWarningValidator : AbstractValidator<BaseModel<ProductTransaction, IGenericTable<ITableField>>>
    {
        public DynaInboundProductTransactionWarningValidator()
        {
            When(productTransactionModel =>

                productTransactionModel.Entity.IsNew, () =>
            {
                // Each bound carries its own WithSeverity, so either failure reports as a warning.
                // DateTime.Today is evaluated when the validator is constructed, so the window
                // from today to 31 days ahead stays fixed to that day.
                RuleFor(model => model.Entity.TransportDateTime)
                       .GreaterThanOrEqualTo(DateTime.Today)
                       .WithSeverity(Severity.Warning)
                       .LessThanOrEqualTo(DateTime.Today.AddDays(31d))
                       .WithSeverity(Severity.Warning)
                       .WithName(Resources.Entities_ProductTransaction_Properties_TransportDate_Label);
            });

            RuleFor(productTransactionmodel => productTransactionmodel)
                .Custom((productTransactionModel, context) =>
                {
                    // Applies to new and existing entities alike; a null resource message becomes
                    // an empty string.
                    if (productTransactionModel.Entity.DocumentDate > productTransactionModel.Entity.TransportDateTime)
                    {
                        context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactions_Add_TransportDateTime ?? "");
                    }
                });

            // The as-cast yields null for any other model type, and the early return below skips
            // the rule for those.
            RuleFor(productTransactionModel => productTransactionModel as DynaInboundProductTransactionModel)
              .Custom((productTransactionModel, context) =>
              {
                  if (productTransactionModel is null)
                      return;

                  if (productTransactionModel?.TransactionTypeModel?.Entity != null && productTransactionModel.TransactionTypeModel.Entity.ShouldWarnMissingPalletMovements)
                  {
                      int? palletServiceId;

                      // For customer accounts the destination's pallet service wins over the
                      // customer's, and missing values become 0. If a destination is set and falls
                      // back to default, the customer's service is used instead. Example:
                      // destination 5, customer set to the loss service, fallback true gives the
                      // loss service, so no warning.
                      if (productTransactionModel.TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
                      {

                          palletServiceId = productTransactionModel.Destination?.PalletServiceId ?? productTransactionModel.Customer?.PalletServiceId ?? 0;

                          if (productTransactionModel.Entity.DestinationId != null)
                              if (productTransactionModel.Destination.PalletServiceFallBacksToDefault != null)
                                  if (productTransactionModel.Destination.PalletServiceFallBacksToDefault.Value)
                                      palletServiceId = productTransactionModel.Customer?.PalletServiceId ?? 0;

                          if (palletServiceId != 0 && palletServiceId == PalletMovementModel.PalletServicesLoss)
                              return;
                      }

                      // For supplier accounts the plant's pallet service takes precedence over the
                      // supplier's; the loss service again suppresses the warning.
                      if (productTransactionModel.TransactionTypeModel.Entity.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId)
                      {
                          palletServiceId = productTransactionModel.Plant?.PalletServiceId ?? productTransactionModel.Supplier?.PalletServiceId ?? 0;

                          if (palletServiceId != 0 && palletServiceId == PalletMovementModel.PalletServicesLoss)
                              return;
                      }

                      // Warns when the model reports no pallet movements, or when no row is a
                      // pallet movement that is not suspended.
                      if (!productTransactionModel.HasPalletMovements
                          || !productTransactionModel.DynaInboundProductTransactionRowModels.Any(x => x.Entity.IsPalletMovement && !x.Entity.IsSuspended))
                      {
                          context.AddFailure(Resources.Validator_ValidationWarnings_MissingPalletMovements_Text);
                      }
                  }

              });

            RuleFor(productTransactionModel => productTransactionModel)
                .Custom((productTransactionModel, context) =>
                {
                    // Add warning if the difference between document date and issued date is to high
                    if (productTransactionModel.Entity.IssueDate.HasValue)
                    {
                        string maxDifference = Domain.Components.AppSettings.GetValue<string>("DepositInformations.InboundProductTransactionMaxIssueDateDifference");

                        if (!string.IsNullOrEmpty(maxDifference))
                        {
                            int maximumDifference = 0;

                            // An unparsable setting leaves the limit at 0, so any positive gap
                            // warns.
                            int.TryParse(maxDifference, out maximumDifference);

                            if (productTransactionModel.Entity.IssueDate.Value.Subtract(productTransactionModel.Entity.DocumentDate).TotalDays > maximumDifference)
                            {
                                // The message receives the excess in days, possibly fractional: an
                                // issue date 10 days after the document date with a limit of 7
                                // gives 3.
                                context.AddFailure(string.Format(App.Resources.GetByKey("Validator.ValidationRules.Custom.ProductTransaction.MaxIssueDateDistance"), productTransactionModel.Entity.IssueDate.Value.Subtract(productTransactionModel.Entity.DocumentDate).TotalDays - maximumDifference));
                            }
                        }
                    }

                });
        }
    }
}
