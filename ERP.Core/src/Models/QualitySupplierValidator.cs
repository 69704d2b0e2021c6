/*
 * Rules for a QualitySupplier model: a non-zero supplier, a plant id that may be absent but not 0,
 * and a required code and description of at most 40 and 50 characters.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class QualitySupplierValidator : AbstractValidator<BaseModel<QualitySupplier, IGenericTable<ITableField>>>
	{
		public QualitySupplierValidator()
		{
			RuleFor(qualitySupplierModel => qualitySupplierModel.Entity.SupplierId)
				.NotNull()
				.NotEqual(0)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"));

            // Because there is no NotNull here, a null PlantId passes.
            RuleFor(qualitySupplierModel => qualitySupplierModel.Entity.PlantId)
				.NotEqual(0)
				.WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.Plant.Label"));

			// NotEmpty also rejects whitespace-only text.
			RuleFor(qualityModel => qualityModel.Entity.Code)
				.NotEmpty()
				.MaximumLength(40)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

			RuleFor(qualitySupplierModel => qualitySupplierModel.Entity.Description)
				.NotEmpty()
				.MaximumLength(50)
				.WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"));
        }
    }
}
