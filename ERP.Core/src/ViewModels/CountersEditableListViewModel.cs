/*
 * Drives the counters list. The constructor wires a filter whose callback calls Filter, a query
 * over all counters, a sorter and a paginator, then builds the first page. Add, Edit and Delete
 * open windows or a confirmation dialog that are given this list, so it can be filtered again
 * after changes. Paging and sorting rebuild the list through ModelBuilder, which wraps each entity
 * in a CounterModel.
 */
using System.Collections.Generic;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Counters;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.Counters;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// List of the document counters: add, edit and delete them, 15 a page, by code.
    /// </summary>
    public class CountersEditableListViewModel : BaseEditableListViewModel<CounterModel, Counter>
    {
        public CountersEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new CountersFilterViewModel(() => Filter());
            IQueryBuilder<Counter> queryBuilder = new QueryBuilder<Counter>(DbContext.Counters);
            // The default where clause is always true, so no counter is excluded before the filter
            // applies.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<Counter>> sortableFields = new List<SortableField<Counter>>
            {
                new SortableField<Counter>(counter => counter.Code, (int)SortDirection.Ascending),
                new SortableField<Counter>(counter => counter.Description),
                new SortableField<Counter>(counter => counter.Prefix),
                new SortableField<Counter>(counter => counter.NextAvailableNumber)
            };
            ISorter<Counter> sorter = new Sorter<Counter>(sortableFields);

            // Shows 15 rows a page, using the query and sorter built above.
            Paginator = new Paginator<Counter>(queryBuilder, 15, 7, sorter);

            BuildListAsync(ModelBuilder);
        }

        public override CounterModel ModelBuilder(Counter entity) => new CounterModel(entity);

        public override void Add(object param)
        {
            // Opens the add window on a model wrapping a new, empty Counter entity.
            WindowsManager.OpenWindow(new AddWindow(new CounterAdd(this, new CounterModel(new Counter())), false), "Counters.CounterAdd.Title.Label");
        }

        public override void Edit(CounterModel model)
        {
            // Passes the counter's id, not the model, to the edit control.
            WindowsManager.OpenWindow(new EditWindow(new CounterEdit(this, model.Entity.Id), false), "Counters.CounterEdit.Title.Label");
        }

        public override void Delete(CounterModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new CounterDeleteViewModel(this, model)
            }));
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base class runs, opens a fresh CountersEditableList in a separate
            // maximized window that is not sized to its content.
            DynaWindow window = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new CountersEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Counters.Text");
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Counter> sortableField)
        {
            // Updates the directions on the sorter, then rebuilds the list without passing a page,
            // unlike ChangePage.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
