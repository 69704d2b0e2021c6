/*
 * Drives a search list of problems. InitializeViewModel builds a filter view model whose callback
 * runs Filter, and a paginator over the Problems set that eager-loads the Machine, MachineSection,
 * Solution and Intervention navigations. ModelBuilder wraps each loaded entity in a ProblemModel
 * row, and GetSearchListWindow shows the rows in a ProblemsSearchList bound to this view model.
 * Sort changes the sorter and then rebuilds the rows, and CanOpenWindow refuses every row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Problems;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows;
using static ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow;

namespace ERP.Core.ViewModels
{
    public class ProblemsSearchListViewModel : BaseSearchListViewModel<ProblemModel, Problem>
    {   
        public ProblemsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {

        }

        public ProblemsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambda defers the call, so Filter runs only when the filter view model invokes
            // it and not while this method is running.
            FilterViewModel = new ProblemsFilterViewModel(() => Filter());

            var includeExpressions = new List<string> { "Machine", "MachineSection", "Solution", "Intervention" };
            IQueryBuilder<Problem> queryBuilder = new QueryBuilder<Problem>(DbContext.Problems, includes: includeExpressions);
            // This predicate is true for each problem, so it removes nothing from the query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Title is the only field given an initial direction, Ascending with 0 as third
            // argument, so the list starts in title order; the other four fields start unsorted.
            List<SortableField<Problem>> sortableFields = new List<SortableField<Problem>>
            {
                new SortableField<Problem>(entity => entity.Title, SortDirection.Ascending, 0),
                new SortableField<Problem>(entity => entity.Description, SortDirection.None),
                new SortableField<Problem>(entity => entity.Machine.Description, SortDirection.None),
                new SortableField<Problem>(entity => entity.MachineSection.Name, SortDirection.None),
                new SortableField<Problem>(entity => entity.UserId.ToString(), SortDirection.None),
            };
            Sorter<Problem> sorter = new Sorter<Problem>(sortableFields);

            // The paginator holds the query builder and the sorter, and Sort later reaches the
            // sorter through Paginator.Sorter.
            Paginator = new Paginator<Problem>(queryBuilder, 5, 7, sorter);
        }

        public override ProblemModel ModelBuilder(Problem entity)
        { 
            return new ProblemModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new ProblemsSearchList
            {
                DataContext = this,
            });
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The base class disposes first, and the local flag is then set so a second call finds it
        /// true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion

        /// <summary>
        /// Returns false for every model, whatever the row holds.
        /// </summary>
        public override bool CanOpenWindow(ProblemModel model)
        {
            return false;
        }

        public override void Sort(SortableField<Problem> sortableField)
        {
                // The clicked field is passed with true, then the rows are rebuilt through
                // ModelBuilder so they show the new order; the returned task is not waited on.
                Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
                BuildListAsync(ModelBuilder);
        }
    }

    
}
