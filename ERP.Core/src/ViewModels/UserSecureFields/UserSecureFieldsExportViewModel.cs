/*
 * Defines how user secure field records are exported. The constructor receives the paginator of
 * entities and calls LoadUserDynaExportableFields. LoadExportableFields defines five columns:
 * role, user, secure field name, visibility and read-only. Each column has a resource label, a
 * selector that reads a value from the wrapping model, and a position. ModelBuilder wraps each
 * entity so those selectors can reach both the model's Role and User and its underlying Entity.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.UserSecureFields
{
    public class UserSecureFieldsExportViewModel : DynaExportViewModel<UserSecureFieldModel, UserSecureField>
    {
        public UserSecureFieldsExportViewModel(Paginator<UserSecureField> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        public override UserSecureFieldModel ModelBuilder(UserSecureField entity = null)
        {
            return new UserSecureFieldModel(entity);
        }

        public override void LoadExportableFields()
        {
            // Whatever the base call assigns to ExportableFields is replaced by the assignment at
            // the end of this method. Only these five columns survive as exportable fields.
            base.LoadExportableFields();
            // The last argument of each column is its position, from 0 to 4. Reordering the
            // columns means changing these numbers, not the list order alone.
            ObservableCollection<DynaExportableField<UserSecureField, UserSecureFieldModel>> exportableFields = new ObservableCollection<DynaExportableField<UserSecureField, UserSecureFieldModel>> {
                    new DynaExportableField<UserSecureField, UserSecureFieldModel>(Resources.Entities_FefcoBox_Properties_Role_Label, x => x.Role.Name, 0),
                    new DynaExportableField<UserSecureField, UserSecureFieldModel>(Resources.Entities_Lock_Properties_User_Label, x => x.User.Username, 1),
                    new DynaExportableField<UserSecureField, UserSecureFieldModel>(Resources.Entities_SecureField_Properties_SecureField_Label, x => x.Entity.SecureField.Name, 2),
                    new DynaExportableField<UserSecureField, UserSecureFieldModel>(Resources.Entities_SecureField_Properties_IsVisible_Label, x => x.Entity.IsVisibleExport, 3),
                    new DynaExportableField<UserSecureField, UserSecureFieldModel>(Resources.Entities_SecureField_Properties_IsReadOnly_Label, x => x.Entity.IsReadOnlyExport, 4),
                };

            ExportableFields = exportableFields;
        }
    }
}
