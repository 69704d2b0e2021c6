/*
 * Defines the columns offered when exporting sensible user menu item rows: each column pairs a
 * header with a value selector and a position. The constructor triggers the user's saved field
 * setup, and LoadExportableFields builds the fixed column list.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Database;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
    public class SensibleUserMenuItemsViewExportViewModel : BaseViewExportViewModel<SensibleUserMenuItemItem>
    {
        #region Constructor/Destructor

        public SensibleUserMenuItemsViewExportViewModel(ObservableCollection<SensibleUserMenuItemItem> itemsCollection)
            : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        #endregion

        #region Functions
        /// <summary>
        /// Runs the base loader first and then assigns its own list to ExportableFields, replacing
        /// whatever that property held.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The third argument is the column position, 0 to 12 in the listed order. The first
            // five headers come from compiled Resources properties, the next six are resolved at
            // runtime through App.Resources.GetByKey, and "Excel" and "Crystal" are fixed strings
            // that are not localized. Most permission columns read the *Export variant of the
            // item's property, but the can-see-list column reads CanSeeList directly.
            ObservableCollection<BaseViewExportableField<SensibleUserMenuItemItem>> result = new ObservableCollection<BaseViewExportableField<SensibleUserMenuItemItem>>()
            {
                new BaseViewExportableField<SensibleUserMenuItemItem>(Resources.EntityTypes_MenuType_Label, x=>x.ParsedMenuType, 0),
                new BaseViewExportableField<SensibleUserMenuItemItem>(Resources.Attachment_Attachment_Path_Label, x=>x.ParsedTranslatedPath, 1),
                new BaseViewExportableField<SensibleUserMenuItemItem>(Resources.Entities_SensibleUserMenuItems_MenuItem_Label, x=>x.ParsedName, 2),
                new BaseViewExportableField<SensibleUserMenuItemItem>(Resources.Entities_UsersTableFieldApplicationFunctionalities_Properties_User_Label, x=>x.Username, 3),
                new BaseViewExportableField<SensibleUserMenuItemItem>(Resources.Entities_FefcoBox_Properties_Role_Label, x=>x.Role, 4),
                new BaseViewExportableField<SensibleUserMenuItemItem>(App.Resources.GetByKey("Default.Permission.CanAdd.Label"), x=>x.CanAddExport, 5),
                new BaseViewExportableField<SensibleUserMenuItemItem>(App.Resources.GetByKey("Default.Permission.CanEdit.Label"), x=>x.CanEditExport, 6),
                new BaseViewExportableField<SensibleUserMenuItemItem>(App.Resources.GetByKey("Default.Permission.CanView.Label"), x=>x.CanViewExport, 7),
                new BaseViewExportableField<SensibleUserMenuItemItem>(App.Resources.GetByKey("Default.Permission.CanSeeList.Label"), x=>x.CanSeeList, 8),
                new BaseViewExportableField<SensibleUserMenuItemItem>(App.Resources.GetByKey("Default.Permission.CanDelete.Label"), x=>x.CanDeleteExport, 9),
                new BaseViewExportableField<SensibleUserMenuItemItem>(App.Resources.GetByKey("Default.Permission.CanDuplicate.Label"), x=>x.CanDuplicateExport, 10),
                new BaseViewExportableField<SensibleUserMenuItemItem>("Excel", x=>x.CanExportExcelExport, 11),
                new BaseViewExportableField<SensibleUserMenuItemItem>("Crystal", x=>x.CanExportCrystalExport, 12)
            };

            ExportableFields = result;
        }

        #endregion

    }
}
