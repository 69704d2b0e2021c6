using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    ///     Validation class of the CustomerTolerance model: measure unit and quantity must be set
    ///     and non-zero, and both tolerance percentages must be non-empty, so a tolerance of zero fails.
    /// </summary>
    public class CustomerToleranceValidator : AbstractValidator<BaseModel<CustomerTolerance, IGenericTable<ITableField>>>
    {
        /// <summary>
        ///     Default constructor
        /// </summary>
        public CustomerToleranceValidator()
        {
            // NotEqual(0) and NotEmpty overlap for a numeric id; either one alone rejects zero.
            RuleFor(customerToleranceModel => customerToleranceModel.Entity.MeasureUnitId).NotEqual(0).NotEmpty().WithName(App.Resources.GetByKey("EntityTypes.MeasureUnit.Label"));
            RuleFor(customerToleranceModel => customerToleranceModel.Entity.Quantity).NotEmpty().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Pallet.Properties.Quantity.Label"));
            RuleFor(customerToleranceModel => customerToleranceModel.Entity.OverTolerancePercent).NotEmpty().WithName(App.Resources.GetByKey("Entities.Customer.Properties.OverTolerancePercent.Label"));
            RuleFor(customerToleranceModel => customerToleranceModel.Entity.UnderTolerancePercent).NotEmpty().WithName(App.Resources.GetByKey("Entities.Customer.Properties.UnderTolerancePercent.Label"));
        }
    }
}
