/*
 * Prices the machines' running time with the variable catalogue rate. The calculation comes from
 * BaseProductionCost, and this class only fixes the rate type and the controls used to edit its
 * parameters and show its details.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	/// <summary>
	/// The machines' running time at the variable rate of the machine catalogue.
	/// </summary>
	public class VariableProductionCost : BaseProductionCost
	{
		/// <summary>
		/// Selects which machine catalogue rate applies, and this is the only member that sets it
		/// apart from AmortizationProductionCost.
		/// </summary>
		public override MachineCatalogModel.CostTypes CostType => MachineCatalogModel.CostTypes.Variable;
		public override bool CanOpenInfos => true;
		public override bool CanEditParams => true;

		public VariableProductionCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}

		public override UserControl GetEditParamsUserControl(System.Action<List<EstimateModel>> saveCallBack) => new BaseProductionCostEditParams(this, saveCallBack);
		public override UserControl GetInfosUserControl() => new ProductionCostInfos(this);
	}
}
