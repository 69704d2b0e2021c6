using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class PurchaseQuality : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal? _ect;
        private decimal _grammage;
        private int? _innerlinerColorId;
        private int? _outerlinerColorId;
        private int? _supplierId;
        private decimal? _thickness;
        private decimal _price;

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value, nameof(Description)); }
        }

        public decimal? Ect
        {
            get { return _ect; }
            set { SetProperty(ref _ect, value, nameof(Ect)); }
        }

        public decimal Grammage
        {
            get { return _grammage; }
            set { SetProperty(ref _grammage, value, nameof(Grammage)); }
        }

        public int? InnerlinerColorId
        {
            get { return _innerlinerColorId; }
            set { SetProperty(ref _innerlinerColorId, value, nameof(InnerlinerColorId)); }
        }

        public int? OuterlinerColorId
        {
            get { return _outerlinerColorId; }
            set { SetProperty(ref _outerlinerColorId, value, nameof(OuterlinerColorId)); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { SetProperty(ref _supplierId, value, nameof(SupplierId)); }
        }

        public decimal? Thickness
        {
            get { return _thickness; }
            set { SetProperty(ref _thickness, value, nameof(Thickness)); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value, nameof(Price)); }
        }

        public virtual ComboBoxItem InnerlinerColorIdComboBoxItem { get; set; }
        public virtual ComboBoxItem OuterlinerColorIdComboBoxItem { get; set; }
        public virtual Supplier Supplier { get; set; }
    }
}
