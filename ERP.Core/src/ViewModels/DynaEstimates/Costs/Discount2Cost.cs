/*
 * Applies the second discount as a percentage of currentTotalCost. The value entered in
 * Discount2CostParams takes precedence over the customer's stored Discount2.
 */
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Linq;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    /// <summary>
    /// The second discount: its percentage of the costs above it (the one entered, else the
    /// customer's).
    /// </summary>
    public class Discount2Cost : BaseCost
    {
        private Discount2CostParams _params;

        public Discount2CostParams Params => _params ??= new Discount2CostParams();

        public override bool CanEditParams => true;

        public Discount2Cost(EstimatesBuilder estimatesBuilder) : base(estimatesBuilder)
        {
        }

        protected override decimal _calculate(bool isMarketed, int costId, decimal quantity, DateTime date, int customerId, int? destinationId,
            decimal currentTotalCost = 0, bool isReversed = false, int? qualityId = null, int? trayAssemblySupplierId = null)
        {
            // An entered 0 is kept and means no discount. Only null falls back to the customer,
            // and a missing customer or value gives 0.
            var discount = Params.Discount2 ?? DbContext.Customers.Where(x => x.Id == customerId).Select(x => x.Discount2).FirstOrDefault();
            // For example, 400 with a 2.5 percent discount gives 400 * 0.025 = 10.
            return currentTotalCost * (discount.GetValueOrDefault() / 100);
        }
    }

    public class Discount2CostParams : CostParams
    {
        private decimal? _discount2;

        public decimal? Discount2
        {
            get { return _discount2; }
            set
            {
                _discount2 = value;
                // Notifies listeners so the edit controls bound to the value refresh.
                NotifyPropertyChanged();
            }
        }
    }
}
