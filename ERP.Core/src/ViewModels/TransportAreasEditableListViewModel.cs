/*
 * Paged, sortable and filterable list of transport areas, with commands that open add, edit,
 * delete and undock windows. The constructor wires a filter view model whose callback is Filter.
 * It then builds a query over TransportAreas that includes City, a sorter over four fields, and a
 * paginator, and loads the first list. Paging and sorting rebuild the list through BuildListAsync
 * with ModelBuilder, which wraps each entity in a TransportAreaModel.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.TransportAreas;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Database;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TransportAreasEditableListViewModel : BaseEditableListViewModel<TransportAreaModel, TransportArea>
    {
        public TransportAreasEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever its criteria change.
            FilterViewModel = new TransportAreasFilterViewModel(() => Filter());
            // Queries
            List<string> includes = new List<string>
            {
                "City"
            };
            // City is eager-loaded because one sort field and the list read City.Name.
            var transportAreaQueryBuilder = new QueryBuilder<TransportArea>(dbSet: DbContext.TransportAreas, includes: includes);
            // Where - Defaults
            transportAreaQueryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Sorters
            // On Starting page
            var sorter = new Sorter<TransportArea>(new List<SortableField<TransportArea>>
            {
                new SortableField<TransportArea>
                {
                    // Code, LeadTime and City.Name carry priority 0 and Description carries
                    // priority 1. How priorities combine is decided by Sorter.
                    Expression = entity => entity.Code,
                    Direction = SortDirection.Ascending,
                    Priority = 0
                },
                new SortableField<TransportArea>
                {
                    Expression = entity => entity.Description,
                    Direction = SortDirection.Descending,
                    Priority = 1
                },
                new SortableField<TransportArea>
                {
                    Expression = entity => entity.LeadTime,
                    Direction = SortDirection.Ascending,
                    Priority = 0
                },
                new SortableField<TransportArea>
                {
                    Expression = entity => entity.City.Name,
                    Direction = SortDirection.Ascending,
                    Priority = 0
                },
            });

            // Paginator
            Paginator = new Paginator<TransportArea>(transportAreaQueryBuilder, 15, 7, sorter);

            // Loads the initial page as soon as the view model is created.
            BuildListAsync(ModelBuilder);
        }

        public override TransportAreaModel ModelBuilder(TransportArea entity)
        {
            return new TransportAreaModel(entity);
        }

        public override void Add(object param)
        {
            // The add window gets a model wrapping a brand-new TransportArea entity, which is not
            // yet saved.
            WindowsManager.OpenWindow
            (
                new AddWindow(new TransportAreaAdd(this, new TransportAreaModel(new TransportArea())))
                {
                    // Window Desired WidthxHeight
                    MinHeight = 250,
                    MinWidth = 900
                },
                "TransportAreas.TransportAreaAdd.Title.Label"
            );
        }

        public override void Edit(TransportAreaModel model)
        {
            // Only the Id is passed, so the edit view model loads its own copy of the entity.
            WindowsManager.OpenWindow
            (
                new EditWindow(new TransportAreaEdit(this, model.Entity.Id))
                {
                    // Window Desired WidthxHeight
                    MinHeight = 250,
                    MinWidth = 900
                },
                "TransportAreas.TransportAreaEdit.Title.Label"
            );
        }

        public override void Delete(TransportAreaModel model)
        {
            // The delete view model receives this list, so it can re-filter after confirming.
            ShowDialog
            (
                ContentPresenterTemplate.BuildContentPresenterTemplate
                (
                    new ConfirmDeletionDialog
                    {
                        DataContext = new TransportAreaDeleteViewModel(this, model)
                    }
                ), string.Empty
            );
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // Opens a fresh list control in its own maximized child window after the base undock
            // logic has run.
            WindowsManager.OpenWindow
            (
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new TransportAreasEditableList()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                },
                "Views.MainWindow.Menu.Items.TransportAreas.Text"
            );
        }

        public override void ChangePage(Page page)
        {
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<TransportArea> sortableField)
        {
            // The sorter's field directions are updated first, then the list is rebuilt with the
            // new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }
    }
}
