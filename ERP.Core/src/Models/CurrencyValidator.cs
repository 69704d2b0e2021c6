/*
 * Checks a currency model: code and description must be non-empty, with code and symbol at most 5
 * characters and description at most 40, using field names from localized resources. A whole-model
 * rule then, only for a currency flagged default, opens a database context on the selected
 * connection string and fails if another non-deleted currency is already default.
 */
using ERP.Domain;

using FluentValidation;

using System.Linq;

using static System.Array;
using static ERP.Core.App;
using ERP.Database;

using CurrencyModel = ERP.Domain.BaseModel<ERP.Database.Currency, ERP.Database.IGenericTable<ERP.Database.ITableField>>;

namespace ERP.Core.Models
{
    public class CurrencyValidator : AbstractValidator<CurrencyModel>
    {
        public CurrencyValidator()
        {
            RuleFor(currencyModel => currencyModel.Entity.Code)
                .NotEmpty()
                .MaximumLength(5)
                .WithName(Resources.GetByKey("Entities.Default.Properties.Code.Label"));

            RuleFor(currencyModel => currencyModel.Entity.Description)
                .NotEmpty()
                .MaximumLength(40)
                .WithName(Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            RuleFor(currencyModel => currencyModel.Entity.Symbol)
                .MaximumLength(5)
                .WithName(Resources.GetByKey("Entities.Currency.Properties.Symbol.Label"));

            RuleFor(currencyModel => currencyModel).Custom((currencyModel, context) =>
            {
                // Non-default currencies skip the database query entirely.
                if (currencyModel.Entity.IsDefault)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Excluding the model's own Id lets an existing default currency be
                        // re-validated without conflicting with itself.
                        var existingCurrency = dbContext.Currencies.Where(x => !x.IsDeleted && x.IsDefault && x.Id != currencyModel.Entity.Id).FirstOrDefault();

                        if (existingCurrency != null)
                        {
                            context.AddFailure(Resources.GetByKey("Validator.ValidationRules.Custom.Currencies.DefaultCurrencyAlreadyExists"));
                        }
                    }
                }
            });
        }
    }
}
