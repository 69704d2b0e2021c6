using System.Linq.Expressions;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for the <see cref="ApplicationFunctionalitiesEditableListViewModel"/>
    /// </summary>
    public class ApplicationFunctionalitiesEditableListViewModel : BaseEditableListViewModel<ApplicationFunctionalityModel, ApplicationFunctionality>
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="ApplicationFunctionalitiesEditableListViewModel"/>
        /// </summary>
        /// <param name="shouldPaginate"></param>
        /// <returns></returns>
        public ApplicationFunctionalitiesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The query reads from the base class DbSet, so the list always follows the entity set
            // the base exposes.
            IQueryBuilder<ApplicationFunctionality> queryBuilder = new QueryBuilder<ApplicationFunctionality>(DbSet);
            // An always-true default clause keeps the default where list non-empty, so the filter
            // has a baseline to reset to.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<ApplicationFunctionality>> sortableFields = new();
            // The list is sorted by name by default; the numeric arguments are passed to
            // SortableField as given.
            sortableFields.Add(new SortableField<ApplicationFunctionality>(entity => entity.Name, 1, 0));

            Paginator = new Paginator<ApplicationFunctionality>(queryBuilder, sorter: new Sorter<ApplicationFunctionality>(sortableFields));

            // The constructor builds the list synchronously, unlike the filter, paging and sort
            // paths, which use BuildListAsync.
            BuildList(ModelBuilder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Model builder for <see cref="ApplicationFunctionalityModel"/>
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override ApplicationFunctionalityModel ModelBuilder(ApplicationFunctionality entity)
        {
            return new ApplicationFunctionalityModel(entity);
        }

        /// <summary>
        /// Add an entity
        /// </summary>
        public override void Add(object param)
        {
        }

        /// <summary>
        /// Edit an entity
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(ApplicationFunctionalityModel model)
        {
        }

        /// <summary>
        /// Delete an entity
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(ApplicationFunctionalityModel model)
        {
        }

        /// <summary>
        /// Filter the model list, resets the paginator
        /// </summary>
        public override void Filter()
        {
            // Defaults are reset first so clauses from the previous filter do not pile up with the
            // new ones.
            Paginator.QueryBuilder.ResetDefaults();

            List<Expression<Func<ApplicationFunctionality, bool>>> whereExpressions = new();
            Page? page = null;

            if (!String.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on single spaces means two spaces in a row give an empty term, which
                // matches every name.
                string[] mixedFilters = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilters)
                {
                    // Each term adds its own clause, so a name must contain every word typed. For
                    // example, "steel beam" only keeps names holding both "steel" and "beam".
                    Expression<Func<ApplicationFunctionality, bool>> expression = entity => entity.Name.Contains(mixedFilter);
                    whereExpressions.Add(expression);
                }

                // A new filter string jumps back to the first page, since the old page number may
                // lie past the end of the smaller result. With an empty filter, page stays null.
                page = Page.FirstPage;
            }

            BuildListAsync(
                ModelBuilder,
                page,
                whereExpressions
            );
        }

        /// <summary>
        /// Paginates the model list
        /// </summary>
        /// <param name="page"></param>
        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Sorts the entire model list together with the pagination
        /// </summary>
        /// <param name="sortableField"></param>
        public override void Sort(SortableField<ApplicationFunctionality> sortableField)
        {
            // Only the direction of the chosen field is changed; the rebuild is called without a
            // page.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
