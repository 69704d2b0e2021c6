/*
 * Serves the activity list: it pages and sorts Activity rows through a query builder, sorter and
 * paginator wired up in the constructor, wraps each entity in an ActivityModel, and opens dialogs
 * for adding, editing and deleting. Each dialog receives this list view model, so the add, edit
 * and delete view models can call back into it after they finish. Page changes rebuild the list
 * through BuildListAsync, using ModelBuilder to convert entities.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Activities;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class ActivitiesEditableListViewModel : BaseEditableListViewModel<ActivityModel, Activity>, IEditableListViewModel<ActivityModel, Activity>
    {
        public ActivitiesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Queries start from the context's Activities set, and this builder is handed to the
            // paginator below.
            IQueryBuilder<Activity> QueryBuilder = new QueryBuilder<Activity>(DbContext.Activities);

            // Two of the sort keys reach through navigation properties, Department.Description and
            // ActivityStatus.Description, so sorting on them orders rows by the related record's
            // text.
            var SortableFields = new List<SortableField<Activity>>()
            {
                new SortableField<Activity>(entity => entity.Code,0),
                new SortableField<Activity>(entity => entity.Title,1),
                new SortableField<Activity>(entity => entity.EstimatedDuration,0),
                new SortableField<Activity>(entity => entity.Department.Description,0),
                new SortableField<Activity>(entity => entity.EmployeeId,0),
                new SortableField<Activity>(entity => entity.Description,0),
                new SortableField<Activity>(entity => entity.ActivityStatus.Description,0)
            };

            var sorter = new Sorter<Activity>(SortableFields);

            var paginator = new Paginator<Activity>(QueryBuilder, 15, 7, sorter);

            this.Paginator = paginator;
        }

        /// <summary>
        /// Passed to BuildListAsync as the converter from each loaded Activity to its model.
        /// </summary>
        public override ActivityModel ModelBuilder(Activity entity)
        {
            return new ActivityModel(entity);
        }

        public override void Add(object param)
        {
            ActivityModel activityModel = new ActivityModel();
            // The add dialog is bound to a fresh ActivityModel and to this list.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ActivityAdd(this, new ActivityModel())), string.Empty);
        }

        public override void Edit(ActivityModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ActivityEdit(this, model)), string.Empty);
        }

        public override void Delete(ActivityModel model)
        {
            // Deletion goes through a confirmation dialog whose view model holds this list and the
            // chosen model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new ActivityDeleteViewModel(this, model) }), string.Empty);
        }

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
            // Rebuilds the list for the requested page with the same entity-to-model converter.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<Activity> sortableField)
        {
        }
    }
}
