/*
 * Rejects a lot whose production quantity is zero or whose production date is empty or
 * DateTime.MinValue. Each failing field is named with its localized label, reusing the production
 * order row and order labels.
 */
using System;
using FluentValidation;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Properties;

namespace ERP.Core.Models
{
    public class ProductionOrderRowLotValidator : AbstractValidator<BaseModel<ProductionOrderRowLot, IGenericTable<ITableField>>>
    {
        public ProductionOrderRowLotValidator()
        {
            RuleFor(model => model.Entity.ProductionQuantity)
                .NotEmpty()
                .NotEqual(0)
                .WithName(Resources.Entities_ProductionOrderRow_Properties_ProductionQuantity_Label);

            RuleFor(model => model.Entity.ProductionDate)
                .NotEmpty()
                .NotEqual(DateTime.MinValue)
                .WithName(Resources.Entities_Order_Properties_ProductionDate_Label);
        }
    }
}
