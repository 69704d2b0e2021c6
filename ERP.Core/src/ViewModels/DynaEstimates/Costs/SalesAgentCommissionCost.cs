using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The commission percentage entered (none: that of the customer's sales agent).
    /// </summary>
    public class SalesAgentCommissionCostParams : CostParams
    {
        private decimal? _commission;

        public decimal? Commission
        {
            get { return _commission; }
            set
            {
                _commission = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The sales agent's commission: the percentage entered, else the commission percentage of the
    /// customer's sales agent, on the costs above it (none without an agent).
    /// </summary>
    public class SalesAgentCommissionCost : BaseCost
    {
        private SalesAgentCommissionCostParams _params;

        public SalesAgentCommissionCostParams Params => _params ??= new SalesAgentCommissionCostParams();

        public override bool CanEditParams => true;

        public SalesAgentCommissionCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            var commission = Params.Commission ?? DbContext.Customers.Where(x => x.Id == customerId && x.SalesAgentId != null).Select(x => (decimal?)x.SalesAgent.Commission).FirstOrDefault();
            return currentTotalCost * (commission.GetValueOrDefault() / 100);
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new SalesAgentCommisionRuleEditParams(this, saveCallback);
        }
    }
}
