/*
 * Builds a report of outbound product transactions whose invoice customer has price adjustments,
 * and lets the user apply those adjustments to the rows of the checked transactions or send the
 * transactions through CartONEManager. CreateReport turns the filter properties (customer,
 * transaction types, date range) into a list of expressions, then fills ProductTransactionModels
 * on a background task. AdjustPrices and SendPrices work only on the models whose IsChecked is
 * set. The IsLoading and IsSending flags keep the two actions from running at once.
 * OnValidationTickElapsed refreshes whether the commands can run, since checking a row does not do
 * so itself.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace ERP.Core.ViewModels.ProductTransactions.OutboundProductTransactions
{
    /// <summary>
    /// Report view model over ProductTransaction entities wrapped in ProductTransactionModel;
    /// DbContext, Window, DynamicList and ExportExcelCommand come from the base report class.
    /// </summary>
    public class OutboundProductTransactionPriceAdjustmentReportViewModel : BaseReportViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Members

        /// <summary>
        /// Transaction types shown as checkable filters; loaded once on first read.
        /// </summary>
        private ObservableCollection<TransactionTypeModel> _transactionTypeModels = null;
        private CustomersSearchListViewModel _customersSearchListViewModel = null;

        private int? _customerId = null;
        private DateTime? _startDate = null;
        private DateTime? _endDate = null;

        /// <summary>
        /// Transactions found by the last CreateReport run; the adjust and send actions read the
        /// checked ones.
        /// </summary>
        private ObservableCollection<ProductTransactionModel> _productTransactionModels = null;
        private Boolean _selectAll = false;

        /// <summary>
        /// Set while SendPrices runs; AdjustPrices returns at once while it is true.
        /// </summary>
        private Boolean _isSending = false;
        /// <summary>
        /// Set while CreateReport or AdjustPrices runs; both actions return at once while it is
        /// true.
        /// </summary>
        private Boolean _isLoading = false;

        private DelegateCommand _adjustPricesCommand = null;
        private DelegateCommand _sendPricesCommand = null;

        #endregion

        #region Properties

        public ObservableCollection<TransactionTypeModel> TransactionTypeModels
        {
            // Lazily loads the filter list on first read and keeps it; setting the property
            // replaces it without reloading.
            get
            {
                if (_transactionTypeModels == null)
                {
                    // These setting ids match the fallback filter in CreateReport, so the list
                    // holds the same types the report uses when none is checked.
                    int active = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
                    int passive = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
                    int outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                    using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Keeps types that are not deleted, have an invoicing of active or
                        // passive, and have the outbound treatment. The query is materialized with
                        // ToList before each entity is wrapped, so model construction runs in
                        // memory. AsNoTracking keeps the entities detached from a context that is
                        // disposed right after.
                        _transactionTypeModels = new ObservableCollection<TransactionTypeModel>(db.TransactionTypes
                            .Where(x => !x.IsDeleted && x.InvoicingId != null && (x.InvoicingId == active || x.InvoicingId == passive) && x.TreatmentId == outbound)
                            .AsNoTracking()
                            .ToList()
                            .Select(x =>
                            {
                                return new TransactionTypeModel(x);
                            }));
                    }

                    // Under IsFENLELIO, types with active invoicing start checked, so the first
                    // report is filtered to them unless the user changes the selection.
                    if (Core.Components.CustomizedCode.IsFENLELIO())
                    {
                        var defaultFenlelioTransactionTypeModels = _transactionTypeModels
                            .Where(x => x.Entity.InvoicingId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active"));
                        foreach (var transactionTypeModel in defaultFenlelioTransactionTypeModels)
                        {
                            transactionTypeModel.IsChecked = true;
                        }
                    }
                }

                return _transactionTypeModels;
            }

            set
            {
                _transactionTypeModels = value;
                NotifyPropertyChanged("TransactionTypeModels");
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // The customer picker is built on first read with the current Window. Its paginator is
            // limited to customers having at least one CustomerPriceAdjustments row, with that
            // collection included.
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultIncludes.Add("CustomerPriceAdjustments");
                    _customersSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerPriceAdjustments.Any());
                }

                return _customersSearchListViewModel;
            }

        }

        public int? CustomerId
        {
            get
            {
                return _customerId;
            }

            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }

            // A start later than the current end is stored as null rather than rejected. For
            // example, with the end on day 10, setting the start to day 15 leaves StartDate null.
            // Any value is kept while EndDate is null.
            set
            {
                _startDate = (EndDate == null || value <= EndDate) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }

            // Mirror of StartDate: an end earlier than the current start becomes null.
            set
            {
                _endDate = (StartDate == null || value >= StartDate) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public ObservableCollection<ProductTransactionModel> ProductTransactionModels
        {
            // Never returns null, so CanSendPrices and CanAdjustPrices can call Any on it before
            // any report has run.
            get
            {
                if (_productTransactionModels == null)
                {
                    _productTransactionModels = new ObservableCollection<ProductTransactionModel>();
                }

                return _productTransactionModels;
            }

            set
            {
                _productTransactionModels = value;
                NotifyPropertyChanged("ProductTransactionModels");
            }
        }

        public Boolean SelectAll
        {
            get
            {
                return _selectAll;
            }

            // Checks or unchecks every loaded transaction. ToList iterates over a copy of the
            // collection. A collection replaced later by CreateReport is not affected by an
            // earlier SelectAll value.
            set
            {
                _selectAll = value;

                if (ProductTransactionModels != null)
                {
                    ProductTransactionModels.ToList().ForEach(x => x.IsChecked = value);
                }

                NotifyPropertyChanged("SelectAll");
                // Raised so the bound view refreshes the rows' check state as well as the header
                // box.
                NotifyPropertyChanged("ProductTransactionModels");
            }
        }

        public Boolean IsSending
        {
            get
            {
                return _isSending;
            }

            set
            {
                _isSending = value;
                NotifyPropertyChanged("IsSending");
            }
        }

        public Boolean IsLoading
        {
            get
            {
                return _isLoading;
            }

            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public DelegateCommand AdjustPricesCommand
        {
            get
            {
                // The command calls AdjustPrices without awaiting it, so the returned task runs on
                // its own. It is enabled only when CanAdjustPrices holds.
                if (_adjustPricesCommand == null)
                {
                    _adjustPricesCommand = new DelegateCommand((param) =>
                    {
                        AdjustPrices();
                    }, (param) =>
                    {
                        return CanAdjustPrices();
                    });
                }

                return _adjustPricesCommand;
            }
        }

        public DelegateCommand SendPricesCommand
        {
            get
            {
                // Same pattern as AdjustPricesCommand: SendPrices is started and not awaited.
                if (_sendPricesCommand == null)
                {
                    _sendPricesCommand = new DelegateCommand((param) =>
                    {
                        SendPrices();
                    }, (param) =>
                    {
                        return CanSendPrices();
                    });
                }

                return _sendPricesCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True only when at least one transaction is checked and every checked one has an
        /// InvoiceNumber. For example, three checked rows where one has a null InvoiceNumber
        /// disable sending. With nothing checked it is false.
        /// </summary>
        public bool CanSendPrices()
        {
            if (ProductTransactionModels.Any())
            {
                if (ProductTransactionModels.Any(x => x.IsChecked))
                {
                    return ProductTransactionModels.Where(x => x.IsChecked).All(x => x.Entity.InvoiceNumber != null);
                }
            }

            return false;
        }

        /// <summary>
        /// Sends the checked transactions' entities and reports the outcome through a notification.
        /// Nothing is sent while either flag is set.
        /// </summary>
        public async Task SendPrices()
        {
            if (IsSending)
                return;

            if (IsLoading)
                return;

            // InvokeAsync only queues the flag change, so IsSending may still read false for a
            // moment after this line.
            if (Application.Current.MainWindow != null) { Application.Current.MainWindow.Dispatcher.InvokeAsync(() => { IsSending = true; }); }

            try
            {
                using (var db = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The send runs only when CartONEManager.IsActive() returns null or
                    // whitespace. Any other result skips the send with no notification, and the
                    // flag is still reset below.
                    if (string.IsNullOrWhiteSpace(global::DynaConnect.CartONE.CartONEManager.IsActive()))
                    {
                        // The call runs on a thread-pool thread, so the UI thread is not held
                        // while it completes. A non-empty returned string is treated as an error
                        // message.
                        var error = await Task.Run(async () => 
                        {
                            // The checked set is read when the task starts. Rows checked or
                            // unchecked afterwards do not change what is sent.
                            return await global::DynaConnect.CartONE.CartONEManager.SendOutbounds(ProductTransactionModels.Where(x => x.IsChecked).Select(x => x.Entity).ToList());
                        });
                        if (!string.IsNullOrWhiteSpace(error))
                        {
                            NotificationAlertManager.Send("ERRORE CartONE", error, NotificationType.Error);
                        }
                        else
                        {
                            NotificationAlertManager.Send("", "File generati e caricati con successo!", NotificationType.Success);
                        }
                    }
                }

                // Reached on both success and CartONE error. The catch below resets the flag when
                // an exception escapes, without notifying the user.
                if (Application.Current.MainWindow != null) { Application.Current.MainWindow.Dispatcher.InvokeAsync(() => { IsSending = false; }); }
            }
            catch (Exception)
            {
                if (Application.Current.MainWindow != null) { Application.Current.MainWindow.Dispatcher.Invoke(() => { IsSending = false; }); }
            }
        }

        /// <summary>
        /// Enabled as soon as one loaded transaction is checked; unlike sending, no InvoiceNumber
        /// is needed.
        /// </summary>
        public bool CanAdjustPrices()
        {
            if (ProductTransactionModels.Any())
            {
                return ProductTransactionModels.Any(x => x.IsChecked);
            }

            return false;
        }

        /// <summary>
        /// For every checked transaction, recomputes the unit price of each row whose category has
        /// a customer adjustment: starting price minus adjustment minus agent commission. It saves
        /// the new prices and then opens an export window listing each row's figures.
        /// </summary>
        public async Task AdjustPrices()
        {
            if (IsLoading)
                return;

            if (IsSending)
                return;

            if (Application.Current.MainWindow != null) { Application.Current.MainWindow.Dispatcher.InvokeAsync(() => { IsLoading = true; }); }

            try
            {
                var exportPriceAdjustments = new ObservableCollection<ExportPriceAdjustment>();
                // When this setting is 1000, each figure written to the export is multiplied by
                // 1000, while the prices stored on rows stay unscaled. For example, a price of
                // 0.0125 is exported as 12.5.
                int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                using (var dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The checked set is copied with ToList before the loop, so later check
                    // changes do not alter this run.
                    foreach (var productTransaction in ProductTransactionModels.Where(x => x.IsChecked).Select(x => x.Entity).ToList())
                    {
                        // Waits 200 ms before each transaction. Because the method is async, this
                        // also returns control to the caller at that point.
                        await Task.Delay(200);
                        // Customer is read with its adjustments in this context. Only rows in one
                        // of the adjusted categories are fetched next.
                        var customer = dbContext.Customers.Include("CustomerPriceAdjustments").Where(x => !x.IsDeleted && x.Id == productTransaction.InvoiceCustomerId).FirstOrDefault();
                        var adjustmentProductCategoryIds = customer.CustomerPriceAdjustments.Select(x => x.ProductCategoryId).ToList();

                        // Contains over the in-memory id list becomes an IN filter on the row's
                        // category in the database query.
                        var productTransactionRows = dbContext.ProductTransactionRows.Include("Product").Include("Product.ProductCategory").Include("Product.ProductGroup").Include("ProductCategory").Where(x => !x.IsDeleted && x.ProductTransactionId == productTransaction.Id && adjustmentProductCategoryIds.Contains(x.ProductCategoryId.Value)).ToList();

                        foreach (var productTransactionRow in productTransactionRows)
                        {
                            string productCategoryCode = string.Empty;
                            // Export code is taken from the row's own category when set, otherwise
                            // from the product's category.
                            if (!productTransactionRow.ProductCategoryId.IsNullOrZero())
                            {
                                productCategoryCode = productTransactionRow.ProductCategory.Code;
                            }
                            else
                            {
                                productCategoryCode = productTransactionRow.Product.ProductCategory.Code;
                            }
                            int priceDecimalsNumber = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Id == productTransactionRow.Product.ProductGroupId).Select(x => x.PriceDecimalsNumber).FirstOrDefault(); 

                            ExportPriceAdjustment exportPriceAdjustment = new ExportPriceAdjustment();
                            exportPriceAdjustment.CustomerName = productTransaction.Customer.Name1;
                            exportPriceAdjustment.DocumentNumber = productTransaction.DocumentNumber;
                            exportPriceAdjustment.DocumentDate = productTransaction.DocumentDate;
                            // Stored RowNumber is shifted by one for the export, so RowNumber 0 is
                            // shown as row 1.
                            exportPriceAdjustment.Row = productTransactionRow.RowNumber + 1;
                            exportPriceAdjustment.ProductCategoryCode = productCategoryCode;

                            decimal? price = 0;
                            SalesOrderRow salesOrderRow = null;
                            // Delivery rows take their starting price from the delivery, or from
                            // the linked sales order row when the delivery price is null or zero.
                            // That sales order row is also used for the commission amount below.
                            // Other rows use the saved unadjusted price. In both cases a repeated
                            // run starts from the same base instead of compounding.
                            if (!productTransactionRow.DeliveryId.IsNullOrZero())
                            {
                                int salesOrderRowId = dbContext.Deliveries
                                    .Where(x => !x.IsDeleted && x.Id == productTransactionRow.DeliveryId)
                                    .Select(x => x.SalesOrderRowId.Value)
                                    .FirstOrDefault();
                                
                                salesOrderRow = dbContext.SalesOrderRows.Where(x => !x.IsDeleted && x.Id == salesOrderRowId)
                                    .Include(x => x.Product)
                                    .FirstOrDefault();

                                price = dbContext.Deliveries
                                    .Where(x => !x.IsDeleted && x.Id == productTransactionRow.DeliveryId)
                                    .Select(x => x.Price)
                                    .FirstOrDefault();

                                if (price.IsNullOrZero())
                                {
                                    // When there is no sales order row, price becomes null here.
                                    price = salesOrderRow?.Price;
                                }
                            }
                            else
                            {
                                // The first adjustment of a non-delivery row stores its current
                                // ValuePerUnit as NotAdjustedValuePerUnit. Later runs read that
                                // stored value. For example, 10 becomes 9.1 on the first run, and
                                // a second run starts again from 10, not from 9.1.
                                price = productTransactionRow.ValuePerUnit ?? 0;
                                if (!productTransactionRow.NotAdjustedValuePerUnit.IsNullOrZero())
                                {
                                    price = productTransactionRow.NotAdjustedValuePerUnit;
                                }
                                else
                                {
                                    productTransactionRow.NotAdjustedValuePerUnit = productTransactionRow.ValuePerUnit ?? 0;
                                }
                            }

                            if (priceManagement == 1000)
                            {
                                exportPriceAdjustment.StartingPrice = price.Value * 1000;
                            }
                            else
                            {
                                exportPriceAdjustment.StartingPrice = price.Value;
                            }

                            // Takes the first non-deleted adjustment for the row's category. If
                            // there is none, the percentage and adjustment value are 0.
                            var adjustment = customer.CustomerPriceAdjustments.Where(x => !x.IsDeleted && x.ProductCategoryId == productTransactionRow.ProductCategoryId.Value).FirstOrDefault();

                            exportPriceAdjustment.AdjustmentPercentage = adjustment?.AdjustmentPercentage ?? 0;
                            // Percentage applied to the unscaled price. For example, price 10 at
                            // 5% gives an adjustment of 0.5.
                            decimal priceAdjustment = price.Value * ((adjustment?.AdjustmentPercentage ?? 0) / 100);
                            if (priceManagement == 1000)
                            {
                                exportPriceAdjustment.AdjustmentValue = priceAdjustment * 1000;
                            }
                            else
                            {
                                exportPriceAdjustment.AdjustmentValue = priceAdjustment;
                            }

                            decimal priceCommission = 0;
                            // Commission applies only when the transaction has a sales agent. The
                            // lookup uses the agent, the row's category and product, the customer,
                            // the series, and an amount derived from the sales order row. The
                            // sales order row is null for non-delivery rows.
                            if (!productTransaction.SalesAgentId.IsNullOrZero())
                            {
                                var commission = SalesAgentCommissionAdjustmentModel.GetSalesAgentCommissionAdjustment(productTransaction.SalesAgentId.Value, productTransactionRow.ProductCategoryId, productTransaction.CustomerId ?? 0, productTransactionRow.ProductId, productTransaction.SeriesId, SalesOrderRowModel.GetAmount(salesOrderRow, dbContext, true));
                                // A null or zero commission leaves priceCommission at 0 and the
                                // export commission fields unset.
                                if (!commission.IsNullOrZero())
                                {
                                    exportPriceAdjustment.CommissionPercentage = commission;
                                    exportPriceAdjustment.CommissionAdjustmentPercentage = adjustment?.CommissionAdjustmentPercentage ?? 0;
                                    // The customer's commission adjustment is added to the agent
                                    // percentage before applying it. For example, price 10,
                                    // commission 3 and adjustment 1 gives 10 × 4 / 100 = 0.4. A
                                    // null adjustment counts as 0, so the agent commission alone
                                    // still applies.
                                    priceCommission = price.Value * ((commission + (adjustment?.CommissionAdjustmentPercentage ?? 0)) / 100);
                                    if (priceManagement == 1000)
                                    {
                                        exportPriceAdjustment.CommissionValue = priceCommission * 1000;
                                    }
                                    else
                                    {
                                        exportPriceAdjustment.CommissionValue = priceCommission;
                                    }
                                }
                            }
                            else
                            {
                                // Without an agent, the commission fields are exported as 0 and
                                // nothing is deducted for commission.
                                exportPriceAdjustment.CommissionPercentage = 0;
                                exportPriceAdjustment.CommissionValue = 0;
                            }

                            // Both deductions come from the same starting price. For example, 10
                            // minus 0.5 adjustment minus 0.4 commission gives 9.1.
                            var modifiedPrice = price.Value - priceAdjustment - priceCommission;
                            productTransactionRow.ValuePerUnit = modifiedPrice;

                            // Invoice unit price is updated only when an invoice measure unit is
                            // set. When it differs from the main unit, the total is spread over
                            // the alternative quantity. For example, 9.1 × 10 main units / 4
                            // alternative units gives 22.75.
                            if (!productTransactionRow.InvoiceMeasureUnitId.IsNullOrZero())
                            {
                                if (productTransactionRow.MainMeasureUnitId == productTransactionRow.InvoiceMeasureUnitId)
                                {
                                    productTransactionRow.InvoiceValuePerUnit = modifiedPrice;
                                }
                                else
                                {
                                    productTransactionRow.InvoiceValuePerUnit = (productTransactionRow.ValuePerUnit * productTransactionRow.MainQuantity) / productTransactionRow.AlternativeQuantity;  
                                }
                            }

                            // Changes are saved after each row, so rows handled before a later
                            // exception keep their new prices. This includes a newly stored
                            // NotAdjustedValuePerUnit.
                            dbContext.SaveChanges();

                            if (priceManagement == 1000)
                            {
                                exportPriceAdjustment.FinalPrice = modifiedPrice * 1000;
                            }
                            else
                            { 
                                exportPriceAdjustment.FinalPrice = modifiedPrice;
                            }

                            productTransactionRow.ValuePerUnit = modifiedPrice;

                            exportPriceAdjustments.Add(exportPriceAdjustment);
                        }
                    }

                    // Loading is cleared before the export dialog opens, so the dialog does not
                    // wait on the flag.
                    if (Application.Current.MainWindow != null) { Application.Current.MainWindow.Dispatcher.InvokeAsync(() => { IsLoading = false; }); }

                    // Shows every collected row in an export window opened as a dialog over this
                    // report's Window. It also opens when no row matched an adjusted category.
                    var viewModel = new OutboundProductTransactionPriceAdjustmentReportExportViewModel(exportPriceAdjustments);
                    var window = new BaseViewExportWindow(viewModel);
                    WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");

                }
            }
            catch (Exception)
            {
                // Any exception stops the loop and no export window opens; only the loading flag
                // is reset.
                if (Application.Current.MainWindow != null) { Application.Current.MainWindow.Dispatcher.Invoke(() => { IsLoading = false; }); }
            }
        }

        /// <summary>
        /// Clears the current list, shows the wait cursor, builds the filter expressions on the
        /// calling thread, and then queries on a background task. The list control, cursor reset
        /// and command refresh are posted back to the UI dispatcher.
        /// </summary>
        public override void CreateReport()
        {
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            IsLoading = true;
            var expressions = new List<Expression<Func<ProductTransaction, bool>>>();
            expressions.Add(x => !x.IsDeleted);
            // Keeps only transactions with an invoice customer, since adjustments are read from
            // that customer.
            expressions.Add(x => x.InvoiceCustomerId != null);

            if (!CustomerId.IsNullOrZero())
            {
                expressions.Add(x => x.CustomerId == CustomerId);
            }

            // Keeps a transaction only if its invoice customer has adjustments and at least one of
            // its rows is in an adjusted category. These are the same rows AdjustPrices later
            // selects.
            expressions.Add(x => x.InvoiceCustomer.CustomerPriceAdjustments.Any() && x.ProductTransactionRows.Any(y => x.InvoiceCustomer.CustomerPriceAdjustments.Select(z => z.ProductCategoryId).ToList().Contains(y.ProductCategoryId.Value)));

            // With no type checked, the filter falls back to every active or passive outbound
            // type, the same set offered by TransactionTypeModels.
            var transactionTypesIds = TransactionTypeModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionTypesIds.Any())
            {
                expressions.Add(x => transactionTypesIds.Contains(x.TransactionTypeId));
            }
            else
            {
                int active = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
                int passive = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
                int outbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

                expressions.Add(x => (x.TransactionType.InvoicingId == active || x.TransactionType.InvoicingId == passive) && x.TransactionType.TreatmentId == outbound);
            }

            // A date bound is applied only when it is consistent with the other bound.
            if (StartDate != null && (EndDate == null || StartDate <= EndDate))
            {
                // With this setting on, transactions with a transport date are compared by that
                // date truncated to the day. The others fall back to the document date.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => x.TransportDateTime != null ? DbFunctions.TruncateTime(x.TransportDateTime) >= DbFunctions.TruncateTime(this.StartDate) : x.DocumentDate >= this.StartDate);   
                }
                else
                {
                    expressions.Add(x => x.DocumentDate >= StartDate);
                }
            }

            if (EndDate != null && (StartDate == null || EndDate >= StartDate))
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => x.TransportDateTime != null ? DbFunctions.TruncateTime(x.TransportDateTime) <= DbFunctions.TruncateTime(this.EndDate) : x.DocumentDate <= this.EndDate);
                }
                else 
                {
                    expressions.Add(x => x.DocumentDate <= EndDate);
                }
            }

            var productTransactionModels = new ObservableCollection<ProductTransactionModel>();

            // Query and model construction run on a thread-pool thread using the base DbContext.
            Task.Run(() =>
            {
                var includes = new List<string>() { "TransactionType", "Customer", "InvoiceCustomer", "InvoiceCustomer.CustomerPriceAdjustments", "Supplier", "ProductTransactionRows" };

                IQueryable<ProductTransaction> query = DbContext.ProductTransactions;
                foreach (var include in includes)
                {
                    query = query.Include(include);
                }

                foreach (var expression in expressions)
                {
                    query = query.Where(expression);
                }

                // Newest documents come first, and within the same date the higher document number
                // comes first.
                query = query.OrderByDescending(x => x.DocumentDate).ThenByDescending(x => x.DocumentNumber);

                foreach (var productTransaction in query)
                {
                    ProductTransactionModel productTransactionModel = new ProductTransactionModel(productTransaction);
                    productTransactionModels.Add(productTransactionModel);
                }

                // A single result is checked automatically, so it can be adjusted without
                // selecting it.
                if (productTransactionModels.Count == 1)
                {
                    productTransactionModels.First().IsChecked = true;
                }

                this.ProductTransactionModels = productTransactionModels;
                this.IsLoading = false;

                // The list control is created on the UI thread and bound to the same collection
                // that ProductTransactionModels now holds.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    this.DynamicList = new OutboundProductTransactionsPriceAdjustmentsReport()
                    {
                        DataContext = productTransactionModels
                    };

                    Mouse.OverrideCursor = null;

                    // CanExecute is refreshed here because the new list, and a possible
                    // auto-checked row, change whether the actions can run.
                    this.AdjustPricesCommand.RaiseCanExecuteChanged();
                    this.ExportExcelCommand.RaiseCanExecuteChanged();
                });
            });
        }

        /// <summary>
        /// Called on each validation tick to refresh both commands' enabled state, since checking
        /// rows does not raise CanExecuteChanged. The base handler then runs as usual.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            AdjustPricesCommand.RaiseCanExecuteChanged();
            SendPricesCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        #endregion
    }
}
