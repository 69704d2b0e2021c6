/*
 * Declares the validation rules for a flute definition adjustment model. A flute definition id
 * must be set, and each of ten adjustment values must fit a decimal with at most 4 digits after
 * the point and 15 digits in total. Every rule reads from the model's Entity. Each rule takes a
 * localized label from App.Resources as the field name in its error messages, so those resource
 * keys need to exist for the messages to read well.
 */
using ERP.Database;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The box flute definition adjustment validator.
    /// </summary>
    public class FefcoBoxFluteDefinitionAdjustmentValidator : AbstractValidator<ERP.Domain.BaseModel<FefcoBoxFluteDefinitionAdjustment, IGenericTable<ITableField>>>
    {
        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FefcoBoxFluteDefinitionAdjustmentValidator"/> class.
        /// </summary>
        public FefcoBoxFluteDefinitionAdjustmentValidator()
        {
            // The flute definition id must be present and non-zero, so a row whose id was never
            // assigned and is still 0 fails here.
            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.FluteDefinitionId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.FluteDefinition.Label"));

            // ScalePrecision(4, 15) allows at most 4 decimals and 15 digits overall, which leaves
            // 11 digits before the point. For example, 12345678901.1234 passes, 1.12345 fails on
            // scale and 123456789012.5 fails on precision.
            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment1)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment1.Label"));

            // This has the same 4-decimal, 15-digit limit as the first adjustment. Only the
            // property read and the label key differ, and that holds for every adjustment rule
            // below.
            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment2)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment2.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment3)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment3.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment4)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment4.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment5)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment5.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment6)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment6.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment7)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment7.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment8)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment8.Label"));

            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment9)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment9.Label"));

            // This is the last of the ten adjustment rules. Another adjustment field would need
            // its own RuleFor with the same limits and its own resource key.
            RuleFor(fefcoBoxFluteDefinitionAdjustmentModel => fefcoBoxFluteDefinitionAdjustmentModel.Entity.Adjustment10)
                .ScalePrecision(4, 15)
                .WithName(App.Resources.GetByKey("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment10.Label"));
        }

        #endregion Constructors and destructors
    }
}
