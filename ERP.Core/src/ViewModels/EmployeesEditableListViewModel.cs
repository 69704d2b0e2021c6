/*
 * Lists employees in pages from a context owned by this view model and opens the add and edit
 * windows for them. The constructor wires a filter view model back to Filter, builds an
 * unrestricted query with the default includes, sorts by name, and creates a paginator of 15 rows
 * before building the list through ModelBuilder. Add passes a new empty Employee to the add
 * window, while Edit passes only the id, so the edit window loads its own copy.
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

namespace ERP.Core.ViewModels
{
    public class EmployeesEditableListViewModel : BaseEditableListViewModel<EmployeeModel, Employee>
    {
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
                this._dbContext = value;
            }
        }
        public EmployeesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
                                   
            this.FilterViewModel = new EmployeesFilterViewModel(
                filter: () => { Filter(); });

            List<string> includes = new List<string>();

            // Reading DbContext here creates this list's own context, which the query builder is
            // bound to.
            IQueryBuilder<Employee> defaultQuery = new QueryBuilder<Employee>(
                dbSet: this.DbContext.Employees
                , includes: Domain.BaseModel<Employee, IGenericTable<ITableField>>.DefaultComplexInclude
                );
            // The default condition is always true, so every employee row is listed.
            defaultQuery.DefaultWhereExpressions.Add(entity => true);

            // Name is the only field given a direction, so the list starts ordered by name
            // ascending.
            List<SortableField<Employee>> fields = new List<SortableField<Employee>>()
            {
                new SortableField<Employee>(entity => entity.Name, SortDirection.Ascending, 1),
                new SortableField<Employee>(entity => entity.Surname, SortDirection.Unsorted, 0),
                new SortableField<Employee>(entity => entity.PhoneNumber, SortDirection.Unsorted , 0),
                new SortableField<Employee>(entity => entity.Email, SortDirection.Unsorted , 0),
            };

            Sorter<Employee> sorter = new Sorter<Employee>(fields);

            Paginator = new Domain.Components.Paginator.Paginator<Employee>(
                             defaultQuery
                           , pageSize: 15
                           , pagesDisplayLimit: 7
                           , sorter: sorter);

            this.BuildListAsync(ModelBuilder);
        }

        public override EmployeeModel ModelBuilder(Employee entity)
        {
            return new EmployeeModel(entity);
        }

        public override void Add(object param)
        {
            WindowsManager.OpenWindow(new AddWindow(new EmployeeAdd(this, new EmployeeModel(new Employee()))), "Employees.EmployeeAdd.Title.Label");
        }

        public override void Edit(EmployeeModel model)
        {
            // Only the id is passed, so EmployeeEditViewModel reloads the employee through its own
            // context instead of reusing this list's entity.
            WindowsManager.OpenWindow(new EditWindow(new EmployeeEdit(this, model.Entity.Id)), "Employees.EmployeeEdit.Title.Label");
        }

        public override void Delete(EmployeeModel model)
        {
        }

        
    }
}
