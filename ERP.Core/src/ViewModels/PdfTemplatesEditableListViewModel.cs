/*
 * Lists PDF templates in pages of 15, with their table and type loaded eagerly so they can be
 * shown and sorted. The constructor wires the filter, the query, the sorter and the paginator in
 * that order, then starts filling the list through ModelBuilder. Add, Edit and Delete open the
 * matching window or confirmation dialog, passing this list so those views can refresh it.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.PdfTemplates;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class PdfTemplatesEditableListViewModel : BaseEditableListViewModel<PdfTemplateModel, PdfTemplate>
    {
        public PdfTemplatesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever its criteria change.
            FilterViewModel = new PdfTemplatesFilterViewModel(Filter);

            // Table and TypeIdComboBoxItem are included because the sortable fields and the list
            // read through them.
            List<string> entitiesNameToDeepLoad = new() { "Table", "TypeIdComboBoxItem" };

            IQueryBuilder<PdfTemplate> queryBuilder = new QueryBuilder<PdfTemplate>(DbContext.PdfTemplates, includes: entitiesNameToDeepLoad);
            // This default condition lets every template through, so only the user's filters
            // narrow the list.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Name is the only field given a direction. The table name and type name are the other
            // sort choices.
            List<SortableField<PdfTemplate>> sortableFields = new()
            {
                new(entity => entity.Name, direction: 1),
                new(entity => entity.Table.Name),
                new(entity => entity.TypeIdComboBoxItem.Name),
            };

            ISorter<PdfTemplate> sorter = new Sorter<PdfTemplate>(sortableFields);

            // Each page holds 15 rows, so 40 templates give three pages of 15, 15 and 10.
            Paginator = new Paginator<PdfTemplate>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);

            // The list is filled from the first page, with each entity wrapped by ModelBuilder.
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Wraps each fetched entity in its model.
        /// </summary>
        public override PdfTemplateModel ModelBuilder(PdfTemplate entity) => new(entity);

        /// <summary>
        /// Adding starts from a fresh, empty PdfTemplate.
        /// </summary>
        public override void Add(object param) => WindowsManager.OpenWindow(new AddWindow(new PdfTemplateAdd(this, new PdfTemplateModel(new PdfTemplate()))), "PdfTemplates.PdfTemplateAdd.Title.Label");
        /// <summary>
        /// Edit passes only the Id, so the edit view model reloads the template itself.
        /// </summary>
        public override void Edit(PdfTemplateModel model) => WindowsManager.OpenWindow(new EditWindow(new PdfTemplateEdit(this, model.Entity.Id)), "PdfTemplates.PdfTemplateEdit.Title.Label");
        /// <summary>
        /// The confirmation dialog is bound to a delete view model for the chosen template and is
        /// shown with an empty title.
        /// </summary>
        public override void Delete(PdfTemplateModel model) => ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new PdfTemplateDeleteViewModel(this, model) }), string.Empty);
    }
}
