/*
 * Flags a product transaction whose transport date is before today or more than 31 days after it,
 * as warnings rather than errors.
 */
using ERP.Database;

using FluentValidation;
using System;

using ERP.Core.Properties;

using EntityResources = ERP.Core.Properties.Resources;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class ProductTransactionWarningValidator : AbstractValidator<BaseModel<ProductTransaction, IGenericTable<ITableField>>>
    {
        public ProductTransactionWarningValidator()
        {
            // Both bounds are computed once, when the validator is constructed.
            RuleFor(model => model.Entity.TransportDateTime)
                .GreaterThanOrEqualTo(DateTime.Today).WithSeverity(Severity.Warning)
                .LessThanOrEqualTo(DateTime.Today.AddDays(31)).WithSeverity(Severity.Warning).WithName(EntityResources.Entities_ProductTransaction_Properties_TransportDate_Label);
        }
    }
}
