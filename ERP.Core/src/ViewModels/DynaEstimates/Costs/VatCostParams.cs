/*
 * Edit parameters for a VAT cost: a single percentage that raises a change notification when set,
 * so bound editors refresh.
 */
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Domain;

namespace ERP.Core.ViewModels.DynaEstimates.Costs
{
    public class VatCostParams : CostParams
    {
        private decimal _vatPercentage;
        public decimal VatPercentage
        {
            get => _vatPercentage;
            set
            {
                _vatPercentage = value;
                NotifyPropertyChanged(nameof(VatPercentage));
            }
        }
    }
}
