/*
 * Sets the FluentValidation rules for a RebateRow model, reading each value through the model's
 * Entity. ScalePrecision(4, 15) allows at most 4 decimal places and 15 digits in all, so
 * 12345678901.2345 passes and 1.23456 fails.
 */
namespace ERP.Core.Models
{
    #region usings


    using Database;
    using Database.Authentication;
    using ERP.Core.Properties;
    using Domain;

    using FluentValidation;
    using Domain.Components;
    using Domain.Helpers;

    #endregion usings

    public class RebateRowValidator : AbstractValidator<BaseModel<RebateRow, IGenericTable<ITableField>>>
    {
        public RebateRowValidator()
        {
            this.RuleFor(RebateRow => RebateRow.Entity.Amount).ScalePrecision(4, 15).WithName(Resources.Entities_ProductTransactionRow_Properties_Amount_Label);

            this.RuleFor(RebateRow => RebateRow.Entity.Quantity).ScalePrecision(4, 15).WithName(Resources.Entities_Default_Properties_Quantity_Label);

            this.RuleFor(RebateRow => RebateRow.Entity.M2Quantity).ScalePrecision(4, 15).WithName(Resources.Entities_Rebate_Properties_M2Quantity_Label);

            // Percentage must be present and fit 7 digits with 4 decimals, leaving 3 integer
            // digits, so 999.9999 is the largest value allowed.
            this.RuleFor(RebateRow => RebateRow.Entity.Percentage)
                .NotNull()
                .ScalePrecision(4, 7)
                .WithName(App.Resources.GetByKey("Entities.RebateRow.Properties.Percentage.Label"));
        }
    }
}
