/*
 * Backs the editable list of an employee's department assignments. Add opens a modal dialog around
 * a new, empty EmployeeDepartmentModel and Edit opens one around an existing model. Each dialog
 * control receives this view model, so it can reach Employee, DbContext and the father collection.
 * The list rows come from the father collection's entities through ModelBuilder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.EmployeesDepartments;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class EmployeesDepartmentsInnerEditableListViewModel : BaseInnerEditableListViewModel<EmployeeDepartmentModel, EmployeeDepartment>
    {
        /// <summary>
        /// Read and written only through DbContext, whose setter stores the value as given, null
        /// included.
        /// </summary>
        public AuthenticationDatabaseContainer _dbContext;
        private Employee _employee;

        public AuthenticationDatabaseContainer DbContext
        {
            get { return _dbContext; }
            set { _dbContext = value; }
        }
        public Employee Employee
        {
            get { return _employee; }
            set { _employee = value; NotifyPropertyChanged("Employee"); }
        }


        /// <summary>
        /// The father collection goes to the base class, which builds the list from it; Employee is
        /// set through its property so a change notification is raised.
        /// </summary>
        public EmployeesDepartmentsInnerEditableListViewModel(Employee employee, ObservableCollection<EmployeeDepartment> fatherCollection, AuthenticationDatabaseContainer dbContext)
            : base(fatherCollection)
        {
            Employee = employee;
            DbContext = dbContext;
        }
        public override void Add(object param)
        {

            // The model wraps a fresh, unsaved EmployeeDepartment; nothing here adds it to the
            // father collection.
            DynaWindow customerPersonalDataWindow = new AddWindow(new EmployeeDepartmentAdd(this, new EmployeeDepartmentModel(new EmployeeDepartment())));
            customerPersonalDataWindow.MinHeight = 500;
            customerPersonalDataWindow.MinWidth = 550;

            // The dialog is owned by the base Window and its title comes from the given resource
            // key.
            WindowsManager.OpenWindowDialog(customerPersonalDataWindow, base.Window, "EmployeesDepartments.EmployeeDepartmentAdd.Title.Label");

        }

        public override void Delete(EmployeeDepartmentModel model)
        {

        }
        /// <summary>
        /// Wraps each entity one to one; no state from this view model goes into the model.
        /// </summary>
        public override EmployeeDepartmentModel ModelBuilder(EmployeeDepartment entity)
        {
            return new EmployeeDepartmentModel(entity);
        }
        public override void Edit(EmployeeDepartmentModel model)
        {

            // Same minimum size and ownership as the add dialog, but the control receives the
            // existing model, not a copy.
            DynaWindow employeeDepartmentPersonalDataWindow = new EditWindow(new EmployeeDepartmentEdit(this, model));
            employeeDepartmentPersonalDataWindow.MinHeight = 500;
            employeeDepartmentPersonalDataWindow.MinWidth = 550;

            WindowsManager.OpenWindowDialog(employeeDepartmentPersonalDataWindow, base.Window, "EmployeesDepartments.EmployeeDepartmentEdit.Title.Label");

        }

    }
}
