/*
 * Describes a bought board quality as scalar values plus three navigation properties. Each scalar
 * sits in a private field, and every setter passes that field by reference to the base class's
 * SetProperty instead of assigning it. The liner colour and supplier ids are plain nullable ints
 * stored apart from their matching navigation properties, and nothing in the class keeps an id and
 * its object in step.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// A board quality bought from a supplier: grammage, thickness, ECT, liner colours and price.
    /// </summary>
    public class PurchaseQuality : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal? _ect;
        /// <summary>
        /// Grammage and price are non-nullable, so a new instance starts at 0 for both, whereas ECT
        /// and thickness can stay null.
        /// </summary>
        private decimal _grammage;
        private int? _innerlinerColorId;
        private int? _outerlinerColorId;
        private int? _supplierId;
        private decimal? _thickness;
        private decimal _price;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public decimal? Ect
        {
            get { return _ect; }
            set { SetProperty(ref _ect, value); }
        }

        public decimal Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value); }
        }

        public int? InnerlinerColorId
        {
            get { return _innerlinerColorId; }
            set { SetProperty(ref _innerlinerColorId, value); }
        }

        public int? OuterlinerColorId
        {
            get { return _outerlinerColorId; }
            set { SetProperty(ref _outerlinerColorId, value); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value); }
        }

        public decimal? Thickness
        {
            get { return _thickness; }
            set { SetProperty(ref _thickness, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        /// <summary>
        /// Combo box items for the two liner colours are held separately from InnerlinerColorId and
        /// OuterlinerColorId, so setting an id leaves its item unchanged, and the reverse.
        /// </summary>
        public virtual ComboBoxItem InnerlinerColorIdComboBoxItem { get; set; }
        public virtual ComboBoxItem OuterlinerColorIdComboBoxItem { get; set; }
        public virtual Supplier Supplier { get; set; }
    }
}
