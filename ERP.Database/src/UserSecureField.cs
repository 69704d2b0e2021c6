/*
 * Records one permission entry for a secure field, with a visible and a read-only flag for normal
 * use and a parallel pair for export. The entry targets a user or a role through two nullable ids,
 * and nothing here enforces that exactly one of them is set. Setters pass their backing fields to
 * the base class's SetProperty.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// Whether a user or role may see or edit a secure field.
    /// </summary>
    public class UserSecureField : BaseEntity
    {
        /// <summary>
        /// The plain and export flags are independent booleans, so any combination is accepted
        /// here, including read-only without visible.
        /// </summary>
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
            set { SetProperty(ref _isReadOnly, value); }
        }

        public bool IsReadOnlyExport
        {
            get { return _isReadOnlyExport; }
            set { SetProperty(ref _isReadOnlyExport, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }

        public bool IsVisibleExport
        {
            get { return _isVisibleExport; }
            set { SetProperty(ref _isVisibleExport, value); }
        }

        public int? RoleId
        {
            get { return _roleId; }
            set { SetProperty(ref _roleId, value); }
        }

        public int SecureFieldId
        {
            get { return _secureFieldId; }
            set { SetProperty(ref _secureFieldId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        public virtual SecureField SecureField { get; set; }
    }
}
