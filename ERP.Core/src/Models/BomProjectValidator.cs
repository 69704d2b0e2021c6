/*
 * Checks a BOM project's description, type and product category before save, naming each field
 * with a localized label.
 */
using ERP.Database;
using FluentValidation;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class BomProjectValidator :
        AbstractValidator<BaseModel<BomProject, IGenericTable<ITableField>>>
    {
        public BomProjectValidator()
        {
            // Description1 must be non-empty and at most 40 characters long.
            RuleFor(BomProjectModel => BomProjectModel.Entity.Description1)
                 .NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // TypeId fails when it is 0 or -1; ProductCategoryId below follows the same rule.
            RuleFor(BomProjectModel => BomProjectModel.Entity.TypeId)
                .NotEmpty().NotEqual(0).NotEqual(-1).WithName(App.Resources.GetByKey("NewBomsReport.BomTypes.Label"));

            RuleFor(BomProjectModel => BomProjectModel.Entity.ProductCategoryId)
                .NotEmpty().NotEqual(0).NotEqual(-1).WithName(App.Resources.GetByKey("EntityTypes.ProductCategory.Label"));
        }
    }
}
