/*
 * Describes one line of a layout, tied to its layout by EstimateStructureId and to a parent line
 * by FatherEstimateStructureDetailId. This lets the lines of one layout nest as a tree through
 * ChildrenEstimateStructureDetails. Scalar values go through SetProperty of BaseEntity. The
 * navigation properties are plain auto-properties that nothing here keeps in step with the ids.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// One cost line of an estimate layout: cost, type, colours, free costs per square metre and order.
    /// </summary>
    public class EstimateStructureDetail : BaseEntity
    {
        /// <summary>
        /// Background and Foreground are kept as strings with no parsing or checking in this class,
        /// so any text a caller sets is stored as given.
        /// </summary>
        private string _background;
        private int? _costId;
        private string _description;
        private decimal? _dynamicCostValue;
        private int? _dynamicTypeId;
        /// <summary>
        /// EstimateStructureId, Sequence and TypeId are non-nullable and read 0 on a new line. The
        /// other ids are nullable and start as null.
        /// </summary>
        private int _estimateStructureId;
        private int? _fatherEstimateStructureDetailId;
        private int? _finalManagementId;
        private string _foreground;
        /// <summary>
        /// The four per-square-metre values A to D are independent nullable fields, and none is
        /// derived from another here.
        /// </summary>
        private decimal? _freeCostValuePerM2A;
        private decimal? _freeCostValuePerM2B;
        private decimal? _freeCostValuePerM2C;
        private decimal? _freeCostValuePerM2D;
        /// <summary>
        /// LinkedCostPercent and LinkedCostsString are stored side by side. Nothing here parses the
        /// string or ties it to the percent.
        /// </summary>
        private decimal? _linkedCostPercent;
        private string _linkedCostsString;
        private int _sequence;
        private int _typeId;

        /// <summary>
        /// The children collection exists from construction, so a new line has an empty, non-null
        /// list of sub-lines until a caller replaces it.
        /// </summary>
        public EstimateStructureDetail()
        {
            ChildrenEstimateStructureDetails = new ObservableCollection<EstimateStructureDetail>();
        }

        public string Background
        {
            get { return _background; }
            set { SetProperty(ref _background, value); }
        }

        public int? CostId
        {
            get { return _costId; }
            set { SetProperty(ref _costId, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public decimal? DynamicCostValue
        {
            get { return _dynamicCostValue; }
            set { SetProperty(ref _dynamicCostValue, value); }
        }

        public int? DynamicTypeId
        {
            get { return _dynamicTypeId; }
            set { SetProperty(ref _dynamicTypeId, value); }
        }

        public int EstimateStructureId
        {
            get { return _estimateStructureId; }
            set { SetProperty(ref _estimateStructureId, value); }
        }

        public int? FatherEstimateStructureDetailId
        {
            get { return _fatherEstimateStructureDetailId; }
            set { SetProperty(ref _fatherEstimateStructureDetailId, value); }
        }

        public int? FinalManagementId
        {
            get { return _finalManagementId; }
            set { SetProperty(ref _finalManagementId, value); }
        }

        public string Foreground
        {
            get { return _foreground; }
            set { SetProperty(ref _foreground, value); }
        }

        public decimal? FreeCostValuePerM2A
        {
            get { return _freeCostValuePerM2A; }
            set { SetProperty(ref _freeCostValuePerM2A, value); }
        }

        public decimal? FreeCostValuePerM2B
        {
            get { return _freeCostValuePerM2B; }
            set { SetProperty(ref _freeCostValuePerM2B, value); }
        }

        public decimal? FreeCostValuePerM2C
        {
            get { return _freeCostValuePerM2C; }
            set { SetProperty(ref _freeCostValuePerM2C, value); }
        }

        public decimal? FreeCostValuePerM2D
        {
            get { return _freeCostValuePerM2D; }
            set { SetProperty(ref _freeCostValuePerM2D, value); }
        }

        public decimal? LinkedCostPercent
        {
            get { return _linkedCostPercent; }
            set { SetProperty(ref _linkedCostPercent, value); }
        }

        public string LinkedCostsString
        {
            get { return _linkedCostsString; }
            set { SetProperty(ref _linkedCostsString, value); }
        }

        /// <summary>
        /// Sequence is a plain int with no uniqueness or range check here, so the order among
        /// sibling lines depends on whoever reads it.
        /// </summary>
        public int Sequence
        {
            get { return _sequence; }
            set { SetProperty(ref _sequence, value); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

        public virtual Cost Cost { get; set; }
        public virtual EstimateStructure EstimateStructure { get; set; }
        /// <summary>
        /// Only this property and its id carry the parent link. Adding a line to another line's
        /// ChildrenEstimateStructureDetails does not set FatherEstimateStructureDetail or
        /// FatherEstimateStructureDetailId in this class.
        /// </summary>
        public virtual EstimateStructureDetail FatherEstimateStructureDetail { get; set; }
        public virtual ObservableCollection<EstimateStructureDetail> ChildrenEstimateStructureDetails { get; set; }
        public virtual ComboBoxItem DynamicTypeIdComboBoxItem { get; set; }
    }
}
