/*
 * Checks a stereo definition model with FluentValidation and adds one failure for each broken
 * rule. Each rule casts the validated model to StereoDefinitionModel and compares its fields:
 * paint and ink areas may not exceed the unit area, coverage percentages may not exceed 100, and
 * one customized case requires a pre-assembly type. The rules run independently, so a single model
 * can collect several failures.
 */
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class StereoDefinitionValidator : AbstractValidator<BaseModel<StereoDefinition, IGenericTable<ITableField>>>
    {
        public StereoDefinitionValidator()
        {
            RuleFor(stereoDefinitionModel => stereoDefinitionModel as StereoDefinitionModel).Custom((stereoDefinitionModel, context) =>
            {
                // Equal areas pass: M2Unit 2 with M2Paint 2 is valid, while M2Paint 2.5 fails.
                if (stereoDefinitionModel.M2Unit < stereoDefinitionModel.M2Paint)
                {
                    context.AddFailure(Resources.Entities_BomDetail_Properties_M2PaintInvalid_Label);
                }
            });

            RuleFor(stereoDefinitionModel => stereoDefinitionModel as StereoDefinitionModel).Custom((stereoDefinitionModel, context) =>
            {
                // Only the upper bound is checked: 100 passes, 101 fails, and negative values are
                // not rejected here.
                if (stereoDefinitionModel.PaintCoverage > 100)
                {
                    context.AddFailure(Resources.Entities_BomDetail_Properties_PaintCoverageInvalid_Label);
                }
            });

            RuleFor(stereoDefinitionModel => stereoDefinitionModel as StereoDefinitionModel).Custom((stereoDefinitionModel, context) =>
            {
                // Same comparison as the paint area rule, applied to ink.
                if (stereoDefinitionModel.M2Unit < stereoDefinitionModel.M2Ink)
                {
                    context.AddFailure(Resources.Entities_BomDetail_Properties_M2InkInvalid_Label);
                }
            });

            RuleFor(stereoDefinitionModel => stereoDefinitionModel as StereoDefinitionModel).Custom((stereoDefinitionModel, context) =>
            {
                if (stereoDefinitionModel.InkCoverage > 100)
                {
                    context.AddFailure(Resources.Entities_BomDetail_Properties_InkCoverageInvalid_Label);
                }
            });

            RuleFor(stereoDefinitionModel => stereoDefinitionModel as StereoDefinitionModel).Custom((stereoDefinitionModel, context) =>
            {
                // Applies only when CustomizedCode.IsDrabeRia() is true; an unset or zero
                // pre-assembly type then fails.
                if(CustomizedCode.IsDrabeRia() && stereoDefinitionModel.Entity.PreAssemblyTypeId.IsNullOrZero())
                {
                    context.AddFailure("Tipo Premontaje Mandatario!");
                }
            });
        }
    }
}
