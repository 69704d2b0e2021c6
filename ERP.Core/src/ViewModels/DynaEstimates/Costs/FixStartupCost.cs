using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	/// <summary>
	/// The machines' setup time at the fixed setup rate of the machine catalogue.
	/// </summary>
	public class FixStartupCost : BaseStartupCost
	{
		public override MachineCatalogModel.CostTypes CostType => MachineCatalogModel.CostTypes.Fix;

		public FixStartupCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}
	}
}
