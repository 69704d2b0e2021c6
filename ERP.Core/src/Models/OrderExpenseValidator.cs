/*
 * Holds the rules that an order expense model's entity must pass. OrderExpenseModel.Validate
 * creates this validator when none is set, then runs the base validation.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;



namespace ERP.Core.Models
{
    /// <summary>
    /// Describes the order expense validator
    /// </summary>
    public class OrderExpenseValidator : AbstractValidator<BaseModel<OrderExpense, IGenericTable<ITableField>>>
    {
        public OrderExpenseValidator()
        {
            // ProductId must be set and nonzero, so both null and 0 fail; the localized product
            // label names the field in messages.
            RuleFor(OrderExpenseModel => OrderExpenseModel.Entity.ProductId).NotNull().NotEqual(0).WithName(Core.Properties.Resources.Entities_Product_Properties_Product_Label);
            RuleFor(OrderExpenseModel => OrderExpenseModel.Entity.OrderId).NotNull().WithName(Core.Properties.Resources.ComboBoxes_PalletsInvetoryAddFilterParameters_Order_Box);
        }
    }
}
