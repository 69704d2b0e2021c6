/*
 * Inner editable list of an employee's product-group links. It holds the employee, the parent's
 * observable collection (passed to the base class) and an authentication context shared with its
 * creator. Add and Edit each open a modal window around a control that receives this list, and the
 * edit view model uses the list's FatherCollection and DbContext to add or remove links.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.EmployeesProductGroups;
using ERP.Database;
using ERP.Database.Authentication;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class EmployeesProductGroupsInnerEditableListViewModel : BaseInnerEditableListViewModel<EmployeeProductGroupModel, EmployeeProductGroup>
    {
        /// <summary>
        /// The context is created on first read if none was assigned. The edit view model queues
        /// removals of stored links on it.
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
            set
            {
                _dbContext = value;
            }
        }

        private Employee _employee;
        public Employee Employee
        {
            get { return _employee; }
            set
            {
                _employee = value;
                NotifyPropertyChanged("Employee");
            }
        }

        /// <summary>
        /// The context comes from the caller, so removals queued by the edit view model are tracked
        /// in the caller's context.
        /// </summary>
        public EmployeesProductGroupsInnerEditableListViewModel(Employee employee, ObservableCollection<EmployeeProductGroup> fatherCollection, AuthenticationDatabaseContainer dbContext)
            : base(fatherCollection)
        {
            Employee = employee;
            DbContext = dbContext;
        }

        public override void Add(object param)
        {
            // The link is wrapped in a brand-new, empty entity.
            var wnd = new AddWindow(new EmployeeProductGroupAdd(this, new EmployeeProductGroupModel(new EmployeeProductGroup())));
            wnd.MinHeight = 500;
            wnd.MinWidth = 550;

            // Opens the window modally, owned by this list's Window, and passes the title as a
            // key.
            WindowsManager.OpenWindowDialog(wnd, Window, "ProductGroups.ProductGroupAdd.Title.Label");
        }

        /// <summary>
        /// Does nothing here. Links are removed through the edit view model's Delete.
        /// </summary>
        public override void Delete(EmployeeProductGroupModel model)
        {
        }
        /// <summary>
        /// Wraps an entity in a new model.
        /// </summary>
        public override EmployeeProductGroupModel ModelBuilder(EmployeeProductGroup entity)
        {
            return new EmployeeProductGroupModel(entity);
        }

        public override void Edit(EmployeeProductGroupModel model)
        {
            // The same minimum size is used as for Add.
            var wnd = new EditWindow(new EmployeeProductGroupEdit(this, model));
            wnd.MinHeight = 500;
            wnd.MinWidth = 550;

            WindowsManager.OpenWindowDialog(wnd, Window, "ProductGroups.ProductGroupEdit.Title.Label");
        }
    }
}
