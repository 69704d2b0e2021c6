/*
 * Anilox types list screen. It builds a sorted, paged query over the anilox types that are not
 * deleted, and opens the add, edit, view and delete-confirmation windows with this list as their
 * parent. The delete dialog re-filters the list when it is done.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.AniloxTypes;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.AniloxTypes
{
    /// <summary>
    /// List screen for anilox types, with filter, sort and paging.
    /// </summary>
    public class AniloxTypesEditableListViewModel : BaseEditableListViewModel<AniloxTypeModel, AniloxType>
    {
        public AniloxTypesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter calls back into Filter, so changing the filter runs the paged query
            // again.
            FilterViewModel = new AniloxTypesFilterViewModel(() => Filter());

            IQueryBuilder<AniloxType> queryBuilder = new QueryBuilder<AniloxType>(DbContext.AniloxTypes, null, null, null, null);

            // Every anilox type not deleted is listed when no filter is set.
            queryBuilder.DefaultWhereExpressions.Add(entity => !entity.IsDeleted);

            // Code starts sorted; the others can be sorted on.
            List<SortableField<AniloxType>> sortableFields = new List<SortableField<AniloxType>>
            {
                new SortableField<AniloxType>(entity => entity.Code, 1),
                new SortableField<AniloxType>(entity => entity.Description, 0),
                new SortableField<AniloxType>(entity => entity.NominalValue, 0),
                new SortableField<AniloxType>(entity => entity.RealValue, 0),
            };

            // The paginator takes both the query builder and the sorter, so filtering, sorting and
            // paging all apply to the same query.
            Paginator = new Paginator<AniloxType>(queryBuilder, 15, 7, new Sorter<AniloxType>(sortableFields));

            // Loads the first page, turning each entity into a row through ModelBuilder.
            BuildListAsync(ModelBuilder);
        }

        public override AniloxTypeModel ModelBuilder(AniloxType entity)
        {
            return new AniloxTypeModel(entity);
        }

        public override void Add(object param)
        {
            // The add form gets a model over a new, empty AniloxType and this list, so it can
            // reach back to the list.
            WindowsManager.OpenWindow(new AddWindow(new AniloxTypeAdd(this, new AniloxTypeModel(new AniloxType())), false), "AniloxTypes.AniloxTypeAdd.Title.Label");
        }

        public override void Edit(AniloxTypeModel model)
        {
            // The record is reloaded by Id inside the edit form.
            WindowsManager.OpenWindow(new EditWindow(new AniloxTypeEdit(this, model.Entity.Id), false), "AniloxTypes.AniloxTypeEdit.Title.Label");
        }

        public override void View(AniloxTypeModel model)
        {
            // Viewing reuses the edit form, loaded by Id, inside a ViewWindow instead of an
            // EditWindow.
            WindowsManager.OpenWindow(new ViewWindow(new AniloxTypeEdit(this, model.Entity.Id), false), "AniloxTypes.AniloxTypeEdit.Title.Label");
        }

        public override void Delete(AniloxTypeModel model)
        {
            // The confirmation dialog gets a delete view model bound to this list, which calls
            // Filter once the delete is done.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new AniloxTypeDeleteViewModel(this, model) }), string.Empty);
        }
    }
}
