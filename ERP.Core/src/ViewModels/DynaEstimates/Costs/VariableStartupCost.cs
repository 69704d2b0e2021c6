using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	/// <summary>
	/// The machines' setup time at the variable setup rate of the machine catalogue.
	/// </summary>
	public class VariableStartupCost : BaseStartupCost
	{
		public override MachineCatalogModel.CostTypes CostType => MachineCatalogModel.CostTypes.Variable;

		public VariableStartupCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}
	}
}
