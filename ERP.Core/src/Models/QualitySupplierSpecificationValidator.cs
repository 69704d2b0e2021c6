/*
 * Defines FluentValidation rules for a model wrapping a QualitySupplierSpecification: the user id
 * must be set and non-zero, and each measured value must fit a fixed decimal shape. Every rule
 * takes its display name from a localized resource key, so messages show a readable field name.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	public class QualitySupplierSpecificationValidator : AbstractValidator<BaseModel<QualitySupplierSpecification, IGenericTable<ITableField>>>
	{
		public QualitySupplierSpecificationValidator()
		{
			// The lambda parameter is the model being validated, even though it shares the class
			// name; both NotNull and NotEqual(0) must pass.
			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.UserId)
				.NotNull()
				.NotEqual(0)
				.WithName(App.Resources.GetByKey("Entities.Default.Properties.User.Label"));

			// ScalePrecision(4, 15) allows at most 15 digits with at most 4 after the point, so
			// 12345678901.1234 passes while 1.12345 fails.
			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Grammage)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Entities.PaperType.Properties.Grammage.Label"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Ect)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Ect"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Fct)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Fct"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Bct)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Bct"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Mullen)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Mullen"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Cobb1)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Cobb1"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Cobb2)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Cobb2"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Drilling)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Entities.PaperType.Properties.Drilling.Label"));

			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.Calibre)
				.ScalePrecision(4, 15)
				.WithName(App.Resources.GetByKey("Entities.PaperType.Properties.Calibre.Label"));

			// The tighter limit leaves three integer digits: 100.5 passes, 1000 fails.
			RuleFor(QualitySupplierSpecificationModel => QualitySupplierSpecificationModel.Entity.RecyclingPercentage)
				.ScalePrecision(4, 7)
				.WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.RecycledPercent.Label"));
		}
	}
}
