/*
 * Works out the rebate on the costs above it. RebateCostParams holds an optional percentage edited
 * through RebateCostEditParams; otherwise the customer's rebate rows supply it.
 */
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
    /// The rebate percentage entered (none: the customer's).
    /// </summary>
    public class RebateCostParams : CostParams
    {
        private decimal? _percentage;

        public decimal? Percentage
        {
            get { return _percentage; }
            set
            {
                _percentage = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The rebate: the percentage entered, else the customer's highest rebate percentage, on the
    /// costs above it, as the sheets catalogue rows work it out.
    /// </summary>
    public class RebateCost : BaseCost
    {
        private RebateCostParams _params;

        public RebateCostParams Params => _params ??= new RebateCostParams();

        public override bool CanEditParams => true;

        public RebateCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // The cast to decimal? makes Max return null, instead of failing on an empty set, when
            // the customer has no rebate rows that are not deleted. That null then counts as 0
            // percent.
            var rebatePercentage = Params.Percentage ?? DbContext.RebateRows
                .Where(x => !x.IsDeleted && x.Rebate.CustomerId == customerId)
                .Select(x => (decimal?)x.Percentage)
                .Max();
            // Multiplies before dividing: 800 * 3 / 100 = 24.
            return currentTotalCost * rebatePercentage.GetValueOrDefault() / 100;
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback)
        {
            return new RebateCostEditParams(this, saveCallback);
        }
    }
}
