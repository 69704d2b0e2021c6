/*
 * Drives the editable list of distance transport costs. The constructor wires a filter view model,
 * a query that loads each cost with its supplier and its rows' vehicle types, a sorter and a
 * paginator, then starts the first list build. Add, Edit and Delete open windows or dialogs that
 * receive this list view model. Extra actions open a recalculator window and export every
 * non-deleted cost row to Excel.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.DistanceTransportCosts;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using System.Windows.Controls;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Components.Paginator;
using System.Linq;
using ERP.Core.ViewModels.DistanceTransportCosts;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class DistanceTransportCostsEditableListViewModel : BaseEditableListViewModel<DistanceTransportCostModel, DistanceTransportCost>
    {
        private DelegateCommand _openDistanceTransportCostsRecalculatorCommand;
        /// <summary>
        /// Created on first access and then reused. Its can-execute check always returns true.
        /// </summary>
        public DelegateCommand OpenDistanceTransportCostsRecalculatorCommand
        {
            get
            {
                if (_openDistanceTransportCostsRecalculatorCommand is null)
                {
                    _openDistanceTransportCostsRecalculatorCommand = new DelegateCommand(param => OpenDistanceTransportCostsRecalculator(), param => CanOpenDistanceTransportCostsRecalculator());
                }
                return _openDistanceTransportCostsRecalculatorCommand;
            }
        }

        private UserControl _editableListActions;
        /// <summary>
        /// Created lazily so a single actions control instance is shared by every binding to this
        /// property.
        /// </summary>
        public override UserControl EditableListActions
        {
            get
            {
                if(_editableListActions is null)
                {
                    _editableListActions = new DistanceTransportCostsEditableListActions();
                }
                return _editableListActions;
            }
        }

        public DistanceTransportCostsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The filter view model calls back into Filter whenever its criteria change.
            FilterViewModel = new DistanceTransportCostsFilterViewModel(() => Filter());

            // Loads Supplier for the Supplier.Name1 sort. It also loads the rows with their
            // vehicle types, which Export reads from each entity.
            string[] includeProperties = new string[2] { "Supplier", "DistanceTransportCostRows.VehicleType" };

            var queryBuilder = new QueryBuilder<DistanceTransportCost>(DbContext.DistanceTransportCosts, includes: new System.Collections.Generic.List<string>(includeProperties));
            // The always-true predicate adds no restriction, so the default query returns every
            // distance transport cost.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Three sort columns are offered. Only the supplier name gets the extra argument 1.
            var sortableFields = new List<SortableField<DistanceTransportCost>>()
            {
                new SortableField<DistanceTransportCost>(entity => entity.Supplier.Name1,1),
                new SortableField<DistanceTransportCost>(entity => entity.EffectiveDate),
                new SortableField<DistanceTransportCost>(entity => entity.ExpirationDate)
            };

            var sorter = new Sorter<DistanceTransportCost>(sortableFields);

            Paginator = new Paginator<DistanceTransportCost>(queryBuilder, 15, 7, sorter);

            // Runs the first list build from the constructor, with ModelBuilder mapping each
            // entity to a model.
            base.BuildListAsync(ModelBuilder);
        }

        public override DistanceTransportCostModel ModelBuilder(DistanceTransportCost entity) => new DistanceTransportCostModel(entity);

        /// <summary>
        /// Wraps a fresh, unsaved entity in a model and passes this list so the add view can refer
        /// back to it. The window opens maximized at a fixed size.
        /// </summary>
        public override void Add(object param)
        {
            var distanceTransportCostModel = new DistanceTransportCostModel(new DistanceTransportCost());

            var distanceTransportCostAdd = new DistanceTransportCostAdd(this, distanceTransportCostModel);

            var distanceTransportCostAddWindow = new AddWindow(distanceTransportCostAdd)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(distanceTransportCostAddWindow, "DistanceTransportCosts.DistanceTransportCostAdd.Title.Label");
        }

        public override void Edit(DistanceTransportCostModel model)
        {
            // Only the entity Id is passed; the model itself is not handed over.
            var distanceTransportCostEdit = new DistanceTransportCostEdit(this, model.Entity.Id);

            var distanceTransportCostEditWindow = new EditWindow(distanceTransportCostEdit)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(distanceTransportCostEditWindow, "DistanceTransportCosts.DistanceTransportCostEdit.Title.Label");
        }

        /// <summary>
        /// Shows a confirmation dialog bound to a delete view model that holds both this list and
        /// the target model.
        /// </summary>
        public override void Delete(DistanceTransportCostModel model) => ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new DistanceTransportCostDeleteViewModel(this, model) }), string.Empty);

        public override void UndockEditableList(object param)
        {
            // Base handling runs first. A new maximized child window then hosts a freshly built
            // list control.
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new DistanceTransportCostsEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Views.MainWindow.Menu.Items.DistanceTransportCosts.Text");
        }

        /// <summary>
        /// Always true, so the recalculator command is never disabled.
        /// </summary>
        public bool CanOpenDistanceTransportCostsRecalculator()
        {
            return true;
        }
        public void OpenDistanceTransportCostsRecalculator()
        {
            // The recalculator opens in a child window with fixed 1200×700 dimensions.
            var distanceTransportCostsRecalculator = new Child(new DistanceTransportCostsRecalculator());
            distanceTransportCostsRecalculator.SetStaticDimensions(1200,700);
            WindowsManager.OpenWindow(distanceTransportCostsRecalculator, "Views.MainWindow.Menu.Items.DistanceTransportCostsRecalc.Text");
        }

        public override bool IsExportEnabled => CanExportExcelPermission;

        /// <summary>
        /// Materializes the paginator's query and flattens each cost's non-deleted rows, keeping
        /// parent order. Within one cost, rows are sorted by VehicleTypeId, then Distance. For
        /// example, rows (vehicle 2, 50), (1, 100) and (1, 20) come out as (1, 20), (1, 100), (2,
        /// 50). The result opens in a modal export window owned by Window.
        /// </summary>
        public override void Export()
        {
            var distanceTransportCostRowModels = new List<DistanceTransportCostRowModel>();
            var entities = Paginator.QueryBuilder.Query.ToList();
            foreach (var entity in entities)
            {
                distanceTransportCostRowModels.AddRange(entity.DistanceTransportCostRows.Where(x => !x.IsDeleted).OrderBy(x => x.VehicleTypeId).ThenBy(x => x.Distance).Select(x => new DistanceTransportCostRowModel(x)));
            }

            var dynaExportViewModel = new DistanceTransportCostsExportViewModel(distanceTransportCostRowModels);
            var exportWindow = new DynaExportWindow(dynaExportViewModel);

            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }
    }
}
