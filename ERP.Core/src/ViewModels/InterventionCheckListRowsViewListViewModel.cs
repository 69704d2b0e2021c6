/*
 * Lists intervention checklist rows read-only, with paging, sorting and a free-text filter. The
 * constructor only sets up the query builder, sorter and paginator and does not load anything, so
 * rows appear once Filter, ChangePage or Sort calls BuildListAsync. Filter turns each
 * space-separated word into its own where-expression over several row fields.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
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
    public class InterventionCheckListRowsViewListViewModel : BaseViewListViewModel<InterventionCheckListRowModel, InterventionCheckListRow>
    {

        #region Commands
        private DelegateCommand _viewProblemCommand;
        public DelegateCommand ViewProblemCommand
        {
            get
            {
                // The command is created on first access and then reused. A parameter that is not
                // an InterventionCheckListRowModel reaches both delegates as null.
                return _viewProblemCommand ?? (_viewProblemCommand = new DelegateCommand(
                      param => ViewProblem(param as InterventionCheckListRowModel),
                      param => CanViewProblem(param as InterventionCheckListRowModel)));
            }
        }

        #endregion

        #region Properties
        public InterventionModel InterventionModel
        {
            get;
            set;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Unlike the deadlines list, no list is built here. The first build happens only when
        /// Filter, ChangePage or Sort is called.
        /// </summary>
        public InterventionCheckListRowsViewListViewModel(InterventionModel interventionModel = null, bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            InterventionModel = interventionModel;
            // Query Builder
            var qb = new QueryBuilder<InterventionCheckListRow>(DbSet);

            // Basic Sort
            var sortableFields = new List<SortableField<InterventionCheckListRow>>{                new SortableField<InterventionCheckListRow>(entity => entity.Description, SortableField<InterventionCheckListRow>.OrderBy.Ascending, 0),
                new SortableField<InterventionCheckListRow>(entity => entity.Product.ProductCategory.Description, SortableField<InterventionCheckListRow>.OrderBy.Ascending, 0),
                new SortableField<InterventionCheckListRow>(entity => entity.Product.Code, SortableField<InterventionCheckListRow>.OrderBy.Ascending, 0),
                new SortableField<InterventionCheckListRow>(entity => entity.Quantity, SortableField<InterventionCheckListRow>.OrderBy.Ascending, 0),
                new SortableField<InterventionCheckListRow>(entity => entity.Index, SortableField<InterventionCheckListRow>.OrderBy.Ascending, 1)
            };

            // Description, product category, product code and quantity sort ascending with 0, and
            // Index sorts ascending with 1.
            var sorter = new Sorter<InterventionCheckListRow>(sortableFields);

            // Pagination
            this.Paginator = new Paginator<InterventionCheckListRow>(qb, 15, 7, sorter);
        }
        #endregion


        #region Methods
        public override InterventionCheckListRowModel ModelBuilder(InterventionCheckListRow entity)
        {
            return new InterventionCheckListRowModel(entity);
        }

        public override void View(InterventionCheckListRowModel model)
        {
        }

        public bool CanViewProblem(InterventionCheckListRowModel model)
        {
            // Always false, so ViewProblemCommand is never enabled.
            return false;
        }

        public void ViewProblem(InterventionCheckListRowModel model)
        {
        }

        /// <summary>
        /// Rebuilds the list from FilterModel.MixedFilterString, starting from the query builder's
        /// reset defaults.
        /// </summary>
        public override void Filter()
        {
            // Reset paginator's query builder
            Paginator.QueryBuilder.ResetDefaults();

            var whereExpressions = new List<System.Linq.Expressions.Expression<Func<InterventionCheckListRow, bool>>>();

            // Stays null when there is no filter text. In that case BuildListAsync gets no
            // explicit page.
            Domain.Components.Paginator.Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splits on single spaces. For example, "valve 3" gives two tokens, each adding
                // its own expression. Repeated spaces give empty tokens, and those are added too.
                var splittedMixedFilters = FilterModel.MixedFilterString.Split(' ');

                foreach (var mixedFilter in splittedMixedFilters)
                {
                    // Setting Filter Expressions

                    System.Linq.Expressions.Expression<Func<InterventionCheckListRow, bool>> filterExpression = entity =>
                            entity.Index.ToString().Contains(mixedFilter)
                            || entity.Description.Contains(mixedFilter)
                            || entity.Product.ProductCategory.Description.Contains(mixedFilter)
                            || entity.Product.Code.Contains(mixedFilter)
                            || entity.Quantity.ToString().Contains(mixedFilter);

                    // Each foreach iteration has its own mixedFilter variable, so every expression
                    // keeps its own word rather than the last one.
                    whereExpressions.Add(filterExpression);
                }

                // Set the page
                page = Domain.Components.Paginator.Page.FirstPage;
            }

            // Build
            this.BuildListAsync(InterventionCheckListRow =>
           {
               return new InterventionCheckListRowModel(InterventionCheckListRow);
           }, page: page, whereExpressions: whereExpressions);
            ;
        }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            // Builds the requested page with ModelBuilder. No where-expressions are passed here.
            this.BuildListAsync(this.ModelBuilder, page);
        }

        public override void Sort(SortableField<InterventionCheckListRow> sortableField)
        {
            // The chosen field's direction is set on the paginator's sorter, passing true, before
            // the list is rebuilt.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            this.BuildListAsync(this.ModelBuilder);
        }
        #endregion
    }
}
