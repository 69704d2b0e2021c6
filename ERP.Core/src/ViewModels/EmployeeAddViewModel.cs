/*
 * Backs the add-employee window by editing a new Employee entity held in Model and saving it
 * through one lazily created AuthenticationDatabaseContainer. The four inner editable lists are
 * built on first read from the entity's own collections and that same context, so the related rows
 * and SaveAsync go through a single context instance. A UsersCosts combo dictionary is read once,
 * and a file picker limited to PNG and JPG writes its result into Model.Path. SaveAsync reports
 * the outcome as a snackbar message and, on success, re-queries the list that opened the window.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Employees;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class EmployeeAddViewModel : BaseAddViewModel<EmployeeModel, Employee>
    {
        /// <summary>
        /// The four inner lists below are created on first read from the entity's own collections
        /// and DbContext, so rows edited in them stay on the same Employee that SaveAsync passes to
        /// Model.Save with that same context.
        /// </summary>
        private EmployeesDepartmentsInnerEditableListViewModel _employeeDepartmentsInnerEditableListViewModel;
        public EmployeesDepartmentsInnerEditableListViewModel EmployeeDepartmentsInnerEditableListViewModel
        {
            get
            {
                if (_employeeDepartmentsInnerEditableListViewModel == null)
                {
                    _employeeDepartmentsInnerEditableListViewModel = new EmployeesDepartmentsInnerEditableListViewModel(Model.Entity, Model.Entity.EmployeeDepartments, DbContext);
                }
                return _employeeDepartmentsInnerEditableListViewModel;
            }
        }
        private EmployeesDepositsInnerEditableListViewModel _employeeDepositsInnerEditableListViewModel;
        public EmployeesDepositsInnerEditableListViewModel EmployeeDepositsInnerEditableListViewModel
        {
            get
            {
                if (_employeeDepositsInnerEditableListViewModel == null)
                {
                    _employeeDepositsInnerEditableListViewModel = new EmployeesDepositsInnerEditableListViewModel(Model.Entity, Model.Entity.EmployeeDeposits, DbContext);
                }
                return _employeeDepositsInnerEditableListViewModel;
            }
        }
        private EmployeeCostCentersInnerEditableListViewModel _employeeCostCentersInnerEditableListViewModel;
        public EmployeeCostCentersInnerEditableListViewModel EmployeeCostCentersInnerEditableListViewModel
        {
            get
            {
                if (_employeeCostCentersInnerEditableListViewModel == null)
                {
                    _employeeCostCentersInnerEditableListViewModel = new EmployeeCostCentersInnerEditableListViewModel(Model.Entity, Model.Entity.EmployeeCostCenters, DbContext);
                }
                return _employeeCostCentersInnerEditableListViewModel;
            }
        }
        private EmployeesProductGroupsInnerEditableListViewModel _employeesProductGroupsInnerEditableListViewModel;
        public EmployeesProductGroupsInnerEditableListViewModel EmployeesProductGroupsInnerEditableListViewModel
        {
            get
            {
                if (_employeesProductGroupsInnerEditableListViewModel == null)
                {
                    _employeesProductGroupsInnerEditableListViewModel = new EmployeesProductGroupsInnerEditableListViewModel(Model.Entity, Model.Entity.EmployeeProductGroups, DbContext);
                }
                return _employeesProductGroupsInnerEditableListViewModel;
            }
        }

        private Dictionary<int, string> _usersCostsComboItems;
        /// <summary>
        /// Loaded once per view model: undeleted combo items whose combo box is described as
        /// UsersCosts, keyed by Id with Name as the text. ToDictionary runs inside the using block
        /// so the query is materialized before the item model is disposed, and it throws if two
        /// items share an Id.
        /// </summary>
        public Dictionary<int, string> UsersCostsComboItems
        {
            get
            {
                if (_usersCostsComboItems == null)
                {
                    using (ComboBoxItemModel costComboBoxItemModel = new ComboBoxItemModel())
                    {
                        _usersCostsComboItems = costComboBoxItemModel.GetEntities(predicate: x => !x.IsDeleted && x.ComboBox.Description == "UsersCosts").ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _usersCostsComboItems;
            }
        }

        private DelegateCommand _showDialogCommand;
        public DelegateCommand ShowDialogCommand
        {
            get
            {
                if (_showDialogCommand == null)
                {
                    _showDialogCommand = new DelegateCommand(param =>
                    {
                        ShowDialog(param);
                    });
                }

                return _showDialogCommand;
            }
        }

        public AuthenticationDatabaseContainer _dbContext;
        /// <summary>
        /// Created on first read and reused afterwards; the inner lists keep the instance they were
        /// built with, so any assignment through the setter must come before they are first read,
        /// or they and SaveAsync would use different contexts.
        /// </summary>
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
            set
            {
                this._dbContext = value;
            }
        }

        private FilePicker _filePicker;

        public EmployeeAddViewModel(IEditableListViewModel<EmployeeModel, Employee> editableListViewModel, EmployeeModel entityModel) : base(editableListViewModel, entityModel)
        {
            // One picker per view model, given a fixed folder path and restricted to PNG and JPG
            // patterns; ShowDialog reuses it.
            _filePicker = new FilePicker(@"C:\Users");

            _filePicker.SetExtensions(new string[] { "*.png", "*.jpg" });
        }

        public async override Task CancelAsync()
        {
        }

        public void ShowDialog(object param)
        {
            // The picker's return value replaces Model.Path unconditionally.
            Model.Path = _filePicker.ShowDialog(CurrentWindow);
        }
        public async override Task<bool> SaveAsync()
        {
            // A null result is the failure signal; any non-null Employee counts as saved.
            Database.Authentication.Employee result = Model.Save(DbContext);

            if (result != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // Re-runs the owning list's query so the new employee appears; skipped when
                    // the view model was opened without a source list.
                    SourceEditableListViewModel.Filter();
                }
                // Enqueue goes through the window's dispatcher so the snackbar is updated on the
                // UI thread even if SaveAsync continues on another thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar"));
                });
                return false;
            }
        }
    }

}
