using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel for displaying a list of editable Flutemachinecatalogcost records.
    /// Inherits from <see cref="BaseEditableListViewModel{FluteMachineCatalogCostModel, FluteMachineCatalogCost}"/>.
    /// </summary>
    /// <remarks>
    /// This class manages the display, filtering, sorting, and pagination of Flutemachinecatalogcost records in an editable list format.
    /// It uses a Paginator to handle the paging of records and supports filtering through a mixed filter expression.
    /// The default sorting is by the name of the cost.
    /// </remarks>
    public class FluteMachineCatalogCostsEditableListViewModel : BaseEditableListViewModel<FluteMachineCatalogCostModel, FluteMachineCatalogCost>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FluteMachineCatalogCostsEditableListViewModel"/> class.
        /// </summary>
        /// <param name="shouldPaginate">Indicates whether the list should support pagination.</param>
        public FluteMachineCatalogCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Create a query builder
            IQueryBuilder<FluteMachineCatalogCost> queryBuilder = new QueryBuilder<FluteMachineCatalogCost>(DbContext.FluteMachineCatalogCosts);

            // Set the default where expression to filter all entities
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Sort by the cost name
            List<SortableField<FluteMachineCatalogCost>> FluteMachineCatalogCostSortableFields = new List<SortableField<FluteMachineCatalogCost>>
            {
                new SortableField<FluteMachineCatalogCost>(entity => entity.CostIdComboBoxItem.Name, 1, 0)
            };

            // Create a Sorter with the sortable fields
            Sorter<FluteMachineCatalogCost> FluteMachineCatalogCostSorter = new Sorter<FluteMachineCatalogCost>(FluteMachineCatalogCostSortableFields);

            // Create a Paginator with the query builder
            Paginator = new Paginator<FluteMachineCatalogCost>(queryBuilder, 15, 7, FluteMachineCatalogCostSorter);
        }

        #endregion

        #region Method

        /// <summary>
        /// Builds a <see cref="FluteMachineCatalogCostModel"/> from a <see cref="FluteMachineCatalogCost"/> entity.
        /// </summary>
        /// <param name="entity">The <see cref="FluteMachineCatalogCost"/> entity to be converted into a model.</param>
        /// <returns>A <see cref="FluteMachineCatalogCostModel"/> instance.</returns>
        public override FluteMachineCatalogCostModel ModelBuilder(FluteMachineCatalogCost entity)
        {
            return new FluteMachineCatalogCostModel(entity);
        }

        /// <summary>
        /// Placeholder method for adding a new Flutemachinecatalogcost record.
        /// </summary>
        /// <param name="param">Parameters for adding a new Flutemachinecatalogcost record.</param>
        public override void Add(object param)
        {
        }

        /// <summary>
        /// Placeholder method for editing an existing Flutemachinecatalogcost record.
        /// </summary>
        /// <param name="model">The <see cref="FluteMachineCatalogCostModel"/> containing the data to be edited.</param>
        public override void Edit(FluteMachineCatalogCostModel model)
        {
        }

        /// <summary>
        /// Placeholder method for deleting a Flutemachinecatalogcost record.
        /// </summary>
        /// <param name="model">The <see cref="FluteMachineCatalogCostModel"/> representing the Flutemachinecatalogcost record to be deleted.</param>
        public override void Delete(FluteMachineCatalogCostModel model)
        {
        }

        /// <summary>
        /// Filters the list based on the provided filter model values.
        /// </summary>
        public override void Filter()
        {
            // Clears any where expressions left by an earlier filter, so successive filters
            // replace each other rather than pile up.
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<FluteMachineCatalogCost, bool>>> whereExpressions = new List<Expression<Func<FluteMachineCatalogCost, bool>>>();
            Page pageToSet = null;
            if (!String.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splits on single spaces, so "flute glue" becomes two terms that must both match;
                // doubled spaces give empty terms, and Contains("") matches every name.
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');
                foreach (string mixedFilter in mixedFilters)
                {
                    // Each term becomes its own expression capturing the loop variable; because C#
                    // 5 and later give foreach a fresh variable per pass, every expression keeps
                    // its own term.
                    Expression<Func<FluteMachineCatalogCost, bool>> whereExpression = entity => entity.CostIdComboBoxItem.Name.Contains(mixedFilter);
                    whereExpressions.Add(whereExpression);
                }
                // A new filter jumps back to the first page; with an empty filter the page is left
                // null so the current page is passed through unchanged.
                pageToSet = Page.FirstPage;
            }
            // An empty list of where expressions is passed when the filter is empty, which lists
            // every record once the defaults are reset.
            BuildListAsync((FluteMachineCatalogCost FluteMachineCatalogCost) => new FluteMachineCatalogCostModel(FluteMachineCatalogCost), whereExpressions: whereExpressions, page: pageToSet);
        }

        /// <summary>
        /// Changes the page of the list to the specified page.
        /// </summary>
        /// <param name="page">The page to change to.</param>
        public override void ChangePage(Page page)
        {
            // Rebuilds with the current sort and the where expressions held by the query builder,
            // only moving to the requested page.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Sorts the list by a specified column and direction.
        /// </summary>
        /// <param name="sortableField">The sortable field representing the column to sort and the direction.</param>
        public override void Sort(SortableField<FluteMachineCatalogCost> sortableField)
        {
            // Updates the sort direction before rebuilding; no page is passed, so the current page
            // position is kept as it stands.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
