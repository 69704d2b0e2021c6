/*
 * Validates a score type held in a generic model wrapper using FluentValidation rules on its code,
 * external code and description, and names each failing field with a label read from the app's
 * resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models {
    class ScoreTypeValidator : AbstractValidator<BaseModel<ScoreType, IGenericTable<ITableField>>> {
        public ScoreTypeValidator() {
            RuleFor(model => model.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            // Without NotEmpty, an empty or null external code passes, and only a value longer
            // than 5 characters fails.
            RuleFor(model => model.Entity.ExternalCode)
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"));

            RuleFor(model => model.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(model => model as ScoreTypeModel)
                .Custom((model, context) => {});
        }
    }
}
