/*
 * Builds a paged, sortable list of flute recipe rows. The constructor wires a QueryBuilder over
 * the DbSet, with a default predicate that matches every row, into a Paginator whose sorter holds
 * a single field, Id. Filter resets the query defaults, jumps to the first page when a mixed
 * filter string is set, and passes its predicate list to BuildListAsync. ChangePage and Sort
 * rebuild the list with ModelBuilder. Delete opens a confirmation dialog, while Add and Edit have
 * empty bodies.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class FluteRecipeRowsEditableListViewModel : BaseEditableListViewModel<FluteRecipeRowModel, FluteRecipeRow>
    {
        #region Constructor

        public FluteRecipeRowsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<FluteRecipeRow>(DbSet);
            queryBuilder.DefaultWhereExpressions.Add(entity => true); // Questa lista di espressioni è utile quando voglio fare delle where di default. Se le si mette a null darà errore. Se non si vogliono where di default va messo semplicemente a default(Expression)
            // Id is the only sortable field and starts with its direction set to None.
            Paginator = new Paginator<FluteRecipeRow>(
                 queryBuilder,
                 15,
                 7,
                 new Sorter<FluteRecipeRow>(new List<SortableField<FluteRecipeRow>>()
                 {
                    new SortableField<FluteRecipeRow>(entity => entity.Id, 1, (int)SortDirection.None),
                 })
            );
        }


        #endregion

        #region Command Methods
        public override FluteRecipeRowModel ModelBuilder(FluteRecipeRow entity)
        {
            return new FluteRecipeRowModel(entity);
        }

        public override void Add(object param)
        {
            //add è inutile, lo uso quello in fluteRecipe add
        }
        public override void Edit(FluteRecipeRowModel model)
        {
        }
        public override void Delete(FluteRecipeRowModel model)
        {
            // The dialog's DataContext is a delete view model that receives this list and the row
            // model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new FluteRecipeRowDeleteViewModel(this, model) }));
        }

        public override void Filter()
        {
            // The query builder's defaults are reset before this call's predicates are collected.
            Paginator.QueryBuilder.ResetDefaults();
            var wherePredicates = new List<Expression<System.Func<FluteRecipeRow, bool>>>();
            // Stays null when the filter string is null or empty, and BuildListAsync then receives
            // null as the starting page. A non-empty string, such as "abc", sets it to the first
            // page.
            Page filterStartingPage = null;
            /// Imposto le regole di filtro
            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Splitting on a single space yields empty entries for repeated spaces. For
                // example, "a  b" gives "a", "" and "b".
                var mixedFilterWords = FilterModel.MixedFilterString.Split(' ');
                foreach (var filterWord in mixedFilterWords)
                {
                    /// Puoi filtrare per quello che vuoi qui, parti dalla stringa mixedFilter
                }
                filterStartingPage = Page.FirstPage;
            }

            // Rows are mapped with the same FluteRecipeRowModel constructor that ModelBuilder
            // uses. The starting page and the predicate list built above are passed along with it.
            BuildListAsync(FluteRecipeRow =>
                {
                    return new FluteRecipeRowModel(FluteRecipeRow);
                },
                filterStartingPage,
                wherePredicates
            );
        }

        public override void ChangePage(Page page)
        {
            // Rebuilds at the requested page without passing any predicate list.
            BuildListAsync(ModelBuilder, page);
        }


        public override void Sort(SortableField<FluteRecipeRow> sortableField)
        {
            // The chosen field's direction is changed in the sorter first, so the rebuilt list is
            // fetched in the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);
            BuildListAsync(ModelBuilder);
        }
        #endregion
    }
}
