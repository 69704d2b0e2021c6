using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Certification : BaseEntity
    {
        private string _code;
        private string _description;
        private decimal _percentage;
        private int _typeId;
        private int? _typeIdComboBoxItemId;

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

        public decimal Percentage
        {
            get { return _percentage; }
            set { SetProperty(ref _percentage, value, nameof(Percentage)); }
        }

        public int TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value, nameof(TypeId)); }
        }

        public int? TypeIdComboBoxItemId
        {
            get { return _typeIdComboBoxItemId; }
            set { SetProperty(ref _typeIdComboBoxItemId, value, nameof(TypeIdComboBoxItemId)); }
        }

        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
