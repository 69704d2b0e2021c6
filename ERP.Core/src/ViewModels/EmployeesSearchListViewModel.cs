using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.Authentication;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Logic controller to operate the <see cref="Windows.Employees.EmployeesSearchListWindow"/>
    /// </summary>
    public class EmployeesSearchListViewModel : BaseSearchListViewModel<EmployeeModel, Employee>
    {
        /// <summary>
        /// Searches cannot open windows.
        /// </summary>
        /// <param name="model"></param>
        /// <returns>false</returns>
        public override bool CanOpenWindow(EmployeeModel model) => false;
        /// <summary>
        /// Construction method overload
        /// </summary>
        public EmployeesSearchListViewModel() : base(null) { }

        /// <summary>
        /// Initializes the view model fields
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The query runs on the shared Employee DbSet exposed by the base model.
            IQueryBuilder<Employee> queryBuilder = new QueryBuilder<Employee>(Domain.BaseModel<Employee, Database.IGenericTable<Database.ITableField>>.DbSet);
            // Define the rules for sorting the view model list
            List<SortableField<Employee>> fields = new()
                {
                    new(entity => entity.Name, SortDirection.None),
                    new(entity => entity.Surname, SortDirection.Ascending),
                    new(entity => entity.PhoneNumber, SortDirection.None),
                    new(entity => entity.Email, SortDirection.None)
                };
            Sorter<Employee> sorter = new(fields);

            // Define the default where filter
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Initializes the paginator with in-line definition, and applies the initial sorter
            Paginator = new Paginator<Employee>(queryBuilder, 5, 7, sorter: sorter);
        }

        /// <summary>
        /// Receives an entity with the desired Query and converts it to an <see cref="EmployeeModel"/> command.
        /// </summary>
        /// <param name="entity">Entity delivered by the ORM</param>
        /// <returns>Converted entity</returns>
        public override EmployeeModel ModelBuilder(Employee entity) => new(entity);

        /// <summary>
        /// Changes the actual page of the paginator, invokes the rebuild of the query and the update of the list
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Domain.Components.Paginator.Page page) => BuildListAsync(ModelBuilder, page);

        /// <summary>
        /// Sorts the entire search list (<see cref="BaseViewListViewModel"/>) through a sortable field
        /// </summary>
        /// <param name="sortableField">Sortable field with the desired information. This method sets the direction of the sorter directions</param>
        public override void Sort(SortableField<Employee> sortableField)
        {
            // The true argument is passed on to the sorter with the chosen field, which sets the
            // direction of every sortable field.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            // No page is passed, so the sorted list is rebuilt without a page argument.
            BuildListAsync(ModelBuilder);
        }
    }
}
