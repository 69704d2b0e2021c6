/*
 * Backs the editable list of roles. The constructor wires a filter view model, a query over the
 * Roles set of a lazily created authentication context, a sorter on Name, and a Paginator, and
 * then starts loading the list. Add and Edit open the add and edit windows and pass this list
 * along so those dialogs can refresh it. Dispose stops the validator timer and releases the
 * context.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Roles;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class RolesEditableListViewModel : BaseEditableListViewModel<RoleModel, Role>
    {
        #region Properties declaration

        /// <summary>
        /// Backing field for DbContext. It stays null until the getter first runs.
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
        #endregion

        #region Class constructors
        /// <summary>
        /// Everything the Paginator needs is built before BuildListAsync starts the first load.
        /// That load is not awaited, so the constructor returns while rows may still be loading.
        /// </summary>
        public RolesEditableListViewModel(bool isDynamicList = true) : base(isDynamicList)
        {
            FilterViewModel = new RolesFilterViewModel(Filter);

            QueryBuilder<Role> queryBuilder = new QueryBuilder<Role>(DbContext.Roles);
            // This predicate is always true, so no role is excluded by default.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The list has a single sort key, Name, created with direction -1.
            List<SortableField<Role>> sortableFields = new List<SortableField<Role>>
                {
                    new SortableField<Role>(
                            key: entity => entity.Name,
                            direction: -1)
                };
            var sorter = new Sorter<Role>(sortableFields);

            Paginator = new Paginator<Role>(queryBuilder, sorter: sorter);

            BuildListAsync(ModelBuilder);
        }
        #endregion

        #region Class destructors
        #endregion

        #region Functions and methods
        /// <summary>
        /// Wraps each loaded Role in a RoleModel for display.
        /// </summary>
        public override RoleModel ModelBuilder(Role entity) => new RoleModel(entity);
        #endregion

        #region Event and events methods

        #endregion

        #region ListViewModel Implementation
        /// <summary>
        /// The dialog receives this list and a model around a new, empty Role. The param argument
        /// is not used.
        /// </summary>
        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new RoleAdd(this, new RoleModel(new Role()))), "Roles.RoleAdd.Title.Label");
        }

        /// <summary>
        /// Only the role's Id is handed to the edit control, not the model instance shown in this
        /// list.
        /// </summary>
        public override void Edit(RoleModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new RoleEdit(this, model.Entity.Id)), "Roles.RoleEdit.Title.Label");
        }

        /// <summary>
        /// The method body is empty, so calling it deletes nothing.
        /// </summary>
        public override void Delete(RoleModel model)
        {
            // Nao implementado
        }
        #endregion

        #region Disposing

        private bool disposedValue;
        /// <summary>
        /// Only the first call does any work. With disposing true, it stops the timer and disposes
        /// the context, then sets the field to null. The base disposal also runs only once.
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
