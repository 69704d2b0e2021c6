/*
 * Lists IterType rows with paging, sorting and free-text filtering. The constructor wires a query
 * builder over DbSet, a sorter over three fields and a paginator, then builds the first list.
 * Filter turns each space-separated word of FilterModel.MixedFilterString into a predicate over
 * Code, Description and the related Table's Name, and passes those predicates to BuildListAsync.
 * Sort changes field directions and rebuilds. Add, edit and delete open dialogs bound to this
 * list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.IterTypes;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class IterTypesEditableListViewModel : BaseEditableListViewModel<IterTypeModel,IterType>, IEditableListViewModel<IterTypeModel, IterType>
    {
        public IterTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            IQueryBuilder<IterType> QueryBuilder = new QueryBuilder<IterType>(DbSet);
            // The always-true default predicate matches every row, so the unfiltered list contains
            // all IterTypes.
            QueryBuilder.DefaultWhereExpressions.Add(entity => true);

            var SortableFields = new List<SortableField<IterType>>()
            {
                new SortableField<IterType>(entity => entity.Code,SortDirection.Ascending,0),
                new SortableField<IterType>(entity => entity.Description,SortDirection.Ascending,1),
                new SortableField<IterType>(entity => entity.Table.Name,SortDirection.Ascending,0),
            };

            var sorter = new Sorter<IterType>(SortableFields);

            var paginator = new Paginator<IterType>(QueryBuilder, 15, 7, sorter);

            this.Paginator = paginator;

            // The list loads as soon as the view model is constructed, after Paginator has been
            // set.
            BuildListAsync(ModelBuilder);
        }

        public override IterTypeModel ModelBuilder(IterType entity)
        {
            return new IterTypeModel(entity);
        }

        public override void Add(object param)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new IterTypeAdd(this, new IterTypeModel())), string.Empty);
        }

        public override void Edit(IterTypeModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new IterTypeEdit(this, model)), string.Empty);
        }

        public override void Delete(IterTypeModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new IterTypeDeleteViewModel(this, model) }), string.Empty);
        }

        public override void Filter()
        {
            Paginator.QueryBuilder.ResetDefaults();

            List<System.Linq.Expressions.Expression<System.Func<IterType, bool>>> Expressions = new List<System.Linq.Expressions.Expression<System.Func<IterType, bool>>>();
            Page Page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Split(' ') makes one predicate per word: "abc 12" gives two predicates, one
                // matching rows whose Code, Description or Table.Name contains "abc" and one doing
                // the same for "12". Two spaces in a row yield an empty word that still adds a
                // predicate.
                string[] fils = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in fils)
                {
                    // Each iteration captures its own mixedFilter, so every expression keeps its
                    // own word.
                    System.Linq.Expressions.Expression<System.Func<IterType, bool>> filter = entity => (entity.Code.Contains(mixedFilter)
                                        || entity.Description.Contains(mixedFilter)
                                        || entity.Table.Name.Contains(mixedFilter));

                    Expressions.Add(filter);
                }

                // With filter text the list restarts at Page.FirstPage; with none, Page stays null
                // and the expression list stays empty.
                Page = Page.FirstPage;
            }

            BuildListAsync(IterType => { return new IterTypeModel(IterType); }, Page, Expressions);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<IterType> sortableField)
        {
            // The sorter's field directions are updated before the rebuild, so the new list uses
            // them.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            BuildListAsync(ModelBuilder);
        }
    }
}
