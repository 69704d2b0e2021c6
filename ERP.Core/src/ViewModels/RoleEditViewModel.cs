/*
 * Backs the dialog that edits an existing role. The constructor loads the role by id through a
 * lazily created authentication context, and that context is then shared with the cost-centers
 * inner list, Save, Delete and the unsaved-changes check. The role login-type combo items are read
 * once from the stored combo box items. Dispose stops the validator timer and releases the
 * context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class RoleEditViewModel : BaseEditViewModel<RoleModel, Role>
    {
        #region Properties declaration

        /// <summary>
        /// Backing field for DbContext. It is null until the getter first runs, and it is set back
        /// to null again in Dispose.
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


        private System.Collections.Generic.Dictionary<int, string> _rolesLoginTypesComboItems;
        /// <summary>
        /// Loaded on first read and then cached. It keeps only non-deleted "RolesLoginTypes" items,
        /// keyed by Id, with a null Name mapped to an empty string.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, string> RolesLoginTypesComboItems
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
        /// Uses the same DbContext as the role model, so changes to cost centers are tracked by the
        /// context that Save and IsEdited receive.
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
        /// <summary>
        /// Model must be assigned before InitializeViewModel runs. Reading DbContext here creates
        /// the context that every later operation in this class uses.
        /// </summary>
        public RoleEditViewModel(IEditableListViewModel<RoleModel, Role> editableListViewModel, int roleId) : base(editableListViewModel, roleId)
        {
            Model = new RoleModel(roleId, DbContext);
            InitializeViewModel();
        }
        #endregion

        #region Class destructors
        #endregion

        #region Functions and methods
        /// <summary>
        /// A null result from Model.Save means the save failed and selects the error snackbar.
        /// Nothing is awaited, so the method completes synchronously.
        /// </summary>
        public override async Task<bool> SaveAsync()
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

        /// <summary>
        /// The window may close only when the model reports no pending edits in this context.
        /// </summary>
        public override bool CanCloseWindow()
        {
            return !Model.IsEdited(DbContext);
        }

        /// <summary>
        /// The source list is optional, so the refresh is guarded against null. FilterAsync is not
        /// awaited.
        /// </summary>
        public override void Delete()
        {
            Model.Delete(this.DbContext);

            if (SourceEditableListViewModel != null)
            {
                SourceEditableListViewModel.FilterAsync();
            }
        }
        #endregion

        #region Event and events methods
        #endregion

        #region Disposing

        // Para detetar chamadas redundantes
        private bool disposedValue;
        /// <summary>
        /// Only the first call does any work. With disposing true, the method stops the validator
        /// timer and disposes the context, then sets the field to null, which makes a later
        /// DbContext read create a fresh context. The base disposal runs inside the guard, so it
        /// also happens only once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ValidatorTimer.Stop();
                    if (_dbContext != null)
                    {
                        this._dbContext.Dispose();
                        this._dbContext = null;
                    }
                }

                disposedValue = true;
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
