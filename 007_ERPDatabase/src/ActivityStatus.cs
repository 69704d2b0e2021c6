using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class ActivityStatus : BaseEntity
    {
        private bool _isDefault;
        private int? _typeId;
        private string _code;
        private string _description;

        public bool IsDefault
        {
            get { return _isDefault; }
            set { SetProperty(ref _isDefault, value, nameof(IsDefault)); }
        }

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value, nameof(TypeId)); }
        }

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

        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
