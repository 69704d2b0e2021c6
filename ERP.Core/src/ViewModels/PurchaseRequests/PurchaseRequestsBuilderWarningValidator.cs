/*
 * Runs each purchase request model's validation in a builder and reports its warnings, not its
 * errors, as FluentValidation failures. It does not check additional fields.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestsBuilderWarningValidator : AbstractValidator<PurchaseRequestsBuilderViewModel>
    {
        public PurchaseRequestsBuilderWarningValidator()
        {
            RuleFor(builder => builder)
                .Custom((builder, context) =>
                {
                    var errors = new List<string>();

                    foreach (PurchaseRequestCollectionItemViewModel requestCollectionItemViewModel in builder.PurchaseRequests)
                    {
                        requestCollectionItemViewModel.Model.Validate();
                        if (requestCollectionItemViewModel.Model.HasWarnings)
                        {
                            foreach (var error in requestCollectionItemViewModel.Model.Warnings)
                            {
                                errors.Add(error.ErrorMessage);
                            }
                        }
                    }

                    // Identical messages collapse to one. Example: three items carrying the same
                    // warning give a single failure.
                    foreach (string error in errors.Distinct())
                    {
                        context.AddFailure(error);
                    }
                });
        }
    }
}
