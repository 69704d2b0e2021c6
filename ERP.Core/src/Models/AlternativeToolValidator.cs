/*
 * Rules applied when AlternativeToolModel.Validate runs with no validator already set: the
 * entity's ToolId and OtherToolId must each be nonzero, and each failure is named by a resource
 * label.
 */
namespace ERP.Core.Models
{
    using Database;
    using Domain;
    using FluentValidation;

    /// <summary>The alternative tool validator.</summary>
    public class AlternativeToolValidator : AbstractValidator<BaseModel<AlternativeTool, IGenericTable<ITableField>>>
    {
        /// <summary>Initializes a new instance of the <see cref="AlternativeToolValidator" /> class.</summary>
        public AlternativeToolValidator()
        {
            // WithName only changes the property name shown in the failure message.
            this.RuleFor(alternativeToolModel => alternativeToolModel.Entity.ToolId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.AlternativeTools.Tool.Label"));
            this.RuleFor(alternativeToolModel => alternativeToolModel.Entity.OtherToolId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.AlternativeTools.OtherTool.Label"));
        }
    }
}
