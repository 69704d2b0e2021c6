/*
 * Search-list view model used to pick a check list. InitializeViewModel builds a filter view model
 * calling Filter, a query including machine, section and type, the same four-key sort as the main
 * check list grid and a paginator. GetSearchListWindow puts a CheckListsSearchList bound to this
 * very instance inside a SearchListWindow, so the window and this view model share filter and
 * results. Dispose calls the base first and then marks this instance disposed.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CheckLists;
using System.Collections.Generic;
using System.Windows.Controls;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;

namespace ERP.Core.ViewModels
{
    public class CheckListsSearchListViewModel : BaseSearchListViewModel<CheckListModel, CheckList>
    {
        private bool disposedValue;

        public CheckListsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        public CheckListsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterViewModel = new CheckListsFilterViewModel(() => Filter());

            List<string> includes = new List<string>() { "Machine", "MachineSection", "TypeIdComboBoxItem" };

            IQueryBuilder<CheckList> builder = new QueryBuilder<CheckList>(DbContext.CheckLists, null, null, null, includes);
            // The default condition lets every check list through; the filter view model adds any
            // narrowing.
            builder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<CheckList>> fields = new List<SortableField<CheckList>>();
            fields.Add(new SortableField<CheckList>(entity => entity.Machine.Code, direction: 1, priority: 0));
            fields.Add(new SortableField<CheckList>(entity => entity.MachineSection.Name, direction: 1, priority: 1));
            fields.Add(new SortableField<CheckList>(entity => entity.TypeIdComboBoxItem.Name, direction: 2, priority: 2));
            fields.Add(new SortableField<CheckList>(entity => entity.Description, direction: 1, priority: 3));

            // Same query and sort as the main list, but with 5 instead of 15 as the first
            // paginator number and without the rows' products included.
            Paginator = new Paginator<CheckList>(builder, 5, 7, new Sorter<CheckList>(fields));
        }

        public override CheckListModel ModelBuilder(CheckList entity)
        {
            return new CheckListModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            // Uses the parameterless constructor so no second view model is created; DataContext
            // is set right after it.
            return new SearchListWindow(new CheckListsSearchList { DataContext = this });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The flag only records disposal; base.Dispose is still called on every call.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
    }
}
