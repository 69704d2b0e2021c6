/*
 * Builds a report that pairs invoice payments with the product transaction rows carrying the same
 * invoice number, and lets the user mark payments as paid. GetQueryResults runs
 * _getInvoicePayments on a thread-pool thread. That method filters payments with the predicate
 * from _getExpressions, loads the matching rows under the customer and sales agent filters, and
 * groups the rows per payment into items sorted by invoice date. SaveCommand sends either one item
 * or the whole Items collection to _save, which writes HasBeenPayed through the shared DbContext.
 * OnValidationTickElapsed turns the per-item IsSelected flags into the mass-save button's
 * visibility, and ExportExcel flattens the loaded items into one export row per product row.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.UtilityDynaReport.InvoicePaymentsCheckReport;
using ERP.Core.ViewModels.SalesAgents;
using ERP.Database;
using ERP.Domain.Utilities.Dictionary;
using LinqKit;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Items, IsLoading, DbContext and Window are not declared here and come from the base report
    /// class; each loaded result is an InvoicePaymentsCheckItem.
    /// </summary>
    public class InvoicePaymentsCheckReportViewModel : BaseUtilityDynaReportViewModel<InvoicePaymentsCheckItem>
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// Created on the first read of SaveCommand and reused after that.
        /// </summary>
        private DelegateCommand _saveCommand;

        /// <summary>
        /// Built once by the HasBeenPayedComboItems getter.
        /// </summary>
        private Dictionary<KeyWrapper<bool>, string> _hasBeenPayedComboItems;

        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SalesAgentSelectionViewModel _salesAgentSelectionViewModel;

        /// <summary>
        /// Each start/end pair is kept ordered by the setters below: a value that would put start
        /// after end is stored as null.
        /// </summary>
        private DateTime? _startPaymentDate;
        private DateTime? _endPaymentDate;
        private DateTime? _startInvoiceDate;
        private DateTime? _endInvoiceDate;
        private int? _customerId;
        private bool? _hasBeenPayed;
        /// <summary>
        /// Set by OnValidationTickElapsed and cleared after a mass save.
        /// </summary>
        private bool _showMassiveSaveButton;
        private bool _selectAll;

        private System.Windows.Controls.UserControl _actions;

        #endregion

        #region PUBLIC MEMBERS

        /// <summary>
        /// The parameter is either one InvoicePaymentsCheckItem or the whole collection. Because
        /// _save is awaited inside the lambda, its exceptions reach this catch, which resets
        /// IsLoading and shows the message.
        /// </summary>
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new DelegateCommand(async (param) =>
                    {
                        try
                        {
                            await _save(param);
                        }
                        catch (Exception ex)
                        {
                            IsLoading = false;
                            System.Windows.MessageBox.Show(ex.Message, Properties.Resources.Default_Messages_Warning_Label);
                        }
                    });
                }

                return _saveCommand;
            }
        }

        /// <summary>
        /// Three entries: true for paid, false for unpaid, and a wrapped null for all. A Dictionary
        /// cannot take a null key, so the null choice has to be wrapped. A null HasBeenPayed adds
        /// no paid clause in _getExpressions.
        /// </summary>
        public Dictionary<KeyWrapper<bool>, string> HasBeenPayedComboItems
        {
            get
            {
                if (_hasBeenPayedComboItems == null)
                {
                    _hasBeenPayedComboItems = new Dictionary<KeyWrapper<bool>, string>();

                    _hasBeenPayedComboItems.Add(new KeyWrapper<bool>(true), Properties.Resources.HasBeenPayedComboItems_Payed_Text);
                    _hasBeenPayedComboItems.Add(new KeyWrapper<bool>(false), Properties.Resources.HasBeenPayedComboItems_Unpayed_Text);
                    _hasBeenPayedComboItems.Add(new KeyWrapper<bool>(null), Properties.Resources.UnloadTypes_All);
                }

                return _hasBeenPayedComboItems;
            }
        }

        /// <summary>
        /// The value must not be null, because the setter hands it this view model's Window
        /// straight away.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                return _customersSearchListViewModel;
            }
            set
            {
                // Runs the assignment and notification through the current thread's dispatcher.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _customersSearchListViewModel = value;
                    _customersSearchListViewModel.Window = Window;

                    NotifyPropertyChanged("CustomersSearchListViewModel");
                });
            }
        }

        /// <summary>
        /// SelectedIds of this child drives the sales agent filter in _getInvoicePayments, so it
        /// must be set (InitializeViewModel does this) before a query runs.
        /// </summary>
        public SalesAgentSelectionViewModel SalesAgentSelectionViewModel
        {
            get
            {
                return _salesAgentSelectionViewModel;
            }
            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _salesAgentSelectionViewModel = value;
                    _salesAgentSelectionViewModel.Window = Window;

                    NotifyPropertyChanged("SalesAgentSelectionViewModel");
                });
            }
        }

        /// <summary>
        /// A start date later than the current end is not kept; it is stored as null. Example:
        /// EndPaymentDate 10 Mar, setting 15 Mar leaves Start null, while 5 Mar is kept. The
        /// notification fires either way, so the bound picker shows the cleared value.
        /// </summary>
        public DateTime? StartPaymentDate
        {
            get
            {
                return _startPaymentDate;
            }
            set
            {
                if (EndPaymentDate == null || value <= EndPaymentDate)
                    _startPaymentDate = value;
                else
                    _startPaymentDate = null;

                NotifyPropertyChanged("StartPaymentDate");
            }
        }

        /// <summary>
        /// Mirror of StartPaymentDate: an end earlier than the current start is stored as null.
        /// </summary>
        public DateTime? EndPaymentDate
        {
            get
            {
                return _endPaymentDate;
            }
            set
            {
                if (StartPaymentDate == null || value >= StartPaymentDate)
                    _endPaymentDate = value;
                else
                    _endPaymentDate = null;

                NotifyPropertyChanged("EndPaymentDate");
            }
        }
        /// <summary>
        /// Same rule as StartPaymentDate, applied to the invoice date range.
        /// </summary>
        public DateTime? StartInvoiceDate
        {
            get
            {
                return _startInvoiceDate;
            }
            set
            {
                if (EndInvoiceDate == null || value <= EndInvoiceDate)
                    _startInvoiceDate = value;
                else
                    _startInvoiceDate = null;

                NotifyPropertyChanged("StartInvoiceDate");
            }
        }

        /// <summary>
        /// Same rule as EndPaymentDate, applied to the invoice date range.
        /// </summary>
        public DateTime? EndInvoiceDate
        {
            get
            {
                return _endInvoiceDate;
            }
            set
            {
                if (StartInvoiceDate == null || value >= StartInvoiceDate)
                    _endInvoiceDate = value;
                else
                    _endInvoiceDate = null;

                NotifyPropertyChanged("EndInvoiceDate");
            }
        }

        /// <summary>
        /// Null means no customer filter; otherwise only rows whose transaction customer has this
        /// Id are loaded.
        /// </summary>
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

        /// <summary>
        /// Null means both paid and unpaid payments are queried.
        /// </summary>
        public bool? HasBeenPayed
        {
            get
            {
                return _hasBeenPayed;
            }
            set
            {
                _hasBeenPayed = value;

                NotifyPropertyChanged("HasBeenPayed");
            }
        }

        public bool ShowMassiveSaveButton
        {
            get
            {
                return _showMassiveSaveButton;
            }
            set
            {
                _showMassiveSaveButton = value;

                NotifyPropertyChanged("ShowMassiveSaveButton");
            }
        }

        /// <summary>
        /// Setting it overwrites IsSelected on every loaded item, so false deselects everything.
        /// _save sets it to false after a mass save, which also clears items that failed to save.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
                {
                    _selectAll = value;

                    foreach (var item in Items)
                    {
                        item.IsSelected = value;
                    }

                    NotifyPropertyChanged("SelectAll");
                });
            }
        }

        /// <summary>
        /// Created on first access and reused.
        /// </summary>
        public override System.Windows.Controls.UserControl Actions
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new UserControls.InvoicePaymentsCheckReport.InvoicePaymentsCheckReportActions();
                }

                return _actions;
            }
        }

        #endregion

        #region CONSTRUCTORS

        public InvoicePaymentsCheckReportViewModel() : base()
        {
            IsSelectable = false;
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Returns a new list control on each call.
        /// </summary>
        public override System.Windows.Controls.UserControl GetDynamicList()
        {
            return new InvoicePaymentsCheckReportList();
        }

        /// <summary>
        /// The mass-save button is visible while at least one loaded item is selected; the base
        /// tick logic still runs afterwards.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ShowMassiveSaveButton = Items.Any(x => x.IsSelected == true);

            return base.OnValidationTickElapsed();
        }

        /// <summary>
        /// Moves the database work off the calling thread. The token flows into both queries so a
        /// cancelled build stops early. The result is null when the build fails or is cancelled.
        /// </summary>
        public async override Task<List<InvoicePaymentsCheckItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            var invoicePayments = await Task.Run(() => _getInvoicePayments(cancellationToken));

            return invoicePayments;
        }

        /// <summary>
        /// Two queries followed by an in-memory grouping. Payments come first, and their invoice
        /// numbers bound the row query. A payment with no surviving row yields no item, so the
        /// customer and sales agent filters act on payments through their rows.
        /// </summary>
        public async Task<List<InvoicePaymentsCheckItem>> _getInvoicePayments(CancellationToken cancellationToken)
        {
            List<InvoicePaymentsCheckItem> resultInvoiceCheckPayments = new List<InvoicePaymentsCheckItem>();
            try
            {
                // Only the payment predicate is applied in the database here; the invoice numbers
                // collected next become the IN list for the row query.
                var invoicePayments = await DbContext.InvoicePayments.Where(_getExpressions()).ToListAsync(cancellationToken);
                var invoiceNumbers = invoicePayments.Select(y => y.InvoiceNumber).ToList();

                // The Includes bring in the customer, both agents, the product and the delivery's
                // sales order row, so the loop below reads them from the loaded rows. With agents
                // selected, a row passes if its agent or its agent 2 is among them. Each agent is
                // taken from the transaction, falling back to the customer's. Example: transaction
                // SalesAgentId null, customer SalesAgentId 7, selection {7}, so the row passes.
                var productTransactionRows = await DbContext.ProductTransactionRows.Include("ProductTransaction.Customer")
                                                                              .Include("ProductTransaction.SalesAgent")
                                                                              .Include("ProductTransaction.SalesAgent2")
                                                                              .Include("Product")
                                                                              .Include("Delivery.SalesOrderRow.Product")
                                                                              .Where(x => !x.IsDeleted &&
                                                                                          x.ProductTransaction.CustomerId != null &&
                                                                                          invoiceNumbers.Contains(x.ProductTransaction.InvoiceNumber))
                                                                              .Where(x => CustomerId.HasValue ? x.ProductTransaction.Customer.Id == CustomerId.Value : true)
                                                                              .Where(x => SalesAgentSelectionViewModel.SelectedIds.Any() ? ((x.ProductTransaction.SalesAgentId.HasValue ? SalesAgentSelectionViewModel.SelectedIds.Contains(x.ProductTransaction.SalesAgentId.Value)
                                                                                                                                                                                         : SalesAgentSelectionViewModel.SelectedIds.Contains(x.ProductTransaction.Customer.SalesAgentId.Value)) ||
                                                                                                                                            (x.ProductTransaction.SalesAgent2Id.HasValue ? SalesAgentSelectionViewModel.SelectedIds.Contains(x.ProductTransaction.SalesAgent2Id.Value)
                                                                                                                                                                                         : SalesAgentSelectionViewModel.SelectedIds.Contains(x.ProductTransaction.Customer.SalesAgent2Id.Value))) : true).ToListAsync(cancellationToken);


                // Decimal count of the default currency, looked up once and copied into every item
                // and row item.
                var parsedPriceDecimalsNumber = Models.CurrencyModel.GetCurrencyDecimals(Models.CurrencyModel.GetDefaultCurrency().Id);

                foreach (var invoicePayment in invoicePayments)
                {
                    // The rows are matched to this payment in memory, scanning all loaded rows
                    // once per payment.
                    var productTransactionRowsWithInvoiceNumber = productTransactionRows.Where(x => x.ProductTransaction.InvoiceNumber == invoicePayment.InvoiceNumber).ToList();

                    if (productTransactionRowsWithInvoiceNumber.Any())
                    {
                        List<InvoicePaymentsCheckRowItem> invoicePaymentsCheckRowItems = new List<InvoicePaymentsCheckRowItem>();
                        foreach (var productTransactionRow in productTransactionRowsWithInvoiceNumber)
                        {
                            // Every row item carries the payment's whole Amount. Agent ids fall
                            // back to the customer's when the transaction has none. A row without
                            // a delivery passes a null sales order row to GetAmount.
                            invoicePaymentsCheckRowItems.Add(new InvoicePaymentsCheckRowItem(productTransactionRow.ProductTransaction.SeriesId)
                            {
                                Amount = invoicePayment.Amount,
                                Product = productTransactionRow.Product,
                                ParsedPriceDecimalsNumber = parsedPriceDecimalsNumber,
                                CustomerId = productTransactionRow.ProductTransaction.CustomerId.Value,
                                SalesAgentId = productTransactionRow.ProductTransaction.SalesAgentId ?? productTransactionRow.ProductTransaction.Customer.SalesAgentId,
                                SalesAgent2Id = productTransactionRow.ProductTransaction.SalesAgent2Id ?? productTransactionRow.ProductTransaction.Customer.SalesAgent2Id,
                                SalesOrderRowGrossAmount = Models.SalesOrderRowModel.GetAmount(productTransactionRow.Delivery?.SalesOrderRow, DbContext, true)
                            });
                        }

                        // Customer and agent names come from the first matching row's transaction,
                        // even if several transactions share the invoice number.
                        var productTransaction = productTransactionRowsWithInvoiceNumber.First().ProductTransaction;

                        InvoicePaymentsCheckItem invoiceCheckPayment = new InvoicePaymentsCheckItem()
                        {
                            CustomerFullName = $"{productTransaction.Customer.Code} - {productTransaction.Customer.Name1}",
                            InvoicePayment = invoicePayment,
                            ParsedPriceDecimalsNumber = parsedPriceDecimalsNumber,
                            InvoicePaymentsCheckRowItems = invoicePaymentsCheckRowItems
                        };

                        // Agent name order: the transaction's agent, then the customer's agent,
                        // then an empty string. Agent 2 below follows the same order.
                        if (productTransaction.SalesAgent != null)
                        {
                            invoiceCheckPayment.SalesAgentFullName = $"{productTransaction.SalesAgent.Code} - {productTransaction.SalesAgent.Description}";
                        }
                        else
                        {
                            invoiceCheckPayment.SalesAgentFullName = productTransaction.Customer.SalesAgent != null ? $"{productTransaction.Customer.SalesAgent.Code} - {productTransaction.Customer.SalesAgent.Description}" : "";
                        }

                        if (productTransaction.SalesAgent2 != null)
                        {
                            invoiceCheckPayment.SalesAgent2FullName = $"{productTransaction.SalesAgent2.Code} - {productTransaction.SalesAgent2.Description}";
                        }
                        else
                        {
                            invoiceCheckPayment.SalesAgent2FullName = productTransaction.Customer.SalesAgent2 != null ? $"{productTransaction.Customer.SalesAgent2.Code} - {productTransaction.Customer.SalesAgent2.Description}" : "";
                        }

                        resultInvoiceCheckPayments.Add(invoiceCheckPayment);
                    }
                }

                // Ascending by invoice date; payments with equal dates keep their query order.
                return resultInvoiceCheckPayments.OrderBy(x => x.InvoicePayment.InvoiceDate).ToList();
            }
            catch (Exception ex)
            {
                // A build cancelled by a newer one ends quietly; any other failure is shown.
                if (!cancellationToken.IsCancellationRequested)
                {
                    // The method runs on a thread-pool thread, so the message box is marshalled to
                    // the application's dispatcher.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => System.Windows.MessageBox.Show(ex.Message, Properties.Resources.Default_Messages_Warning_Label));
                }
            }

            // Reached only after an exception, including cancellation.
            return null;
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Starts from "not deleted" and ANDs one clause per filter that is set; every bound is
        /// inclusive. Example: only StartPaymentDate and HasBeenPayed false set gives !IsDeleted
        /// &amp;&amp; PaymentDate &gt;= start &amp;&amp; HasBeenPayed == false.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<InvoicePayment, bool>> _getExpressions()
        {
            var expressions = PredicateBuilder.New<InvoicePayment>(x => !x.IsDeleted);

            if (StartPaymentDate != null)
            {
                expressions = expressions.And(x => x.PaymentDate >= StartPaymentDate.Value);
            }
            if (EndPaymentDate != null)
            {
                expressions = expressions.And(x => x.PaymentDate <= EndPaymentDate.Value);
            }

            if (StartInvoiceDate != null)
            {
                expressions = expressions.And(x => x.InvoiceDate >= StartInvoiceDate.Value);
            }
            if (EndInvoiceDate != null)
            {
                expressions = expressions.And(x => x.InvoiceDate <= EndInvoiceDate.Value);
            }

            if (HasBeenPayed != null)
            {
                expressions = expressions.And(x => x.HasBeenPayed == HasBeenPayed.Value);
            }

            return expressions;
        }

        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// Both setters give their child this view model's Window; nothing is awaited, so the
        /// method completes synchronously.
        /// </summary>
        public async override Task InitializeViewModel()
        {
            SalesAgentSelectionViewModel = new SalesAgentSelectionViewModel(Properties.Resources.EntityTypes_SalesAgent_Label);
            CustomersSearchListViewModel = new CustomersSearchListViewModel(Window);
        }

        /// <summary>
        /// Exports whatever is currently in Items, not a fresh query, in a dialog owned by Window.
        /// </summary>
        public async override Task ExportExcel()
        {
            var invoicePaymentsCheckReportExportViewModel = new InvoicePaymentsCheckReportExportViewModel(_getInvoicePaymentsCheckExportItems(Items));

            var childWindow = new BaseViewExportWindow(invoicePaymentsCheckReportExportViewModel);

            WindowsManager.OpenWindowDialog(childWindow, Window, "EXPORT EXCEL");
        }

        /// <summary>
        /// Produces one export row per row item, repeating the payment's customer, agents, dates
        /// and invoice number on each. Amounts use the default currency's decimals, e.g. 2 gives
        /// format "N2". Commission percentages print 2 to 4 decimals: 12.5 gives "12.50", 3.14159
        /// gives "3.1416". Null commissions print as zero.
        /// </summary>
        private ObservableCollection<InvoicePaymentsCheckExportItem> _getInvoicePaymentsCheckExportItems(ObservableCollection<InvoicePaymentsCheckItem> items)
        {
            var resultInvoicePaymentsCheckExportItems = new ObservableCollection<InvoicePaymentsCheckExportItem>();

            var amountDecimals = Models.CurrencyModel.GetCurrencyDecimals(Models.CurrencyModel.GetDefaultCurrency().Id);

            foreach (var invoiceCheckItem in items)
            {
                foreach (var invoiceCheckRowItem in invoiceCheckItem.InvoicePaymentsCheckRowItems)
                {
                    resultInvoicePaymentsCheckExportItems.Add(new InvoicePaymentsCheckExportItem
                    {
                        CustomerFullName = invoiceCheckItem.CustomerFullName,
                        SalesAgentFullName = invoiceCheckItem.SalesAgentFullName,
                        SalesAgent2FullName = invoiceCheckItem.SalesAgent2FullName,
                        InvoicePayment = invoiceCheckItem.InvoicePayment,
                        InvoiceDate = invoiceCheckItem.InvoicePayment.InvoiceDate.ToString("dd/MM/yyyy"),
                        PaymentDate = invoiceCheckItem.InvoicePayment.PaymentDate.ToString("dd/MM/yyyy"),
                        InvoiceNumber = invoiceCheckItem.InvoicePayment.InvoiceNumber,
                        Product = invoiceCheckRowItem.Product,
                        AmountString = invoiceCheckRowItem.Amount.ToString("N" + amountDecimals),
                        CommissionString = (invoiceCheckRowItem.Commission ?? 0).ToString("##0.00##"),
                        Commission2String = (invoiceCheckRowItem.Commission2 ?? 0).ToString("##0.00##"),
                        SalesAgentCommissionString = (invoiceCheckRowItem.SalesAgentCommission ?? 0).ToString("N" + amountDecimals),
                        SalesAgent2CommissionString = (invoiceCheckRowItem.SalesAgent2Commission ?? 0).ToString("N" + amountDecimals),
                        CommissionSumString = (invoiceCheckItem.CommissionSum ?? 0).ToString("N" + amountDecimals),
                    });
                }
            }

            return resultInvoicePaymentsCheckExportItems;
        }

        /// <summary>
        /// A null parameter does nothing. One item is saved with its own HasBeenPayed value. A
        /// collection is confirmed first, and then each selected item in it is saved as paid.
        /// </summary>
        private async Task _save(object param)
        {
            if (param == null)
            {
                return;
            }

            if (param is InvoicePaymentsCheckItem)
            {
                IsLoading = true;

                // Saving in background!
                await Task.Run(() => _saveItem(param as InvoicePaymentsCheckItem));

                IsLoading = false;
            }
            else if (param is ObservableCollection<InvoicePaymentsCheckItem>)
            {
                // The prompt is shown over the application's main window, not over Window.
                bool isYesButtonClicked = await DialogsManager.PromptYesNoDialog(System.Windows.Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.InvoicePaymentsCheckReport_SetAllPayedDialog_Text, MessageDialogStyle.AffirmativeAndNegative);

                // Answering no returns before anything is written.
                if (!isYesButtonClicked)
                {
                    IsLoading = false;
                    return;
                }

                IsLoading = true;

                var items = param as ObservableCollection<InvoicePaymentsCheckItem>;

                // Runs in the background. Each item that saves is deselected, then the button flag
                // and SelectAll are cleared, and clearing SelectAll deselects every item.
                await Task.Run(() =>
                {
                    foreach (var item in items.Where(x => x.IsSelected))
                    {
                        if (_saveItem(item, true))
                        {
                            item.IsSelected = false;
                        }
                    }

                    ShowMassiveSaveButton = false;
                    SelectAll = false;
                });
            }

            // Clears the loading state on both paths.
            IsLoading = false;
        }

        /// <summary>
        /// Reloads the non-deleted payment by Id and sets its flag: true for a mass save, otherwise
        /// the item's own value. Success requires SaveChanges to report exactly one written entry.
        /// If the flag already held that value, nothing is written and the result is false. A
        /// missing payment also returns false.
        /// </summary>
        private bool _saveItem(InvoicePaymentsCheckItem item, bool setAllPayed = false)
        {
            var existingInvoicePayment = DbContext.InvoicePayments.FirstOrDefault(x => !x.IsDeleted && x.Id == item.InvoicePayment.Id);

            if (existingInvoicePayment != null)
            {
                existingInvoicePayment.HasBeenPayed = setAllPayed || item.InvoicePayment.HasBeenPayed;

                if (DbContext.SaveChanges() == 1)
                {
                    // Copies the stored flag back to the item, raises its notification so the
                    // bound row refreshes, and hides that row's save button.
                    item.HasBeenPayed = existingInvoicePayment.HasBeenPayed;

                    item.NotifyPropertyChanged("HasBeenPayed");

                    item.ShowSaveButton = false;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every filter combination is accepted, including none set.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        #endregion
    }
}
