/*
 * Lists work-order rows page by page for viewing and export, through a paginator that wraps a
 * query builder over the row set and a sorter. The constructor only sets up the paginator and
 * loads nothing; rows appear once Filter or ChangePage calls BuildListAsync. Filter turns the
 * search text into where expressions and rebuilds the list, while ChangePage rebuilds for the
 * requested page. Sort and View do nothing here.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.InterventionCheckListRows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paged read-only list of work-order rows with export turned on.
    /// </summary>
    public class InterventionRowsViewListViewModel : BaseViewListViewModel<InterventionRowModel, InterventionRow>
    {
        #region properties
        
        private InterventionModel _model;
        /// <summary>
        /// Hides the base Model with a work-order model and raises change notification under the
        /// same name, "Model".
        /// </summary>
        public new InterventionModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                // The name string must match the property name for bindings on Model to update.
                NotifyPropertyChanged("Model");
            }
        }

        public string BuilderFieldValueDetail { get; set; }

        public TransactionTypeModel TransactionTypeModel { get; set; }

        public override bool IsExportEnabled => true;

        #endregion
        #region Constructors
        /// <summary>
        /// Fifteen rows per page; no default where expression is added to the query builder here.
        /// </summary>
        public InterventionRowsViewListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // Query Builder
            var qb = new QueryBuilder<InterventionRow>(DbSet);

            // Basic Sort
            var sortableFields = new List<SortableField<InterventionRow>>{                new SortableField<InterventionRow>(entity => entity.Product.ProductCategory.Description, SortableField<InterventionRow>.OrderBy.Descending, 1),
                new SortableField<InterventionRow>(entity => entity.Product.Code, SortableField<InterventionRow>.OrderBy.Descending, 1),
                new SortableField<InterventionRow>(entity => entity.Quantity, SortableField<InterventionRow>.OrderBy.Ascending, 0),
                new SortableField<InterventionRow>(entity => entity.ValuePerUnit, SortableField<InterventionRow>.OrderBy.Ascending, 0)
            };

            // Category and code start descending with priority 1, quantity and value per unit
            // ascending with priority 0, and the sorter receives all four.
            var sorter = new Sorter<InterventionRow>(sortableFields);

            // Pagination
            this.Paginator = new Paginator<InterventionRow>(qb, 15, 7, sorter);


        }
        #endregion
        #region Methods

        public override InterventionRowModel ModelBuilder(InterventionRow entity)
        {
            return new InterventionRowModel(entity);
        }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            // Rebuilds through ModelBuilder for the requested page, passing no where expressions
            // of its own.
            this.BuildListAsync(this.ModelBuilder, page);
        }

        public override void Filter()
        {
            // Runs before the new expressions are built, so each search starts from the query
            // builder's defaults.
            Paginator.QueryBuilder.ResetDefaults();

            var whereExpressions = new List<System.Linq.Expressions.Expression<Func<InterventionRow, bool>>>();

            // Stays null on every path, including a new search, so BuildListAsync receives no
            // page.
            Domain.Components.Paginator.Page page = null;

            // Each space-separated word must match the product group, the product description or
            // the quantity text. All words must match.
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splits on single spaces, so "pump 2" gives two words; repeated spaces give empty
                // words, and Contains with an empty word matches any non-null text.
                var splittedMixedFilters = FilterModel.MixedFilterString.Split(' ');

                // Quantity is matched as text, so the word "5" also keeps rows with quantity 15 or
                // 50.
                foreach (var mixedFilter in splittedMixedFilters)
                {
                    // Setting Filter Expressions
                    System.Linq.Expressions.Expression<Func<InterventionRow, bool>> filterExpression = entity =>
                     entity.Product.ProductGroup.Description.Contains(mixedFilter)
                     || entity.Product.Description1.Contains(mixedFilter)
                     || entity.Quantity.ToString().Contains(mixedFilter);
                    whereExpressions.Add(filterExpression);
                }
            }

            // Build
            this.BuildListAsync(InterventionRow =>
           {
               // Builds the same model as ModelBuilder, given inline.
               return new InterventionRowModel(InterventionRow);
           }, page: page, whereExpressions: whereExpressions);
        }

        public override void View(InterventionRowModel model)
        {

        }

        /// <summary>
        /// Leaves the sorter unchanged and does not rebuild, so clicking a column keeps the current
        /// order.
        /// </summary>
        public override void Sort(SortableField<InterventionRow> sortableField)
        {
        }

       
        #endregion
    }
}
