/*
 * Adds a fixed trip charge to the estimate. TripAdditionalCostParams holds the amount, which is
 * edited through TripAdditionalCostEditParams, and TripAdditionalCost returns it.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.DynaEstimates.CostsEditParams;
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The additional charge of the delivery trip.
    /// </summary>
    public class TripAdditionalCostParams : CostParams
    {
        private decimal? _additionalCost;

        public decimal? AdditionalCost
        {
            get { return _additionalCost; }
            set
            {
                _additionalCost = value;
                NotifyPropertyChanged();
            }
        }
    }

    /// <summary>
    /// The trip's additional charge (TRIPAGG): the amount entered for the estimate.
    /// </summary>
    public class TripAdditionalCost : BaseCost
    {
        private TripAdditionalCostParams _params;

        /// <summary>
        /// Created on first use, so a new cost starts with no amount and returns 0 until one is
        /// saved.
        /// </summary>
        public TripAdditionalCostParams Params => _params ??= new TripAdditionalCostParams();

        public override bool CanEditParams => true;

        public TripAdditionalCost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // A flat amount that does not depend on quantity or currentTotalCost; when none is
            // entered it gives 0.
            return Params.AdditionalCost.GetValueOrDefault();
        }

        public override UserControl GetEditParamsUserControl(Action<List<EstimateModel>> saveCallback) => new TripAdditionalCostEditParams(this, saveCallback);
    }
}
