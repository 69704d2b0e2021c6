/*
 * Shows purchase requests in a paged, filterable, editable list and turns the checked ones into
 * supplier purchase orders. The constructor builds a query over the shared DbContext with
 * eager-loaded navigations, a delivery-date sorter and a paginator, then calls Filter for the
 * first page. Filter rebuilds every row model from the query, which also drops all IsSelected
 * checks, so ClearSelections simply calls it. Each command reads the checked rows in
 * ModelsListAsync.Result before refreshing. The selection-dependent commands and CanClickButtons
 * are only re-evaluated on the validation tick or after ClearSelections.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.PurchaseRequests;
using ERP.Core.ViewModels.BomsViews;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.PurchaseRequests;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Models;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using ERP.Domain.Utilities.MathExtensions;
using global::DynaConnect.Output;
using MaterialDesignThemes.Wpf;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Editable list of PurchaseRequest entities wrapped as PurchaseRequestModel, built on
    /// BaseEditableListViewModel.
    /// </summary>
    public class PurchaseRequestsEditableListViewModel : BaseEditableListViewModel<PurchaseRequestModel, PurchaseRequest>
    {
        #region Buttons

        /// <summary>
        /// True only once the list load has finished and at least one row is checked. Reading
        /// Result earlier would block on the task, so the IsCompleted test comes first. Nothing
        /// here raises a change for this property when a row is checked; it is re-raised on each
        /// validation tick and by ClearSelections.
        /// </summary>
        public bool CanClickButtons
           => ModelsListAsync.Task.IsCompleted
              && ModelsListAsync.Result.Any(x => x.IsSelected);

        private DelegateCommand _loadPurchaseCatalogRowCommand;
        /// <summary>
        /// Each command here is created on first read and cached in its backing field, so bindings
        /// always get the same instance. The parameter is cast with 'as', so a parameter of another
        /// type reaches the handler as null.
        /// </summary>
        public DelegateCommand LoadPurchaseCatalogRowCommand
        {
            get
            {
                if (_loadPurchaseCatalogRowCommand == null)
                {
                    _loadPurchaseCatalogRowCommand = new DelegateCommand(
                        param => LoadPurchaseCatalogRow(param as PurchaseCatalogRowModel),
                        param => CanLoadPurchaseCatalogRow(param as PurchaseCatalogRowModel)
                    );
                }
                return _loadPurchaseCatalogRowCommand;
            }
        }

        private DelegateCommand _checkCommand;
        /// <summary>
        /// Bound to a per-row check action, with the row's model as the parameter.
        /// </summary>
        public DelegateCommand CheckCommand
        {
            get
            {
                if (_checkCommand == null)
                {
                    _checkCommand = new DelegateCommand(
                        param => Check(param as PurchaseRequestModel),
                        param => CanCheck(param as PurchaseRequestModel)
                    );
                }
                return _checkCommand;
            }
        }

        private DelegateCommand _uncheckCommand;
        public DelegateCommand UncheckCommand
        {
            get
            {
                if (_uncheckCommand == null)
                {
                    _uncheckCommand = new DelegateCommand(
                        param => Uncheck(param as PurchaseRequestModel),
                        param => CanUncheck(param as PurchaseRequestModel)
                    );
                }
                return _uncheckCommand;
            }
        }

        private DelegateCommand _queuePurchaseOrdersCommand;
        /// <summary>
        /// Adds the checked requests to an existing purchase order chosen from a search dialog;
        /// enabled only under the grouping rule in CanQueuePurchaseOrders.
        /// </summary>
        public DelegateCommand QueuePurchaseOrdersCommand
        {
            get
            {
                if (_queuePurchaseOrdersCommand == null)
                {
                    _queuePurchaseOrdersCommand = new DelegateCommand(
                        param => QueuePurchaseOrders(),
                        param => CanQueuePurchaseOrders()
                    );
                }
                return _queuePurchaseOrdersCommand;
            }
        }

        private DelegateCommand _createPurchaseOrdersCommand;
        /// <summary>
        /// Creates new purchase orders from the checked requests; enabled when at least one row is
        /// checked.
        /// </summary>
        public DelegateCommand CreatePurchaseOrdersCommand
        {
            get
            {
                if (_createPurchaseOrdersCommand == null)
                {
                    _createPurchaseOrdersCommand = new DelegateCommand(
                        param => CreatePurchaseOrders(),
                        param => CanCreatePurchaseOrders()
                    );
                }
                return _createPurchaseOrdersCommand;
            }
        }

        private DelegateCommand _clearSelectionsCommand;
        public DelegateCommand ClearSelectionsCommand
        {
            get
            {
                if (_clearSelectionsCommand == null)
                {
                    _clearSelectionsCommand = new DelegateCommand(
                        param => ClearSelections(),
                        param => CanClearSelections()
                    );
                }
                return _clearSelectionsCommand;
            }
        }

        private DelegateCommand _rejectRequestsCommand;
        /// <summary>
        /// Rejects all checked requests at once.
        /// </summary>
        public DelegateCommand RejectRequestsCommand
        {
            get
            {
                if (_rejectRequestsCommand == null)
                {
                    _rejectRequestsCommand = new DelegateCommand(
                        param => RejectRequests(),
                        param => CanRejectRequests()
                    );
                }
                return _rejectRequestsCommand;
            }
        }

        private DelegateCommand _viewBomCommand;
        /// <summary>
        /// Opens the bill of materials for a production order row's product; disabled when the
        /// parameter is null or not a ProductionOrderRow.
        /// </summary>
        public DelegateCommand ViewBomCommand
        {
            get
            {
                if (_viewBomCommand == null)
                {
                    _viewBomCommand = new DelegateCommand(
                        param => ViewBom(param as ProductionOrderRow),
                        param => CanViewBom(param as ProductionOrderRow)
                    );
                }
                return _viewBomCommand;
            }
        }

        private DelegateCommand _viewOrderCommand;
        /// <summary>
        /// Opens the order that owns a production order row; disabled when the parameter is null or
        /// not a ProductionOrderRow.
        /// </summary>
        public DelegateCommand ViewOrderCommand
        {
            get
            {
                if (_viewOrderCommand == null)
                {
                    _viewOrderCommand = new DelegateCommand(
                        param => ViewOrder(param as ProductionOrderRow),
                        param => CanViewOrder(param as ProductionOrderRow)
                    );
                }
                return _viewOrderCommand;
            }
        }

        #endregion

        #region Filters

        public bool _isFiltering;
        /// <summary>
        /// ClearFilter resets this to false; the view can bind to it to show whether a filter is
        /// active.
        /// </summary>
        public bool IsFiltering
        {
            get { return _isFiltering; }
            set
            {
                _isFiltering = value;
                NotifyPropertyChanged("IsFiltering");
            }
        }

        private PurchaseRequestFilterModel _baseFilterModel;
        /// <summary>
        /// Created empty on first read. Setting it to null makes the next read create a fresh empty
        /// model, which ClearFilter relies on.
        /// </summary>
        public PurchaseRequestFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                {
                    _baseFilterModel = new PurchaseRequestFilterModel();
                }
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }


        private IFilterModel<PurchaseRequest, IGenericTable<ITableField>> _filterModel;
        /// <summary>
        /// Reading this while no filter model is set attaches OnPropertyChanged to
        /// BaseFilterModel's PropertyChanged event. The getter returns the backing field either
        /// way, so it may return null.
        /// </summary>
        public override IFilterModel<PurchaseRequest, IGenericTable<ITableField>> FilterModel
        {
            get
            {
                if (_filterModel == null)
                {
                    BaseFilterModel.PropertyChanged += OnPropertyChanged;
                }
                return _filterModel;
            }
            set
            {
                _filterModel = value;
                NotifyPropertyChanged("FilterModel");
            }
        }

        /// <summary>
        /// Forwards any property change on the base filter model to the filter model's callback.
        /// This requires _filterModel to be set when the event fires.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _filterModel.OnFilterCallback();
        }

        #endregion

        #region PurchaseCatalogRows

        /// <summary>
        /// Re-queried on every read, using a short-lived context, for the purchase catalog rows
        /// that could supply the selected request. It returns rows for the same product whose
        /// quantity is at least the request's MainQuantity. They are ordered by quantity ascending,
        /// then highest unit value first, then supplier name. Example: MainQuantity 50 with catalog
        /// rows of quantity 10, 50 and 100 yields 50 then 100. With no selected request it returns
        /// an empty list.
        /// </summary>
        public List<PurchaseCatalogRowModel> PurchaseCatalogRowModels
        {
            get
            {
                if (SelectedModel != null)
                {
                    // The Include paths load the catalog, product, product group and supplier
                    // along with each row, so the models can read them after the context is
                    // disposed.
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The first ToList runs the query in the database. The
                        // PurchaseCatalogRowModel constructor then runs in memory, where it cannot
                        // be translated to SQL.
                        return context.PurchaseCatalogRows
                            .Include("PurchaseCatalog")
                            .Include("PurchaseCatalog.Product")
                            .Include("PurchaseCatalog.Product.ProductGroup")
                            .Include("PurchaseCatalog.Supplier")
                            .Where(x =>
                                x.PurchaseCatalog.ProductId == SelectedModel.Entity.ProductId
                                && x.Quantity >= SelectedModel.Entity.MainQuantity
                            )
                            .OrderBy(x => x.Quantity)
                            .ThenByDescending(y => y.ValuePerUnit)
                            .ThenBy(z => z.PurchaseCatalog.Supplier.Name1)
                            .ToList()
                            .Select(x => new PurchaseCatalogRowModel(x))
                            .ToList();
                    }
                }
                else
                {
                    return new List<PurchaseCatalogRowModel>();
                }
            }
        }

        private bool _isPurchaseCatalogVisible;
        /// <summary>
        /// Plain notifying flag that the view can bind to for showing or hiding the catalog panel.
        /// </summary>
        public bool IsPurchaseCatalogVisible
        {
            get { return _isPurchaseCatalogVisible; }
            set
            {
                _isPurchaseCatalogVisible = value;
                NotifyPropertyChanged("IsPurchaseCatalogVisible");
            }
        }

        #endregion

        #region AddTypes

        private List<AddType> _addTypes;
        /// <summary>
        /// Built once with two entries. Their keys, "Add" and "MultiAdd", are the values that the
        /// switch in Add matches.
        /// </summary>
        public override List<AddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<AddType>
                    {
                        new AddType(
                            App.Resources.GetByKey("Default.Tooltips.Add.Text"),
                            "Add",
                            PackIconKind.FileAdd
                        )
                    };
                    _addTypes.Add(
                        new AddType(
                            App.Resources.GetByKey("Default.Tooltips.BulkAdd.Text"),
                            "MultiAdd",
                            PackIconKind.FileMultipleAdd
                        )
                    );
                }
                return _addTypes;
            }
        }

        #endregion

        /// <summary>
        /// Whether the list's search and action buttons are shown.
        /// </summary>
        public bool IsSearchAllowed { get; }

        /// <summary>
        /// The order of steps matters: Filter returns without loading anything while Paginator is
        /// null, so the final Filter call must follow the paginator assignment. The filter view
        /// model receives a callback that re-runs Filter whenever its criteria are applied.
        /// </summary>
        public PurchaseRequestsEditableListViewModel(bool shouldPaginate = true, bool isSearchAllowed = true) : base(shouldPaginate)
        {
            IsSearchAllowed = isSearchAllowed;
            FilterViewModel = new PurchaseRequestsFilterViewModel(() => { Filter(); });

            // These are eager-load paths passed to the query builder. Each must name a navigation
            // path of PurchaseRequest, or loading fails.
            List<string> extensions = new List<string>()
            {
                "Product",
                "Product.ProductGroup",
                "ProductionOrderRow",
                "ProductionOrderRow.Order",
                "ProductionOrderRow.Order.Customer",
                "MainMeasureUnit",
                "InvoiceMeasureUnit",
                "Supplier",
                "Machine",
                "StatusIdComboBoxItem",
                "Deposit"
            };

            IQueryBuilder<PurchaseRequest> queryBuilder = new QueryBuilder<PurchaseRequest>(
                DbContext.PurchaseRequests, null, null, null, extensions
            );

            // Adds a default condition that matches every row, so with no further filter every
            // request is listed.
            queryBuilder.DefaultWhereExpressions.AddRange(new List<System.Linq.Expressions.Expression<Func<PurchaseRequest, bool>>>()
                {
                    (entity) => true
                }
            );

            // Sorts by DeliveryDate; the two numeric arguments are passed to SortableField as
            // given.
            List<SortableField<PurchaseRequest>> sortableFields = new List<SortableField<PurchaseRequest>>
            {
                new SortableField<PurchaseRequest>(
                    entity => entity.DeliveryDate,
                    1,
                    0
                )
            };
            ISorter<PurchaseRequest> sorter = new Sorter<PurchaseRequest>(sortableFields);

            Paginator = new Paginator<PurchaseRequest>(queryBuilder, sorter: sorter);

            // The export view model shares this paginator, so exports follow the same query and
            // sort.
            DynaExportViewModel = new PurchaseRequestsExportViewModel(Paginator as Paginator<PurchaseRequest>);

            Filter();
        }

        /// <summary>
        /// Raising the change makes the view re-read PurchaseCatalogRowModels, which queries the
        /// database again for the new selection. Clearing the selection to null raises nothing.
        /// </summary>
        public override void OnSelectedModelSet()
        {
            if (SelectedModel != null)
            {
                NotifyPropertyChanged("PurchaseCatalogRowModels");
            }
        }

        /// <summary>
        /// Passed to BuildListAsync in Filter, so each load wraps every entity in a new model with
        /// no row checked.
        /// </summary>
        public override PurchaseRequestModel ModelBuilder(PurchaseRequest entity)
        {
            return new PurchaseRequestModel(entity);
        }

        /// <summary>
        /// A null parameter is treated as "Add". "MultiAdd" opens the bulk builder maximized, and
        /// any other value falls back to the single-add window. Filter is passed as the callback
        /// when the window is opened.
        /// </summary>
        public override void Add(object param)
        {
            if (param == null)
            {
                param = "Add";
            }
            DynaWindow window;
            switch (param.ToString())
            {
                case "Add":
                    // The single-add form gets a new, empty entity and a fixed 1000 by 650 size.
                    window = new AddWindow(new PurchaseRequestAdd(this, new PurchaseRequestModel(new PurchaseRequest())));
                    ((AddWindow)window).SetStaticDimensions(1000, 650);
                    break;
                case "MultiAdd":
                    window = new Child(new PurchaseRequestsBuilder());
                    window.WindowState = WindowState.Maximized;
                    window.SizeToContent = SizeToContent.Manual;
                    break;
                default:
                    window = new AddWindow(new PurchaseRequestAdd(this, new PurchaseRequestModel(new PurchaseRequest())));
                    ((AddWindow)window).SetStaticDimensions(1000, 650);
                    break;
            }

            WindowsManager.OpenWindow(
                window,
                "PurchaseRequests.PurchaseRequestAdd.Title.Label",
                () => { Filter(); }
            );
        }

        /// <summary>
        /// Only the Id is passed, so the edit view works with its own copy of the request rather
        /// than the list's model.
        /// </summary>
        public override void Edit(PurchaseRequestModel model)
        {
            WindowsManager.OpenWindow(
                new EditWindow(new PurchaseRequestEdit(this, model.Entity.Id)), "PurchaseRequests.PurchaseRequestEdit.Title.Label"
            );
        }

        public override void Delete(PurchaseRequestModel model)
        {
        }

        /// <summary>
        /// After the base handling, opens a new maximized window hosting a separate instance of the
        /// list control.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseRequestsEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.PurchaseRequests.Text");
        }

        private bool CanCheck(PurchaseRequestModel purchaseRequestModel)
        {
            return true;
        }

        private void Check(PurchaseRequestModel purchaseRequestModel)
        {

        }

        private bool CanUncheck(PurchaseRequestModel purchaseRequestModel)
        {
            return true;
        }

        private void Uncheck(PurchaseRequestModel purchaseRequestModel)
        {

        }

        private bool CanClearSelections()
        {
            return true;
        }

        /// <summary>
        /// Re-running Filter rebuilds all row models, which is what unchecks every row.
        /// CanClickButtons is then re-raised so the bound buttons update immediately instead of
        /// waiting for the next tick.
        /// </summary>
        private void ClearSelections()
        {
            Filter();
            NotifyPropertyChanged("CanClickButtons");
        }

        /// <summary>
        /// Enabled only when the checked requests that have a supplier all share one combination of
        /// supplier, payment method, transport type, carriage type, deadline, currency and deposit.
        /// Checked rows without a supplier are left out of the grouping. Example: two checked rows
        /// from the same supplier but in different currencies form 2 groups, so the command is
        /// disabled. No checked row with a supplier gives 0 groups, which also disables it.
        /// </summary>
        private bool CanQueuePurchaseOrders()
        {
            return ModelsListAsync.Task.IsCompleted
                   && ModelsListAsync.Result.Where(x => x.Entity.SupplierId.HasValue && x.IsSelected)
                                             .GroupBy(x => new
                                             {
                                                 x.Entity.SupplierId,
                                                 x.Entity.PaymentMethodId,
                                                 x.Entity.TransportTypeId,
                                                 x.Entity.CarriageTypeId,
                                                 x.Entity.DeadlineId,
                                                 x.Entity.CurrencyId,
                                                 x.Entity.DepositId
                                             })
                                             .ToList()
                                             .Count == 1;
        }

        /// <summary>
        /// Opens a search dialog of existing purchase orders, limited to those whose seven terms
        /// equal the first checked request's values. On close, if an order was picked, all checked
        /// requests are queued into it.
        /// </summary>
        private void QueuePurchaseOrders()
        {
            PurchaseOrdersSearchListViewModel searchListViewModel = new PurchaseOrdersSearchListViewModel(Window);
            searchListViewModel.SearchListWindow = searchListViewModel.GetSearchListWindow();

            // Takes the first checked row in list order; the lambdas below capture this model and
            // read its values when the query runs.
            PurchaseRequestModel firstPurchaseRequestModel = ModelsListAsync.Result.Where(x => x.IsSelected).FirstOrDefault();

            // Each condition is added to the search list's default conditions before its first
            // Filter, so the dialog opens already narrowed.
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.SupplierId == firstPurchaseRequestModel.Entity.SupplierId
            );
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.PaymentMethodId == firstPurchaseRequestModel.Entity.PaymentMethodId
            );
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.TransportTypeId == firstPurchaseRequestModel.Entity.TransportTypeId
            );
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.CarriageTypeId == firstPurchaseRequestModel.Entity.CarriageTypeId
            );
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.DeadlineId == firstPurchaseRequestModel.Entity.DeadlineId
            );
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.CurrencyId == firstPurchaseRequestModel.Entity.CurrencyId
            );
            searchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(
                x => x.DepositId == firstPurchaseRequestModel.Entity.DepositId
            );
            searchListViewModel.Filter();

            // The callback runs when the dialog closes and does nothing unless an order is
            // selected in the search list.
            WindowsManager.OpenWindowDialog(searchListViewModel.SearchListWindow, Window, "Cerca Fornitore", () =>
            {
                if (searchListViewModel.SelectedModel?.Entity is {} purchaseOrder)
                {
                    // Either value of IsSubcontractorWork leads to the same queue, refresh and
                    // open steps.
                    if (purchaseOrder.PurchaseOrderReason.IsSubcontractorWork)
                    {
                        // The checked rows are collected before Filter and ClearSelections run,
                        // because those rebuild the models and lose every IsSelected flag.
                        PurchaseRequestModel.QueuePurchaseRequestsToPurchaseOrder(
                            purchaseOrder.Id,
                            new ObservableCollection<PurchaseRequestModel>(ModelsListAsync.Result.Where(x => x.IsSelected)),
                            DbContext
                        );

                        Filter();
                        ClearSelections();

                        WindowsManager.OpenWindow(
                            new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id))
                            {
                                WindowState = WindowState.Maximized,
                                SizeToContent = SizeToContent.Manual
                            }, "PurchaseOrders.PurchaseOrderEdit.Title.Label"
                        );
                    }
                    else
                    {
                        PurchaseRequestModel.QueuePurchaseRequestsToPurchaseOrder(
                            purchaseOrder.Id,
                            new ObservableCollection<PurchaseRequestModel>(ModelsListAsync.Result.Where(x => x.IsSelected)),
                            DbContext
                        );

                        Filter();
                        ClearSelections();

                        WindowsManager.OpenWindow(
                            new EditWindow(new PurchaseOrderEdit(null, purchaseOrder.Id))
                            {
                                WindowState = WindowState.Maximized,
                                SizeToContent = SizeToContent.Manual
                            }, "PurchaseOrders.PurchaseOrderEdit.Title.Label"
                        );
                    }
                }
            }, null);
        }

        private bool CanCreatePurchaseOrders()
        {
            return ModelsListAsync.Task.IsCompleted && ModelsListAsync.Result.Any(x => x.IsSelected);
        }

        /// <summary>
        /// Creates purchase orders from the checked requests and gets back their ids; an empty
        /// result is reported as an error. For each id, the email prompt may run if the feature
        /// setting is on, and then the order's editor opens maximized.
        /// </summary>
        private void CreatePurchaseOrders()
        {
            List<int> purchaseOrderIds = PurchaseRequestModel.CreatePurchaseOrders(
                new ObservableCollection<PurchaseRequestModel>(ModelsListAsync.Result.Where(x => x.IsSelected)),
                DbContext
            );

            if (purchaseOrderIds.Any())
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Ordini a Fornitore Creati");

                // The list is refreshed before the editors open; the checked rows were already
                // passed to CreatePurchaseOrders above.
                Filter();
                ClearSelections();

                // APRI FINESTRE

                foreach (int purchaseOrderId in purchaseOrderIds)
                {
                    // Any exception inside this block is caught, and the editor for that order
                    // still opens after it.
                    if (AppSettings.GetValue<bool>("Webord.IsWebordEnabled"))
                    {
                        try
                        {
                            // The order comes from the shared DbContext, while the supplier is
                            // read through a separate untracked context so that nothing here is
                            // left tracked.
                            PurchaseOrder purchaseOrder = DbContext.PurchaseOrders
                                                                   .Where(x => x.Id == purchaseOrderId)
                                                                   .FirstOrDefault();

                            if (purchaseOrder is not null)
                            {
                                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                                {
                                    // AddressBooks and their details are eager-loaded, so the
                                    // check below runs in memory on this one supplier.
                                    Supplier supplier = context.Suppliers
                                                               .Include("AddressBooks.AddressBookDetails")
                                                               .Where(x => x.Id == purchaseOrder.SupplierId)
                                                               .AsNoTracking()
                                                               .FirstOrDefault();

                                    // Only address books not marked deleted count. The prompt
                                    // appears only if one of their details has the supplier
                                    // web-order address type.
                                    if (supplier.AddressBooks.Where(x => !x.IsDeleted)
                                                .SelectMany(x => x.AddressBookDetails)
                                                .Any(x => x.AddressTypeId == AddressBookModel.SupplierWebordTypeId))
                                    {
                                        MessageBoxResult confirmationMessageBox = MessageBox.Show("SEND IT THROUGH EMAIL?", "",
                                            MessageBoxButton.YesNo);

                                        switch (confirmationMessageBox)
                                        {
                                            case MessageBoxResult.Yes:
                                                // Recipients are the supplier's address book entries
                                                // of the web-order and email types. The "Mongo"
                                                // connection string is passed as null when that
                                                // entry is missing from the configuration.
                                                if (DynaOrdOutput.SendEmail(purchaseOrder.Id,
                                                        EmailModel.QueryAddressBooks(x => x.AddressBook.SupplierId == purchaseOrder.SupplierId,
                                                            AddressBookModel.SupplierWebordTypeId, AddressBookModel.EmailTypeId, context),
                                                        ConfigurationManager.ConnectionStrings["Mongo"]?.ConnectionString))
                                                {
                                                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label"));
                                                }
                                                else
                                                {
                                                    MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label"));
                                                }

                                                break;
                                            case MessageBoxResult.No:
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderEdit(null, purchaseOrderId))
                        {
                            WindowState = WindowState.Maximized,
                            SizeToContent = SizeToContent.Manual
                        }, "PurchaseOrders.PurchaseOrderEdit.Title.Label"
                    );
                }
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella creazione degli Ordini a Fornitore");
            }
        }

        /// <summary>
        /// Enabled once the list has loaded and at least one row is checked.
        /// </summary>
        private bool CanRejectRequests()
        {
            return ModelsListAsync.Task.IsCompleted && ModelsListAsync.Result.Any(x => x.IsSelected);
        }

        /// <summary>
        /// On success the list is refreshed and the checks cleared. On failure only a message is
        /// shown, and the rows stay checked so the user can retry.
        /// </summary>
        private void RejectRequests()
        {
            if (PurchaseRequestModel.RejectRequests(new ObservableCollection<PurchaseRequestModel>(ModelsListAsync.Result.Where(x => x.IsSelected)), DbContext))
            {
                Filter();
                ClearSelections();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nella richiesta");
            }
        }

        private bool CanLoadPurchaseCatalogRow(PurchaseCatalogRowModel purchaseCatalogRowModel)
        {
            return true;
        }

        /// <summary>
        /// Applies a catalog row's supplier and unit value to purchase requests. With no row
        /// checked, it applies to the highlighted SelectedModel, which must then be non-null, and
        /// only while its status equals the configured RequestMade id. With rows checked, it
        /// applies to each checked row whose product matches, with no status check. A message is
        /// shown for each row whose product does not match. Afterwards the view refreshes, the
        /// checks are cleared and the shared DbContext saves.
        /// </summary>
        private void LoadPurchaseCatalogRow(PurchaseCatalogRowModel purchaseCatalogRowModel)
        {
            // VALORE PROD SINGOLO
            if (!ModelsListAsync.Result.Any(x => x.IsSelected))
            {
                // The request's product must match the catalog's product. Otherwise an error
                // naming the product, and the order and job when there are any, is shown instead.
                if (SelectedModel.Entity.ProductId == purchaseCatalogRowModel.Entity.PurchaseCatalog.ProductId)
                {
                    // Requests that have moved past the configured RequestMade status are not
                    // changed.
                    if (SelectedModel.Entity.StatusId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PurchaseRequestsStatus:RequestMade"))
                    {
                        SelectedModel.Entity.SupplierId = purchaseCatalogRowModel.Entity.PurchaseCatalog.SupplierId;
                        SelectedModel.Entity.Supplier = purchaseCatalogRowModel.Entity.PurchaseCatalog.Supplier;
                        SelectedModel.Entity.ValuePerUnit = purchaseCatalogRowModel.Entity.ValuePerUnit;
                    }
                    else
                    {
                        MainWindow.Snackbar.MessageQueue.Enqueue("Richiesta già approvata");
                    }
                }
                else
                {
                    string messageString = "Prodotto non Corrispondente";
                    if (SelectedModel.Entity.ProductionOrderRow != null)
                    {
                        // When the request comes from a production order row, the message adds the
                        // order document number and the job number so the user can find the row.
                        messageString = $"Prodotto non Corrispondente | Ordine: {SelectedModel.Entity.ProductionOrderRow.Order.DocumentNumber}, Commessa: {SelectedModel.Entity.ProductionOrderRow.JobNumber}";
                    }

                    MainWindow.Snackbar.MessageQueue.Enqueue(messageString);
                }
            }
            // VALORE PROD MULTIPLO
            else
            {
                // Iterates a snapshot of the checked rows taken with ToList, so it is not affected
                // by later list changes.
                foreach (PurchaseRequestModel selectedPurchaseRequestModel in ModelsListAsync.Result.Where(x => x.IsSelected).ToList())
                {
                    if (selectedPurchaseRequestModel.Entity.ProductId == purchaseCatalogRowModel.Entity.PurchaseCatalog.ProductId)
                    {
                        selectedPurchaseRequestModel.Entity.SupplierId = purchaseCatalogRowModel.Entity.PurchaseCatalog.SupplierId;
                        selectedPurchaseRequestModel.Entity.Supplier = purchaseCatalogRowModel.Entity.PurchaseCatalog.Supplier;
                        selectedPurchaseRequestModel.Entity.ValuePerUnit = purchaseCatalogRowModel.Entity.ValuePerUnit;
                    }
                    else
                    {
                        string messageString = "Prodotto non Corrispondente";
                        if (selectedPurchaseRequestModel.Entity.ProductionOrderRow != null)
                        {
                            messageString = $"Prodotto non Corrispondente | Ordine: {selectedPurchaseRequestModel.Entity.ProductionOrderRow.Order.DocumentNumber}, Commessa: {selectedPurchaseRequestModel.Entity.ProductionOrderRow.JobNumber}";
                        }

                        MainWindow.Snackbar.MessageQueue.Enqueue(messageString);
                    }
                }
            }

            // Refreshes the list's default collection view so the rows show the new supplier and
            // value before the list reloads.
            CollectionViewSource.GetDefaultView(ModelsListAsync).Refresh();
            ClearSelections();
            try
            {
                DbContext.SaveChanges();
            }
            catch (Exception)
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("Errore nell'aggiornamento dei dati");
            }
        }

        /// <summary>
        /// The order matters. Both models are dropped and notified first, and the filter then
        /// runs. BaseFilterModel is read again only afterwards, so the getter creates a fresh empty
        /// model, and that model is subscribed so later edits still trigger filtering.
        /// </summary>
        public override void ClearFilter(object param)
        {
            FilterModel = null;
            BaseFilterModel = null;
            IsFiltering = false;
            NotifyPropertyChanged("FilterModel");
            NotifyPropertyChanged("BaseFilterModel");
            // Filter takes its conditions from FilterViewModel, not from FilterModel or
            // BaseFilterModel.
            Filter();
            BaseFilterModel.PropertyChanged += OnPropertyChanged;
        }

        /// <summary>
        /// True exactly when a production order row is passed; this keeps ViewOrder from receiving
        /// null through the command.
        /// </summary>
        public bool CanViewOrder(ProductionOrderRow param)
        {
            if (param is not null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks up the order by the row's ProductionOrderId and opens its editor; if no order
        /// matches, nothing happens.
        /// </summary>
        public void ViewOrder(ProductionOrderRow param)
        {
            Order selectedOrder = DbContext.Orders.FirstOrDefault(x => x.Id == param.ProductionOrderId);
            if (selectedOrder is null) return;
            OrderRowsViewListViewModel.OpenEditWindow(selectedOrder.Id);
        }

        public bool CanViewBom(ProductionOrderRow param)
        {
            if (param is not null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the first BOM found for the row's product, passing its type along; if the product
        /// has no BOM, nothing happens.
        /// </summary>
        public void ViewBom(ProductionOrderRow param)
        {
            Bom selectedBom = DbContext.Boms.FirstOrDefault(x => x.ProductId == param.ProductId);
            if (selectedBom is null) return;
            BomsViewListViewModel.OpenEditWindow(selectedBom.Id, selectedBom.Type);
        }

        #region Filter

        /// <summary>
        /// Does nothing until Paginator exists. It resets the query builder's defaults, then loads
        /// a page using the filter view model's conditions. With resetPage true it loads the first
        /// page; with false it reloads the page currently shown, which ReloadEntity uses to keep
        /// the user's place.
        /// </summary>
        public void Filter(bool resetPage = true)
        {
            if (Paginator is not null)
            {
                Paginator.QueryBuilder.ResetDefaults();

                // FILTER
                List<System.Linq.Expressions.Expression<Func<PurchaseRequest, bool>>>
                    whereExpressions = FilterViewModel.GetWhereExpressions();

                Page currentPage = resetPage ? Page.FirstPage : Paginator.CurrentPage;

                BuildListAsync(
                    ModelBuilder,
                    currentPage,
                    whereExpressions
                );
            }
        }

        #endregion

        /// <summary>
        /// Checking a row raises nothing that these commands observe, so each validation tick
        /// re-raises CanClickButtons and the can-execute state of the three selection-dependent
        /// commands.
        /// </summary>
        public override async Task OnValidationTickElapsed()
        {
            await base.OnValidationTickElapsed();
            NotifyPropertyChanged("CanClickButtons");
            QueuePurchaseOrdersCommand.RaiseCanExecuteChanged();
            CreatePurchaseOrdersCommand.RaiseCanExecuteChanged();
            RejectRequestsCommand.RaiseCanExecuteChanged();
        }

        #region Reload

        /// <summary>
        /// If the changed entity is in the loaded list, its scalar values and its Supplier
        /// reference are reloaded from the database, so a supplier changed elsewhere shows up. The
        /// list is then refiltered on the current page either way.
        /// </summary>
        public override void ReloadEntity(PurchaseRequest entity)
        {
            PurchaseRequest purchaseRequest = ModelsListAsync.Result.Where(x => x.Entity.Id == entity.Id).Select(x => x.Entity).FirstOrDefault();
            if (purchaseRequest is not null)
            {
                DbContext.Entry(purchaseRequest).Reload();
                DbContext.Entry(purchaseRequest).Reference(x => x.Supplier).Load();
            }

            Filter(false);
        }

        #endregion
    }
}
