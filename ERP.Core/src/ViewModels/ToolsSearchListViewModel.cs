/*
 * Supplies the search-list picker for tools. InitializeViewModel wires a filter view model whose
 * callback re-runs Filter. It builds an unrestricted query over the Tools set and hands it, with a
 * sorter, to the Paginator that the base class pages through. ModelBuilder turns each fetched Tool
 * into a ToolModel, and GetSearchListWindow shows this view model inside a ToolsSearchList. Sort
 * changes the sorter's directions before rebuilding the list.
 */
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Tools;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class ToolsSearchListViewModel : BaseSearchListViewModel<ToolModel, Tool>
    {
        private bool disposedValue;

        public ToolsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }

        public ToolsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }

#region METHODS

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new ToolsFilterViewModel(() =>
            {
                Filter();
            });
            IQueryBuilder<Tool> builder = new QueryBuilder<Tool>(DbContext.Tools);

            // The always-true predicate adds no restriction, so every Tool row is eligible and
            // only the filter view model narrows the results.
            builder.DefaultWhereExpressions.Add(entity => true);

            // Code starts ascending, so the first load is ordered by code; the other fields have
            // no direction until Sort sets one.
            List<SortableField<Tool>> sortableFields = new List<SortableField<Tool>>
            {
                new SortableField<Tool>(entity => entity.Code, (int)SortDirection.Asc),
                new SortableField<Tool>(entity => entity.Description1, (int)SortDirection.None),
                new SortableField<Tool>(entity => entity.Description2, (int)SortDirection.None),
                new SortableField<Tool>(entity => entity.Description3, (int)SortDirection.None),
                new SortableField<Tool>(entity => entity.Id, (int)SortDirection.None),

            };

            var sorter = new Sorter<Tool>(sortableFields);

            Paginator = new Paginator<Tool>(builder, 5, 7, sorter);
        }

        /// <summary>
        ///     Realização da passagem da entidade para modelo
        /// </summary>
        /// <param name="entity"></param>
        public override ToolModel ModelBuilder(Tool entity)
        {
            return new ToolModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new ToolsSearchList { DataContext = this });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        /// <summary>
        /// Returns false for every model, so no item in this list opens a window of its own.
        /// </summary>
        public override bool CanOpenWindow(ToolModel model)
        {
            return false;
        }

        /// <summary>
        ///     Método para a ordenação
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<Tool> sortableField)
        {
            // The sorter's directions are updated first so that the rebuild below queries with the
            // new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion METHODS
    }
}
