/*
 * Lists production order rows that have both subcontractor load and unload stock movements, and
 * turns a chosen row into transformation documents. Changing ProductId, ProductionOrderRowId or
 * SupplierId calls LoadAvailableProductionOrderRowsSubcontractors. That method cancels any running
 * load through the shared CancellationTokenSource and _currentCancellationToken pair, runs the
 * database query and fills ProductionOrderRowSubcontractorItems one item at a time.
 * CreateTransformationCommand is gated by CanCreateTransformation, which is re-checked on each
 * validation tick; running it asks for confirmation, may open a waste quantities window, and then
 * calls GenerateSubcontractorTransformations, which opens its own database context and saves in
 * several steps. After a successful creation the list is reloaded, and TransactionTypeId,
 * defaulted from the database when unset, is the type given to every new document.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.OrderRowsView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.ProductStocks;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static ERP.Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel;

namespace ERP.Core.ViewModels.ProductionOrderRowsSubcontractors
{
    /// <summary>
    /// Holds the three filter values, the chosen transaction type, the loaded item list and the
    /// cancellation state of the current load. It overrides OnValidationTickElapsed to refresh its
    /// commands.
    /// </summary>
    public class ProductionOrderRowsSubcontractorsViewModel : BaseViewModel
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// Created on first read and then kept. It is built with the value Window has at that
        /// moment, so Window should be set before the view first reads this property.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel { get { if (_customersSearchListViewModel == null) { _customersSearchListViewModel = new CustomersSearchListViewModel(Window); } return _customersSearchListViewModel; } }
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Unlike the other search lists, this one has CanAddPermission set to false right after
        /// creation, before it is returned for the first time.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel { get { if (_productsSearchListViewModel == null) { _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window); _productsSearchListViewModel.CanAddPermission = false; } return _productsSearchListViewModel; } }
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel { get { if (_productionOrderRowsSearchListViewModel == null) { _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window); } return _productionOrderRowsSearchListViewModel; } }
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel { get { if (_suppliersSearchListViewModel == null) { _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window); } return _suppliersSearchListViewModel; } }
        /// <summary>
        /// Holds the token of the load that is running, or None when no load is pending.
        /// LoadAvailableProductionOrderRowsSubcontractors compares it with None to decide whether
        /// the current source must be cancelled first.
        /// </summary>
        private System.Threading.CancellationToken _currentCancellationToken = System.Threading.CancellationToken.None;

        /// <summary>
        /// The view model can be used with an empty list right after construction; the items arrive
        /// later, once the delayed first load has finished.
        /// </summary>
        public ProductionOrderRowsSubcontractorsViewModel() : base(true)
        {
            Initialize();
        }

        /// <summary>
        /// The short delay lets the view bind before the first load. The constructor does not await
        /// this.
        /// </summary>
        public async Task Initialize()
        {
            await Task.Delay(200);
            // This runs the same path as the filter setters, with ProductId, ProductionOrderRowId
            // and SupplierId still null, so the first list is not filtered.
            await LoadAvailableProductionOrderRowsSubcontractors();
        }

        /// <summary>
        /// Stays null until TransactionTypesComboItems is first read, and after that holds the
        /// cached dictionary.
        /// </summary>
        private Dictionary<int, string> _transactionTypesComboItems;

        /// <summary>
        /// Loaded once on first access: non-deleted transformation types for subcontractor
        /// production, shown as "Code - Description".
        /// </summary>
        public Dictionary<int, string> TransactionTypesComboItems
        {
            get
            {
                // The dictionary is built only once, so transaction types added or deleted later
                // are not seen until a new view model is created.
                if (_transactionTypesComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel =
                        new TransactionTypeModel())
                    {
                        // The treatment id here comes from DynaTransactionTypeModel, while
                        // TransactionTypeId and CanCreateTransformation read it from the setting
                        // "TransactionTypeTreatments:Transformation". The default type only
                        // appears in the combo when both ids match.
                        int transformation =
                        DynaTransactionTypeModel.TransformationTreatmentId;
                        int subContractorProductionId = AppSettings.GetValue<int>(
                            "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");
                        // Keys are the type ids, and ToDictionary throws if an id occurs twice.
                        // For example, a type with Code "A1" and Description "Paint" is shown as
                        // "A1 - Paint".
                        _transactionTypesComboItems = transactionTypeModel.GetEntities(x =>
                                !x.IsDeleted && x.TreatmentId == transformation &&
                                x.SubcontractorTreatmentId == subContractorProductionId, null)
                            .Select(x => new { Id = x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _transactionTypesComboItems;
            }
        }

        /// <summary>
        /// Builds one item per open production order row, applying the current product, order row
        /// and supplier filters. The token lets a newer load cancel a query that is still running.
        /// </summary>
        private async System.Threading.Tasks.Task<List<ProductionOrderRowSubcontractorItem>> _loadAvailableProductionOrderRowsSubcontractors(CancellationToken _currentCancellationToken)
        {
            // A fresh context is opened for each load and disposed when the method returns, so the
            // entities carried by the returned items are no longer tracked by it.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The nested per-row subqueries can be slow, so the command timeout is raised to
                // 240 seconds.
                dbContext.Database.CommandTimeout = 240;
                // Load rows match the load treatment id and unload rows match the unload treatment
                // id. Rows of the production treatment id are split between the two lists by the
                // sign of MainQuantity.
                int subcontractorLoadId = AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorLoad");

                int subcontractorUnloadId = AppSettings.GetValue<int>(
                    "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubcontractorUnLoad");

                int subcontractorProductionId = AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                // Null filters match every row, so clearing ProductId or ProductionOrderRowId
                // widens the query rather than emptying it.
                var ProductionOrderRow = dbContext.ProductionOrderRows.Where(x => !x.IsDeleted).Where(x => (ProductId == null) || x.ProductId == ProductId).Where(x => (ProductionOrderRowId == null) || x.Id == ProductionOrderRowId);

                // Each production order row is projected with two correlated subqueries over
                // ProductTransactionRows. Both subqueries skip deleted rows, keep only rows of
                // this order row, and apply the SupplierId filter to the transaction's supplier. A
                // row is listed only when it has at least one load row that is not linked and is
                // not of the production type, and also at least one unload row. The list is
                // ordered by order date and then document number, newest first.
                var productionOrderRowsSubcontractors = await (from ProductionOrderRows in ProductionOrderRow
                                                               select new
                                                               {
                                                                   // A production-type row with MainQuantity -5 goes to
                                                                   // the load list and one with +5 goes to the unload
                                                                   // list. A zero quantity counts as unload. Only the
                                                                   // load subquery excludes suppliers marked
                                                                   // IsTrayAssembly. In the totals, production-type
                                                                   // load rows of -5 and -3 give
                                                                   // TotalTransformationLoad 8, and an empty set gives
                                                                   // 0 through DefaultIfEmpty. The item constructor
                                                                   // receives the unload total before the load total.
                                                                   ProductionOrderRow = ProductionOrderRows,
                                                                   OrderNumber = ProductionOrderRows.Order.DocumentNumber,
                                                                   RowNumber = ProductionOrderRows.RowNumber,
                                                                   SubcontractorLoadRows = dbContext.ProductTransactionRows.Where(x => (SupplierId == null || SupplierId == x.ProductTransaction.SupplierId) && (!x.IsDeleted)).Where(x => x.ProductionOrderRowId == ProductionOrderRows.Id).Where(x => (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorLoadId || (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorProductionId && x.MainQuantity < 0))).Where(x => !x.ProductTransaction.Supplier.IsTrayAssembly)
                                                                   .Select(x => new { x.ProductTransaction, x.ProductTransaction.TransactionType, CustomerName = x.ProductTransaction.Customer.Name1, MeasureUnit = x.MainMeasureUnit, x.ProductTransaction.Supplier, ProductTransactionRow = x, x.Product, x.Product.ProductGroup, x.Product.ProductCategory, IsTrasformationSubcontractor = x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorProductionId }),

                                                                   SubcontractorUnloadRows = dbContext.ProductTransactionRows.Where(x => (SupplierId == null || SupplierId == x.ProductTransaction.SupplierId) && (!x.IsDeleted)).Where(x => x.ProductionOrderRowId == ProductionOrderRows.Id).Where(x => (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorUnloadId || (x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorProductionId && x.MainQuantity >= 0)))
                                                                   .Select(x => new { x.ProductTransaction, x.ProductTransaction.TransactionType, CustomerName = x.ProductTransaction.Customer.Name1, MeasureUnit = x.MainMeasureUnit, x.ProductTransaction.Supplier, ProductTransactionRow = x, x.Product, x.Product.ProductGroup, x.Product.ProductCategory, IsTrasformationSubcontractor = x.ProductTransaction.TransactionType.SubcontractorTreatmentId == subcontractorProductionId
                                                                   }),

                                                               })
                                                               .Where(x => x.SubcontractorLoadRows.Any(y => y.ProductTransactionRow.LinkedProductTransactionRowId == null && y.ProductTransactionRow.ProductTransaction.TransactionType.SubcontractorTreatmentId != subcontractorProductionId) && x.SubcontractorUnloadRows.Any())
                                                               .OrderByDescending(x => x.ProductionOrderRow.Order.Date)
                                                               .ThenByDescending(x => x.ProductionOrderRow.Order.DocumentNumber)
                                                               .Select(x => new
                                                               {
                                                                   x.ProductionOrderRow,
                                                                   x.OrderNumber,
                                                                   x.RowNumber,
                                                                   x.SubcontractorLoadRows,
                                                                   x.SubcontractorUnloadRows,
                                                                   TotalTransformationLoad = x.SubcontractorLoadRows.Where(y => y.IsTrasformationSubcontractor).Select(y => y.ProductTransactionRow.MainQuantity * -1).DefaultIfEmpty(0m).Sum(),
                                                                   TotalTransformationUnload = x.SubcontractorUnloadRows.Where(y => y.IsTrasformationSubcontractor).Select(y => y.ProductTransactionRow.MainQuantity).DefaultIfEmpty(0m).Sum()
                                                               })
                                                               .ToListAsync(_currentCancellationToken);
                // Load and unload rows are materialised with ToList and then sorted in memory by
                // document date and then creation date, so the first entry of each list is the
                // oldest movement.
                return productionOrderRowsSubcontractors.Select(x => new ProductionOrderRowSubcontractorItem(x.ProductionOrderRow, x.OrderNumber, x.RowNumber,
                x.SubcontractorLoadRows.ToList().OrderBy(y => y.ProductTransaction.DocumentDate).ThenBy(y => y.ProductTransactionRow.CreationDate).Select(y => new ProductTransactionRowSubcontractorItem(y.ProductTransaction, y.TransactionType, y.ProductTransactionRow, y.Supplier, y.Product, y.ProductGroup, y.ProductCategory, y.MeasureUnit, y.CustomerName, y.IsTrasformationSubcontractor)).ToList(),
                x.SubcontractorUnloadRows.ToList().OrderBy(y => y.ProductTransaction.DocumentDate).ThenBy(y => y.ProductTransactionRow.CreationDate).Select(y => new ProductTransactionRowSubcontractorItem(y.ProductTransaction, y.TransactionType, y.ProductTransactionRow, y.Supplier, y.Product, y.ProductGroup, y.ProductCategory, y.MeasureUnit, y.CustomerName, y.IsTrasformationSubcontractor)).ToList(),
                x.TotalTransformationUnload, x.TotalTransformationLoad)).ToList();
            }
        }

        /// <summary>
        /// Created on first read of CreateTransformationCommand and kept for the lifetime of the
        /// view model.
        /// </summary>
        private DelegateCommand _createTransformationCommand;

        public DelegateCommand CreateTransformationCommand
        {
            get
            {
                // The parameter is cast with "as", so a parameter of any other type arrives as
                // null. CanCreateTransformation then returns false, so the command stays disabled.
                if (this._createTransformationCommand == null)
                    this._createTransformationCommand = new DelegateCommand((param) => this.CreateTransformation(param as ProductionOrderRowSubcontractorItem), param => this.CanCreateTransformation(param as ProductionOrderRowSubcontractorItem));
                return this._createTransformationCommand;
            }
        }

        /// <summary>
        /// Enabled only when a type is chosen, a transformation type exists, the supplier of the
        /// first unload row has a deposit, and both lists of rows to link are non-empty. This runs
        /// a database query on every validation tick.
        /// </summary>
        public bool CanCreateTransformation(ProductionOrderRowSubcontractorItem supplierSubcontractor)
        {
            // Reading TransactionTypeId can itself run a query that fills in the default type. A
            // check therefore passes when nothing was chosen but a matching type exists.
            if (TransactionTypeId.IsNullOrZero()) return false;
            // A null row has nothing to transform, so the command is disabled and no database
            // query runs.
            if (supplierSubcontractor == null) return false;
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The supplier is taken from the first unload row. The listing query guarantees
                // that at least one unload row exists.
                var supplier = supplierSubcontractor.SubcontractorUnloadRows.FirstOrDefault().Supplier;

                // These two setting ids pick out the transformation type for subcontractor
                // production. The same pair is used by the TransactionTypeId fallback.
                int transformationId = AppSettings.GetValue<int>(
                "Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");

                int subContractorProductionId = AppSettings.GetValue<int>(
                    "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                // This checks only that some matching type exists. It does not compare the result
                // with the TransactionTypeId that will actually be used.
                var transactionType = dbContext.TransactionTypes.Where(x =>
                        x.SubcontractorTreatmentId == subContractorProductionId &&
                        x.TreatmentId == transformationId && !x.IsDeleted)
                    .FirstOrDefault();

                // The counts come from SubcontractorLoadModelsToLink and
                // SubcontractorUnloadModelsToLink. These are separate from SubcontractorLoadRows
                // and SubcontractorUnloadRows, which are the lists
                // GenerateSubcontractorTransformations processes.
                return transactionType != null && !supplier.DepositId.IsNullOrZero() && supplierSubcontractor.SubcontractorLoadModelsToLink.Count > 0 && supplierSubcontractor.SubcontractorUnloadModelsToLink.Count > 0;
            }
        }

        /// <summary>
        /// Asks for confirmation and then creates the transformations. If waste is entered and some
        /// unload row is closed, a waste window opens first, and creation runs in its close
        /// callback only when it was saved.
        /// </summary>
        public async Task CreateTransformation(ProductionOrderRowSubcontractorItem supplierSubcontractor)
        {
            // Any exception thrown by the dialog, the waste window set-up or the direct creation
            // path ends in the save-error snackbar. Code that runs later in the window's close
            // callback is outside this block.
            try
            {
                // With DialogResultOnCancel set to Negative, dismissing the dialog counts as "No"
                // and aborts the creation.
                MetroDialogSettings SettingsMDialog = new MetroDialogSettings()
                {
                    AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                    NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
                    DialogResultOnCancel = MessageDialogResult.Negative
                };

                // The dialog is shown on the application's main window, which is cast to
                // MetroWindow. It is not shown on this view model's Window.
                var dialogResult = await DialogManager.ShowMessageAsync(Application.Current.MainWindow as
                MahApps.Metro.Controls.MetroWindow
                , App.Resources.GetByKey("Dialogs.ConfirmCreationTrasformationDialog.Message.Text"), string.Empty, MessageDialogStyle.AffirmativeAndNegative, SettingsMDialog
                );
                // Only the Affirmative result goes on; every other result returns without writing
                // anything.
                if (dialogResult != MessageDialogResult.Affirmative) { return; }

                // GenerateSubcontractorTransformations opens its own context, so this one serves
                // only the waste quantities view model.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                    DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // SubcontractorWasteQuantity is nullable, so null compares as different from
                    // 0. For example, a null waste quantity with one closed unload row still opens
                    // the waste window, which is then passed 0 through "?? 0".
                    if (supplierSubcontractor.SubcontractorWasteQuantity != 0 &&
                        supplierSubcontractor.SubcontractorUnloadRows.Any(x => x.ProductTransactionRow.IsClosed))
                    {
                        // The waste view model gets this context and the starting quantity. Its
                        // WasteQuantityModels are later passed on to be stored on the waste row.
                        var productTransactionRowWasteQuantitiesViewModel =
                            new ProductTransactionRowWasteQuantitiesViewModel(dbContext,
                                supplierSubcontractor.SubcontractorWasteQuantity ?? 0);

                        // The waste control is hosted in a Child window that is centred on screen
                        // and has a fixed width of 500.
                        Child productTransactionRowWasteQuantitiesWindow = new Child(new ProductTransactionRowWasteQuantities()
                        {
                            DataContext = productTransactionRowWasteQuantitiesViewModel
                        })
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            SizeToContent = SizeToContent.Manual,
                            Width = 500
                        };
                        // Giving the view model its own window lets it close that window and
                        // report the outcome through SaveCloseWindow.
                        productTransactionRowWasteQuantitiesViewModel.Window = productTransactionRowWasteQuantitiesWindow;
                        // The callback runs when the dialog closes, after this method has gone on.
                        // The title falls back to an empty string when the resource is null.
                        WindowsManager.OpenWindowDialog(productTransactionRowWasteQuantitiesWindow, Window,
                            Properties.Resources.Views_MainWindow_Menu_Items_WasteQuantities_Text ?? "", () =>
                            {
                                // If the window is closed without saving, nothing is created and
                                // no message is shown.
                                if (productTransactionRowWasteQuantitiesViewModel.SaveCloseWindow)
                                {
                                    // This runs in the close callback after the dialog, so the
                                    // outer context and try block may already be gone.
                                    bool createdTransformations = GenerateSubcontractorTransformations(supplierSubcontractor,TransactionTypeId.Value,productTransactionRowWasteQuantitiesViewModel.WasteQuantityModels);
                                    // On success the saved message is shown and the list is
                                    // rebuilt, so the processed row drops out once its load rows
                                    // are linked.
                                    if (createdTransformations)
                                    {
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            MainWindow.Snackbar.MessageQueue.Enqueue(
                                                App.Resources.GetByKey("Default.Messages.Save.Label"));
                                        });
                                        // Reloading is not awaited; it clears the list and refills
                                        // it from the database.
                                        LoadAvailableProductionOrderRowsSubcontractors();
                                    }
                                    else
                                    {
                                        // A false result only shows the error message. Documents
                                        // that were already saved before the failure stay in the
                                        // database.
                                        Application.Current.Dispatcher.Invoke(() =>
                                        {
                                            MainWindow.Snackbar.MessageQueue.Enqueue(
                                                App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                                        });
                                    }
                                }
                            });
                    }
                    else
                    {
                        // No waste list is passed here, so GenerateSubcontractorTransformations
                        // links the load rows to the last consumption row only when some unload
                        // row is closed.
                        bool createdTransformations = GenerateSubcontractorTransformations(supplierSubcontractor,
                            TransactionTypeId.Value);

                        // The same success and failure handling as in the waste callback, but run
                        // directly on this call path.
                        if (createdTransformations)
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                MainWindow.Snackbar.MessageQueue.Enqueue(
                                    App.Resources.GetByKey("Default.Messages.Save.Label"));
                            });
                            // The reload is started without awaiting, so this method returns while
                            // the list is still being refilled.
                            LoadAvailableProductionOrderRowsSubcontractors();
                        }
                        else
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                MainWindow.Snackbar.MessageQueue.Enqueue(
                                    App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. The user sees only the generic save-error
                // snackbar.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(
                        App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
            }
            // The method ends the same way whether creation ran, failed or was declined at the
            // dialog.
            return;
        }

        /// <summary>
        /// For each unload row, this writes one transformation document holding two rows, then
        /// links the original unload row to the new load row. After that, it either books waste on
        /// one extra row or links the original load rows. It returns false as soon as a SaveChanges
        /// count is not what is checked for.
        /// </summary>
        public static bool GenerateSubcontractorTransformations(ProductionOrderRowSubcontractorItem productionOrderRowModel, int transactionTypeId, ObservableCollection<WasteQuantityModel> wasteQuantityModels = null)
        {
            // Each SaveChanges below is committed on its own. A false return part way through
            // leaves every document saved by earlier passes in the database.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Both lists are in the order the listing built them, oldest document date first.
                // So the templates and the first supplier below come from the oldest movements.
                List<ProductTransactionRowSubcontractorItem> subcontractorLoadModels =
                    productionOrderRowModel.SubcontractorLoadRows;
                List<ProductTransactionRowSubcontractorItem> subcontractorUnloadModels =
                    productionOrderRowModel.SubcontractorUnloadRows;
                // This oldest unload row is used only to find the supplier of all new documents.
                var firstSubcontractorUnloadModel = subcontractorUnloadModels.FirstOrDefault();
                // The deposit and supplier of every new document come from the supplier of the
                // first unload row. That supplier's DepositId must be set; CanCreateTransformation
                // checks this, and a null here falls back to 0.
                Supplier supplier = dbContext.Suppliers.Where(x => x.Id == firstSubcontractorUnloadModel.ProductTransaction.SupplierId).FirstOrDefault();
                // Unload quantities are converted by the ratio numberIn / numberOut. A numberOut
                // of 0 makes the decimal division throw DivideByZeroException.
                int numberIn = productionOrderRowModel.SubcontractorRequirementNumberIn;
                int numberOut = productionOrderRowModel.SubcontractorRequirementNumberOut;
                // Every new transformation document is created already in the Printed state.
                int printedStateId =
                    AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed");

                // Document numbers come from the counter that is keyed by the ProductTransactions
                // table, its TransactionTypeId field and the chosen type id. First() throws if
                // that metadata row is missing.
                int tableId = dbContext.Tables.Where(x => x.Name == "ProductTransactions").First().Id;
                // This is the TableFields id of TransactionTypeId inside that table. Together with
                // the type id as a string, it selects the counter.
                int subtableId = dbContext.TableFields.Where(x => x.Name == "TransactionTypeId" && x.TableId == tableId).Select(x => x.Id).First();
                // One counter model is fetched before the loop and reused for every document, so
                // the documents get numbers from the same counter.
                var counterModel = CountersViewModel.GetCounter(tableId, subtableId,
                    transactionTypeId.ToString(), dbContext);

                // The oldest load row is the template for the consumption rows and the waste row.
                // Its product and other fields are carried over into those new rows.
                var subcontractorLoadTemplate = subcontractorLoadModels.FirstOrDefault();

                // The first, oldest load row is read untracked and its Id is reset to 0, so it
                // serves as a template for new rows instead of updating the stored row.
                ProductTransactionRow productTransactionRowLoadModel =
                    dbContext.ProductTransactionRows.AsNoTracking().Where(x => x.Id == subcontractorLoadTemplate.ProductTransactionRow.Id).FirstOrDefault();
                productTransactionRowLoadModel.Id = 0;

                // These values are carried across loop passes. productTransactionModel and
                // productTransactionRowModelIn keep the last document and its consumption row, and
                // stay null if there are no unload rows to process.
                int resultSave = 0;
                int productTransactionRowsDocumentNumber = 0;
                ProductTransactionModel productTransactionModel = null;
                ProductTransactionRowModel productTransactionRowModelIn = null;
                // Each unload row gets its own document. For example, two unload rows produce two
                // documents, each with a consumption row 1 and a load row 2.
                foreach (ProductTransactionRowSubcontractorItem subcontractorUnloadModel in subcontractorUnloadModels)
                {

                    // Row numbers restart at 1 inside each new document.
                    productTransactionRowsDocumentNumber = 0;
                    //Trasformation Unload
                    var productTransactionRow = dbContext.ProductTransactionRows.AsNoTracking().Where(x => x.Id == subcontractorUnloadModel.ProductTransactionRow.Id).FirstOrDefault();
                    // Id is reset so that a row built from this untracked copy is inserted as a
                    // new row.
                    productTransactionRow.Id = 0;

                    // The document takes its date from the unload row's document, and its deposit
                    // and supplier from the first unload row's supplier. The model is disposed at
                    // the end of each pass, after its entity has been saved.
                    using (ProductTransactionModel productTransactionModelTrasformationUnload = new ProductTransactionModel(new ProductTransaction()
                    {
                        TransactionTypeId = transactionTypeId,
                        DocumentDate = subcontractorUnloadModel.ProductTransaction.DocumentDate,
                        StateId = printedStateId,
                        DepositId = supplier.DepositId ?? 0,
                        SupplierId = supplier.Id,
                    }))
                    {
                        // The counter model resolves the counter for this document. A null result
                        // means no counter is available.
                        var resultTrasformationUnloadModelNumber = productTransactionModelTrasformationUnload.GetCounterModel(counterModel, dbContext);
                        if (resultTrasformationUnloadModelNumber != null)
                        {
                            // GetNextAvailableCodeAndId returns the next document number and also
                            // gives back, through the out parameter, the counter id stored with
                            // it.
                            productTransactionModelTrasformationUnload.Entity.DocumentNumber =
                                resultTrasformationUnloadModelNumber.GetNextAvailableCodeAndId(out int counterId);
                            productTransactionModelTrasformationUnload.Entity.DocumentNumberCounterId =
                                counterId;
                        }
                        else
                        {
                            // If no counter is found, the method returns at once. Documents
                            // already saved for earlier unload rows stay in place.
                            return false;
                        }

                        // The document is added to the context before its rows, so the rows can be
                        // saved together with it in a single SaveChanges.
                        dbContext.ProductTransactions.Add(productTransactionModelTrasformationUnload.Entity);

                        // This consumption row is row 1 of the new document.
                        productTransactionRowsDocumentNumber += 1;

                        // The consumption row is built from the load template, so it carries the
                        // product that was sent to the subcontractor.
                        ProductTransactionRowModel productTransactionRowModelTrasformationUnload = new ProductTransactionRowModel(productTransactionRowLoadModel);

                        // The document Id is still 0 at this point. The document is added to the
                        // same context, so EF fixes up the key when it saves.
                        productTransactionRowModelTrasformationUnload.Entity.ProductTransactionId =
                            productTransactionModelTrasformationUnload.Entity.Id;

                        // Row numbers restart in each document, so this is always 1 here.
                        productTransactionRowModelTrasformationUnload.Entity.RowNumber = productTransactionRowsDocumentNumber;
                        // Clearing PurchaseOrderRowId and IsClosed keeps the new rows from taking
                        // over the purchase order link or the closed state of the template.
                        productTransactionRowModelTrasformationUnload.Entity.PurchaseOrderRowId = null;
                        productTransactionRowModelTrasformationUnload.Entity.IsClosed = false;
                        // Example: a sent row of 10 with numberOut 4 and numberIn 3 gives
                        // ceiling(10 / 4 * 3) = ceiling(7.5) = 8, stored as -8. Because the result
                        // is rounded up, it is never below the exact share.
                        productTransactionRowModelTrasformationUnload.Entity.MainQuantity =
                            Math.Ceiling((Convert.ToDecimal(productTransactionRow.MainQuantity) / (decimal)numberOut) * (decimal)numberIn) * (-1);
                        // The same ratio and rounding up apply here, based on the unload row's
                        // AlternativeQuantity. For example, 5 with numberOut 2 and numberIn 1
                        // gives ceiling(2.5) = 3, stored as -3.
                        productTransactionRowModelTrasformationUnload.Entity.AlternativeQuantity =
                            Math.Ceiling((Convert.ToDecimal(productTransactionRow.AlternativeQuantity) / (decimal)numberOut) * (decimal)numberIn) * (-1);
                        // InvoiceQuantity is read through .Value, so an unload row with a null
                        // InvoiceQuantity throws InvalidOperationException at this point.
                        productTransactionRowModelTrasformationUnload.Entity.InvoiceQuantity =
                            Math.Ceiling((Convert.ToDecimal(productTransactionRow.InvoiceQuantity.Value) / (decimal)numberOut) * (decimal)numberIn) * (-1);
                        // The transformation rows carry no value. Unit prices, invoice prices,
                        // discounts and UdcNumber are all set to zero.
                        productTransactionRowModelTrasformationUnload.Entity.ValuePerUnit = 0;
                        productTransactionRowModelTrasformationUnload.Entity.InvoiceValuePerUnit = 0;
                        productTransactionRowModelTrasformationUnload.Entity.UdcNumber = 0;
                        productTransactionRowModelTrasformationUnload.Entity.Discount1 = 0;
                        productTransactionRowModelTrasformationUnload.Entity.Discount2 = 0;
                        // CreationDate is the local time of the save, not the date of the original
                        // movement.
                        productTransactionRowModelTrasformationUnload.Entity.CreationDate = System.DateTime.Now;

                        dbContext.ProductTransactionRows.Add(productTransactionRowModelTrasformationUnload.Entity);

                        // This load row is row 2 of the new document.
                        productTransactionRowsDocumentNumber += 1;

                        // The load row is built from the untracked copy of the unload row, so it
                        // carries the returned product and that row's other fields.
                        ProductTransactionRowModel productTransactionRowModelTrasformationLoad = new ProductTransactionRowModel(productTransactionRow);

                        productTransactionRowModelTrasformationLoad.Entity.ProductTransactionId =
                            productTransactionModelTrasformationUnload.Entity.Id;

                        productTransactionRowModelTrasformationLoad.Entity.RowNumber = productTransactionRowsDocumentNumber;
                        productTransactionRowModelTrasformationLoad.Entity.PurchaseOrderRowId = null;
                        productTransactionRowModelTrasformationLoad.Entity.IsClosed = false;
                        // Quantities are copied with their sign unchanged, so the goods that came
                        // back are booked in again at their full amount.
                        productTransactionRowModelTrasformationLoad.Entity.MainQuantity =
                            productTransactionRow.MainQuantity;
                        productTransactionRowModelTrasformationLoad.Entity.AlternativeQuantity =
                            productTransactionRow.AlternativeQuantity; ;
                        productTransactionRowModelTrasformationLoad.Entity.InvoiceQuantity =
                            productTransactionRow.InvoiceQuantity;
                        productTransactionRowModelTrasformationLoad.Entity.ValuePerUnit = 0;
                        productTransactionRowModelTrasformationLoad.Entity.InvoiceValuePerUnit = 0;
                        productTransactionRowModelTrasformationLoad.Entity.UdcNumber = 0;
                        productTransactionRowModelTrasformationLoad.Entity.Discount1 = 0;
                        productTransactionRowModelTrasformationLoad.Entity.Discount2 = 0;
                        productTransactionRowModelTrasformationLoad.Entity.CreationDate = System.DateTime.Now;

                        // After this Add the context holds three new entities: the document and
                        // its two rows.
                        dbContext.ProductTransactionRows.Add(productTransactionRowModelTrasformationLoad.Entity);

                        // The loop requires SaveChanges to write the new document and its two rows
                        // before the unload row is linked to the new positive row.
                        resultSave = dbContext.SaveChanges();
                        // The first save of each pass must write at least three entries: the
                        // document and both rows. If fewer are written, the method stops here and
                        // returns false.
                        if (resultSave < 3) { return false; }
                        // This time the original unload row is read with tracking, so the change
                        // to its link is saved by the next SaveChanges.
                        var initialProductTransactionRowUnload = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorUnloadModel.ProductTransactionRow.Id).FirstOrDefault();
                        initialProductTransactionRowUnload.LinkedProductTransactionRowId =
                            productTransactionRowModelTrasformationLoad.Entity.Id;
                        // After the first save the new load row has its database Id. The count
                        // returned by this save is not checked.
                        dbContext.SaveChanges();
                        // The last document and its consumption row are kept so the waste row and
                        // the load links can point to them after the loop.
                        productTransactionModel = productTransactionModelTrasformationUnload;
                        productTransactionRowModelIn = productTransactionRowModelTrasformationUnload;
                    }
                }

                // Waste quantities are stored as one extra negative row, summed from all entries,
                // on the last document. All the original load rows are then linked to that row.
                if (wasteQuantityModels != null)
                {
                    // The counter was reset to 0 and raised twice in the last pass, so the waste
                    // row becomes row 3 of the last document.
                    productTransactionRowsDocumentNumber += 1;
                    //Trasformation Production
                    decimal totalWasteUnits = wasteQuantityModels.Sum(x => x.Entity.Quantity) * -1;

                    // The waste row also starts from the load template, so it carries the same
                    // product as the consumption rows.
                    ProductTransactionRowModel productTransactionRowModelTrasformationProduction =
                        new ProductTransactionRowModel(productTransactionRowLoadModel);
                    // The last document has already been saved, so its real Id is known at this
                    // point.
                    productTransactionRowModelTrasformationProduction.Entity.ProductTransactionId =
                        productTransactionModel.Entity.Id;

                    productTransactionRowModelTrasformationProduction.Entity.RowNumber = productTransactionRowsDocumentNumber;
                    productTransactionRowModelTrasformationProduction.Entity.PurchaseOrderRowId = null;
                    productTransactionRowModelTrasformationProduction.Entity.IsClosed = false;
                    // MainQuantity, AlternativeQuantity and InvoiceQuantity all get the same
                    // total, with no conversion between units.
                    productTransactionRowModelTrasformationProduction.Entity.MainQuantity =
                        totalWasteUnits;
                    productTransactionRowModelTrasformationProduction.Entity.AlternativeQuantity =
                        totalWasteUnits;
                    productTransactionRowModelTrasformationProduction.Entity.InvoiceQuantity =
                        totalWasteUnits;
                    productTransactionRowModelTrasformationProduction.Entity.ValuePerUnit = 0;
                    productTransactionRowModelTrasformationProduction.Entity.InvoiceValuePerUnit = 0;
                    productTransactionRowModelTrasformationProduction.Entity.UdcNumber = 0;
                    productTransactionRowModelTrasformationProduction.Entity.Discount1 = 0;
                    productTransactionRowModelTrasformationProduction.Entity.Discount2 = 0;
                    productTransactionRowModelTrasformationProduction.Entity.CreationDate = System.DateTime.Now;

                    dbContext.ProductTransactionRows.Add(productTransactionRowModelTrasformationProduction.Entity);

                    // Only the waste row is pending at this point, so exactly one written entry is
                    // required.
                    resultSave = dbContext.SaveChanges();
                    if (resultSave != 1) { return false; }

                    // Each waste entry points to the new waste row. The entries are written by the
                    // final SaveChanges.
                    foreach (var item in wasteQuantityModels)
                    {
                        item.Entity.ProductTransactionRowId = productTransactionRowModelTrasformationProduction.Entity.Id;
                        dbContext.WasteQuantities.Add(item.Entity);
                    }

                    // Linking every original load row makes them drop out of the listing, which
                    // only shows order rows with an unlinked load row.
                    foreach (ProductTransactionRowSubcontractorItem subcontractorLoadModel in subcontractorLoadModels)
                    {
                        var initialProductTransactionRowLoad = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorLoadModel.ProductTransactionRow.Id).FirstOrDefault();
                        initialProductTransactionRowLoad.LinkedProductTransactionRowId =
                            productTransactionRowModelTrasformationProduction.Entity.Id;
                    }
                }
                else if (productionOrderRowModel.SubcontractorUnloadRows.Any(x => x.ProductTransactionRow.IsClosed))
                {
                    // Without waste, the load rows are linked to the last consumption row only if
                    // some unload row is closed. Otherwise they stay unlinked, and the order row
                    // can appear in the list again.
                    foreach (ProductTransactionRowSubcontractorItem subcontractorLoadModel in subcontractorLoadModels)
            {
                    var initialProductTransactionRowLoad = dbContext.ProductTransactionRows.Where(x => x.Id == subcontractorLoadModel.ProductTransactionRow.Id).FirstOrDefault();
                        initialProductTransactionRowLoad.LinkedProductTransactionRowId =
                            productTransactionRowModelIn.Entity.Id;
                    }
                }


                // The final SaveChanges writes any pending waste entries and load links; it may
                // write none or several rows.
                resultSave = dbContext.SaveChanges();

                // Any count of zero or more is treated as success, including a final save that
                // wrote nothing.
                if (resultSave >= 0) { return true; }
                else { return false; }
            }
        }

        /// <summary>
        /// Cancels any load still in progress, clears the list and starts a new query. Every filter
        /// setter calls this, so each change of filter restarts the load.
        /// </summary>
        public async Task LoadAvailableProductionOrderRowsSubcontractors()
        {
            // A token other than None means an earlier load has not finished. Its source is
            // cancelled, disposed and dropped, so the getter creates a fresh one.
            if (_currentCancellationToken != System.Threading.CancellationToken.None)
            {
                CancellationTokenSource.Cancel();
                CancellationTokenSource.Dispose();
                CancellationTokenSource = null;
            }
            // The list is emptied before the delay, so a load that is later cancelled leaves an
            // empty list until a newer load fills it.
            ProductionOrderRowSubcontractorItems.Clear();
            // When there is no main window, IsLoading is not changed, but the load itself still
            // runs.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            // After a cancellation the property getter creates a new source, so this token belongs
            // to the current load only.
            var loadCancellationToken = CancellationTokenSource.Token;
            _currentCancellationToken = loadCancellationToken;

            // The short delay lets a quick series of filter changes cancel each other before a
            // query is sent.
            await System.Threading.Tasks.Task.Delay(200);
            // A newer call in the meantime has already cancelled this source, so this load ends
            // before any query is sent.
            if (loadCancellationToken.IsCancellationRequested) { return; }

            try
            {
                // The query runs with this load's token. If it is cancelled while running, it
                // throws, and the catch below resets IsLoading.
                var loadavailableproductionorderrowssubcontractors = await _loadAvailableProductionOrderRowsSubcontractors(loadCancellationToken);
                foreach (var item in loadavailableproductionorderrowssubcontractors)
                {
                    // Adding items one at a time with a 1 ms yield keeps the UI responsive while a
                    // long list fills.
                    await System.Threading.Tasks.Task.Delay(1);
                    // A newer load has already cleared the list. Returning here keeps this load's
                    // remaining items from mixing with the newer ones.
                    if (loadCancellationToken.IsCancellationRequested) { return; }
                    ProductionOrderRowSubcontractorItems.Add(item);
                }

                // Resetting to None marks that no load is pending, so the next call does not
                // cancel a source that has already finished.
                _currentCancellationToken = System.Threading.CancellationToken.None;

                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                        // The property name is raised again once filling is done, as well as the
                        // collection's own per-item notifications.
                        NotifyPropertyChanged("ProductionOrderRowSubcontractorItems");
                    });
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a cancelled query, only resets IsLoading. The list keeps
                // whatever items were added before the failure.
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Dispatcher.Invoke(() =>
                    {
                        IsLoading = false;
                    });
                }
            }


        }

        /// <summary>
        /// Command availability is re-evaluated on each validation tick, on the UI thread.
        /// </summary>
        public override async System.Threading.Tasks.Task OnValidationTickElapsed()
        {
            // Invoke blocks until the UI thread has raised all three refreshes. Each refresh makes
            // bound controls call the matching Can method again.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                CreateTransformationCommand.RaiseCanExecuteChanged();
                OpenProductStockCommand.RaiseCanExecuteChanged();
                OpenProductionMaterialsCommand.RaiseCanExecuteChanged();
            });
        }
        private System.Nullable<int> _productId;

        /// <summary>
        /// Used as a filter on the production order row's product; null matches every product.
        /// </summary>
        public System.Nullable<int> ProductId
        {
            get { return this._productId; }
            set
            {
                // There is no equality check, so setting the same value again still starts a
                // reload.
                this._productId = value;

                this.LoadAvailableProductionOrderRowsSubcontractors();

                NotifyPropertyChanged("ProductId");
            }
        }

        private System.Nullable<int> _productionOrderRowId;

        /// <summary>
        /// Used as a filter on the production order row's own Id; null matches every row.
        /// </summary>
        public System.Nullable<int> ProductionOrderRowId
        {
            get { return this._productionOrderRowId; }
            set
            {
                this._productionOrderRowId = value;

                this.LoadAvailableProductionOrderRowsSubcontractors();

                NotifyPropertyChanged("ProductionOrderRowId");
            }
        }

        private System.Nullable<int> _supplierId;

        /// <summary>
        /// This filter applies inside both subqueries, so it can remove load or unload rows and
        /// with them whole order rows.
        /// </summary>
        public System.Nullable<int> SupplierId
        {
            get { return this._supplierId; }
            set
            {
                this._supplierId = value;

                this.LoadAvailableProductionOrderRowsSubcontractors();

                NotifyPropertyChanged("SupplierId");
            }
        }

        private System.Nullable<int> _transactionTypeId;

        /// <summary>
        /// If no type is set, it falls back to the first non-deleted transformation type for
        /// subcontractor production, and stays null if there is none.
        /// </summary>
        public System.Nullable<int> TransactionTypeId
        {
            get
            {
                // Zero counts as unset too, so a stored 0 is replaced by the default type the next
                // time this is read.
                if (this._transactionTypeId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                        DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        int transformationId = ERP.Domain.Components.AppSettings.GetValue<int>(
                        "Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");


                        int subContractorProductionId = ERP.Domain.Components.AppSettings.GetValue<int>(
                            "Advanced.ComboBoxItemsIds.TransactionTypeSubcontractorTreatments:SubContractorProduction");

                        // There is no OrderBy, so when several types match, which one is taken is
                        // left to the database.
                        this._transactionTypeId = dbContext.TransactionTypes.Where(x =>
                                x.SubcontractorTreatmentId == subContractorProductionId &&
                                x.TreatmentId == transformationId && !x.IsDeleted)
                            .FirstOrDefault()?.Id;
                    }
                }

                return this._transactionTypeId;
            }
            set
            {
                // Setting the type does not reload the list. It only affects which type
                // CreateTransformation uses.
                this._transactionTypeId = value;

                NotifyPropertyChanged("TransactionTypeId");
            }
        }

        private bool _isLoading;

        /// <summary>
        /// The load methods set this through the main window's dispatcher, so bindings are updated
        /// on the UI thread.
        /// </summary>
        public bool IsLoading
        {
            get { return this._isLoading; }
            set
            {
                this._isLoading = value;

                NotifyPropertyChanged("IsLoading");
            }
        }

        private ObservableCollection<ProductionOrderRowSubcontractorItem> _productionOrderRowSubcontractorItems;
        /// <summary>
        /// The same collection instance is kept for the whole lifetime of the view model. Loads
        /// only Clear and Add items, so bindings made to it stay valid.
        /// </summary>
        public ObservableCollection<ProductionOrderRowSubcontractorItem> ProductionOrderRowSubcontractorItems
        {
            get
            {
                if (_productionOrderRowSubcontractorItems == null) { _productionOrderRowSubcontractorItems = new ObservableCollection<ProductionOrderRowSubcontractorItem>(); }
                return _productionOrderRowSubcontractorItems;
            }
        }

        /// <summary>
        /// Can open the ProductStock windows
        /// </summary>
        public static bool CanOpenProductStock(int? productId)
        {
            // Both null and 0 disable the command.
            return !productId.IsNullOrZero();
        }

        /// <summary>
        /// Opens the ProductStock windows
        /// </summary>
        /// <param name="productId">Product id</param>
        public static void OpenProductStock(int? productId)
        {
            // GetValueOrDefault maps null to 0, but the Can check above already keeps null and 0
            // from getting this far.
            ProductStocksViewListViewModel.OpenViewWindow(productId.GetValueOrDefault());
        }

        private DelegateCommand _openProductStockCommand;

        /// <summary>
        /// Open ProductStock Command
        /// </summary>
        public DelegateCommand OpenProductStockCommand
        {
            get
            {
                if (_openProductStockCommand == null)
                {
                    // The parameter is cast with "as int?", so a boxed int passes through and
                    // anything else becomes null, which disables the command.
                    _openProductStockCommand = new DelegateCommand((param) => OpenProductStock(param as int?), (param) => CanOpenProductStock(param as int?));
                }

                return _openProductStockCommand;
            }
        }

        private DelegateCommand _openProductionMaterialsCommand;

        /// <summary>
        /// Open Production Materials
        /// </summary>
        public DelegateCommand OpenProductionMaterialsCommand
        {
            get
            {
                // Created on first read, with the same "as int?" handling of the parameter as
                // OpenProductStockCommand.
                if (_openProductionMaterialsCommand == null) { _openProductionMaterialsCommand = new DelegateCommand((param) => OpenProductionMaterials(param as int?), (param) => CanOpenProductionMaterials(param as int?)); }

                return _openProductionMaterialsCommand;
            }
        }

        private bool CanOpenProductionMaterials(int? productionOrderRowId)
        {
            // A null row id is passed on as 0 to OrderWindowActionsViewModel.
            return OrderWindowActionsViewModel.CanOpenProductionMaterials(productionOrderRowId ?? 0);
        }

        private void OpenProductionMaterials(int? productionOrderRowId)
        {
            OrderWindowActionsViewModel.OpenProductionMaterials(productionOrderRowId ?? 0);
        }

        /// <summary>
        /// Stays null after a cancelled load until the getter below is read again.
        /// </summary>
        private System.Threading.CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// The getter creates a new source whenever the field is null, so after the load sets it to
        /// null the next read starts a fresh source.
        /// </summary>
        public System.Threading.CancellationTokenSource CancellationTokenSource
        {
            get
            {
                if (this._cancellationTokenSource == null)
                {
                    this._cancellationTokenSource = new System.Threading.CancellationTokenSource();
                }

                return this._cancellationTokenSource;
            }
            // The load method sets this to null after cancelling and disposing a source, so the
            // disposed source is not handed out again.
            set { this._cancellationTokenSource = value; }
        }
    }
}
