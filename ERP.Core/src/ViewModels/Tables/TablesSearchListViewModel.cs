/*
 * Sets up the search list used to pick Table rows. InitializeViewModel wires a filter popup, a
 * query over DbContext.Tables, a sorter on Name and a Paginator. ModelBuilder turns each Table
 * entity into a TableModel and is passed to BuildListAsync whenever the list is rebuilt.
 * GetSearchListWindow hosts a TablesSearchList bound to this view model.
 */
using En = ERP.Core.Properties.Resources;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Tables;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Tables
{
    /// <summary>
    /// View model for pages that select Table objects.
    /// </summary>
    public class TablesSearchListViewModel : BaseSearchListViewModel<TableModel, Table>
    {
        #region CONSTRUCTORS & INITIALIZATION

        /// <param name="id">The id of the first entity to build the model list</param>
        /// <inheritdoc/>
        public TablesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        /// <inheritdoc/>
        public TablesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        /// <inheritdoc/>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambda lets the filter popup call back into this view model's Filter when
            // filtering occurs.
            FilterViewModel = new TablesFilterViewModel(() => Filter());
            var queryBuilder = new QueryBuilder<Table>(DbContext.Tables);
            // This condition is true for every entity, so the default query returns all tables and
            // only active filters narrow it.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            List<SortableField<Table>> sortableFields = new List<SortableField<Table>>() {
                new SortableField<Table>(entity => entity.Name, 1)};
            var sorter = new Sorter<Table>(sortableFields);

            // The paginator takes ownership of the query builder and sorter, which is why Sort
            // later reaches the sorter through Paginator.Sorter.
            Paginator = new Paginator<Table>(queryBuilder, 5, 7, sorter);
        }

        /// <inheritdoc/>
        public override TableModel ModelBuilder(Table entity)
        {
            return new TableModel(entity);
        }

        /// <inheritdoc/>
        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new TablesSearchList(this));
        }
        #endregion
        #region DISPOSING

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The flag only records that Dispose has run once; base disposal runs first on every
            // call.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        #endregion
        #region METHODS

        /// <summary>
        /// <inheritdoc/>
        /// <para>NOT IN USE</para>
        /// </summary>
        public override bool CanOpenWindow(TableModel model) { return false; }

        /// <inheritdoc/>
        public override void Sort(SortableField<Table> sortableField)
        {
            // The chosen field's direction is changed first, then the list is rebuilt through
            // ModelBuilder so the new order is shown.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
