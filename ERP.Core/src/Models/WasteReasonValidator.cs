using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
	/// <summary>
	/// Represent the <see cref="WasteReason"/> validator
	/// </summary>
	public class WasteReasonValidator : AbstractValidator<BaseModel<WasteReason, IGenericTable<ITableField>>>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WasteReasonValidator"/> class
		/// </summary>
		public WasteReasonValidator()
		{
			// Code and external code are required and at most 20 characters; description at most
			// 50.
			RuleFor(wasteReasonModel => wasteReasonModel.Entity.Code).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label")).MaximumLength(20);
			RuleFor(wasteReasonModel => wasteReasonModel.Entity.ExternalCode).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")).MaximumLength(20);
			RuleFor(wasteReasonModel => wasteReasonModel.Entity.Description).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label")).MaximumLength(50);
		}
	}
}
