/*
 * Defines FluentValidation rules for a certification model's entity: a nonzero type, a non-empty
 * code and description of at most 20 and 40 characters, and a required percentage.
 */
using ERP.Core.Properties;
using FluentValidation;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class CertificationValidator : AbstractValidator<BaseModel<Database.Certification, Database.IGenericTable<Database.ITableField>>>
    {
        public CertificationValidator()
        {
            RuleFor(model => model.Entity.TypeId).NotNull().NotEqual(0).WithName(Resources.Entities_Product_Properties_Certification_Label);
            RuleFor(Certification => Certification.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(Certification => Certification.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // Scale 4 and precision 7 leave at most three digits before the decimal point, so
            // 123.4567 passes and 1234.5 fails.
            RuleFor(Certification => Certification.Entity.Percentage).NotNull().ScalePrecision(4, 7).WithName(App.Resources.GetByKey("Entities.Certification.Properties.Percentage.Label"));
        }
    }
}
