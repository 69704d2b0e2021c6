/*
 * Builds the paged, sortable main list of flute calendars. The constructor connects a filter view
 * model, a query that eagerly loads supplier, machine and flute definition, and a paginator with
 * four sortable fields, then starts the first load. Add and Edit open non-modal windows; the edit
 * window receives only the Id and loads its own copy. Page changes and sorting both rebuild the
 * list through BuildListAsync with the same ModelBuilder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.FluteCalendars;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class FluteCalendarsEditableListViewModel: BaseEditableListViewModel<FluteCalendarModel, FluteCalendar>
    {
        #region Public
        public FluteCalendarsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever its criteria change.
            this.FilterViewModel = new FluteCalendarsFilterViewModel(() => this.Filter());

            // These navigation properties are eager-loaded because the sortable fields read
            // Supplier, Machine and FluteDefinition.
            List<string> includes = new List<string>()
            {
                "Supplier","Machine","FluteDefinition"
            };
            var queryBuilder = new Domain.Components.Queries.QueryBuilder<FluteCalendar>(DbContext.FluteCalendars,
              null, null, includes: includes);

            // A predicate that is always true, so the default query keeps every row.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The list shows 15 rows per page, and at most 7 page links are displayed.
            var paginator = new Paginator<FluteCalendar>(
                queryBuilder,
                pageSize: 15, pagesDisplayLimit: 7,
                sorter: new Domain.Components.Sorter.Sorter<FluteCalendar>(
                    new List<Domain.Components.Sorter.SortableField<FluteCalendar>>() {
                        new Domain.Components.Sorter.SortableField<
                                FluteCalendar>(x => x.Supplier.Name1, 1, 0),
                        new Domain.Components.Sorter.SortableField<
                                   FluteCalendar>(x => x.Machine.Description, 0, 0),
                        new Domain.Components.Sorter.SortableField<
                                FluteCalendar>(x => x.FluteDefinition.Code,0 , 0),
                        new Domain.Components.Sorter.SortableField<FluteCalendar>(
                            x => x.WeekDay, 0, 0)
                    })
            );
            this.Paginator = paginator;
            // Not awaited, so the constructor returns before the first page is built.
            this.BuildListAsync(this.ModelBuilder);
        }
        public override FluteCalendarModel ModelBuilder(FluteCalendar entity)
        {
            return new FluteCalendarModel(entity);
        }

        #endregion
        #region Base Overrides

        public override void Add(object param)
        {
            var addFluteCalendarWindow = new AddWindow(
                new FluteCalendarAdd(this, new FluteCalendarModel(new FluteCalendar())), false);
            // OpenWindow, not OpenWindowDialog, so the list stays usable while the add window is
            // open.
            WindowsManager.OpenWindow(addFluteCalendarWindow,
                "FluteCalendars.FluteCalendarAdd.Title.Label");
        }

        public override void Edit(FluteCalendarModel model)
        {
            // Only the Id is passed, so edits stay in the edit view model's own context until they
            // are saved.
            EditWindow editFluteCalendarWindow = new EditWindow(
                new FluteCalendarEdit(this, model.Entity.Id), false);

            WindowsManager.OpenWindow(editFluteCalendarWindow,
                   "FluteCalendars.FluteCalendarEdit.Title.Label");
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // The base behaviour runs first. A new maximized window then hosts a separate
            // FluteCalendarsEditableList.
            var yy = new Child(
                    ContentPresenterTemplate.BuildContentPresenterTemplate(
                        new FluteCalendarsEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(yy, "Views.MainWindow.Menu.Items.FluteCalendars.Text");
        }

        public override void ChangePage(Page page)
        {
            this.BuildListAsync(this.ModelBuilder, page);
        }

        public override void Sort(Domain.Components.Sorter.SortableField<FluteCalendar> sortableField)
        {
            // After the direction is set, the list is rebuilt with no page argument, unlike
            // ChangePage.
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            this.BuildListAsync(this.ModelBuilder);
        }
        /// <summary>
        /// Has no body, so deleting from this list has no effect.
        /// </summary>
        public override void Delete(FluteCalendarModel model)
        {
        }
        #endregion
    }
}
