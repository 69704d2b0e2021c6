using System;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class UserSecureField : BaseEntity
    {
        private bool _isReadOnly;
        private bool _isReadOnlyExport;
        private bool _isVisible;
        private bool _isVisibleExport;
        private int? _roleId;
        private int _secureFieldId;
        private int? _userId;

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { SetProperty(ref _isReadOnly, value, nameof(IsReadOnly)); }
        }

        public bool IsReadOnlyExport
        {
            get { return _isReadOnlyExport; }
            set { SetProperty(ref _isReadOnlyExport, value, nameof(IsReadOnlyExport)); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value, nameof(IsVisible)); }
        }

        public bool IsVisibleExport
        {
            get { return _isVisibleExport; }
            set { SetProperty(ref _isVisibleExport, value, nameof(IsVisibleExport)); }
        }

        public int? RoleId
        {
            get { return _roleId; }
            set { SetProperty(ref _roleId, value, nameof(RoleId)); }
        }

        public int SecureFieldId
        {
            get { return _secureFieldId; }
            set { SetProperty(ref _secureFieldId, value, nameof(SecureFieldId)); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value, nameof(UserId)); }
        }

        public virtual SecureField SecureField { get; set; }
    }
}
