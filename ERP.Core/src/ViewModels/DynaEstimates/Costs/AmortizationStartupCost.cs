using ERP.Core.Models;
using ERP.Core.ViewModels.DynaEstimates.Builder;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	/// <summary>
	/// The machines' setup time at the amortization setup rate of the machine catalogue.
	/// </summary>
	public class AmortizationStartupCost : BaseStartupCost
	{
		public override MachineCatalogModel.CostTypes CostType => MachineCatalogModel.CostTypes.Amortization;

		public AmortizationStartupCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}
	}
}
