/*
 * Validates a bulk edit of purchase requests by running each item's own validation and copying
 * that item's error messages into the bulk view model's result. Each distinct message becomes one
 * failure.
 */
using FluentValidation;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestBulkEditValidator : AbstractValidator<PurchaseRequestBulkEditViewModel>
    {
        public PurchaseRequestBulkEditValidator()
        {
            // The rule targets the whole view model, so every failure attaches to the bulk edit
            // rather than to a single item.
            this.RuleFor(builder => builder).Custom((builder, context) =>
                {
                    List<string> errors = new List<string>();

                    // With an empty purchase request list, nothing is added and the bulk edit
                    // passes.
                    foreach (PurchaseRequestCollectionItemViewModel item in builder.PurchaseRequests)
                    {
                        item.Model.Validate();
                        if (item.Model.HasErrors)
                        {
                            foreach (FluentValidation.Results.ValidationFailure error in item.Model.Errors)
                            {
                                errors.Add(error.ErrorMessage);
                            }
                        }
                    }

                    // Distinct drops repeated text. If three items fail with the same message, the
                    // bulk result reports it only once.
                    foreach (string error in errors.Distinct())
                    {
                        context.AddFailure(error);
                    }
                });
        }
    }
}
