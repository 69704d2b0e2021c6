/*
 * Drives the paged, sortable machine list. The constructor wires a filter view model that reruns
 * Filter and a query over the Machines set with related rows included. It then builds a sorter
 * over the listed columns and a paginator, and starts loading the list. Row actions open add, edit
 * or undocked windows through WindowsManager, or show a delete-confirmation dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Machines;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class MachinesEditableListViewModel : BaseEditableListViewModel<MachineModel, Machine>
    {
        public MachinesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Any change in the filter view model calls back into Filter on this list.
            FilterViewModel = new MachinesFilterViewModel(() => Filter());

            // Eager-loads related rows, including the two combo-box items whose SortIndex the sort
            // fields below dereference.
            List<string> includePaths = new List<string>
            {
                "MachineGroupIdComboBoxItem",
                "CuttingModeIdComboBoxItem",
                "Product",
                "Supplier"
            };

            IQueryBuilder<Machine> queryBuilder = new QueryBuilder<Machine>(this.DbContext.Machines, includes: includePaths);
            // The always-true default predicate adds no restriction, so every machine row is in
            // the base query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Code is the only field given the extra argument 1. Both combo-box columns sort by
            // the item's SortIndex rather than by its name.
            List<SortableField<Machine>> sortableFields = new List<SortableField<Machine>>
            {
                new SortableField<Machine>(entity => entity.Code, 1),
                new SortableField<Machine>(entity => entity.Description),
                new SortableField<Machine>(entity => entity.MachineGroupIdComboBoxItem.SortIndex.ToString()),
                new SortableField<Machine>(entity => entity.CuttingModeIdComboBoxItem.SortIndex.ToString()),
                new SortableField<Machine>(entity => entity.PrintingUnits.ToString()),
                new SortableField<Machine>(entity => entity.GluingUnits.ToString()),
                new SortableField<Machine>(entity => entity.CanInfeederRotate.ToString()),
                new SortableField<Machine>(entity => entity.SkipFeed.ToString()),
                new SortableField<Machine>(entity => entity.LeadTime)
            };
            ISorter<Machine> sorter = new Sorter<Machine>(sortableFields);

            // The query builder and sorter must be built before the paginator that takes them.
            Paginator = new Paginator<Machine>(queryBuilder, 15, 7, sorter);

            // BuildListAsync is not awaited, so the constructor returns before the first page has
            // loaded. ModelBuilder wraps each loaded entity.
            BuildListAsync(ModelBuilder);
        }

        public override MachineModel ModelBuilder(Machine entity)
        {
            return new MachineModel(entity);
        }

        public override void Add(object param)
        {
            // The add form receives a new, unsaved Machine wrapped in a model.
            var model = new MachineModel(new Machine());
            var view = new MachineAdd(model);
            var window = new AddWindow(view);
            WindowsManager.OpenWindow(window, "Machines.MachineAdd.Title.Label");
        }

        public override void Edit(MachineModel model)
        {
            // Only the Id is handed to the edit view, not the list's model or entity.
            var view = new MachineEdit(model.Entity.Id);
            var window = new EditWindow(view);
            WindowsManager.OpenWindow(window, "Machines.MachineEdit.Title.Label");
        }

        public override void Delete(MachineModel model)
        {
            // Deletion goes through a confirmation dialog whose view model receives this list and
            // the chosen model.
            ShowDialog(new ConfirmDeletionDialog { DataContext = new MachineDeleteViewModel(this, model) }.BuildContentPresenterTemplate());
        }

        public override void UndockEditableList(object param)
        {
            // The base behaviour runs first; then a new list view opens in a maximized child
            // window.
            base.UndockEditableList(param);

            var view = new MachinesEditableList();
            var presenter = view.BuildContentPresenterTemplate();
            var window = new Child(presenter)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };
            WindowsManager.OpenWindow(window, "Views.MainWindow.Menu.Items.Machines.Text");
        }
    }
}
