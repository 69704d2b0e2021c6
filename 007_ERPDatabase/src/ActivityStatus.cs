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
    }
}
