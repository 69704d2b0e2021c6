/*
 * Validates a monthly value model's entity. It must name a product, month and year, and its
 * quantity and value must fit fixed digit limits. Error messages use resource labels.
 */
using FluentValidation;
using ERP.Domain;
using ERP.Database;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class MonthlyValueValidator:AbstractValidator<BaseModel<MonthlyValue,IGenericTable<ITableField>>>
    {
        public MonthlyValueValidator()
        {
            RuleFor(customerModel => customerModel.Entity.ProductId)
                .NotEmpty()
                .NotEqual(0)
                .WithName(Resources.Entities_Product_Properties_Product_Label);

            // Together these rules accept only months 1 through 12: 0 fails NotEmpty and 13 fails
            // the upper bound.
            RuleFor(customerModel => customerModel.Entity.Month)
                .NotEmpty()
                .NotEqual(0)
                .GreaterThan(0)
                .LessThanOrEqualTo(12)
                .WithName(Resources.MonthlyValues_MonthlyValue_Month_Label);

            RuleFor(customerModel => customerModel.Entity.Year)
                .NotEmpty()
                .NotEqual(0)
                .WithName(Resources.MonthlyValues_MonthlyValue_Year_Label);

            // Quantity may have at most 15 digits in all and 4 after the point, so 1.23456 fails.
            RuleFor(customerModel => customerModel.Entity.Quantity)
                .NotNull()
                .ScalePrecision(4, 15)
                .WithName(Resources.Entities_CustomerRow_Properties_Quantity_Label);

            // Value allows up to 17 digits, 7 of them decimals.
            RuleFor(customerModel => customerModel.Entity.Value)
                .NotNull()
                .ScalePrecision(7, 17)
                .WithName(Resources.Entities_Default_Properties_Value_Label);
        }
    }
}
