using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The rules an hourly machine final cost meets before it is saved: a machine, a month of the
    /// year, and costs of at most 7 decimals within 17 digits, as the machine catalogue costs.
    /// </summary>
    public class HourlyMachineFinalCostValidator : AbstractValidator<BaseModel<HourlyMachineFinalCost, IGenericTable<ITableField>>>
    {
        public HourlyMachineFinalCostValidator()
        {
            RuleFor(model => model.Entity.MachineId).NotNull().NotEqual(0).WithName(Properties.Resources.Entities_Lock_Properties_Machine_Label);
            RuleFor(model => model.Entity.Month).InclusiveBetween(1, 12);
            RuleFor(model => model.Entity.VariableCost).ScalePrecision(7, 17, false).WithName(Properties.Resources.Entities_MachineCatalog_Properties_VariableCost_Label);
            RuleFor(model => model.Entity.FixCost).ScalePrecision(7, 17, false).WithName(Properties.Resources.Entities_MachineCatalog_Properties_FixCost_Label);
            RuleFor(model => model.Entity.AmortizationCost).ScalePrecision(7, 17, false).WithName(Properties.Resources.Entities_MachineCatalog_Properties_AmortizationCost_Label);
        }
    }
}
