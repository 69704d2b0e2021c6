/*
 * Declares FluentValidation rules for a charge model, each of them checking a field of the wrapped
 * Charge entity rather than the model itself. Each rule ends with WithName and a localized
 * resource label, so failure messages show the field's display label instead of its property path.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class ChargeValidator : AbstractValidator<BaseModel<Charge, IGenericTable<ITableField>>>
    {
        public ChargeValidator()
        {
            RuleFor(chargeModel => chargeModel.Entity.ProductId).NotNull().NotEqual(0).WithName(Resources.Entities_Product_Properties_Product_Label);
            // There is no NotNull here, so a null linked product passes and only an explicit 0
            // fails.
            RuleFor(chargeModel => chargeModel.Entity.LinkedProductId).NotEqual((int?)0).WithName(Resources.Entities_ProductTransactionRow_Properties_LinkedProduct_Label);
            RuleFor(chargeModel => chargeModel.Entity.Description1).NotEmpty().MaximumLength(50).WithName(Resources.Entities_Default_Properties_Description_Label);
            // MaximumLength lets null through, so Description2 and Description3 are optional and
            // are only capped at 50 and 100 characters.
            RuleFor(chargeModel => chargeModel.Entity.Description2).MaximumLength(50).WithName(Resources.Entities_Product_Properties_Description2_Label);
            RuleFor(chargeModel => chargeModel.Entity.Description3).MaximumLength(100).WithName(Resources.Entities_Product_Properties_Description3_Label);
            RuleFor(chargeModel => chargeModel.Entity.Discount1).NotNull().WithName(Resources.Entities_Default_Properties_Discount1_Label);
            RuleFor(chargeModel => chargeModel.Entity.Discount2).NotNull().WithName(Resources.Entities_Default_Properties_Discount2_Label);
            RuleFor(chargeModel => chargeModel.Entity.Price).NotNull().WithName(Resources.Entities_SalesOrderRow_Properties_Price_Label);
            // Zero is rejected, but negative quantities still pass.
            RuleFor(chargeModel => chargeModel.Entity.Quantity).NotNull().NotEqual(0).WithName(Resources.Entities_Order_Properties_Qt_Label);
            RuleFor(chargeModel => chargeModel.Entity.TransactionTypeId).NotNull().NotEqual(0).WithName(Resources.Entities_ProductTransaction_Properties_TransactionType_Label);

        }
    }
}
