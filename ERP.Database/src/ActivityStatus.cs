using System;

namespace ERP.Database
{
    /// <summary>
    /// A status an activity or project row can take, with its code, description, type and default flag.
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
            set { SetProperty(ref _isDefault, value); }
        }

        public int? TypeId
        {
            get { return _typeId; }
            set { SetProperty(ref _typeId, value); }
        }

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

        public virtual ComboBoxItem TypeIdComboBoxItem { get; set; }
    }
}
