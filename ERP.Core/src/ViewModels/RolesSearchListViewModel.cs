using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The Search List Roles View Model
    /// </summary>
    public class RolesSearchListViewModel : BaseSearchListViewModel<RoleModel, Role>
    {
        /// <summary>
        /// Initializes the view model
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters">
        /// A value indicating whether the advanced filters should be loaded or not
        /// </param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Build the Generic Query
            var query = new QueryBuilder<Role>(
                DbSet,
                null,
                null,
                null);

            // Default where clauses for Filtering user's data
            query.DefaultWhereExpressions.Add(entity => true);

            // Name is the only sortable column, built with 1 as its second argument, which makes
            // it the initial sort.
            var sortableFields = new System.Collections.Generic.List<SortableField<Role>>()
            {
                new SortableField<Role>(entity => entity.Name, 1, 0)
            };

            var sorter = new Sorter<Role>(sortableFields);

            // Initialize Paginator with page size of 5 and 7 visible page buttons
            this.Paginator = new Paginator<Role>(query, 5, 7, sorter);
        }

        /// <summary>
        /// Role specific builder
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>Returns the model</returns>
        public override RoleModel ModelBuilder(Role entity)
        {
            return new RoleModel(entity);
        }

        /// <summary>
        /// Users role overrides the can open window method
        /// </summary>
        /// <param name="model">The model to open</param>
        /// <returns>Returns false as this will never open a window</returns>
        public override bool CanOpenWindow(RoleModel model)
        {
            // Roles are only picked from this list, so a row never opens a detail window.
            return false;
        }

        /// <summary>
        /// Changes the page of the list
        /// </summary>
        /// <param name="page">The page to get</param>
        public override void ChangePage(Page page)
        {
            // Reloads the list for the requested page with the current sort order.
            this.BuildListAsync(this.ModelBuilder, page);
        }

        /// <summary>
        /// Sorts the list by the given field
        /// </summary>
        /// <param name="sortableField">The field to sort by</param>
        public override void Sort(SortableField<Role> sortableField)
        {
            // The direction is changed first, then the list is rebuilt, because the sorter change
            // alone does not refresh the rows.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            // Need to reload
            this.BuildListAsync(this.ModelBuilder);
        }
    }
}
