/*
 * Defines the export columns for the menu-item permission list. The list's paginator is passed to
 * the base export view model, so the export runs against the same query and sort. Entities are
 * wrapped into SensibleUserMenuItemModel by ModelBuilder. LoadExportableFields replaces the base
 * columns with a fixed set of twelve.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.SensibleUserMenuItems
{
  public class SensibleUserMenuItemsExportViewModel : DynaExportViewModel<SensibleUserMenuItemModel, SensibleUserMenuItem>
  {
    /// <summary>
    /// Initializes a new instance of the SensibleUserMenuItemsExportViewModel class.
    /// </summary>
    public SensibleUserMenuItemsExportViewModel(Paginator<SensibleUserMenuItem> paginator) : 
      base(paginator, false)
    {
      this.LoadUserDynaExportableFields();
    }

    /// <summary>
    /// The entity may be null, and it is handed to the model constructor unchanged.
    /// </summary>
    public override SensibleUserMenuItemModel ModelBuilder(SensibleUserMenuItem entity = null)
    {
      return new SensibleUserMenuItemModel(entity);
    }

    /// <summary>
    /// The base loader runs first, and its ExportableFields are then overwritten entirely by the
    /// list below.
    /// </summary>
    public override void LoadExportableFields()
    {
      base.LoadExportableFields();

      // Columns are indexed 0 to 11 in display order. The menu, item, user and role headers come
      // from resources, but the permission headers are fixed English text. User and role values
      // are read through UserModel and RoleModel.
      ObservableCollection<DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>> exportableFields = new ObservableCollection<DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>>
      {
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>(Resources.EntityTypes_MenuType_Label, x => x.MenuType, 0),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>(Resources.Entities_SensibleUserMenuItems_MenuItem_Label, x => x.Entity.MenuItem.NameResourceKey, 1),

           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>(Resources.Entities_UsersTableFieldApplicationFunctionalities_Properties_User_Label, x => x.UserModel.Entity.Username, 2),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>(Resources.Entities_FefcoBox_Properties_Role_Label, x => x.RoleModel.Entity.Name, 3),

           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can Add", x => x.Entity.CanAddExport, 4),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can Edit", x => x.Entity.CanEditExport, 5),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can View", x => x.Entity.CanViewExport, 6),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can See List", x => x.Entity.CanSeeList, 7),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can Delete", x => x.Entity.CanDeleteExport, 8),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can Duplicate", x => x.Entity.CanDuplicateExport, 9),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can Export Excel", x => x.Entity.CanExportExcelExport, 10),
           new DynaExportableField<SensibleUserMenuItem, SensibleUserMenuItemModel>("Can Export Crystal", x => x.Entity.CanExportCrystalExport, 11),

        };

      this.ExportableFields = exportableFields;
    }
  }
}
