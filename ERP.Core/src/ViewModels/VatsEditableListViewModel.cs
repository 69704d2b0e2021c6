/*
 * Lists VAT records with filtering, sorting and 15-row pages. The constructor wires a filter view
 * model, a query over all VATs, a sorter and a paginator, then loads the list. Add, edit, delete
 * and undock open windows or dialogs, and some of them receive this list so they can refresh it.
 * Page changes and sorts rebuild the list through BuildListAsync.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Vats;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class VatsEditableListViewModel : BaseEditableListViewModel<VatModel, Vat>
    {
        public VatsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            FilterViewModel = new VatsFilterViewModel(() => Filter());

            Domain.Interfaces.Queries.IQueryBuilder<Vat> query_builder = new QueryBuilder<Vat>(DbContext.Vats);
            // An always-true predicate as the default where clause, so no rows are excluded before
            // user filters apply.
            query_builder.DefaultWhereExpressions.Add(entity => true);

            // Percentage is sorted by its string form, so 10 sorts before 5.
            var sortable_fields = new List<SortableField<Vat>>
                {
                    new(entity => entity.Code, 0),
                    new(entity => entity.ExternalCode, 0),
                    new(entity => entity.Description, 1),
                    new(entity => entity.Percentage.ToString(), 0),
                    new(entity => entity.IsDefault, 0),
                };

            ISorter<Vat> sorter = new Sorter<Vat>(sortable_fields);

            // Shows 15 rows per page and at most 7 page links, reading rows through the query
            // builder and sorter above.
            Paginator = new Domain.Components.Paginator.Paginator<Vat>(
                queryBuilder: query_builder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter);

            // Loads the initial list once paging and sorting are wired.
            BuildListAsync(entity => ModelBuilder(entity));
        }

        public override VatModel ModelBuilder(Vat entity = null)
        {
            return new VatModel(entity);
        }

        public override void Add(object param)
        {
            // Add opens with a fresh unsaved Vat wrapped in a model, passing this list along.
            WindowsManager.OpenWindow(new AddWindow(new VatAdd(this, new VatModel(new Vat()))), "Vats.VatAdd.Title.Label");
        }

        public override void Edit(VatModel model)
        {
            // Only the id is passed, not the row's model.
            WindowsManager.OpenWindow(new EditWindow(content: new VatEdit(this, model.Entity.Id)), "Vats.VatEdit.Title.Label");
        }

        public override void Delete(VatModel model)
        {
            // The confirmation dialog's view model holds this list so the delete can re-run its
            // filter.
            var content_presenter_template = ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new VatDeleteViewModel(this, model) });

            ShowDialog(content_presenter_template);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new VatsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            }, "Views.MainWindow.Menu.Items.Vats.Text");
        }

        public override void ChangePage(Domain.Components.Paginator.Page page)
        {
            BuildListAsync(entity => ModelBuilder(entity), page);
        }

        public override void Sort(SortableField<Vat> sortableField)
        {
            // Sets the chosen field's direction with resetSortingDirections true, then rebuilds
            // without a page argument.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, resetSortingDirections: true);

            BuildListAsync(entity => ModelBuilder(entity));
        }
    }
}
