/*
 * Checks a closing-code model with FluentValidation rules: a required code and description of at
 * most 20 and 50 characters, and a nonzero result id, each named by a localized label for error
 * messages.
 */
using System;
using System.ComponentModel;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using Action = System.Action;

namespace ERP.Core.Models
{
    public class ClosingCodeValidator : AbstractValidator<BaseModel<ClosingCode, IGenericTable<ITableField>>>
    {
        public ClosingCodeValidator()
        {
            RuleFor(closingCodeModel => closingCodeModel.Entity.Code).MaximumLength(20).NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(closingCodeModel => closingCodeModel.Entity.Description).MaximumLength(50).NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

	        // Zero is rejected as well as null, so a result id of 0 fails validation.
	        RuleFor(closingCodeModel => closingCodeModel.Entity.ResultId).NotNull().NotEqual(0)
		        .WithName(App.Resources.GetByKey("Entities.Project.Properties.Result.Label"));
        }
    }
}
