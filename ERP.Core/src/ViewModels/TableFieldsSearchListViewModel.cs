/*
 * Backs a window for searching and picking table fields. InitializeViewModel builds a query over
 * TableFields that includes each field's Table, four ascending sortable columns and a paginator.
 * ModelBuilder wraps each entity in a TableFieldModel. GetSearchListWindow hosts a
 * TableFieldsSearchList view bound to this instance, and CanOpenWindow returns false for every
 * model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TableFields;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class TableFieldsSearchListViewModel : BaseSearchListViewModel<TableFieldModel, TableField>
    {
        public TableFieldsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow, true)
        {
        }
        public TableFieldsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The Table navigation is passed to the query builder as an include, matching the
            // Table.Name sort column.
            List<string> includes = new()
            {
                "Table"
            };

            IQueryBuilder<TableField> queryBuilder = new QueryBuilder<TableField>(DbContext.TableFields, null, null, null, includes);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<TableField>> sortableFields = new()
            {
                new SortableField<TableField>(entity => entity.Name, SortDirection.Ascending),
                new SortableField<TableField>(entity => entity.Table.Name, SortDirection.Ascending),
                new SortableField<TableField>(entity => entity.NameResourceKey, SortDirection.Ascending),
                new SortableField<TableField>(entity => entity.IsVirtualized.ToString(), SortDirection.Ascending)
            };
            Sorter<TableField> sorter = new Sorter<TableField>(sortableFields);

            Paginator = new Paginator<TableField>(queryBuilder, 5, 7, sorter);
        }

        public override TableFieldModel ModelBuilder(TableField entity)
        {
            return new TableFieldModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new TableFieldsSearchList { DataContext = this });
        }

        #region IDisposable Members

        //Protected implementation of Dispose pattern
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// The base is disposed on every call; disposedValue only records that disposal has
        /// happened.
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

        public override bool CanOpenWindow(TableFieldModel model)
        {
            return false;
        }
        /// <summary>
        /// Updates the chosen column's direction on the paginator's sorter, then reloads without a
        /// page argument.
        /// </summary>
        public override void Sort(SortableField<TableField> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
    }
}
