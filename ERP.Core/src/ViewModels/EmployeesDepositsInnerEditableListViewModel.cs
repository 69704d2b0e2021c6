/*
 * Backs the editable list of an employee's deposits, in the same shape as the department list. Add
 * and Edit open modal dialogs of at least 550 by 500 around a new or an existing
 * EmployeeDepositModel. They pass this view model along so the dialog can reach Employee,
 * DbContext and the father collection. Unlike the department list, DbContext here never returns
 * null.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.EmployeesDeposits;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class EmployeesDepositsInnerEditableListViewModel : BaseInnerEditableListViewModel<EmployeeDepositModel, EmployeeDeposit>
    {
        public AuthenticationDatabaseContainer _dbContext;
        private Employee _employee;

        public AuthenticationDatabaseContainer DbContext
        {
            // If no container was supplied, one is created on first read and kept for later reads.
            // A null passed to the constructor therefore yields a separate context, not a shared
            // one.
            get { return _dbContext ?? (_dbContext = new AuthenticationDatabaseContainer()); }
            set { _dbContext = value; }
        }
        public Employee Employee
        {
            get { return _employee; }
            set { _employee = value; NotifyPropertyChanged("Employee"); }
        }


        /// <summary>
        /// The base class receives the father collection; a null dbContext is stored here and
        /// replaced lazily by the DbContext getter.
        /// </summary>
        public EmployeesDepositsInnerEditableListViewModel(Employee employee, ObservableCollection<EmployeeDeposit> fatherCollection, AuthenticationDatabaseContainer dbContext)
            : base(fatherCollection)
        {
            Employee = employee;
            DbContext = dbContext;
        }
        public override void Add(object param)
        {

            // The model wraps a fresh, unsaved EmployeeDeposit; nothing here adds it to the father
            // collection.
            DynaWindow customerPersonalDataWindow = new AddWindow(new EmployeeDepositAdd(this, new EmployeeDepositModel(new EmployeeDeposit())));
            customerPersonalDataWindow.MinHeight = 500;
            customerPersonalDataWindow.MinWidth = 550;

            WindowsManager.OpenWindowDialog(customerPersonalDataWindow, base.Window, "EmployeesDeposits.EmployeeDepositAdd.Title.Label");

        }

        public override void Delete(EmployeeDepositModel model)
        {

        }
        /// <summary>
        /// Builds one model per entity with no extra state.
        /// </summary>
        public override EmployeeDepositModel ModelBuilder(EmployeeDeposit entity)
        {
            return new EmployeeDepositModel(entity);
        }
        public override void Edit(EmployeeDepositModel model)
        {

            DynaWindow employeeDepartmentPersonalDataWindow = new EditWindow(new EmployeeDepositEdit(this, model));
            employeeDepartmentPersonalDataWindow.MinHeight = 500;
            employeeDepartmentPersonalDataWindow.MinWidth = 550;

            // The control edits the model it is given, so changes show in the list row that model
            // belongs to.
            WindowsManager.OpenWindowDialog(employeeDepartmentPersonalDataWindow, base.Window, "EmployeesDeposits.EmployeeDepositEdit.Title.Label");

        }

    }
}
