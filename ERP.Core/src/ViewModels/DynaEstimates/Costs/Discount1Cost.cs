/*
 * Applies the first discount as a percentage of currentTotalCost. The value entered in
 * Discount1CostParams takes precedence over the customer's stored Discount1.
 */
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The first discount: its percentage of the costs above it (the one entered, else the
    /// customer's).
    /// </summary>
    public class Discount1Cost : BaseCost
    {
        private Discount1CostParams _params;

        public Discount1CostParams Params => _params ??= new Discount1CostParams();

        public override bool CanEditParams => true;

        public Discount1Cost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // An entered 0 is kept and means no discount. Only null falls back to the customer,
            // and a missing customer or value gives 0.
            var discount = Params.Discount1 ?? DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Discount1).FirstOrDefault();
            // For example, 1,000 with a 5 percent discount gives 1,000 * 0.05 = 50.
            return currentTotalCost * (discount.GetValueOrDefault() / 100);
        }
    }

    public class Discount1CostParams : CostParams
    {
        private decimal? _discount1;

        public decimal? Discount1
        {
            get { return _discount1; }
            set
            {
                _discount1 = value;
                // Notifies listeners so the edit controls bound to the value refresh.
                NotifyPropertyChanged();
            }
        }
    }
}
