/*
 * Holds one line of an intervention checklist: its text and position, its checked and failed
 * flags, and an optional product and quantity that the line refers to.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// One row of an intervention checklist, and whether it was checked or failed.
    /// </summary>
    public class InterventionCheckListRow : BaseEntity
    {
        private string _description;
        /// <summary>
        /// Index is a plain int with no uniqueness or range check here, so two rows of one
        /// checklist can hold the same Index.
        /// </summary>
        private int _index;
        private bool _isChecked;
        /// <summary>
        /// IsChecked has two states, while IsFailed is nullable and has three: null when not yet
        /// judged, or true or false once set. The two flags are independent here, so a row can be
        /// unchecked and failed at the same time.
        /// </summary>
        private bool? _isFailed;
        private int? _productId;
        /// <summary>
        /// Quantity here is an int, while InterventionRow.Quantity is a decimal. Carrying a
        /// checklist quantity into a row converts implicitly without loss, but going the other way
        /// needs an explicit cast, which drops the fraction.
        /// </summary>
        private int? _quantity;
        private int? _interventionCheckListId;

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public int Index
        {
            get { return _index; }
            set { SetProperty(ref _index, value); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }

        public bool? IsFailed
        {
            get { return _isFailed; }
            set { SetProperty(ref _isFailed, value); }
        }

        public int? ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value); }
        }

        public int? Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public int? InterventionCheckListId
        {
            get { return _interventionCheckListId; }
            set { SetProperty(ref _interventionCheckListId, value); }
        }

        public virtual Product Product { get; set; }
    }
}
