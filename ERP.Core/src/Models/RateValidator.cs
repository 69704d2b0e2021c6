/*
 * Declares the FluentValidation rules for Rate models. It checks the lengths of the code and
 * description and the decimal format of the risk amount, with labels from localized resources.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    //To define the validation rules for an entity
    public class RateValidator : AbstractValidator<BaseModel<Rate, IGenericTable<ITableField>>>
    {
        public RateValidator() : base()
        {
            // The code must be non-blank and at most 20 characters.
            RuleFor(rateModel => rateModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(rateModel => rateModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // No NotEmpty here, so a risk amount of 0 is accepted. Only the limit of 4 decimals
            // within 15 digits applies.
            RuleFor(rateModel => rateModel.Entity.RiskAmount).ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.Rate.Properties.RiskAmount.Label"));
        }
    }
} 
