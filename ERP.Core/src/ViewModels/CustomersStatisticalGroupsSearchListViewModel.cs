/*
 * Search list for customer statistical groups. InitializeViewModel creates the filter view model,
 * a query over DbContext.CustomersStatisticalGroups that includes each group's father and
 * children, a sorter on code, description and father description, and the paginator that runs the
 * query. Sort and the filter callback both reload the list through the base class.
 * GetSearchListWindow creates the view with this instance as its DataContext. CanOpenWindow
 * returns false for every model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersStatisticalGroups;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class CustomersStatisticalGroupsSearchListViewModel : BaseSearchListViewModel<CustomersStatisticalGroupModel, CustomersStatisticalGroup>
    {
        // To detect redundant calls
        private bool disposedValue = false;
        #region Constructors
        public CustomersStatisticalGroupsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {

        }
        public CustomersStatisticalGroupsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {

        }
        #endregion Constructors

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {


            // The filter view model calls back into this list's Filter method when its criteria
            // change.
            FilterViewModel = new CustomersStatisticalGroupsFilterViewModel(() => Filter());

            // The related group names are built with nameof, so renaming those properties also
            // updates the include paths. The father and the children are loaded together with each
            // row.
            List<string> includes = new List<string>() { nameof(CustomersStatisticalGroup.FatherCustomersStatisticalGroup), nameof(CustomersStatisticalGroup.ChildrenCustomersStatisticalGroups) };

            //Query Def
            IQueryBuilder<CustomersStatisticalGroup> queryBuilder = new QueryBuilder<CustomersStatisticalGroup>(DbContext.CustomersStatisticalGroups, null, null, null, includes);
            // This default condition is true for every group, so before any filter is applied the
            // query returns all rows.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            //INIT SORTER
            List<SortableField<CustomersStatisticalGroup>> sortableFields = new List<SortableField<CustomersStatisticalGroup>>
            {
                new SortableField<CustomersStatisticalGroup>(entity => entity.Code, 0, 0),
                new SortableField<CustomersStatisticalGroup>(entity => entity.Description, 1, 0),
                new SortableField<CustomersStatisticalGroup>(entity => entity.FatherCustomersStatisticalGroup.Description, 0, 0)
            };

            // The sorter and the query builder are passed to the paginator, which from then on
            // runs the query in the chosen order.
            Sorter<CustomersStatisticalGroup> sorter = new Sorter<CustomersStatisticalGroup>(sortableFields);
            //INIT PAGINATOR
            Paginator = new Paginator<CustomersStatisticalGroup>(queryBuilder, 15, 7, sorter);

        }

        public override CustomersStatisticalGroupModel ModelBuilder(CustomersStatisticalGroup entity)
        {
            return new CustomersStatisticalGroupModel(entity);
        }

        /// <summary>
        /// Builds a new view on each call and binds it to this view model before wrapping it in a
        /// SearchListWindow.
        /// </summary>
        public override SearchListWindow GetSearchListWindow()
        {
            CustomersStatisticalGroupsSearchList customersStatisticalGroup = new CustomersStatisticalGroupsSearchList();
            customersStatisticalGroup.DataContext = this;

            SearchListWindow searchListWindows = new SearchListWindow(customersStatisticalGroup);
            return searchListWindows;
        }


        #region IDisposable Support

        /// <summary>
        /// The base class is disposed first, and then the flag is set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }

        }

        #endregion IDisposable Support
        #endregion

        public override bool CanOpenWindow(CustomersStatisticalGroupModel model)
        {
            return false;
        }

        /// <summary>
        /// The chosen field's direction is updated in the paginator's sorter before the list is
        /// rebuilt. BuildListAsync is called without being awaited, so Sort returns before the
        /// rebuild finishes.
        /// </summary>
        public override void Sort(SortableField<CustomersStatisticalGroup> sortableField  )
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        private void ApplyFilter()
        {
            Filter();
        }
    }
}
