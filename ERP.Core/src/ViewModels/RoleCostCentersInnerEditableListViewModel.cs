/*
 * Lists the cost centers attached to a role from a collection owned by the caller, and opens add
 * and edit dialogs for them. Rows flagged isDeleted are filtered out by the predicate, so soft
 * deletes made by the edit dialog vanish from the list.
 */
using System;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.RoleCostCenters;
using ERP.Core.ViewModels.Base;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    public class RoleCostCentersInnerEditableListViewModel :
        BaseInnerEditableListViewModel<RoleCostCenterModel, RoleCostCenter>
    {
        #region Data Members

        /// <summary>
        /// Database context passed in by the caller and exposed through DbContext; this class never
        /// creates one itself.
        /// </summary>
        public AuthenticationDatabaseContainer _dbContext;
        #endregion

        #region Public properties

        public AuthenticationDatabaseContainer DbContext
        {
            get
            {
                return _dbContext;
            }
            set
            {
                _dbContext = value;
            }
        }

        private Role _role;
        public Role Role
        {
            get => _role;
            set
            {
                _role = value;
                NotifyPropertyChanged("Role");
            }
        }


        #endregion

        #region Constructors

        public RoleCostCentersInnerEditableListViewModel(Role role, ObservableCollection<RoleCostCenter> fatherCollection, AuthenticationDatabaseContainer dbContext) : base(fatherCollection)
        {
            Role = role;
            DbContext = dbContext;
            // Hides soft-deleted rows; the edit view model's Delete relies on this to drop a row
            // from view.
            Predicate = x => x.isDeleted == false;
        }
        #endregion

        #region Methods

        public override void Add(object param)
        {
            // Wraps a fresh, empty entity in a model; it reaches the father collection only when
            // the add dialog saves.
            var customWindow = new AddWindow(new RoleCostCenterAdd(this, new RoleCostCenterModel(new RoleCostCenter())));
            customWindow.MinHeight = 500;
            customWindow.MinWidth = 550;
            WindowsManager.OpenWindowDialog(customWindow, Window, "RolesCostCenters.RolesCostCenterAdd.Title.Label");
        }
        public override void Delete(RoleCostCenterModel model)
        {
          
        }

        public override RoleCostCenterModel ModelBuilder(RoleCostCenter entity)
        {
            return new RoleCostCenterModel(entity);
        }

        public override void Edit(RoleCostCenterModel model)
        {
            // The existing model is handed over rather than a new one, and the edit view model's
            // save adds its Model.Entity only if the collection lacks it.
            var customWindow = new EditWindow(new RoleCostCenterEdit(this, model));
            customWindow.MinHeight = 500;
            customWindow.MinWidth = 550;
            WindowsManager.OpenWindowDialog(customWindow, Window, "RolesCostCenters.RolesCostCenterEdit.Title.Label");
        }



        #endregion
    }
}
