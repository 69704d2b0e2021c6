/*
 * Does the same work as the error validator but gathers each item's warnings instead, so warnings
 * are reported apart from errors. The item models are validated again here as well.
 */
using FluentValidation;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestBulkEditWarningValidator : AbstractValidator<PurchaseRequestBulkEditViewModel>
    {
        public PurchaseRequestBulkEditWarningValidator()
        {
            this.RuleFor(builder => builder).Custom((builder, context) =>
                {
                    List<string> warnings = new List<string>();

                    foreach (PurchaseRequestCollectionItemViewModel item in builder.PurchaseRequests)
                    {
                        // Validate is called on every item here too, so checking for warnings
                        // alone still validates each model.
                        item.Model.Validate();
                        if (item.Model.HasWarnings)
                        {
                            foreach (FluentValidation.Results.ValidationFailure warning in item.Model.Warnings)
                            {
                                warnings.Add(warning.ErrorMessage);
                            }
                        }
                    }

                    // Repeated warning texts collapse into one failure. For example, two items
                    // with the same warning give one entry.
                    foreach (string warning in warnings.Distinct())
                    {
                        context.AddFailure(warning);
                    }
                });
        }
    }
}
