/*
 * Backs the edit-employee window: the constructor loads the employee by id through a context owned
 * by this view model, and the inner editable lists, Save and Delete all reuse that context. The
 * inner lists and the UsersCosts combo dictionary are built lazily on first read, and the file
 * picker writes the chosen image path into Model.Path. Saving reports success or failure as a
 * snackbar message, while a successful delete re-queries the source list. Dispose stops the
 * validator timer and disposes the context once.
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
    public class EmployeeEditViewModel : BaseEditViewModel<EmployeeModel, Employee>
    {
        /// <summary>
        /// Each inner list is built from the loaded entity's collections and the same DbContext
        /// that loaded it, so edits made in them are tracked by the context that Save and Delete
        /// later receive.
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

        /// <summary>
        /// Read once per view model from undeleted UsersCosts combo items, keyed by Id; the query
        /// is materialized inside the using block, before the item model is disposed.
        /// </summary>
        private Dictionary<int, string> _usersCostsComboItems;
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
        /// The first read, in the constructor, creates the context; after Dispose sets the field to
        /// null, a later read would create a new one.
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

        /// <summary>
        /// The base receives null for the model because an instance member such as DbContext cannot
        /// be used in a base-constructor argument; the employee is loaded here by id through
        /// DbContext, and InitializeViewModel runs only after Model is set.
        /// </summary>
        public EmployeeEditViewModel(IEditableListViewModel<EmployeeModel, Employee> editableListViewModel, int employeeId) : base(editableListViewModel, employeeId, null)
        {
            _filePicker = new FilePicker(@"C:\Users");

            _filePicker.SetExtensions(new string[] { "*.png", "*.jpg" });

            Model = new EmployeeModel(employeeId, DbContext);
            InitializeViewModel();
        }

        /// <summary>
        /// Reports deletion as unavailable for every employee; Delete below does not consult this
        /// value.
        /// </summary>
        public override bool CanDelete()
        {
            return false;
        }

        public override void Delete()
        {
            // The source list is refreshed only when Model.Delete reports success.
            bool result = Model.Delete(DbContext);

            if (result)
            {
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }
            }
        }

        public async override Task<bool> SaveAsync()
        {
            // Unlike adding, a successful save does not re-query the source list; only the
            // snackbar message is queued on the window's dispatcher.
            Database.Authentication.Employee result = Model.Save(DbContext);

            if (result != null)
            {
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

        public void ShowDialog(object param)
        {
            // The picker's return value replaces Model.Path unconditionally.
            Model.Path = _filePicker.ShowDialog(CurrentWindow);
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// disposedValue turns repeated calls into no-ops, so stopping the timer, disposing the
        /// context and calling base.Dispose each happen at most once. Managed cleanup runs only
        /// when disposing is true, and the field is nulled so nothing keeps using the disposed
        /// context.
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
                        _dbContext.Dispose();
                        _dbContext = null;
                    }
                }

                disposedValue = true;
                base.Dispose(disposing);
            }
        }
        #endregion
    }
}
