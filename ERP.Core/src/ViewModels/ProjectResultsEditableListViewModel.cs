/*
 * Drives the paged, sortable, filterable list of project results and opens the add, edit and
 * delete dialogs for it. The constructor wires a query builder over the ProjectResults set and a
 * sorter into a paginator. Filtering, paging and sorting each rebuild the list through
 * BuildListAsync. Dialogs receive this instance, so their view models can call Filter on it after
 * a change.
 */
using System;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ProjectResults;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class ProjectResultsEditableListViewModel : BaseEditableListViewModel<ProjectResultModel, ProjectResult>
    {
        public ProjectResultsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            var queryBuilder = new QueryBuilder<ProjectResult>(DbContext.ProjectResults);
            // An always-true default condition, so with no filter text every project result is
            // selected.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<ProjectResult>>
            {
                new SortableField<ProjectResult>(entity => entity.Code, 0, 0),
                new SortableField<ProjectResult>(entity => entity.Description, 1, 0),
                new SortableField<ProjectResult>(entity => entity.StatusIdComboBoxItem.Name, 0, 0)
            };

            var sorter = new Sorter<ProjectResult>(sortableFields);
            Paginator = new Paginator<ProjectResult>(queryBuilder, 15, 7, sorter);
            BuildListAsync(ModelBuilder);
        }

        public override ProjectResultModel ModelBuilder(ProjectResult entity)
        {
            return new ProjectResultModel(entity);
        }

        public override void Add(object param)
        {
            // Re-evaluates whether the clear-filter command can run, then opens the add dialog
            // with a new empty model.
            ClearFilterCommand.RaiseCanExecuteChanged();
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProjectResultAdd(this, new ProjectResultModel())), string.Empty);
        }

        public override void Edit(ProjectResultModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProjectResultEdit(this, model)), string.Empty);
        }

        public override void Delete(ProjectResultModel model)
        {
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new ProjectResultDeleteViewModel(this, model) }), string.Empty);
        }

        public override void Filter()
        {
            // Resets the query builder before the conditions for the current words are built.
            Paginator.QueryBuilder.ResetDefaults();
            var mixedFilter = new List<System.Linq.Expressions.Expression<Func<ProjectResult, bool>>>();

            Page currentPage = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each space-separated word becomes its own condition that matches when Code,
                // Description or the status name contains it; for example "open pump" yields one
                // expression for "open" and one for "pump". The foreach variable is fresh on each
                // iteration, so each lambda keeps its own word.
                var mixedFilterStringWords = FilterModel.MixedFilterString.Split(' ');

                foreach (var word in mixedFilterStringWords)
                {
                    System.Linq.Expressions.Expression<Func<ProjectResult, bool>> filter = entity =>
                        entity.Code.Contains(word) 
                        || entity.Description.Contains(word) 
                        || entity.StatusIdComboBoxItem.Name.Contains(word);

                    mixedFilter.Add(filter);
                }

                // A non-empty filter jumps back to the first page; with empty text the page stays
                // null and the condition list is empty.
                currentPage = Page.FirstPage;
            }

            BuildListAsync(entity => new ProjectResultModel(entity), currentPage, mixedFilter);
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<ProjectResult> sortableField)
        {
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            // Only the sort direction changes here; no page or filter list is passed to the
            // rebuild.
            BuildListAsync(ModelBuilder);
        }
    }
}
