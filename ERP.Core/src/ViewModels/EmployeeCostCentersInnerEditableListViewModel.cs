/*
 * Shows the cost centers of one employee as an editable list over a collection supplied by the
 * caller. Add and Edit open modal windows whose view models write back into that collection. The
 * list also holds the authentication context passed in, which the edit view model's Delete uses to
 * remove stored entries.
 */
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.EmployeeCostCenters;
using ERP.Database;
using ERP.Database.Authentication;

namespace ERP.Core.ViewModels
{
    public class EmployeeCostCentersInnerEditableListViewModel : BaseInnerEditableListViewModel<EmployeeCostCenterModel, EmployeeCostCenter>
    {
        #region Attributes

        public AuthenticationDatabaseContainer _dbContext;
        /// <summary>
        /// Unlike the edit view model, this property creates no context, so it stays null unless
        /// the constructor receives one.
        /// </summary>
        public AuthenticationDatabaseContainer DbContext
        {
            set => _dbContext = value;
            get => _dbContext;
        }
        
        #endregion

        #region Public Properties

        private Employee _employee;

        public Employee Employee
        {
            get => _employee;
            set
            {
                _employee = value;
                NotifyPropertyChanged(nameof(Employee));
            }
        }

        #endregion

        public EmployeeCostCentersInnerEditableListViewModel(Employee employee,
            ObservableCollection<EmployeeCostCenter> fatherCollection, 
            AuthenticationDatabaseContainer dbContext) : base(fatherCollection)
        {
            Employee = employee;
            DbContext = dbContext;
        }

        #region Base Overrides

        /// <summary>
        /// Opens a modal window over a new, empty EmployeeCostCenter. Saving it adds the entity to
        /// the father collection.
        /// </summary>
        public override void Add(object param)
        {
            SolmelioWindow addEmployeeCostCenterWindow = new AddWindow(
                 new EmployeeCostCenterAdd(this, new EmployeeCostCenterModel(new EmployeeCostCenter())), false)
             {
                 MinHeight = 500,
                 MinWidth = 550,
             };

            WindowsManager.OpenWindowDialog(addEmployeeCostCenterWindow,
                Window, "EmployeesCostCenters.EmployeesCostCenterAdd.Title.Label");
        }

        /// <summary>
        /// Has no body; removal happens in EmployeeCostCenterEditViewModel.Delete.
        /// </summary>
        public override void Delete(EmployeeCostCenterModel model)
        {
        }

        public override EmployeeCostCenterModel ModelBuilder(EmployeeCostCenter entity)
        {
            return new EmployeeCostCenterModel(entity);
        }

        /// <summary>
        /// Hands the existing model instance to the edit window, so the edit view model's
        /// Model.Entity is the same object that sits in the father collection.
        /// </summary>
        public override void Edit(EmployeeCostCenterModel model)
        {
            SolmelioWindow editEmployeeCostCenterWindow = new EditWindow(
                new EmployeeCostCenterEdit(this, model), false)
            {
                MinHeight = 500,
                MinWidth = 550,
            };

            WindowsManager.OpenWindowDialog(editEmployeeCostCenterWindow,
                Window, "EmployeesCostCenters.EmployeesCostCenterEdit.Title.Label");
        }

        #endregion
    }
}
