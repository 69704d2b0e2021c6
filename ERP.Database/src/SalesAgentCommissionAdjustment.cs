/*
 * Holds one commission adjustment for a sales agent, narrowed by optional customer, product,
 * product category and series. FatherSalesAgentCommissionAdjustmentId, its navigation and the
 * children collection link adjustments into a tree of the same type.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// A commission adjustment of a sales agent by customer, product or category; adjustments nest into a tree.
    /// </summary>
    public class SalesAgentCommissionAdjustment : BaseEntity
    {
        private decimal _adjustmentValue;
        /// <summary>
        /// CustomerId, ProductCategoryId, ProductId and SeriesId are all nullable, so any
        /// combination of them can be left unset.
        /// </summary>
        private int? _customerId;
        /// <summary>
        /// A null value makes this adjustment a root of the tree, and a set value names its parent.
        /// The matching navigation is FatherSalesAgentCommissionAdjustment.
        /// </summary>
        private int? _fatherSalesAgentCommissionAdjustmentId;
        private decimal _orderedQuantity;
        private int? _productCategoryId;
        /// <summary>
        /// ProductId has no navigation property, unlike CustomerId and ProductCategoryId.
        /// </summary>
        private int? _productId;
        /// <summary>
        /// An int? here, while SalesAgent holds the same name as a non-nullable decimal, so values
        /// moved between the two lose fractions.
        /// </summary>
        private int? _rappresentationPercentage;
        /// <summary>
        /// Required int with no navigation back to SalesAgent.
        /// </summary>
        private int _salesAgentId;
        private int? _seriesId;
        private decimal? _transportDeduction;

        /// <summary>
        /// Starts the children collection empty, so leaf adjustments have an empty list rather than
        /// null.
        /// </summary>
        public SalesAgentCommissionAdjustment()
        {
            ChildrenSalesAgentCommissionAdjustments = new ObservableCollection<SalesAgentCommissionAdjustment>();
        }

        public decimal AdjustmentValue
        {
            get { return _adjustmentValue; }
            set { SetProperty(ref _adjustmentValue, value); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { SetProperty(ref _customerId, value); }
        }

        public int? FatherSalesAgentCommissionAdjustmentId
        {
            get { return _fatherSalesAgentCommissionAdjustmentId; }
            set { SetProperty(ref _fatherSalesAgentCommissionAdjustmentId, value); }
        }

        public decimal OrderedQuantity
        {
            get { return _orderedQuantity; }
            set { SetProperty(ref _orderedQuantity, value); }
        }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { SetProperty(ref _productCategoryId, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? RappresentationPercentage
        {
            get { return _rappresentationPercentage; }
            set { SetProperty(ref _rappresentationPercentage, value); }
        }

        public int SalesAgentId
        {
            get { return _salesAgentId; }
            set { SetProperty(ref _salesAgentId, value); }
        }

        public int? SeriesId
        {
            get { return _seriesId; }
            set { SetProperty(ref _seriesId, value); }
        }

        public decimal? TransportDeduction
        {
            get { return _transportDeduction; }
            set { SetProperty(ref _transportDeduction, value); }
        }

        public virtual Customer Customer { get; set; }
        public virtual SalesAgentCommissionAdjustment FatherSalesAgentCommissionAdjustment { get; set; }
        public virtual ProductCategory ProductCategory { get; set; }
        /// <summary>
        /// Child adjustments, held separately from each child's father id.
        /// </summary>
        public virtual ObservableCollection<SalesAgentCommissionAdjustment> ChildrenSalesAgentCommissionAdjustments { get; set; }
    }
}
