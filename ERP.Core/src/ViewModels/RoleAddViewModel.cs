/*
 * Backs the dialog that creates a new role. The view model lazily creates an authentication
 * database context and shares it between saving the role and the inner list of the role's cost
 * centers. It also supplies the role login-type combo items, read once from the stored combo box
 * items. SaveAsync persists the model through that shared context and reports the outcome as a
 * snackbar message on the window.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class RoleAddViewModel : BaseAddViewModel<RoleModel, Role>
    {
        #region Properties declaration

        /// <summary>
        /// Backing field for DbContext. It stays null until the DbContext getter first runs, and
        /// that getter creates a new context when it finds null.
        /// </summary>
        public AuthenticationDatabaseContainer _dbContext;

        public AuthenticationDatabaseContainer DbContext
        {
            get
            {
                if (_dbContext == null)
                {
                    _dbContext = new AuthenticationDatabaseContainer();
                }

                return _dbContext;
            }
            set => _dbContext = value;
        }

        private Dictionary<int, string> _rolesLoginTypesComboItems;
        /// <summary>
        /// Loaded on first read and then cached. The query keeps only non-deleted items of the
        /// "RolesLoginTypes" combo box and keys them by Id. A null Name becomes an empty string, so
        /// the dictionary never holds null labels.
        /// </summary>
        public Dictionary<int, string> RolesLoginTypesComboItems
        {
            get
            {
                if (_rolesLoginTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _rolesLoginTypesComboItems = comboBoxItemModel.GetEntities(x => x.ComboBox.Description == "RolesLoginTypes" && !x.IsDeleted).ToDictionary(x => x.Id, x => x.Name ?? "");
                    }
                }

                return _rolesLoginTypesComboItems;
            }
        }

        private RoleCostCentersInnerEditableListViewModel _RoleCostCentersInnerEditableListViewModel;
        /// <summary>
        /// Created on first read from the role entity, its RoleCostCenters collection and this view
        /// model's DbContext. Cost-center edits therefore work against the same context that
        /// SaveAsync passes to Model.Save.
        /// </summary>
        public RoleCostCentersInnerEditableListViewModel RoleCostCentersInnerEditableListViewModel
        {
            get
            {
                if (_RoleCostCentersInnerEditableListViewModel == null)
                {
                    _RoleCostCentersInnerEditableListViewModel = new RoleCostCentersInnerEditableListViewModel(Model.Entity, Model.Entity.RoleCostCenters, this.DbContext);
                }

                return _RoleCostCentersInnerEditableListViewModel;
            }
        }
        #endregion

        #region Class constructors
        public RoleAddViewModel(IEditableListViewModel<RoleModel, Role> editableListViewModel, RoleModel entityModel) : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region Class destructors
        #endregion

        #region Functions and methods
        /// <summary>
        /// Model.Save returns null when the save fails, and that selects the error snackbar. The
        /// method contains no await, so it runs synchronously. Messages are queued through the
        /// window's Dispatcher so the UI updates on its own thread.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> SaveAsync()
        {
            var entity = Model.Save(DbContext);

            if (entity != null)
            {
                Window.Dispatcher.Invoke(() => {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });

                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });

                return false;
            }
        }
        #endregion

        #region Event and events methods
        #endregion
    }
}
