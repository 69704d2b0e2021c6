/*
 * Lists the actual-duration entries of project rows, fifteen to a page and sortable by column, and
 * opens edit and delete-confirmation dialogs for a chosen entry. Its query starts with no
 * conditions of its own, so a caller narrows it and triggers the first load. After that, page
 * changes and sorts rebuild the list through the paginator.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;


namespace ERP.Core.ViewModels
{
    public class ProjectRowActualDurationsEditableListViewModel : BaseEditableListViewModel<ProjectRowActualDurationModel, ProjectRowActualDuration>
    {
        public ProjectRowActualDurationsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // No default condition is added here, unlike the project results list, so until a
            // caller adds one the query spans every duration entry.
            var queryBuilder = new QueryBuilder<ProjectRowActualDuration>(DbSet);

            // Six fields for six header columns; the two null selectors fill the positions of
            // columns with no value to sort by, which keeps the later fields on their own columns.
            var sortableFields = new List<SortableField<ProjectRowActualDuration>>
            {
                new SortableField<ProjectRowActualDuration>(entity => entity.EmployeeId, 0, 0),
                new SortableField<ProjectRowActualDuration>(entity => entity.StartTime, 1, 0),
                new SortableField<ProjectRowActualDuration>(entity => null, 0, 0),
                new SortableField<ProjectRowActualDuration>(entity => entity.EndTime, 0, 0),
                new SortableField<ProjectRowActualDuration>(entity => null, 0, 0),
                new SortableField<ProjectRowActualDuration>(entity => entity.Duration, 0, 0)
            };

            var sorter = new Sorter<ProjectRowActualDuration>(sortableFields);
            // Unlike the project results list, nothing is loaded in the constructor; rows appear
            // only after a page change or sort, or are added by hand.
            Paginator = new Paginator<ProjectRowActualDuration>(queryBuilder, 15, 7, sorter);
        }

        public override ProjectRowActualDurationModel ModelBuilder(ProjectRowActualDuration entity)
        {
            return new ProjectRowActualDurationModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(ProjectRowActualDurationModel model)
        {
            // The entry is edited in a dialog whose view model is given this list along with the
            // model.
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.ProjectRowActualDurations.ProjectRowActualDurationEdit { DataContext = new ProjectRowActualDurationEditViewModel(this, model) }), string.Empty);
        }

        public override void Delete(ProjectRowActualDurationModel model)
        {
            ShowDialog(UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Dialogs.ConfirmDeletionDialog { DataContext = new ProjectRowActualDurationDeleteViewModel(this, model) }), string.Empty);
        }

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<ProjectRowActualDuration> sortableField)
        {
            // The clicked field's direction is set on the shared sorter first, then the list is
            // rebuilt with no page given, so the rebuild reads the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
