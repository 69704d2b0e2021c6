/*
 * Builds and runs a report of sales orders for printing order confirmations. CreateReport turns
 * the filter properties into an Entity Framework query on a worker thread, wraps each order as an
 * OrderModel in OrderModels and shows them in a dynamic list. Confirm splits the selected orders
 * into lists of order ids, then _printConfirm takes those lists one at a time. For each list it
 * loads the orders, splits them by GroupTypeId and hands each part to BuildConfirmation, which
 * numbers the orders, exports a PDF, attaches it and opens a mail window. The _pendingMailWindows
 * counter holds the chain until every mail window of the current list has closed, and only then
 * moves on to the next list. DeleteConfirmation clears the confirmation data of the selected
 * orders, and the validation tick refreshes which commands are enabled.
 */
namespace ERP.Core.ViewModels
{
    #region Usings

    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.UserControls.ApplicationFunctionalities;
    using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
    using ERP.Core.UserControls.OrdersReports.DynamicLists;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Components.Exporter;
    using ERP.Domain.Components.Exporter.FormatExporter;
    using ERP.Domain.Utilities.MathExtensions;
    using MahApps.Metro.Controls;
    using MahApps.Metro.Controls.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;

    #endregion Usings

    /// <summary>
    /// Clase <c>OrdersConfirmationsReportViewModel</c>
    /// </summary>
    public class OrdersConfirmationsReportViewModel : BaseReportViewModel<OrderModel, Order>
    {
        #region Constructors

        public OrdersConfirmationsReportViewModel()
        {
        }

        #endregion Constructors

        #region Enums

        /// <summary>
        /// Ways to split one id list into separate confirmations. The values match the keys of
        /// GroupTypes and are compared with GroupTypeId in _printConfirm.
        /// </summary>
        public enum OrderConfirmationGroupTypes
        {
            Customer = 0,
            CustomerDestination = 1,
            CustomerReference = 2,
        }

        /// <summary>
        /// PDF templates a confirmation can be printed with. The values are the keys of
        /// TemplateExporters and are compared with TemplateExporterId when numbering the orders and
        /// choosing the template.
        /// </summary>
        public enum OrderConfirmationTemplates
        {
            OrderConf = 0,
            Proforma = 1,
            OrderConfInternal = 2,
        }

        #endregion Enums

        #region Properties & Commands Region

        #region Propierties

        private CustomersSearchListViewModel _customersSearchListViewModel;

        /// <summary>
        /// Created on first access and bound to the Window this view model has at that moment;
        /// later reads return the same instance.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (this._customersSearchListViewModel == null)
                {
                    this._customersSearchListViewModel = new CustomersSearchListViewModel(this.Window);
                }
                return this._customersSearchListViewModel;
            }
        }

        private Dictionary<int, string> _templateExporters;

        /// <summary>
        /// Template choices the current user may print with, built once and cached. If the user has
        /// no secure-field rows for the two print permissions, all three templates are offered.
        /// Otherwise only rows that are visible and not read-only grant templates. If every such
        /// row is hidden or read-only, the dictionary stays empty.
        /// </summary>
        public Dictionary<int, string> TemplateExporters
        {
            get
            {
                if (this._templateExporters == null)
                {
                    this._templateExporters = new Dictionary<int, string>();
                    // Loads the current user's rows for the two print permissions, so that the
                    // permissions are checked only once per view model.
                    var userFields = DbContext.UserSecureFields.Include(x => x.SecureField).Where(x => (x.SecureField.Name == "PrintOrderConfirmation" || x.SecureField.Name == "PrintOrderProFormaInvoice") && x.UserId == Domain.Components.SessionHandler.CurrentSession.UserId).ToList();
                    if (userFields.Count == 0)
                    {
                        this._templateExporters.Add((int)OrderConfirmationTemplates.OrderConf, Properties.Resources.ComboBoxes_AddressBookCustomerAddressTypes_Items_OrderConfirmation);
                        this._templateExporters.Add((int)OrderConfirmationTemplates.Proforma, Properties.Resources.ComboBoxes_AddressBookCustomerAddressTypes_Items_OrderProFormaInvoice);
                        this._templateExporters.Add((int)OrderConfirmationTemplates.OrderConfInternal, Core.Properties.Resources.CasesOrders_Export_OrderConfirmationInternal_Text);
                    }
                    else
                    {
                        foreach (var userField in userFields)
                        {
                            if (userField.IsVisible && !userField.IsReadOnly)
                            {
                                if (userField.SecureField.Name == "PrintOrderConfirmation")
                                {
                                    // PrintOrderConfirmation grants both the normal and the
                                    // internal confirmation together. The ContainsKey checks stop
                                    // a second matching row from adding a duplicate key, which
                                    // would make Dictionary.Add throw.
                                    if (!this._templateExporters.ContainsKey((int)OrderConfirmationTemplates.OrderConf) &&
                                        !this._templateExporters.ContainsKey((int)OrderConfirmationTemplates.OrderConfInternal))
                                    {
                                        this._templateExporters.Add((int)OrderConfirmationTemplates.OrderConf, Properties.Resources.ComboBoxes_AddressBookCustomerAddressTypes_Items_OrderConfirmation);
                                        this._templateExporters.Add((int)OrderConfirmationTemplates.OrderConfInternal, Core.Properties.Resources.CasesOrders_Export_OrderConfirmationInternal_Text);
                                    }
                                }

                                if (userField.SecureField.Name == "PrintOrderProFormaInvoice")
                                {
                                    if (!this._templateExporters.ContainsKey((int)OrderConfirmationTemplates.Proforma))
                                    {
                                        this._templateExporters.Add((int)OrderConfirmationTemplates.Proforma, Properties.Resources.ComboBoxes_AddressBookCustomerAddressTypes_Items_OrderProFormaInvoice);
                                    }
                                }
                            }
                        }
                    }
                }
                return this._templateExporters;
            }
        }

        private Dictionary<int, string> _groupTypes;

        /// <summary>
        /// Fixed choices for GroupTypeId. The keys 0, 1 and 2 equal the values of
        /// OrderConfirmationGroupTypes.
        /// </summary>
        public Dictionary<int, string> GroupTypes
        {
            get
            {
                if (this._groupTypes == null)
                {
                    this._groupTypes = new Dictionary<int, string>();
                    this._groupTypes.Add(0, Properties.Resources.Entities_Default_Properties_Customer_Label);
                    this._groupTypes.Add(1, Properties.Resources.ComboBoxes_OrderConfirmationRules_Items_GroupCustomerDestination);
                    this._groupTypes.Add(2, Properties.Resources.ComboBoxes_OrderConfirmationRules_Items_GroupCustomerCustomerReference);
                }
                return this._groupTypes;
            }
        }

        /// <summary>
        /// Starts on the normal confirmation whether or not TemplateExporters contains that key for
        /// this user.
        /// </summary>
        private int? _templateExporterId = (int)OrderConfirmationTemplates.OrderConf;
        /// <summary>
        /// Gets or sets the value of <see cref="TemplateExporterId"/> property
        /// </summary>
        public int? TemplateExporterId
        {
            get
            {
                return this._templateExporterId;
            }
            set
            {
                this._templateExporterId = value;
                this.NotifyPropertyChanged("TemplateExporterId");
            }
        }
        private int _groupTypeId;
        /// <summary>
        /// Gets or sets the value of <see cref="GroupTypeId"/> property
        /// </summary>
        public int GroupTypeId
        {
            get
            {
                return this._groupTypeId;
            }
            set
            {
                this._groupTypeId = value;
                this.NotifyPropertyChanged("GroupTypeId");
            }
        }
        /// <summary>
        /// Campo de <see cref="CustomerId"/>
        /// </summary>
        private int? _customerId;
        /// <summary>
        /// Obtiene o establece el valor de <see cref="CustomerId"/> property
        /// </summary>
        public int? CustomerId
        {
            get
            {
                return this._customerId;
            }
            set
            {
                this._customerId = value;
                this.NotifyPropertyChanged("CustomerId");
            }
        }

        /// <summary>
        /// Campo de <see cref="StartDate"/>
        /// </summary>
        private DateTime? _startDate;
        /// <summary>
        /// Obtiene o establece el valor de <see cref="StartDate"/> property
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return this._startDate;
            }
            set
            {
                this._startDate = value;
                this.NotifyPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Campo de <see cref="EndDate"/>
        /// </summary>
        private DateTime? _endDate;
        /// <summary>
        /// Obtiene o establece el valor de <see cref="EndDate"/> property
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return this._endDate;
            }
            set
            {
                this._endDate = value;
                this.NotifyPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Campo de <see cref="ConfirmationNumber"/>
        /// </summary>
        private string _confirmationNumber;
        /// <summary>
        /// Obtiene o establece el valor de <see cref="ConfirmationNumber"/> property
        /// </summary>
        public string ConfirmationNumber
        {
            get
            {
                return this._confirmationNumber;
            }
            set
            {
                this._confirmationNumber = value;
                this.NotifyPropertyChanged("ConfirmationNumber");
            }
        }

        /// <summary>
        /// Campo de <see cref="CustomerReference"/>
        /// </summary>
        private string _customerReference;
        /// <summary>
        /// Obtiene o establece el valor de <see cref="CustomerReference"/> property
        /// </summary>
        public string CustomerReference
        {
            get
            {
                return this._customerReference;
            }
            set
            {
                this._customerReference = value;
                this.NotifyPropertyChanged("CustomerReference");
            }
        }

        private bool _onlyNotPrinted;
        /// <summary>
        /// Gets or sets the value of <see cref="OnlyNotPrinted"/> property
        /// </summary>
        public bool OnlyNotPrinted
        {
            get
            {
                return this._onlyNotPrinted;
            }
            set
            {
                this._onlyNotPrinted = value;
                this.NotifyPropertyChanged("OnlyNotPrinted");
            }
        }

        private bool _isSelectAll;
        /// <summary>
        /// Gets or sets the value of <see cref="IsSelectAll"/> property
        /// </summary>
        public bool IsSelectAll
        {
            get
            {
                return this._isSelectAll;
            }
            // Sets IsSelected to the same value on every currently loaded order. It reads
            // OrderModels directly, so it depends on a report having been created first.
            set
            {
                this._isSelectAll = value;
                if (value)
                {
                    foreach (var item in this.OrderModels)
                    {
                        item.IsSelected = true;
                    }
                }
                else
                {
                    foreach (var item in this.OrderModels)
                    {
                        item.IsSelected = false;
                    }
                }
                this.NotifyPropertyChanged("IsSelectAll");
            }
        }

        /// <summary>
        /// On by default. BuildConfirmation copies this flag onto each row model it puts into the
        /// confirmation.
        /// </summary>
        private bool _shouldPrintPrice = true;
        /// <summary>
        /// Gets or sets the value of <see cref="ShouldPrintPrice"/> property
        /// </summary>
        public bool ShouldPrintPrice
        {
            get
            {
                return this._shouldPrintPrice;
            }
            set
            {
                this._shouldPrintPrice = value;
                this.NotifyPropertyChanged("ShouldPrintPrice");
            }
        }

        /// <summary>
        /// Campo de <see cref="CreateReportCommand"/>
        /// </summary>
        private DelegateCommand _createReportCommand;
        /// <summary>
        /// Obtiene el valor del <see cref="CreateReportCommand"/> property
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (this._createReportCommand == null)
                {
                    // Runs CreateReport. Whether the command is enabled comes from CanCreateReport
                    // in the base class.
                    this._createReportCommand = new DelegateCommand((object param) => { this.CreateReport(); },
                    (object param) => { return this.CanCreateReport(); });
                }
                return this._createReportCommand;
            }
        }

        /// <summary>
        /// Campo de <see cref="ConfirmCommand"/>
        /// </summary>
        private DelegateCommand _confirmCommand;
        /// <summary>
        /// Obtiene el valor del <see cref="ConfirmCommand"/> property
        /// </summary>
        public DelegateCommand ConfirmCommand
        {
            get
            {
                if (this._confirmCommand == null)
                {
                    // Enabled only while CanConfirm holds. OnValidationTickElapsed refreshes that
                    // state, because selecting an order does not raise it by itself.
                    this._confirmCommand = new DelegateCommand(
                    (object param) => { this.Confirm(); },
                    (object param) => { return this.CanConfirm(); });
                }
                return this._confirmCommand;
            }
        }

        /// <summary>
        /// Campo de <see cref="DeleteConfirmationCommand"/>
        /// </summary>
        private DelegateCommand _deleteConfirmationCommand;
        /// <summary>
        /// Obtiene el valor del <see cref="DeleteConfirmationCommand"/> property
        /// </summary>
        public DelegateCommand DeleteConfirmationCommand
        {
            get
            {
                if (this._deleteConfirmationCommand == null)
                {
                    // Enabled only when a selected order already carries a confirmation number.
                    this._deleteConfirmationCommand = new DelegateCommand(
                    (object param) => { this.DeleteConfirmation(); },
                    (object param) => { return this.CanDeleteConfirmation(); });
                }
                return this._deleteConfirmationCommand;
            }
        }

        /// <summary>
        /// Campo de <see cref="OrderModels"/>
        /// </summary>
        private ObservableCollection<OrderModel> _orderModel;
        /// <summary>
        /// Obtiene o establece el valor de <see cref="OrderModels"/> property
        /// </summary>
        public ObservableCollection<OrderModel> OrderModels
        {
            get
            {
                return this._orderModel;
            }
            set
            {
                this._orderModel = value;
                this.NotifyPropertyChanged("OrderModels");
            }
        }

        #endregion Propierties

        #region Overrides

        /// <summary>
        /// Runs the report query off the UI thread. It clears the current list, shows a wait cursor
        /// and calls StartReport. On the worker thread it opens its own database context and
        /// enumerates the query, which executes it. It then publishes the new collection and stops
        /// the report. The dynamic list control is created and the cursor reset through the
        /// dispatcher, because WPF elements and the cursor belong to the UI thread.
        /// </summary>
        public override void CreateReport()
        {
            this.DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;

            this.StartReport();

            Task.Run(() =>
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var orderModels = new ObservableCollection<OrderModel>();

                    // The query is deferred, so the database is hit only when the foreach below
                    // enumerates it, while this context is still open.
                    var result = this._getQuery(dbContext);

                    foreach (var item in result)
                    {
                        var orderModel = new OrderModel(item);
                        orderModels.Add(orderModel);
                    }
                    this.OrderModels = orderModels;
                    this.StopReport();

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        this.DynamicList = new OrdersConfirmationsReportDynamicList() { DataContext = this };

                        Mouse.OverrideCursor = null;
                    });
                }
            });
        }

        #endregion Overrides

        #region Functions

        /// <summary>
        /// Confirming needs a loaded list, at least one selected order and a chosen template.
        /// Without a loaded list it returns false.
        /// </summary>
        private bool CanConfirm()
        {
            if (this.OrderModels != null)
            {
                if (this.OrderModels.Any(x => x.IsSelected))
                {
                    return this.TemplateExporterId.HasValue;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// First lets the user clear existing confirmations through _reconfirm. It then turns the
        /// selected orders into id lists for _printConfirm. For each customer, in the order
        /// customers first appear, all selected orders without a number form one list, and orders
        /// that already have a number form one list per distinct number. Example: A (customer 1, no
        /// number), B and C (customer 1, number N1), D (customer 2, no number) give [A], [B, C],
        /// [D].
        /// </summary>
        private async void Confirm()
        {
            await this._reconfirm();

            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow
                , string.Empty, string.Empty, false, null);
            loader.SetIndeterminate();

            var orderIdsPerCustomerAndDateList = new List<List<int>>();
            // Deferred LINQ query, so each use below re-reads the current IsSelected flags and
            // ConfirmationNumber values.
            var orderModels = this.OrderModels.Where(x => x.IsSelected);
            foreach (var customer in orderModels.Select(x => x.Entity.Customer).Distinct())
            {
                // Only null counts as having no number here. If _reconfirm cleared the
                // confirmations, those orders now land in this list instead of the numbered ones.
                if (orderModels.Any(x => x.Entity.CustomerId == customer.Id && x.Entity.ConfirmationNumber == null))
                {
                    orderIdsPerCustomerAndDateList.Add(orderModels
                        .Where(x => x.Entity.CustomerId == customer.Id && x.Entity.ConfirmationNumber == null)
                        .Select(x => x.Entity.Id)
                        .ToList());
                }
                if (orderModels.Any(x => x.Entity.CustomerId == customer.Id && x.Entity.ConfirmationNumber != null))
                {
                    foreach (var confirmationNumber in orderModels
                        .Where(x => (x.Entity.CustomerId == customer.Id) && (x.Entity.ConfirmationNumber != null))
                        .Select(x => x.Entity.ConfirmationNumber)
                        .Distinct())
                    {
                        // Orders flagged as deleted are left out of the lists for numbered orders,
                        // but this filter is not applied to the list of orders without a number.
                        var orderIds = orderModels
                            .Where(x => !x.Entity.IsDeleted && x.Entity.CustomerId == customer.Id && x.Entity.ConfirmationNumber != null && x.Entity.ConfirmationNumber == confirmationNumber)
                            .Select(x => x.Entity.Id)
                            .ToList();
                        orderIdsPerCustomerAndDateList.Add(orderIds);
                    }
                }
            }
            await loader.CloseAsync();

            // Starts the chain at the first list. Later lists are started from the mail window
            // callbacks, which use the id lists and not OrderModels.
            await this._printConfirm(orderIdsPerCustomerAndDateList, 0);

            this.OrderModels.Clear();
        }

        /// <summary>
        /// If any selected order already has a non-empty confirmation number, it asks whether to
        /// continue. An affirmative answer clears those confirmations in the database and in the
        /// models before numbering starts. A negative answer keeps the existing numbers, so Confirm
        /// groups those orders by their current number.
        /// </summary>
        private async Task _reconfirm()
        {
            if (!this.OrderModels.Where(x => x.IsSelected)
            .All(x => x.Entity.ConfirmationNumber == null || x.Entity.ConfirmationNumber == string.Empty))
            {
                var dialogSettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Core.Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Core.Properties.Resources.Default_Actions_No_Button_Text,
                };
                var createNewConfirmation = await DialogManager.ShowMessageAsync(this.Window ?? System.Windows.Application.Current.MainWindow as MetroWindow, Core.Properties.Resources.Default_Messages_WarningContinue_Label,
                    Core.Properties.Resources.Entities_OrderConfirmation_Properties_EmittedConfirmationFoundAlert_Label,
                    MessageDialogStyle.AffirmativeAndNegative, dialogSettings);

                if (createNewConfirmation == MessageDialogResult.Affirmative)
                {
                    await this._deleteConfirmations();
                }
            }
        }

        /// <summary>
        /// Mail windows of the current id group that are still open.
        /// </summary>
        private int _pendingMailWindows;

        /// <summary>
        /// Handles the id list at index. An index past the end ends the chain quietly. It reloads
        /// those orders in a new context, keeping only orders with at least one row that is not
        /// deleted and is visible in the confirmation, so this can return fewer orders than ids. It
        /// then builds one or more confirmations according to GroupTypeId and sets
        /// _pendingMailWindows to the number of mail windows that must close before index + 1 is
        /// processed.
        /// </summary>
        private async Task _printConfirm(List<List<int>> orderIdsPerCustomerAndDateList, int index)
        {
            if (index < orderIdsPerCustomerAndDateList.Count())
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading stays on so that navigation properties not listed in the
                    // Include calls can still load during export and email building, while this
                    // context is alive.
                    dbContext.Configuration.LazyLoadingEnabled = true;
                    var Ids = orderIdsPerCustomerAndDateList[index];

                    // Eager loads the customer, row and delivery data that the PDF and the email
                    // read. The ToList before Select runs the SQL first, so OrderModel is built in
                    // memory.
                    var ordersToConfirm = dbContext.Orders.Include("Customer.Bank").Include("Customer.City.Province")
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.SalesAgent))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.PaymentMethod))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Product))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.CarriageType))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.MeasureUnit))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Deadline))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Deliveries) + "." + nameof(Delivery.Destination) + "." + nameof(CustomerDestination.City) + "." + nameof(City.Province))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Charges))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Deadline))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Vat))
                        .Include(nameof(Order.SalesOrderRows) + "." + nameof(SalesOrderRow.Certification))
                        .Include("Customer.SalesAgent")
                        .Include("Customer.Commercial")
                        .Include("Customer.Commercial2")
                        .Include("Customer.CustomerPalletizations")
                        .Where(x => Ids.Contains(x.Id) && x.SalesOrderRows.Any(y => !y.IsDeleted && y.IsVisibleInOrderConfirmation))
                        .ToList()
                        .Select(x => new OrderModel(x))
                        .ToList();

                    switch (this.GroupTypeId)
                    {
                        // All orders of the list become one confirmation, so exactly one mail
                        // window is awaited.
                        case (int)OrderConfirmationGroupTypes.Customer:
                            // NORMAL (Agrupación por cliente)
                            var loader = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow
                                , string.Empty, string.Empty, false, null);
                            loader.SetIndeterminate();
                            this._pendingMailWindows = 1;
                            await this.BuildConfirmation(ordersToConfirm, dbContext, loader, orderIdsPerCustomerAndDateList, index);
                            break;

                        case (int)OrderConfirmationGroupTypes.CustomerDestination:
                            // DESTINO CUENTA CLIENTE (Agrupación por cliente y destino del pedido, imprimir por destino)
                            var destinationIdGroupedOrders = ordersToConfirm.GroupBy(x => x.Entity.SalesOrderRows
                                .Where(z => !z.IsDeleted).SelectMany(z => z.Deliveries)
                                .Where(y => !y.IsDeleted)
                                .Select(a => a.DestinationId)
                                .FirstOrDefault());

                            this._pendingMailWindows = destinationIdGroupedOrders.Count();
                            foreach (var destinationIdGroupedOrder in destinationIdGroupedOrders)
                            {
                                var loader2 = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow
                                , string.Empty, string.Empty, false, null);
                                loader2.SetIndeterminate();
                                await this.BuildConfirmation(destinationIdGroupedOrder.ToList(), dbContext, loader2, orderIdsPerCustomerAndDateList, index);
                            }
                            break;

                        case (int)OrderConfirmationGroupTypes.CustomerReference:
                            // Agrupación por cliente y rerefencia
                            var customerReferenceGroupedOrders = ordersToConfirm.GroupBy(x => x.Entity.CustomerReference);
                            this._pendingMailWindows = customerReferenceGroupedOrders.Count();
                            foreach (var customerReferenceGroupedOrder in customerReferenceGroupedOrders)
                            {
                                var loader3 = await DialogManager.ShowProgressAsync(System.Windows.Application.Current.MainWindow as MetroWindow
                                , string.Empty, string.Empty, false, null);
                                loader3.SetIndeterminate();
                                await this.BuildConfirmation(customerReferenceGroupedOrder.ToList(), dbContext, loader3, orderIdsPerCustomerAndDateList, index);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds one confirmation from a group of orders. The first order is the header. Its row
        /// collection is refilled with the visible, non-deleted rows of every order in the group,
        /// so one PDF covers them all. Its number, print time and printed flag are copied to the
        /// other orders and saved. The PDF is then exported from the template, attached to every
        /// order in the group if an attachment type exists, and a mail window is opened. Closing
        /// that window can advance the chain.
        /// </summary>
        private async Task BuildConfirmation(List<OrderModel> ordersToConfirm, ErpDatabaseContainer dbContext, ProgressDialogController loader, List<List<int>> orderIdsPerCustomerAndDateList, int index)
        {
            // An empty group happens when no order of the list kept a visible row. The loader is
            // closed and the next list is processed at once, with no mail window or counter
            // change.
            if (!ordersToConfirm.Any())
            {
                await loader.CloseAsync();
                await this._printConfirm(orderIdsPerCustomerAndDateList, index + 1);
                return;
            }
            var headerOrder = ordersToConfirm.First();
            // Cleared first so that rows from an earlier run on this header model are not carried
            // over into this confirmation.
            headerOrder.ConfirmationSalesOrderRowModels.Clear();

            //Obtener el numero de confirmación
            if (this.TemplateExporterId != (int)OrderConfirmationTemplates.OrderConfInternal)
            {
                // The internal confirmation does not number the header, so the other orders
                // receive whatever number the header already had, which is null if _reconfirm
                // cleared it.
                await OrderConfirmationHelper.SetConfirmationNumber(dbContext, headerOrder);
            }

            foreach (var orderModel in ordersToConfirm)
            {
                orderModel.Entity.ConfirmationNumber = headerOrder.Entity.ConfirmationNumber;
                orderModel.Entity.ConfirmationPrintDateTime = headerOrder.Entity.ConfirmationPrintDateTime;
                orderModel.Entity.IsConfirmationPrinted = headerOrder.Entity.IsConfirmationPrinted;

                var invoiceRows = orderModel.Entity.SalesOrderRows.Where(x => !x.IsDeleted && x.IsVisibleInOrderConfirmation);
                foreach (var invoiceRow in invoiceRows)
                {
                    var invoiceRowModel = new SalesOrderRowModel(invoiceRow);
                    invoiceRowModel.ShouldPrintPrice = this.ShouldPrintPrice;
                    headerOrder.ConfirmationSalesOrderRowModels.Add(invoiceRowModel);
                }
            }
            // Persists the copied confirmation fields before exporting, so the saved orders
            // already carry the number that is printed on the document.
            await dbContext.SaveChangesAsync();

            var exporter = new PdfExporter<Order>
            {
                DataSource = headerOrder
            };
            var filename = string.Empty;

            //File localization
            PdfTemplate pdfTemplate = null;
            // Each template id maps to a PdfTemplate found through the name of its type combo box
            // item. The first match is used.
            if (this.TemplateExporterId == (int)OrderConfirmationTemplates.OrderConf)
            {
                pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderConfirmation");
            }
            if (this.TemplateExporterId == (int)OrderConfirmationTemplates.Proforma)
            {
                pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderProFormaInvoice");
            }
            if (this.TemplateExporterId == (int)OrderConfirmationTemplates.OrderConfInternal)
            {
                pdfTemplate = dbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderConfirmationInternal");
            }
            var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

            // The attachment type is found through the template type's combo box item name. Its
            // base path is given to the exporter, or null when no such type exists.
            var comboBoxItem = dbContext.ComboBoxItems.FirstOrDefault(x => x.Id == pdfTemplateModel.Entity.TypeId);
            var attachmentType = dbContext.AttachmentTypes.FirstOrDefault(x => x.Name == comboBoxItem.Name);
            var progress = new Progress<int>();
            var result = await Exporter.ExportTask(exporter, pdfTemplateModel, attachmentType?.AbsoluteBasePath, null, progress, false, true);
            filename = result;

            await loader.CloseAsync();

            // Without a matching attachment type, the user is told through the snackbar to create
            // one, and no attachments are saved. The mail window below still opens with the
            // exported file.
            if (attachmentType == null)
            {
                await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    MainWindow.Snackbar.MessageQueue.Enqueue(string.Format(Core.Properties.Resources.Attachments_MissingAttachmentTypeCreateAttachmentType_Text, pdfTemplateModel.Entity.TypeIdComboBoxItem.Name));
                }));
            }
            else
            {
                foreach (var orderModel in ordersToConfirm)
                {
                    // Every order in the group gets its own attachment record, and all of them
                    // point to the same exported file.
                    var attachment = AttachmentModel.Build(filename, attachmentType.Id, null, true, false);
                    orderModel.AddAttachment(dbContext, attachment);
                    this.NotifyPropertyChanged(nameof(orderModel));
                }
                await dbContext.SaveChangesAsync();
            }
            await Application.Current.Dispatcher.BeginInvoke(new Action(() =>
           {
               // The delivery ids are taken from the header's combined rows, so the email refers
               // to every delivery of the group.
               var deliveryIds = headerOrder.ConfirmationSalesOrderRowModels.SelectMany(x => x.Deliveries).Select(x => x.Entity.Id).ToList();
               var emailModel = headerOrder.BuildEmail(filename, pdfTemplate.TypeIdComboBoxItem.Name, deliveryIds);
               // The callback runs when the mail window closes. It counts down
               // _pendingMailWindows. Example: with three destination groups the counter starts at
               // 3, and only the third closing window calls _printConfirm for the next id list.
               WindowsManager.OpenWindowDialog(new MailWindow(emailModel), Application.Current.MainWindow, Properties.Resources.Emails_EmailSend_Title_Label, async () =>
               {
                   // Only the last mail window of this id group to close moves on to the next id
                   // group. Groups are therefore confirmed strictly one after another, each only
                   // after the previous group's email windows have closed.
                   this._pendingMailWindows--;
                   if (this._pendingMailWindows > 0)
                   {
                       return;
                   }
                   index++;
                   await this._printConfirm(orderIdsPerCustomerAndDateList, index);
               });
           }));
        }

        /// <summary>
        /// Deleting needs at least one selected order whose confirmation number is neither null nor
        /// empty. Without a loaded list it returns false.
        /// </summary>
        private bool CanDeleteConfirmation()
        {
            if (this.OrderModels != null)
            {
                return this.OrderModels.Any(x => x.IsSelected &&
                x.Entity.ConfirmationNumber != null && x.Entity.ConfirmationNumber != string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Asks for confirmation in the current window, or in the main window when this view model
        /// has none, and clears the confirmations only after an affirmative answer.
        /// </summary>
        public async void DeleteConfirmation()
        {
            var actualWindow = this.Window ?? Application.Current.MainWindow as MetroWindow;
            if (await DialogsManager.PromptDeletionDialog(actualWindow))
            {
                await this._deleteConfirmations();
            }
        }

        /// <summary>
        /// Resets the confirmation number, print time and printed flag for the selected confirmed
        /// orders. It does this first in a fresh database context, then in the loaded models. The
        /// models change only if the save reported affected rows, so a save that throws or changes
        /// nothing leaves the list showing the old values.
        /// </summary>
        private async Task _deleteConfirmations()
        {
            var orderids = this.OrderModels.Where(x => x.IsSelected &&
                x.Entity.ConfirmationNumber != null && x.Entity.ConfirmationNumber != string.Empty)
                .Select(x => x.Entity.Id).ToList();

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var orders = dbContext.Orders.Where(x => orderids.Contains(x.Id)).ToList();
                foreach (var order in orders)
                {
                    order.ConfirmationNumber = null;
                    order.ConfirmationPrintDateTime = null;
                    order.IsConfirmationPrinted = false;
                }
                if (await dbContext.SaveChangesAsync() > 0)
                {
                    foreach (var model in this.OrderModels.Where(x => x.IsSelected &&
                    x.Entity.ConfirmationNumber != null && x.Entity.ConfirmationNumber != string.Empty))
                    {
                        model.Entity.ConfirmationNumber = null;
                        model.Entity.ConfirmationPrintDateTime = null;
                        model.Entity.IsConfirmationPrinted = false;
                    }
                }
            }
        }

        #region Query

        /// <summary>
        /// Builds the report filters, applied one after another with Where, so they combine as AND.
        /// A customer id that is null or zero adds no filter. Both dates are inclusive. Empty
        /// strings for the confirmation number or customer reference add no filter. The first
        /// filter always keeps only orders with a visible, non-deleted row, which is the same rule
        /// _printConfirm uses.
        /// </summary>
        private List<Expression<Func<Order, bool>>> _getWhereExpression(ErpDatabaseContainer dbContext)
        {
            var whereExpression = new List<Expression<Func<Order, bool>>>();

            whereExpression.Add(x => x.SalesOrderRows.Any(y => !y.IsDeleted && y.IsVisibleInOrderConfirmation));

            if (!this.CustomerId.IsNullOrZero())
            {
                // The lambdas read the properties through this, so Entity Framework uses their
                // values at the moment the query runs, not when the filter is added.
                whereExpression.Add(x => x.CustomerId == this.CustomerId);
            }
            if (this.StartDate.HasValue)
            {
                whereExpression.Add(x => x.Date >= this.StartDate);
            }
            if (this.EndDate.HasValue)
            {
                whereExpression.Add(x => x.Date <= this.EndDate);
            }
            if (!string.IsNullOrEmpty(this.ConfirmationNumber))
            {
                whereExpression.Add(x => x.ConfirmationNumber == this.ConfirmationNumber);
            }
            if (!string.IsNullOrEmpty(this.CustomerReference))
            {
                whereExpression.Add(x => x.CustomerReference == this.CustomerReference);
            }
            if (OnlyNotPrinted)
            {
                whereExpression.Add(x => !x.IsConfirmationPrinted);
            }

            return whereExpression;
        }

        /// <summary>
        /// Hace la consulta en la base de datos para realizar la carga del listado a visualizar
        /// </summary>
        /// <param name="dbContext"></param>
        /// <returns>resultado de la carga del informe</returns>
        private IQueryable<Order> _getQuery(ErpDatabaseContainer dbContext)
        {
            var whereExpression = this._getWhereExpression(dbContext);
            var includes = new List<string>()
            {
                nameof(Order.Customer)
            };

            var result = dbContext.Orders.AsQueryable();

            foreach (var include in includes)
            {
                result = result.Include(include);
            }
            foreach (var expression in whereExpression)
            {
                result = result.Where(expression);
            }
            result = result.OrderBy(x => x.DocumentNumber).ThenBy(x => x.Date);

            return result;
        }

        #endregion Query

        #region Validation

        /// <summary>
        /// Called on the periodic validation tick. It re-evaluates the Confirm and
        /// DeleteConfirmation commands, because their conditions depend on selection flags and
        /// confirmation numbers that change without notifying the commands.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            this.ConfirmCommand.RaiseCanExecuteChanged();
            this.DeleteConfirmationCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        #endregion Validation

        #endregion Functions

        #endregion Properties & Commands Region
    }
}
