/*
 * Records one cost line for a machine-catalog and flute pairing. The cost is split into variable,
 * fixed and amortization amounts and tagged with a cost id, whose display item is the
 * CostIdComboBoxItem navigation. The line belongs to a FluteMachineCatalog through
 * FluteMachineCatalogId.
 */
using System;

namespace ERP.Database
{
    public class FluteMachineCatalogCost : BaseEntity
    {
        public FluteMachineCatalogCost()
        {
            IsDeleted = false;
        }

        #region Properties
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _fluteMachineCatalogId;
        public int FluteMachineCatalogId
        {
            get { return _fluteMachineCatalogId; }
            set { SetProperty(ref _fluteMachineCatalogId, value); }
        }

        /// <summary>
        /// Stored as a bare int, while the matching ComboBoxItem is a separate navigation that this
        /// class does not keep in step with it.
        /// </summary>
        private int _costId;
        public int CostId
        {
            get { return _costId; }
            set { SetProperty(ref _costId, value); }
        }

        /// <summary>
        /// The three amounts are separate decimals that are never summed here. A line of 2.50, 1.00
        /// and 0.25 keeps those three values, not a total of 3.75, and no sign or range check
        /// applies to any of them.
        /// </summary>
        private decimal _variableCost;
        public decimal VariableCost
        {
            get { return _variableCost; }
            set { SetProperty(ref _variableCost, value); }
        }

        private decimal _fixCost;
        public decimal FixCost
        {
            get { return _fixCost; }
            set { SetProperty(ref _fixCost, value); }
        }

        private decimal _amortizationCost;
        public decimal AmortizationCost
        {
            get { return _amortizationCost; }
            set { SetProperty(ref _amortizationCost, value); }
        }

        private bool _isDeleted;
        public override bool IsDeleted
        {
            get { return _isDeleted; }
            set { SetProperty(ref _isDeleted, value); }
        }

        private DateTime _createdAt;
        public override DateTime CreatedAt
        {
            get { return _createdAt; }
            set { SetProperty(ref _createdAt, value); }
        }

        private DateTime _updatedAt;
        public override DateTime UpdatedAt
        {
            get { return _updatedAt; }
            set { SetProperty(ref _updatedAt, value); }
        }
        #endregion
        #region Navigation Properties

        public virtual FluteMachineCatalog FluteMachineCatalog { get; set; }
        public virtual ComboBoxItem CostIdComboBoxItem { get; set; }

        #endregion
    }
}
