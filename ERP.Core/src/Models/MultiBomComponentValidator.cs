/*
 * Declares the FluentValidation rules for MultiBomComponentModel: BomId, Ratio and ProductId must
 * each be non-null and nonzero. Ratio may have at most 4 decimal places within 15 digits in total,
 * so 0.12345 fails.
 */
using FluentValidation;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class MultiBomComponentValidator : AbstractValidator<BaseModel<MultiBomComponent, IGenericTable<ITableField>>>
    {
        public MultiBomComponentValidator()
        {
        RuleFor(multiBomComponentModel => multiBomComponentModel.Entity.BomId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Bom", null, null));
                
        RuleFor(multiBomComponentModel => multiBomComponentModel.Entity.Ratio).NotNull().NotEqual(0).ScalePrecision(4, 15).WithName(App.Resources.GetByKey("Entities.MultiBomComponent.Properties.Ratio", null, null));
                
        RuleFor(multiBomComponentModel => multiBomComponentModel.Entity.ProductId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label", null, null));
                
        }
    }
}
