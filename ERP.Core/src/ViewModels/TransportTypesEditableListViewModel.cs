/*
 * Shows transport types in a paged, sortable, editable list and routes add, edit, delete and
 * undock actions to windows and dialogs. The constructor wires the filter, builds a query over
 * DbContext.TransportTypes, a sorter and a paginator, and then starts BuildListAsync. Each entity
 * becomes a TransportTypeModel through ModelBuilder.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class TransportTypesEditableListViewModel : 
        BaseEditableListViewModel<TransportTypeModel, TransportType>            
    {
        public TransportTypesEditableListViewModel(bool shouldPaginate = true) : 
            base(
                shouldPaginate
                )            
        {
            // The filter receives a callback to Filter, so changing a filter reruns the list
            // query.
            FilterViewModel = new TransportTypesFilterViewModel(() => Filter());

            IQueryBuilder<TransportType> queryBuilder =
                new QueryBuilder<TransportType>(DbContext.TransportTypes);
            // The default condition admits every row, so the only narrowing comes from the filter.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Provides six sortable columns: code, description, copies number, copies
            // descriptions, free flag and default flag.
            var sortableFields = new List<SortableField<TransportType>>()
            {
                new SortableField<TransportType>(entity => entity.Code),
                new SortableField<TransportType>(entity => entity.Description),
                new SortableField<TransportType>(entity => entity.CopiesNumber),
                new SortableField<TransportType>(entity => entity.CopiesDescriptions),    
                new SortableField<TransportType>(entity => entity.IsFree),    
                new SortableField<TransportType>(entity => entity.IsDefault)    
            };

            var sorter = new Sorter<TransportType>(sortableFields);
                        
            // Set before BuildListAsync starts, so the list build runs against this paginator and
            // sorter.
            Paginator = new Paginator<TransportType>(queryBuilder, 15, 7, sorter);
            BuildListAsync(ModelBuilder);
        }

        public override TransportTypeModel ModelBuilder(TransportType entity)
        {
            return new TransportTypeModel(entity);
        }

        public override void Add(object param)
        {
            // Passes a fresh, empty TransportType to the add control together with this list. The
            // title is a resource key.
            WindowsManager.OpenWindow(new AddWindow(new UserControls.TransportTypes.TransportTypeAdd(this, new TransportTypeModel(new TransportType())), false),
                "TransportTypes.TransportTypeAdd.Title.Label"
                );
        }

        public override void Edit(TransportTypeModel model)
        {
            // Passes only the entity Id to the edit control, not the model instance.
            WindowsManager.OpenWindow(new EditWindow(new UserControls.TransportTypes.TransportTypeEdit(this, model.Entity.Id), false),
                "TransportTypes.TransportTypeEdit.Title.Label"
                );
        }

        public override void Delete(TransportTypeModel model)
        {
            // The confirmation dialog's view model holds this list and the selected model. The
            // dialog title is empty.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
            {
                DataContext = new TransportTypeDeleteViewModel(this, model)
            }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // Runs the base undock first, then opens a maximized child window with manual sizing
            // that hosts a new list control.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.TransportTypes.TransportTypesEditableList()))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.TransportTypes.Text");
        }
    }
}
