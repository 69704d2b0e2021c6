/*
 * Wraps one distance transport cost row for a view: IsSelected and UpdatedCost raise
 * property-change notifications, and Update computes a new cost from the row's stored Cost without
 * changing that Cost.
 */
using System;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels.DistanceTransportCosts
{
    public class DistanceTransportCostRowItem : BaseViewModel
    {
        private bool _isSelected;
        private Nullable<decimal> _updatedCost;

        public bool IsSelected
        {
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }

            get
            {
                return _isSelected;
            }
        }

        public Nullable<decimal> UpdatedCost
        {
            set
            {
                _updatedCost = value;
                NotifyPropertyChanged(nameof(UpdatedCost));
            }

            get
            {
                return _updatedCost;
            }
        }
        public DistanceTransportCostRow DistanceTransportCostRow { get; set; }

        public DistanceTransportCostRowItem(DistanceTransportCostRow distanceTransportCostRow) : base(false) 
        {
            this.DistanceTransportCostRow = distanceTransportCostRow;
        }

        public void Update(decimal incrementPercentage, int decimalRound, int selectedRoundType)
        {
            // Turns a percentage into a factor, e.g. 10 gives 1.10 and -5 gives 0.95.
            decimal multiplier = (1 + (incrementPercentage / 100));

            // Type 0 rounds midpoints away from zero: Cost 2.5 with 0 percent and 0 decimals gives
            // 3.
            if (selectedRoundType == 0) 
            {
                this.UpdatedCost = Decimal.Round(this.DistanceTransportCostRow.Cost * multiplier, decimalRound, MidpointRounding.AwayFromZero);
            }

            // Type 1 rounds midpoints to the nearest even digit: the same Cost 2.5 gives 2.
            if (selectedRoundType == 1)
            {
                this.UpdatedCost = Decimal.Round(this.DistanceTransportCostRow.Cost * multiplier, decimalRound, MidpointRounding.ToEven);
            }

            if (selectedRoundType == 2)
            {
                // Math.Round on a decimal also rounds midpoints to even, so type 2 gives the same
                // values as type 1; any other type leaves UpdatedCost unchanged.
                this.UpdatedCost = Math.Round(this.DistanceTransportCostRow.Cost * multiplier, decimalRound);
            }
        }
    }

}
