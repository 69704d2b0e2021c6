/*
 * Row for one adjustment of a subcontractor work catalog, carrying its sequence, catalog id,
 * optional father id, condition and relation ids and decimal value, with navigations to its
 * catalog row and its father row. Unlike the entity, it holds no relation value text and no
 * condition or relation ComboBoxItem navigations. Setters assign fields directly.
 */
namespace ERP.Database.Views
{
    public class SubcontractorWorkCatalogAdjustmentItem : BaseViewItem
    {
        #region Genera - 0.2
        private int _id;
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Sequence is a plain int, and nothing here checks it for uniqueness or order.
        /// </summary>
        private int _sequence;
        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        private int _subContractorWorkCatalogId;
        public int SubContractorWorkCatalogId
        {
            get { return _subContractorWorkCatalogId; }
            set { _subContractorWorkCatalogId = value; }
        }

        /// <summary>
        /// Null marks a top-level adjustment; FatherSubcontractorWorkCatalogAdjustmentItem below is
        /// the matching navigation.
        /// </summary>
        private int? _fatherAdjustmentId;
        public int? FatherAdjustmentId
        {
            get { return _fatherAdjustmentId; }
            set { _fatherAdjustmentId = value; }
        }

        private int _conditionId;
        public int ConditionId
        {
            get { return _conditionId; }
            set { _conditionId = value; }
        }

        private int _relationId;
        public int RelationId
        {
            get { return _relationId; }
            set { _relationId = value; }
        }

        private decimal _value;
        public decimal Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public virtual SubcontractorWorkCatalogItem SubcontractorWorkCatalogItem { get; set; }
        public virtual SubcontractorWorkCatalogAdjustmentItem ChildrenSubcontractorWorkCatalogAdjustmentItems { get; set; }
        public virtual SubcontractorWorkCatalogAdjustmentItem FatherSubcontractorWorkCatalogAdjustmentItem { get; set; }
        #endregion
    }
}
