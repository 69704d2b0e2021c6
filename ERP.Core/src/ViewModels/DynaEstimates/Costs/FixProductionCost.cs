/*
 * Fixed production cost: a BaseProductionCost that reports the Fix cost type and enables both an
 * info view and a parameter editor. Each view is built as a new WPF control bound to this
 * instance.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.UserControls.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
	// Costo fisso di produzione.
	public class FixProductionCost : BaseProductionCost
	{
		public override MachineCatalogModel.CostTypes CostType => MachineCatalogModel.CostTypes.Fix;
		public override bool CanOpenInfos => true;
		public override bool CanEditParams => true;

		public FixProductionCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
		{
		}

		public override UserControl GetEditParamsUserControl(System.Action<List<EstimateModel>> saveCallBack) => new BaseProductionCostEditParams(this, saveCallBack);
		public override UserControl GetInfosUserControl() => new ProductionCostInfos(this);
	}
}
