/*
 * Gathers blocking errors from every purchase request in a builder into FluentValidation failures.
 * For each item it runs the model's own validation, then validates additional fields taken from
 * both the database rows for that record and the context's local rows tied to the same entity. It
 * then collects the model's error messages. Messages are deduplicated before being added, so two
 * items with the same message give one failure.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.PurchaseRequests
{
    public class PurchaseRequestsBuilderValidator : AbstractValidator<PurchaseRequestsBuilderViewModel>
    {
        public PurchaseRequestsBuilderValidator()
        {
            RuleFor(builder => builder)
                .Custom((builder, context) =>
                {
                    var errors = new List<string>();

                    foreach (PurchaseRequestCollectionItemViewModel requestCollectionItemViewModel in builder.PurchaseRequests)
                    {
                        requestCollectionItemViewModel.Model.Validate();
                        // Saved fields are matched by record id and must not be deleted. Local
                        // rows are matched by entity reference, which also covers rows not yet
                        // saved and so having no record id.
                        requestCollectionItemViewModel.Model.ValidateAdditionalFields(
                            (requestCollectionItemViewModel.DbContext.AdditionalFields.Where(x => x.RecordId == requestCollectionItemViewModel.Model.Entity.Id && !x.IsDeleted).ToList()
                            .Concat(
                                requestCollectionItemViewModel.DbContext.AdditionalFields.Local.ToList().Where(x => x.EntityObject == requestCollectionItemViewModel.Model.Entity)).ToList()).Select(x => new AdditionalFieldModel(x))
                        );
                        if (requestCollectionItemViewModel.Model.HasErrors)
                        {
                            foreach (var error in requestCollectionItemViewModel.Model.Errors)
                            {
                                errors.Add(error.ErrorMessage);
                            }
                        }
                    }

                    // Distinct keeps the first occurrence of each message, so failures follow item
                    // order.
                    foreach (string error in errors.Distinct())
                    {
                        context.AddFailure(error);
                    }
                });
        }
    }
}
