/*
 * Editable, paged list of machine catalogs with an Excel export. The constructor builds a query
 * over MachineCatalogs that includes Machine, sorts on machine code and description, pages 15 rows
 * at a time and starts loading. Export takes the paginator's query builder, adds the cost
 * navigation paths and flattens each catalog's non-deleted hourly and flute costs into
 * MachineCatalogItem rows shown in an export dialog. Add, Edit and Delete pass this list view
 * model to the windows or dialogs they open, and UndockEditableList shows the list maximized in
 * its own child window.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.MachineCatalogs;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.ViewModels.MachineCatalogs;
using ERP.Core.ViewModels.Base;

namespace ERP.Core.ViewModels
{
    public class MachineCatalogsEditableListViewModel : BaseEditableListViewModel<MachineCatalogModel, MachineCatalog>
    {
        /// <summary>
        /// Follows CanExportExcelPermission, which the constructor sets to true.
        /// </summary>
        public override bool IsExportEnabled => CanExportExcelPermission;

        public MachineCatalogsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            FilterViewModel = new MachineCatalogs.MachineCatalogsFilterViewModel(Filter);
            var navigationPropertyPaths = new List<string> { "Machine" };
            IQueryBuilder<MachineCatalog> queryBuilder = new QueryBuilder<MachineCatalog>(DbContext.MachineCatalogs, includes: navigationPropertyPaths);

            // Accepts every row, so the default filter restricts nothing.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<MachineCatalog>>
            {
                new SortableField<MachineCatalog>(entity => entity.Machine.Code,0),
                new SortableField<MachineCatalog>(entity => entity.Machine.Description,1),
            };

            var sorter = new Sorter<MachineCatalog>(sortableFields);

            // pagesDisplayLimit caps how many page links appear at once.
            Paginator = new Domain.Components.Paginator.Paginator<MachineCatalog>(queryBuilder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: sorter);

            // Set before the first load starts.
            CanExportExcelPermission = true;

            // Loading begins as soon as the view model is built, using ModelBuilder for each
            // entity.
            BuildListAsync(ModelBuilder);
        }

        public override void Export()
        {
            List<MachineCatalogItem> items = new List<MachineCatalogItem>();
            var navigationPropertyPaths = new List<string> {
                "FluteMachineCatalogs.FluteDefinition",
                "FluteMachineCatalogs.FluteMachineCatalogCosts",
                "HourlyMachineCatalogCosts.MachineProcessing"};

            // Starts from the paginator's query builder; the string includes make Entity Framework
            // load flute definitions, flute costs and machine processings in the same query as the
            // catalogs.
            var query = Paginator.QueryBuilder.Query;
            foreach (string navigationPropertyPath in navigationPropertyPaths)
            {
                query = query.Include(navigationPropertyPath);
            }
            var entities = query.ToList();

            foreach (var entity in entities)
            {
                // Each catalog yields its hourly costs first, ordered by processing then cost id,
                // then the costs of each flute catalog ordered by cost id; a catalog with 2 hourly
                // costs and one flute catalog holding 3 costs gives 5 rows.
                var hmcc = entity.HourlyMachineCatalogCosts.Where(x => x.IsDeleted == false).OrderBy(x => x.MachineProcessingId).ThenBy(x=>x.CostId).ToList();
                items.AddRange(hmcc.Select(x => new MachineCatalogItem(entity.Id, x, DbContext)));

                var fmcs = entity.FluteMachineCatalogs.Where(x => x.IsDeleted == false).ToList();
                foreach (var fmc in fmcs)
                {
                    var fmcc = fmc.FluteMachineCatalogCosts.Where(x => x.IsDeleted == false).OrderBy(x => x.CostId).ToList();
                    items.AddRange(fmcc.Select(x => new MachineCatalogItem(entity.Id, x, DbContext)));
                }
            }

            items = items.ToList();

            var vm = new MachineCatalogsExportViewModel(items);
            var window = new DynaExportWindow(vm);
            // Opened as a dialog owned by this list's window.
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        public override MachineCatalogModel ModelBuilder(MachineCatalog entity)
        {
            var model = new MachineCatalogModel(entity);
            return model;
        }

        public override void Add(object param)
        {
            // Adding starts from a new, empty MachineCatalog.
            var machineCatalogAdd = new MachineCatalogAdd(this, new MachineCatalogModel(new MachineCatalog()));
            var addWindow = new AddWindow(machineCatalogAdd);
            WindowsManager.OpenWindow(addWindow, "MachineCatalogs.MachineCatalogAdd.Title.Label");
        }

        public override void Edit(MachineCatalogModel model)
        {
            // Only the entity id is handed to the edit control.
            var machineCatalogEdit = new MachineCatalogEdit(this, model.Entity.Id);
            var editWindow = new EditWindow(machineCatalogEdit);
            WindowsManager.OpenWindow(editWindow, "MachineCatalogs.MachineCatalogEdit.Title.Label");
        }

        public override void Delete(MachineCatalogModel model)
        {
            var deleteViewModel = new MachineCatalogDeleteViewModel(this, model);
            var confirmDeletionDialog = new ConfirmDeletionDialog
            {
                DataContext = deleteViewModel
            };
            // This list is passed to the delete view model as its source list; the dialog has an
            // empty title.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // Runs the base undock first, then opens a separate list control in a maximized window
            // that does not size to its content.
            base.UndockEditableList(param);
            var editableList = new MachineCatalogsEditableList();
            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(editableList))
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual

            };
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.MachineCatalogs.Text");
        }

        /// <summary>
        /// One export row per cost, either hourly or flute. Both constructors delegate to
        /// Initialize, which fills the properties according to the runtime type of the cost object.
        /// </summary>
        public class MachineCatalogItem : Domain.BaseModel<MachineCatalog, IGenericTable<ITableField>>
        {
            private Machine _machine;

            public MachineCatalogItem(int machineCatalogId, HourlyMachineCatalogCost hourlyMachineCatalogCost, ErpDatabaseContainer dbContext)
            {
                Initialize(hourlyMachineCatalogCost, machineCatalogId, dbContext);
            }
            public MachineCatalogItem(int machineCatalogId, FluteMachineCatalogCost fluteMachineCatalogCost, ErpDatabaseContainer dbContext)
            {
                Initialize(fluteMachineCatalogCost, machineCatalogId, dbContext);
            }

            public Machine Machine
            {
                get => _machine;
                set => _machine = value;
            }

            public string CatalogType { get; set; }
            public string Parameter { get; set; }
            public int MachineCatalogId { get; set; }
            public string Cost { get; set; }
            public decimal FixCost { get; set; }
            public decimal VariableCost { get; set; }
            public decimal AmortizationCost { get; set; }

            /// <summary>
            /// Contains no await, so it runs to the end before the constructor returns. Objects of
            /// any other type leave every property at its default.
            /// </summary>
            private async void Initialize(object catalogModel, int machineCatalogId, ErpDatabaseContainer dbContext)
            {
                if (catalogModel is FluteMachineCatalogCost fluteMachineCatalogCost)
                {
                    MachineCatalogId = machineCatalogId;
                    // Machine is set only when MachineId is neither null nor zero; otherwise it
                    // stays null.
                    Machine = !MathExtensions.IsNullOrZero(fluteMachineCatalogCost.FluteMachineCatalog.MachineCatalog.MachineId) ? fluteMachineCatalogCost.FluteMachineCatalog.MachineCatalog.Machine : null;
                    CatalogType = App.Resources.GetByKey("EntityTypes.FluteMachineCatalogCost.Label");
                    Parameter = !string.IsNullOrEmpty(fluteMachineCatalogCost.FluteMachineCatalog.FluteDefinition.Code) ? fluteMachineCatalogCost.FluteMachineCatalog.FluteDefinition.Code : string.Empty;
                    // CostId 0 gives an empty name; any other id runs a database query per row,
                    // and First throws if no ComboBoxItem has that id.
                    Cost = (fluteMachineCatalogCost.CostId != 0) ? dbContext.ComboBoxItems.Where(x => x.Id == fluteMachineCatalogCost.CostId).Select(x => x.Name).First() : string.Empty;
                    // Missing amounts are exported as 0.
                    FixCost = fluteMachineCatalogCost.FixCost != null ? fluteMachineCatalogCost.FixCost : 0.0m;
                    VariableCost = fluteMachineCatalogCost.VariableCost != null ? fluteMachineCatalogCost.VariableCost : 0.0m;
                    AmortizationCost = fluteMachineCatalogCost.AmortizationCost != null ? fluteMachineCatalogCost.AmortizationCost : 0.0m;
                }
                else
                {
                    if (catalogModel is HourlyMachineCatalogCost hourlyMachineCatalogCost)
                    {
                        MachineCatalogId = machineCatalogId;
                        Machine = !MathExtensions.IsNullOrZero(hourlyMachineCatalogCost.MachineCatalog.MachineId) ? hourlyMachineCatalogCost.MachineCatalog.Machine : null;
                        CatalogType = App.Resources.GetByKey("EntityTypes.HourlyMachineCatalogCost.Label");
                        // Hourly rows use the processing description as Parameter where flute rows
                        // use the flute code, and Cost is never set for them.
                        Parameter = !MathExtensions.IsNullOrZero(hourlyMachineCatalogCost.MachineProcessingId) ? hourlyMachineCatalogCost.MachineProcessing.Description : string.Empty;
                        FixCost = hourlyMachineCatalogCost.FixCost != null ? hourlyMachineCatalogCost.FixCost : 0.0m;
                        VariableCost = hourlyMachineCatalogCost.VariableCost != null ? hourlyMachineCatalogCost.VariableCost : 0.0m;
                        AmortizationCost = hourlyMachineCatalogCost.AmortizationCost != null ? hourlyMachineCatalogCost.AmortizationCost : 0.0m;
                    }
                }
            }
        }
    }
}
