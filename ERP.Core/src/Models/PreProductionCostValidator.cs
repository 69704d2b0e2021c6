/*
 * Validates a pre-production cost model: it needs a selected work type, a price and a system
 * status, and it must reference a stereo definition or a tool. Failure names and messages come
 * from localized resources.
 */
using System.Data.Entity;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Core.Properties;
using ERP.Domain.Utilities.MathExtensions;
using System.ComponentModel.DataAnnotations;

namespace ERP.Core.Models
{
    public class PreProductionCostValidator : AbstractValidator<BaseModel<PreProductionCost, IGenericTable<ITableField>>>
    {
        public PreProductionCostValidator()
        {
            // Reads the work type through a cast, so the model being validated must be a
            // PreProductionCostModel; otherwise the cast yields null.
            RuleFor(PreProductionCostModel => (PreProductionCostModel as PreProductionCostModel).SelectedPreProductionWorkType)
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.PreProductionCost.Properties.PreProductionWorkType.Label"));
            // NotEmpty also rejects a type's default value, so a price of 0 fails here as well as
            // a null one.
            RuleFor(PreProductionCostModel => PreProductionCostModel.Entity.Price)
                .NotEmpty()
                .NotNull()
                .WithName(App.Resources.GetByKey("ComboBoxes.EstimateStructureDetailTypes.Items.Cost"));
            RuleFor(PreProductionCostModel => PreProductionCostModel.Entity.SystemStatusId)
                .NotEmpty()
                .NotNull()
                .WithName(App.Resources.GetByKey("SystemStatus.SystemStatusCombo.Title.Label"));
            RuleFor(PreProductionCostModel => PreProductionCostModel.Entity)
                .Custom((preProductionCost, context) =>
                {
                    // Fails only when both references are IsNullOrZero, so setting either a stereo
                    // definition or a tool is enough.
                    if (preProductionCost.StereoDefinitionId.IsNullOrZero() && preProductionCost.ToolId.IsNullOrZero())
                    {
                        // Falls back to an empty message if the resource lookup returns null.
                        context.AddFailure(Properties.Resources.Validator_ValidationRules_Custom_PreProductionCost_MustIncludeToolOrStereo ?? "");
                    }
                });
        }
    }
}
