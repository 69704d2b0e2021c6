/*
 * Holds the permission flags for one menu item, assigned to a user, a role or both, as independent
 * booleans written through the SetProperty call. No flag implies another: setting CanEdit to true
 * does not set CanView. Each action also has a separate Export twin, stored apart from it. Every
 * flag starts false, so a new record grants nothing until a caller sets it.
 */
using System;

namespace ERP.Database
{
    /// <summary>
    /// What a user or role may do on a menu item: view, add, edit, delete, duplicate and export.
    /// </summary>
    public class SensibleUserMenuItem : BaseEntity
    {
        /// <summary>
        /// Each Can flag pairs with a CanExport flag of the same action, except CanSeeList, which
        /// has none. The class never reads one of a pair to decide the other.
        /// </summary>
        private bool _canAdd;
        private bool _canAddExport;
        private bool _canDelete;
        private bool _canDeleteExport;
        private bool _canDuplicate;
        private bool _canDuplicateExport;
        private bool _canEdit;
        private bool _canEditExport;
        /// <summary>
        /// Crystal and Excel export each have their own permission flag, and each flag has its own
        /// Export twin, like the action flags.
        /// </summary>
        private bool _canExportCrystal;
        private bool _canExportCrystalExport;
        private bool _canExportExcel;
        private bool _canExportExcelExport;
        private bool _canSeeList;
        private bool _canView;
        private bool _canViewExport;
        /// <summary>
        /// All three ids are nullable, and nothing checks that at least one of RoleId or UserId is
        /// set, or that not both are. Only MenuItemId has a navigation property, MenuItem.
        /// </summary>
        private int? _menuItemId;
        private int? _roleId;
        private int? _userId;

        public bool CanAdd
        {
            get { return _canAdd; }
            set { SetProperty(ref _canAdd, value); }
        }

        public bool CanAddExport
        {
            get { return _canAddExport; }
            set { SetProperty(ref _canAddExport, value); }
        }

        public bool CanDelete
        {
            get { return _canDelete; }
            set { SetProperty(ref _canDelete, value); }
        }

        public bool CanDeleteExport
        {
            get { return _canDeleteExport; }
            set { SetProperty(ref _canDeleteExport, value); }
        }

        public bool CanDuplicate
        {
            get { return _canDuplicate; }
            set { SetProperty(ref _canDuplicate, value); }
        }

        public bool CanDuplicateExport
        {
            get { return _canDuplicateExport; }
            set { SetProperty(ref _canDuplicateExport, value); }
        }

        public bool CanEdit
        {
            get { return _canEdit; }
            set { SetProperty(ref _canEdit, value); }
        }

        public bool CanEditExport
        {
            get { return _canEditExport; }
            set { SetProperty(ref _canEditExport, value); }
        }

        public bool CanExportCrystal
        {
            get { return _canExportCrystal; }
            set { SetProperty(ref _canExportCrystal, value); }
        }

        public bool CanExportCrystalExport
        {
            get { return _canExportCrystalExport; }
            set { SetProperty(ref _canExportCrystalExport, value); }
        }

        public bool CanExportExcel
        {
            get { return _canExportExcel; }
            set { SetProperty(ref _canExportExcel, value); }
        }

        public bool CanExportExcelExport
        {
            get { return _canExportExcelExport; }
            set { SetProperty(ref _canExportExcelExport, value); }
        }

        public bool CanSeeList
        {
            get { return _canSeeList; }
            set { SetProperty(ref _canSeeList, value); }
        }

        public bool CanView
        {
            get { return _canView; }
            set { SetProperty(ref _canView, value); }
        }

        public bool CanViewExport
        {
            get { return _canViewExport; }
            set { SetProperty(ref _canViewExport, value); }
        }

        public int? MenuItemId
        {
            get { return _menuItemId; }
            set { SetProperty(ref _menuItemId, value); }
        }

        public int? RoleId
        {
            get { return _roleId; }
            set { SetProperty(ref _roleId, value); }
        }

        public int? UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        /// <summary>
        /// MenuItem is not updated when MenuItemId changes, nor the reverse.
        /// </summary>
        public virtual MenuItem MenuItem { get; set; }
    }
}
