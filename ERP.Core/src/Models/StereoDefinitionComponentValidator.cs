/*
 * Rules for StereoDefinitionComponent models: description, component type, component count, width
 * and length must be set. The field names shown in error messages come from resource strings.
 */
namespace ERP.Core.Models
{
    using ERP.Core.Properties;
    using ERP.Database;
    using ERP.Domain;

    using FluentValidation;

    public class StereoDefinitionComponentValidator : AbstractValidator<BaseModel<StereoDefinitionComponent, IGenericTable<ITableField>>>
    {
        public StereoDefinitionComponentValidator()
        {
            this.RuleFor(stereoDefinitionComponentModel => stereoDefinitionComponentModel.Entity.Description).NotNull().NotEmpty().WithName(Resources.Entities_Default_Properties_Description_Label);
            // NotEqual(0) rejects a zero type id, the same value the model's ComponentType treats
            // as no type chosen.
            this.RuleFor(stereoDefinitionComponentModel => stereoDefinitionComponentModel.Entity.ComponentTypeId).NotNull().NotEqual(0).WithName(Resources.StereoDefinition_StereoDefinitionComponentType_Label);
            // Components number has no zero check, so zero passes here, unlike type, width and
            // length.
            this.RuleFor(stereoDefinitionComponentModel => stereoDefinitionComponentModel.Entity.ComponentsNumber).NotNull().WithName(Resources.StereoDefinition_StereoDefinitionComponentsNumber_Label);
            this.RuleFor(stereoDefinitionComponentModel => stereoDefinitionComponentModel.Entity.Width).NotNull().NotEqual(0).WithName(Resources.Entities_Default_Properties_Width_Label);
            this.RuleFor(stereoDefinitionComponentModel => stereoDefinitionComponentModel.Entity.Length).NotNull().NotEqual(0).WithName(Resources.Entities_Default_Properties_Length_Label);
        }
    }
}
