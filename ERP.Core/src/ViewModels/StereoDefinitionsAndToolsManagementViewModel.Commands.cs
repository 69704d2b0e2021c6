/*
 * Carries the commands of the stereo definitions and tools management screen, which has two grids:
 * purchase order rows still pending and plates or tools that are unavailable. Loading applies the
 * user's saved status filters and then refreshes both grids, each load cancelling the one before
 * it through its token source. Row commands open documents, send reminders and open the light
 * inbound, purchase order and enqueue dialogs through one dialog helper. After a dialog closes,
 * the grids it can change are reloaded. Disposing cancels pending loads and disposes the status
 * selectors.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.StereoDefinitionsAndToolsManagement;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MongoDB.Driver;
using ManagementView = ERP.Core.UserControls.StereoDefinitionsAndToolsManagement.StereoDefinitionsAndToolsManagement;

namespace ERP.Core.ViewModels
{
    public partial class StereoDefinitionsAndToolsManagementViewModel : BaseViewModel
    {
        #region BOM of an unavailable product

        /// <summary>
        /// Filled by _loadBom and read when unavailable rows are built; they keep only the last BOM
        /// loaded.
        /// </summary>
        private int _bomProductId;
        private string _bomCode;
        private string _bomDescription;
        private string _stateDescription;
        private string _customerName;
        private List<BomProductionOrderRow> _productionOrderRows = new List<BomProductionOrderRow>();

        /// <summary>
        /// Reads a BOM's product, code, description, status and customer and its open production
        /// order rows into the fields the unavailable list reads; with no BOM they are emptied.
        /// </summary>
        private void _loadBom(ErpDatabaseContainer dbContext, int bomId)
        {
            // Projects only the needed columns; an unknown id gives null, and every field then
            // falls back to 0 or an empty value.
            var bom = dbContext.Boms
                .Where(x => x.Id == bomId)
                .Select(x => new
                {
                    x.ProductId,
                    x.Code,
                    x.Product.Description1,
                    StateDescription = x.BomDetail.BomStatus.Description,
                    CustomerName = x.Customer.Name1
                })
                .FirstOrDefault();

            _bomProductId = bom?.ProductId ?? 0;
            _bomCode = bom?.Code ?? string.Empty;
            _bomDescription = bom?.Description1 ?? string.Empty;
            _stateDescription = bom?.StateDescription ?? string.Empty;
            _customerName = bom?.CustomerName ?? string.Empty;
            // Production rows are matched by the BOM's product, not by the BOM itself. Only rows
            // that are neither deleted nor closed count, earliest production date first.
            _productionOrderRows = bom == null
                ? new List<BomProductionOrderRow>()
                : dbContext.ProductionOrderRows
                    .Where(x => !x.IsDeleted && !x.IsClosed && x.ProductId == bom.ProductId)
                    .OrderBy(x => x.ProductionDate)
                    .Select(x => new BomProductionOrderRow
                    {
                        DocumentNumber = x.Order.DocumentNumber,
                        RowNumber = x.RowNumber,
                        ProductionDate = x.ProductionDate,
                        CustomerName = x.Order.Customer.Name1
                    })
                    .ToList();
        }

        #endregion

        #region Loading

        /// <summary>
        /// Applies this user's saved status filters to both grids, then loads them.
        /// </summary>
        private void _fillFilters()
        {
            // Without the document store, the saved filters are skipped and both grids load with
            // the selectors as they are.
            if (_hasMongo)
            {
                int currentUserId = AuthenticationHelper.CurrentUser.Id;

                var mongoClient = new MongoClient(ConfigurationManager.ConnectionStrings["Mongo"].ConnectionString);
                IMongoDatabase database = mongoClient.GetDatabase("Jalvovik_Data");
                var collection = database.GetCollection<StereoDefinitionAndToolsFilterDocument>("StereoDefinitionsAndToolsManagement");

                // Only this user's documents are read; each one names the grid its filters belong
                // to.
                foreach (var document in collection.Find(x => x.UserId == currentUserId).ToList())
                {
                    // Any grid name other than this one is applied to the unavailable grid.
                    bool isPendant = document.DynaGridName == "PendantPurchaseOrderRows";

                    foreach (var field in document.FilterableFields)
                    {
                        // The ids are stored as one semicolon-separated text, for example 3;7
                        // gives 3 and 7; a part that is not an integer makes int.Parse throw.
                        var ids = field.TableRecordIds.Split(';').Select(int.Parse).ToList();

                        // The system status index picks the status selectors; every other index is
                        // taken as BOM statuses.
                        if (field.Index == (int)StereoDefinitionsAndToolsTypeEnum.SystemStatus)
                        {
                            // Saved ids only select matching items: nothing is deselected, and ids
                            // without a matching item are ignored.
                            foreach (var item in (isPendant ? PendantPurchaseOrderRowSystemStatusSelectionViewModel : UnavailableSystemStatusSelectionViewModel).Items.Where(x => ids.Contains(x.Id)))
                                item.IsSelected = true;
                        }
                        else
                        {
                            foreach (var item in (isPendant ? PendantPurchaseOrderRowBomStatusSelectionViewModel : UnavailableBomStatusSelectionViewModel).Items.Where(x => ids.Contains(x.Id)))
                                item.IsSelected = true;
                        }
                    }
                }
            }

            // Both loads start without being awaited, so they run side by side and this method
            // returns first.
            LoadPendantPurchaseOrderRows();
            LoadUnavailableStereoDefinitionsAndTools();
        }

        /// <summary>
        /// Reloads the pending purchase order rows; a load still running is cancelled and its
        /// rows are dropped.
        /// </summary>
        public async Task LoadPendantPurchaseOrderRows()
        {
            PendantPurchaseOrderRowsCancellationTokenSource.Cancel();
            PendantPurchaseOrderRowsCancellationTokenSource = null;
            CancellationToken cancellationToken = PendantPurchaseOrderRowsCancellationTokenSource.Token;
            // This load's token is kept as the current one.
            _pendantPurchaseOrderRowsCurrentCancellationToken = cancellationToken;

            IsLoadingPendantPurchaseOrderRows = true;
            try
            {
                var rows = await LoadEntitiesAsync(0, PendantPurchaseOrderRowState, PendantPurchaseOrderRowSystemStatusIds, PendantPurchaseOrderRowBomStatusIds, PendantPurchaseOrderRowDays);

                // If a newer load cancelled this token while this one waited, these rows are
                // dropped, so older results cannot overwrite newer ones.
                if (cancellationToken.IsCancellationRequested)
                    return;

                // The grid's collection is cleared and refilled in place, so bindings to it stay
                // attached.
                PendantPurchaseOrderRows.Clear();
                foreach (var row in rows)
                    PendantPurchaseOrderRows.Add(row);
            }
            catch (OperationCanceledException)
            {
                // Cancellation ends the load quietly.
                return;
            }

            IsLoadingPendantPurchaseOrderRows = false;
        }

        /// <summary>
        /// Reloads the unavailable plates and tools; a load still running is cancelled and its
        /// rows are dropped.
        /// </summary>
        public async Task LoadUnavailableStereoDefinitionsAndTools()
        {
            UnavailableStereoDefinitionsAndToolsCancellationTokenSource.Cancel();
            UnavailableStereoDefinitionsAndToolsCancellationTokenSource = null;
            CancellationToken cancellationToken = UnavailableStereoDefinitionsAndToolsCancellationTokenSource.Token;
            _unavailableStereoDefinitionsAndToolsCurrentCancellationToken = cancellationToken;

            IsLoadingUnavailableStereoDefinitionsAndTools = true;
            try
            {
                var rows = await Get();

                // As with the pending rows, results of a cancelled load are dropped.
                if (cancellationToken.IsCancellationRequested)
                    return;

                UnavailableStereoDefinitionsAndTools.Clear();
                foreach (var row in rows)
                    UnavailableStereoDefinitionsAndTools.Add(row);
            }
            catch (OperationCanceledException)
            {
                return;
            }

            IsLoadingUnavailableStereoDefinitionsAndTools = false;
        }

        #endregion

        #region Command Methods

        public void Undock()
        {
            // The same screen opens again in its own maximized window.
            var child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ManagementView()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual,
            };
            WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.StereoDefinitionsAndToolsManagement.Text");
        }

        /// <summary>
        /// Opens the purchase order's PDF.
        /// </summary>
        public async Task Export(int? purchaseOrderId)
        {
            // Null and zero ids are ignored, as in the other row commands.
            if (purchaseOrderId.IsNullOrZero())
                return;

            // The PDF is written to the system's temporary folder and is opened only when a path
            // comes back.
            var filePath = await PurchaseOrderModel.Export(purchaseOrderId.Value, System.IO.Path.GetTempPath());
            if (!string.IsNullOrEmpty(filePath))
                new List<string> { filePath }.StartAll();
        }

        public async Task Remind(int? purchaseOrderRowId)
        {
            if (purchaseOrderRowId.IsNullOrZero())
                return;

            await _remind(new List<int> { purchaseOrderRowId.Value });
        }

        public bool CanBulkRemind()
        {
            // Bulk commands need the screen's bulk switch and at least one selected row.
            return AreBulkCommandsEnabled && PendantPurchaseOrderRows.Any(x => x.IsSelected);
        }

        public async Task BulkRemind()
        {
            await _remind(PendantPurchaseOrderRows.Where(x => x.IsSelected).Select(x => x.Id).ToList());
        }

        /// <summary>
        /// One reminder PDF per supplier of the rows, and a reminder recorded on each row.
        /// </summary>
        private async Task _remind(List<int> purchaseOrderRowIds)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is turned on so that navigation properties beyond the two includes
                // can still load when the models reach them.
                dbContext.Configuration.LazyLoadingEnabled = true;

                var purchaseOrderRowModels = dbContext.PurchaseOrderRows
                    .Include("PurchaseOrder.Supplier")
                    .Include("Product")
                    .Where(x => purchaseOrderRowIds.Contains(x.Id))
                    .ToList()
                    .Select(x => new PurchaseOrderRowModel(x))
                    .ToList();

                // The reminder template is read without tracking and shared by every PDF.
                var pdfTemplate = dbContext.PdfTemplates.Where(x => x.TypeIdComboBoxItem.Name == "PurchaseOrderRemind").AsNoTracking().FirstOrDefault();

                var generatedFilePaths = new List<string>();
                // Each report model returned by SortDataSource becomes one exported PDF, and each
                // of its rows gets a reminder record.
                foreach (var purchaseOrderReportModel in PurchaseOrderRowsReportViewModel.SortDataSource(purchaseOrderRowModels, false))
                {
                    var pdfExporter = new PdfExporter<PurchaseOrder>
                    {
                        DataSource = purchaseOrderReportModel
                    };
                    generatedFilePaths.Add(await Exporter.ExportTask(pdfExporter, new PdfTemplateModel(pdfTemplate), null, null, new Progress<int>(), false, true));

                    foreach (var purchaseOrderRowModel in purchaseOrderReportModel.PurchaseOrderRowModels)
                    {
                        dbContext.PurchaseOrderRowReminders.Add(new PurchaseOrderRowReminder
                        {
                            PurchaseOrderRowId = purchaseOrderRowModel.Entity.Id,
                            Date = DateTime.Now,
                            UserId = SessionHandler.CurrentSession?.UserId ?? 0
                        });
                    }
                }

                // Reminders are saved only after every PDF has been made, so an export that throws
                // leaves none recorded; the files are opened afterwards.
                dbContext.SaveChanges();
                generatedFilePaths.StartAll();
            }
        }

        public async Task OpenPurchaseOrder(int? purchaseOrderId)
        {
            if (purchaseOrderId.IsNullOrZero())
                return;

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // When no such order exists, the state id is 0.
                int stateId = await dbContext.PurchaseOrders.Where(x => x.Id == purchaseOrderId.Value).Select(x => x.StateId).FirstOrDefaultAsync();
                PurchaseOrdersEditableListViewModel.Edit(purchaseOrderId.Value, stateId, null);
            }
        }

        public void OpenProduct(int? productId)
        {
            if (productId.IsNullOrZero())
                return;

            ProductsEditableListViewModel.OpenEditWindow(productId.Value, null, null, true);
        }

        /// <summary>
        /// Opens the BOM of a row of either grid, or the BOM whose id is given.
        /// </summary>
        public void OpenBom(object param)
        {
            // A boxed int is tried first, then a pending row, then an unavailable row; anything
            // else gives null and nothing opens.
            int? bomId = param as int?
                         ?? (param as PendantPurchaseOrderRow)?.BomId
                         ?? (param as UnavailableStereoDefinitionAndTool)?.BomId;

            if (bomId.IsNullOrZero())
                return;

            BomsViewListViewModel.OpenEditWindow(bomId.Value);
        }

        /// <summary>
        /// Opens the additional fields of the product's tool and of its plate, each in its own
        /// window.
        /// </summary>
        public async Task OpenAdditionalFields(int? productId)
        {
            if (productId == null)
                return;

            // Ids are projected as int, so a missing tool gives 0 rather than null and its window
            // is skipped.
            int? toolId = await DbContext.Tools.Where(x => x.ProductId == productId.Value && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
            if (!toolId.IsNullOrZero())
            {
                var viewModel = new AdditionalFieldsViewModel<Tool, ToolModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, new ToolModel(toolId.Value, DbContext));
                WindowsManager.OpenWindowDialog(new AdditionalFieldsWindow(viewModel), Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
            }

            // The plate is looked up after the tool's window, so the two windows open one after
            // the other.
            int? stereoDefinitionId = await DbContext.StereoDefinitions.Where(x => x.ProductId == productId.Value && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
            if (!stereoDefinitionId.IsNullOrZero())
            {
                var viewModel = new AdditionalFieldsViewModel<StereoDefinition, StereoDefinitionModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, new StereoDefinitionModel(stereoDefinitionId.Value, DbContext));
                WindowsManager.OpenWindowDialog(new AdditionalFieldsWindow(viewModel), Window, Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
            }

            // The pending grid is reloaded without being awaited.
            LoadPendantPurchaseOrderRows();
        }

        public async Task LightInbound(PendantPurchaseOrderRow item)
        {
            if (item == null)
                return;

            await _showInboundAdd(new List<PendantPurchaseOrderRow> { item });
        }

        public async Task LightInboundEdit(PendantPurchaseOrderRow item)
        {
            if (item == null)
                return;

            // The grid reloads once the edit dialog's task completes.
            await ShowInboundEditPendant(item);
            LoadPendantPurchaseOrderRows();
        }

        /// <summary>
        /// One inbound movement takes the chosen rows of one supplier.
        /// </summary>
        public bool CanBulkLightInbound()
        {
            var rows = PendantPurchaseOrderRows.Where(x => x.IsSelected).ToList();
            // Example: selected rows from suppliers 5, 5 and 8 give two distinct suppliers, so the
            // command is off.
            return AreBulkCommandsEnabled && rows.Any() && rows.Select(x => x.SupplierId).Distinct().Count() == 1;
        }

        public async Task BulkLightInbound()
        {
            await _showInboundAdd(PendantPurchaseOrderRows.Where(x => x.IsSelected).ToList());
        }

        /// <summary>
        /// The rows of a plate or tool are received with the default available status (the
        /// setting, else the first available status) unless one is already set.
        /// </summary>
        private async Task _showInboundAdd(List<PendantPurchaseOrderRow> items)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A setting of 0 counts as unset, and the first available undeleted status is used
                // instead; if there is none, the default stays 0.
                int defaultSystemStatusId = AppSettings.GetValue<int>("ManufacturingInformations.DefaultAvailableSystemStatusId");
                if (defaultSystemStatusId == 0)
                {
                    defaultSystemStatusId = await db.SystemStatus.Where(x => x.IsAvailable && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                }

                // Only rows that carry a status and have none yet are changed. These are the
                // grid's own row objects, so the grid shows the default too.
                foreach (var item in items.Where(x => x.HasSystemStatus && x.SystemStatusId == 0))
                {
                    item.SystemStatusId = defaultSystemStatusId;
                }

                // The dialog gets its own collection of the same rows and this context, which is
                // disposed when the block ends. The title uses the first row's supplier, so items
                // must not be empty, which both the single and the bulk callers ensure.
                _openDialog(new StereoDefinitionsAndToolsManagementLightInboundAdd(new ObservableCollection<PendantPurchaseOrderRow>(items), db),
                            $"{App.Resources.GetByKey("Views.MainWindow.Menu.Items.Inbounds.Text")} - {App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label")} {items.First().SupplierName}");
            }

            // The pending grid reloads without being awaited once the dialog returns.
            LoadPendantPurchaseOrderRows();
        }

        public void LightPurchaseOrder(UnavailableStereoDefinitionAndTool item)
        {
            if (item == null)
                return;

            _showLightPurchaseOrder(new List<UnavailableStereoDefinitionAndTool> { item });
        }

        public bool CanBulkLightPurchaseOrder()
        {
            return AreBulkCommandsEnabled && UnavailableStereoDefinitionsAndTools.Any(x => x.IsSelected);
        }

        public void BulkLightPurchaseOrder()
        {
            _showLightPurchaseOrder(UnavailableStereoDefinitionsAndTools.Where(x => x.IsSelected).ToList());
        }

        private void _showLightPurchaseOrder(List<UnavailableStereoDefinitionAndTool> items)
        {
            _openDialog(new StereoDefinitionsAndToolsManagementLightPurchaseOrder(new ObservableCollection<UnavailableStereoDefinitionAndTool>(items)),
                        App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrders.Text"));

            // Both grids reload without being awaited, since the dialog can change what is
            // unavailable and what is on order.
            LoadUnavailableStereoDefinitionsAndTools();
            LoadPendantPurchaseOrderRows();
        }

        public void EnqueuePurchaseOrder(UnavailableStereoDefinitionAndTool item)
        {
            if (item == null)
                return;

            _showEnqueuePurchaseOrder(new List<UnavailableStereoDefinitionAndTool> { item });
        }

        public bool CanBulkEnqueuePurchaseOrder()
        {
            return AreBulkCommandsEnabled && UnavailableStereoDefinitionsAndTools.Any(x => x.IsSelected);
        }

        public void BulkEnqueuePurchaseOrder()
        {
            _showEnqueuePurchaseOrder(UnavailableStereoDefinitionsAndTools.Where(x => x.IsSelected).ToList());
        }

        private void _showEnqueuePurchaseOrder(List<UnavailableStereoDefinitionAndTool> items)
        {
            _openDialog(new StereoDefinitionsAndToolsManagementEnqueuePurchaseOrder(new ObservableCollection<UnavailableStereoDefinitionAndTool>(items)),
                        App.Resources.GetByKey("Views.MainWindow.Menu.Items.PurchaseOrders.Text"));

            // As after the purchase order dialog, both grids reload.
            LoadUnavailableStereoDefinitionsAndTools();
            LoadPendantPurchaseOrderRows();
        }

        /// <summary>
        /// Opens a dialog of this screen, owned by its window or else the main window.
        /// </summary>
        private void _openDialog(UserControl content, string title)
        {
            // The content must give the window a BaseViewModel as its DataContext, and that view
            // model is then handed the window.
            var window = new Child(content)
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };

            (window.DataContext as BaseViewModel).Window = window;
            // The dialog is owned by this screen's window when there is one, otherwise by the main
            // window.
            WindowsManager.OpenWindowDialog(window, Window != null ? Window : App.Current.MainWindow as MetroWindow, title);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Cancelling makes any running load drop its rows instead of filling a grid
                    // that is being torn down.
                    _pendantPurchaseOrderRowsCancellationTokenSource?.Cancel();
                    _unavailableStereoDefinitionsAndToolsCancellationTokenSource?.Cancel();
                    _unavailablebomStatusSelectionViewModel?.Dispose();
                    _pendantPurchaseOrderRowbomStatusSelectionViewModel?.Dispose();
                    _unavailablesystemStatusSelectionViewModel?.Dispose();
                    _pendantPurchaseOrderRowsystemStatusSelectionViewModel?.Dispose();
                }

                disposedValue = true;
            }
        }
    }
}
