/*
 * Records cost figures for the quantity produced on one ProductionOrderRow, with each cost
 * category kept as its own decimal amount. The class computes no totals or per-unit values: every
 * amount is stored as it is set, and each scalar setter goes through the inherited SetProperty
 * helper. The ProductionOrderRow navigation property is a plain auto-property kept apart from
 * ProductionOrderRowId.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database
{
    public class FinalProductionCost : BaseEntity
    {
        private int _id;
        private int _productionOrderRowId;
        private decimal _producedQuantity;
        private decimal _paperCost;
        private decimal _paperAdditionalCost;
        private decimal _totalTrimCost;
        private decimal _starchCost;
        private decimal _tubeCost;
        private decimal _fixProductionCost;
        private decimal _variableProductionCost;
        private decimal _amortizationProductionCost;
        private bool _isDeleted;
        private DateTime _createdAt;
        private DateTime _updatedAt;


        /// <summary>
        /// Sets IsDeleted through its property, so the initial not-deleted flag takes the same
        /// SetProperty path as any later change to it.
        /// </summary>
        public FinalProductionCost() => IsDeleted = false;

        /// <summary>
        /// Overrides the Id declared in BaseEntity, so the value is kept in this class's own field
        /// and is set through SetProperty.
        /// </summary>
        public override int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public int ProductionOrderRowId
        {
            get => _productionOrderRowId;
            set => SetProperty(ref _productionOrderRowId, value);
        }

        /// <summary>
        /// Decimal rather than int, so fractional quantities can be stored; nothing here checks
        /// that it is positive or that the cost amounts match it.
        /// </summary>
        public decimal ProducedQuantity
        {
            get => _producedQuantity;
            set => SetProperty(ref _producedQuantity, value);
        }

        public decimal PaperCost
        {
            get => _paperCost;
            set => SetProperty(ref _paperCost, value);
        }

        public decimal PaperAdditionalCost
        {
            get => _paperAdditionalCost;
            set => SetProperty(ref _paperAdditionalCost, value);
        }

        public decimal TotalTrimCost
        {
            get => _totalTrimCost;
            set => SetProperty(ref _totalTrimCost, value);
        }

        public decimal StarchCost
        {
            get => _starchCost;
            set => SetProperty(ref _starchCost, value);
        }

        public decimal TubeCost
        {
            get => _tubeCost;
            set => SetProperty(ref _tubeCost, value);
        }

        public decimal FixProductionCost
        {
            get => _fixProductionCost;
            set => SetProperty(ref _fixProductionCost, value);
        }

        public decimal VariableProductionCost
        {
            get => _variableProductionCost;
            set => SetProperty(ref _variableProductionCost, value);
        }

        public decimal AmortizationProductionCost
        {
            get => _amortizationProductionCost;
            set => SetProperty(ref _amortizationProductionCost, value);
        }

        public override bool IsDeleted
        {
            get => _isDeleted;
            set => SetProperty(ref _isDeleted, value);
        }

        public override DateTime CreatedAt
        {
            get => _createdAt;
            set => SetProperty(ref _createdAt, value);
        }

        public override DateTime UpdatedAt
        {
            get => _updatedAt;
            set => SetProperty(ref _updatedAt, value);
        }

        /// <summary>
        /// Virtual and set directly, so assigning it leaves ProductionOrderRowId unchanged within
        /// this class.
        /// </summary>
        public virtual ProductionOrderRow ProductionOrderRow { get; set; }
    }
}
