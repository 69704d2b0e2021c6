/*
 * Drives a WPF screen that filters product transactions whose type has the Active or Passive
 * invoicing id, bulk-edits their state, invoice date, invoice number and voucher number, exports
 * them, and requests an extra run of the invoices cron job. The filter properties bound from the
 * view are turned into a list of where-expressions. CreateReport runs that list on a background
 * task against the shared DbContext and builds the report view on the UI dispatcher.
 * _getWhereExpressions and _getQuery repeat the same filter as static code for the Excel export,
 * which queries again on its own context. UpdateRows writes the enabled edit fields onto checked
 * rows, which the shared context tracks, and saves them in one call, while each validation tick
 * re-checks the extra-run command against the database.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Deadlines;
using ERP.Core.ViewModels.ProductTransactions.OutboundProductTransactions;
using ERP.Core.UserControls.ProductTransactions.OutboundProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;

#endregion

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionsStatusManagementReportViewModel : BaseReportViewModel<ProductTransactionModel, ProductTransaction>
    {
        #region Calculated Properties

        /// <summary>
        /// Lazily filled map from combo box item id to its localized name for the "InvoicePeriods"
        /// combo box. It stays null until InvoicePeriodComboItems is first read.
        /// </summary>
        private Dictionary<int, string> _invoicePeriodComboItems;

        public Dictionary<int, string> InvoicePeriodComboItems
        {
            get
            {
                if (_invoicePeriodComboItems == null)
                {
                    using (var currentSubsidiaryModel = new ComboBoxItemModel())
                    {
                        // Loads the non-deleted items of the combo box described as
                        // "InvoicePeriods", passing the ComboBox navigation name as an include.
                        // Each id is mapped to the resource text behind its NameResourceKey, and
                        // the dictionary is built before the model is disposed.
                        _invoicePeriodComboItems = currentSubsidiaryModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "InvoicePeriods",
                            new List<string>()
                            {
                                nameof(ComboBox)
                            }).Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Value);
                    }
                }

                return _invoicePeriodComboItems;
            }
            set
            {
                // Assigning replaces the cache outright. The getter does not reload while the
                // value is non-null, so assigning null makes the next read load again.
                _invoicePeriodComboItems = value;
                NotifyPropertyChanged(nameof(InvoicePeriodComboItems));
            }
        }

        private Dictionary<int, string> _transactionTypeTreatmentComboItems;
        /// <summary>
        /// Read-only map from treatment id to localized name, built the same way as the invoice
        /// periods but from the "TransactionTypeTreatments" combo box, and cached for the life of
        /// the view model. Its ids are the values that TransactionTypeTreatmentId takes.
        /// </summary>
        public Dictionary<int, string> TransactionTypeTreatmentComboItems
        {
            get
            {
                if (_transactionTypeTreatmentComboItems == null)
                    using (var currentSubsidiaryModel = new ComboBoxItemModel())
                        _transactionTypeTreatmentComboItems = currentSubsidiaryModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "TransactionTypeTreatments",
                            new List<string>()
                            {
                                nameof(ComboBox)
                            }).Select(x => new { x.Id, Value = App.Resources.GetByKey(x.NameResourceKey) }).ToDictionary(x => x.Id, x => x.Value);

                return _transactionTypeTreatmentComboItems;
            }
        }

        private Dictionary<int, string> _paymentMethodComboItems;
        public Dictionary<int, string> PaymentMethodComboItems
        {
            get
            {
                // Non-deleted payment methods keyed by id, with Description as the shown text.
                // They are sorted by description before the dictionary is built.
                if (_paymentMethodComboItems == null)
                    using (var currentPaymentMethodModel = new PaymentMethodModel())
                        _paymentMethodComboItems = currentPaymentMethodModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description })
                            .OrderBy(x => x.Description)
                            .ToDictionary(x => x.Id, x => x.Description);
                return _paymentMethodComboItems;
            }
            set
            {
                _paymentMethodComboItems = value;
                NotifyPropertyChanged(nameof(PaymentMethodComboItems));
            }
        }

        private ObservableCollection<ComboBoxItemModel> _productTransactionStateModels;
        /// <summary>
        /// States from the "ProductTransactionStates" combo box, loaded once per view model. Their
        /// IsChecked marks feed the state filter in CreateReport and in the export.
        /// </summary>
        public ObservableCollection<ComboBoxItemModel> ProductTransactionStateModels
        {
            get
            {
                if (_productTransactionStateModels == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The items are read untracked and materialized with ToList before being
                        // wrapped, because EF cannot translate a constructor call with arguments
                        // into SQL. The context is disposed right after, so the models must not
                        // depend on it.
                        _productTransactionStateModels = new ObservableCollection<ComboBoxItemModel>(dbContext.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionStates").AsNoTracking().ToList().Select(x => new ComboBoxItemModel(x)));
                    }
                }

                return _productTransactionStateModels;
            }
        }

        /// <summary>
        /// Treatment id that the current TransactionTypeModels list was built for. The getter
        /// compares it with TransactionTypeTreatmentId to decide whether to rebuild, and the
        /// treatment setter writes both to the same value.
        /// </summary>
        private int? oldtransactionTypeId;
        private ObservableCollection<TransactionTypeModel> _transactionTypeModels;
        public ObservableCollection<TransactionTypeModel> TransactionTypeModels
        {
            get
            {
                // Rebuilds when nothing is cached or when the treatment has changed since the last
                // build. This path ignores the treatment and takes every non-deleted type whose
                // InvoicingId equals one of the two ids read from application settings, Active or
                // Passive.
                if (_transactionTypeModels == null || TransactionTypeTreatmentId != oldtransactionTypeId)
                {
                    var active = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
                    var passive = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");

                    // Entities are read untracked and wrapped in new models, so each rebuild drops
                    // earlier IsChecked marks.
                    using (ErpDatabaseContainer dBContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _transactionTypeModels = new ObservableCollection<TransactionTypeModel>(dBContext.TransactionTypes.AsNoTracking().Where(x => !x.IsDeleted && x.InvoicingId != null && (x.InvoicingId == active || (x.InvoicingId == passive) )).ToList().Select(x => new TransactionTypeModel(x)));

                    
                    if (CustomizedCode.IsFENLELIO())
                    {
                        var actionType = (int)TrayAssemblyActionType.InvoiceShouldBeSent;
                        // Under FENLELIO, active-invoicing types start checked, except those whose
                        // TrayAssemblyActionType is InvoiceShouldBeSent. The treatment setter
                        // below checks every active type without that exception.
                        foreach (var row in _transactionTypeModels.Where(x => x.Entity.InvoicingId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active")
                         && !(x.Entity.TrayAssemblyActionType == actionType)))

                        {
                            row.IsChecked = true;
                        }
                    }
                    
                }

                return _transactionTypeModels;
            }
            // Replacing the list notifies the view. The treatment setter publishes its filtered
            // list through this setter.
            set
            {
                _transactionTypeModels = value;
                NotifyPropertyChanged(nameof(TransactionTypeModels));
            }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Created on first access and bound to this view model's Window.
                if (_customersSearchListViewModel == null)
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);

                return _customersSearchListViewModel;
            }
        }

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);

                return _suppliersSearchListViewModel;
            }
        }

        private DeadlinesDynaSearchListViewModel _deadlinesDynaSearchListViewModel;
        public DeadlinesDynaSearchListViewModel DeadlinesDynaSearchListViewModel
        {
            get
            {
                if (_deadlinesDynaSearchListViewModel == null)
                {
                    // DeadlineId is read only here, once, and a null value is passed as 0. Later
                    // changes to DeadlineId do not reach a search list that already exists.
                    // CanAddPermission is turned off so the list offers no add action.
                    _deadlinesDynaSearchListViewModel = new DeadlinesDynaSearchListViewModel(DeadlineId.GetValueOrDefault(), Window);
                    _deadlinesDynaSearchListViewModel.CanAddPermission = false;
                }

                return _deadlinesDynaSearchListViewModel;
            }
        }

        private bool _selectAll;

        /// <summary>
        /// Setting this flag sets IsChecked on every row currently in ProductTransactionModels,
        /// iterating over a copy of the list. Rows loaded by a later report run keep their own
        /// IsChecked values, and the flag is not reset when the list changes.
        /// </summary>
        public bool SelectAll
        {
            get
            {
                return _selectAll;
            }
            set
            {
                _selectAll = value;

                if (value)
                {
                    ProductTransactionModels.ToList().ForEach(s => s.IsChecked = (true));
                }
                else
                {
                    ProductTransactionModels.ToList().ForEach(s => s.IsChecked = (false));
                }

                NotifyPropertyChanged(nameof(this.SelectAll));

            }
        }

        /// <summary>
        /// Recomputed on every read. Because it has no backing field, CreateReport raises its
        /// change notification explicitly after a load.
        /// </summary>
        public bool AreUpdateFieldsVisible
        {
            get
            {
                return ProductTransactionModels != null && ProductTransactionModels.Count > 0;
            }
        }

        private string _mixedFilterString;
        /// <summary>
        /// Free text that is split on single spaces. Each word must be found in at least one of
        /// several text, number or date columns, so adding words narrows the result.
        /// </summary>
        public string MixedFilterString
        {
            get
            {
                return _mixedFilterString;
            }
            set
            {
                _mixedFilterString = value;

                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        private int? _transactionTypeTreatmentId;

        /// <summary>
        /// Setting a treatment reloads the transaction type list right away. The list is filtered
        /// by TreatmentId when IsNullOrZero is false for the value and covers all treatments
        /// otherwise. In both cases it is limited to non-deleted types with the Active or Passive
        /// invoicing id.
        /// </summary>
        public int? TransactionTypeTreatmentId
        {
            get
            {
                return _transactionTypeTreatmentId;
            }
            set
            {
                var active = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
                var passive = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
                using (ErpDatabaseContainer dBContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    _transactionTypeTreatmentId = value;
                    // Keeps the getter's change check in step, so the next read of
                    // TransactionTypeModels returns the list built below instead of rebuilding an
                    // unfiltered one.
                    oldtransactionTypeId = value;
                    ObservableCollection<TransactionTypeModel> transactionTypeModels;
                    if (value.IsNullOrZero() == false)
                    {
                        transactionTypeModels = new ObservableCollection<TransactionTypeModel>(dBContext.TransactionTypes.Where(x => !x.IsDeleted && x.TreatmentId == value && x.InvoicingId != null && (x.InvoicingId == active || (x.InvoicingId == passive)) ).AsNoTracking().ToList().Select(x => new TransactionTypeModel(x)));
                    }
                    else
                    {
                        transactionTypeModels = new ObservableCollection<TransactionTypeModel>(dBContext.TransactionTypes.Where(x => !x.IsDeleted && x.InvoicingId != null && (x.InvoicingId == active || (x.InvoicingId == passive))).AsNoTracking().ToList().Select(x => new TransactionTypeModel(x)));
                    }

                    // Under FENLELIO every active-invoicing type in the new list starts checked.
                    if (CustomizedCode.IsFENLELIO())
                    {
                        foreach (var row in transactionTypeModels.Where(x => x.Entity.InvoicingId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active")))
                        {
                            row.IsChecked = true;
                        }
                    }
                    // Publishing through the property setter raises the change notification. Check
                    // marks from the previous list are lost because the list is built from new
                    // models.
                    TransactionTypeModels = transactionTypeModels;
                }
                NotifyPropertyChanged(nameof(TransactionTypeTreatmentId));
            }
        }

        private int? _customerId;

        /// <summary>
        /// Customer filter. When it is set, the report and the export ignore SupplierId.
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

                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private bool _isSetDefaultCronId;

        /// <summary>
        /// Recomputed from the "Advanced.DefaultInvoicesCronJobId" setting on every read. It is
        /// true when IsNullOrZero reports false for the configured id, so a setting of 0 gives
        /// false. The backing field only holds the last computed value.
        /// </summary>
        public bool IsSetDefaultCronId
        {
            get
            {
                var defaulltCronJobId = AppSettings.GetValue<int>("Advanced.DefaultInvoicesCronJobId");
                if (((int?)defaulltCronJobId).IsNullOrZero())
                {
                    _isSetDefaultCronId = false;
                }
                else
                {
                    _isSetDefaultCronId = true;
                }

                return _isSetDefaultCronId;
            }
        }

        private int? _supplierId;
        /// <summary>
        /// Supplier filter, used only when no customer is selected.
        /// </summary>
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;

                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        private int? _machineId;
        public int? MachineId
        {
            get
            {
                return _machineId;
            }
            set
            {
                _machineId = value;

                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        private int? _depositTypeId;

        public int? DepositTypeId
        {
            get
            {
                return _depositTypeId;
            }
            set
            {
                _depositTypeId = value;

                NotifyPropertyChanged(nameof(DepositTypeId));
            }
        }

        private int? _paymentMethodId;

        /// <summary>
        /// Payment method filter, applied by CreateReport and the export when IsNullOrZero is false
        /// for it.
        /// </summary>
        public int? PaymentMethodId
        {
            get
            {
                return _paymentMethodId;
            }
            set
            {
                _paymentMethodId = value;

                NotifyPropertyChanged(nameof(PaymentMethodId));
            }
        }

        private int? _deadlineId;

        /// <summary>
        /// Deadline filter. Changing it does not update a deadline search list that already exists.
        /// </summary>
        public int? DeadlineId
        {
            get
            {
                return _deadlineId;
            }
            set
            {
                _deadlineId = value;

                NotifyPropertyChanged(nameof(DeadlineId));
            }
        }


        private int? _depositId;

        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;

                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        private int? _invoicePeriod1ComboBoxViewModelId;
        /// <summary>
        /// First of two invoice-period filters on the transaction's customer. When both are set a
        /// row matches either period; when only one is set the customer must have that period.
        /// </summary>
        public int? InvoicePeriod1ComboBoxViewModelId
        {
            get
            {
                return _invoicePeriod1ComboBoxViewModelId;
            }
            set
            {
                _invoicePeriod1ComboBoxViewModelId = value;
                NotifyPropertyChanged(nameof(InvoicePeriod1ComboBoxViewModelId));
            }
        }

        private int? _invoicePeriod2ComboBoxViewModelId;
        /// <summary>
        /// Second invoice-period filter, combined with the first as described there.
        /// </summary>
        public int? InvoicePeriod2ComboBoxViewModelId
        {
            get
            {
                return _invoicePeriod2ComboBoxViewModelId;
            }
            set
            {
                _invoicePeriod2ComboBoxViewModelId = value;
                NotifyPropertyChanged(nameof(InvoicePeriod2ComboBoxViewModelId));
            }
        }
        #endregion

        #region Properties

        private DateTime? _startDate;
        /// <summary>
        /// The setter keeps StartDate no later than EndDate: a value after the current EndDate is
        /// stored as null. Example: with EndDate on day 10, setting StartDate to day 12 leaves
        /// StartDate null, while setting it to day 8 keeps day 8.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                if (value == null || EndDate == null || value <= EndDate)
                    _startDate = value;
                else
                    _startDate = null;

                NotifyPropertyChanged(nameof(this.StartDate));
            }
        }

        private DateTime? _endDate;
        /// <summary>
        /// Mirrors StartDate: a value before the current StartDate is stored as null, so the pair
        /// never holds an inverted range.
        /// </summary>
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                if (value == null || StartDate == null || value >= StartDate)
                    _endDate = value;
                else
                    _endDate = null;

                NotifyPropertyChanged(nameof(this.EndDate));
            }
        }

        private bool _updateStateId;
        /// <summary>
        /// Enables the state edit in UpdateRows. Turning it off clears StateId, so re-enabling
        /// starts empty. While it is on, CanUpdateRows requires a StateId.
        /// </summary>
        public bool UpdateStateId
        {
            get
            {
                return _updateStateId;
            }
            set
            {
                _updateStateId = value;
                if (!value)
                {
                    StateId = null;
                }
                NotifyPropertyChanged(nameof(UpdateStateId));
            }
        }

        private bool _updateInvoiceDate;
        /// <summary>
        /// Turning this off clears InvoiceDate. While it is on, UpdateRows writes InvoiceDate to
        /// every checked row even when it is null, which clears their invoice dates.
        /// </summary>
        public bool UpdateInvoiceDate
        {
            get
            {
                return _updateInvoiceDate;
            }
            set
            {
                _updateInvoiceDate = value;
                if (!value)
                {
                    InvoiceDate = null;  
                }
                NotifyPropertyChanged(nameof(UpdateInvoiceDate));
            }
        }

        private bool _updateInvoiceNumber;
        /// <summary>
        /// Same pattern for InvoiceNumber: while it is on, the current value, null included, is
        /// written to the checked rows.
        /// </summary>
        public bool UpdateInvoiceNumber
        {
            get
            {
                return _updateInvoiceNumber;
            }
            set
            {
                _updateInvoiceNumber = value;
                if (!value)
                {
                    InvoiceNumber = null;
                }
                NotifyPropertyChanged(nameof(UpdateInvoiceNumber));
            }
        }

        private bool _updateVoucherNumber;
        /// <summary>
        /// Same pattern for VoucherNumber: turning it off clears the value, and while it is on the
        /// value is written as it stands.
        /// </summary>
        public bool UpdateVoucherNumber
        {
            get
            {
                return _updateVoucherNumber;
            }
            set
            {
                _updateVoucherNumber = value;
                if (!value)
                {
                    VoucherNumber = null;
                }

                NotifyPropertyChanged(nameof(UpdateVoucherNumber));
            }
        }

        private int? _stateId;
        /// <summary>
        /// State written to the checked rows when UpdateStateId is on. UpdateRows also loads the
        /// matching combo box item so the row shows the new state name.
        /// </summary>
        public int? StateId
        {
            get
            {
                return _stateId;
            }
            set
            {
                _stateId = value;

                NotifyPropertyChanged(nameof(StateId));
            }
        }

        private DateTime? _invoiceDate;

        /// <summary>
        /// Date written to the checked rows when UpdateInvoiceDate is on.
        /// </summary>
        public DateTime? InvoiceDate
        {
            get
            {
                return _invoiceDate;
            }
            set
            {
                _invoiceDate = value;

                NotifyPropertyChanged(nameof(InvoiceDate));
            }
        }

        private string _invoiceNumber;

        public string InvoiceNumber
        {
            get
            {
                return _invoiceNumber;
            }
            set
            {
                // An emptied text box arrives as an empty string. It is stored as null, so
                // UpdateRows writes null rather than "" to the invoice number.
                if (value == string.Empty)
                {
                    _invoiceNumber = null;
                }
                else
                {
                    _invoiceNumber = value;
                }
                NotifyPropertyChanged(nameof(InvoiceNumber));
            }
        }

        private string _voucherNumber;

        public string VoucherNumber
        {
            get
            {
                return _voucherNumber;
            }
            set
            {
                // Same empty-to-null rule as InvoiceNumber.
                if (value == string.Empty)
                {
                    _voucherNumber = null;
                }
                else
                {
                    _voucherNumber = value;
                }

                NotifyPropertyChanged(nameof(VoucherNumber));
            }
        }

        #endregion

        #region Commands

        #region CreateReportCommand

        private DelegateCommand _createReportCommand;
        /// <summary>
        /// Runs CreateReport, gated by CanCreateReport. It is created on first access and reused
        /// afterwards.
        /// </summary>
        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    _createReportCommand = new DelegateCommand(
                        (param) => CreateReport(), (param) => CanCreateReport());
                }

                return _createReportCommand;
            }
        }

        #endregion CreateReportCommand

        #region SetExtraRunCommand

        private DelegateCommand _setExtraRunCommand;
        public DelegateCommand SetExtraRunCommand
        {
            get
            {
                // The command is only created while CanDispose is false; otherwise the getter
                // returns the stored value unchanged.
                if (_setExtraRunCommand == null && CanDispose == false)
                {
                    _setExtraRunCommand = new DelegateCommand(
                        (param) => SetExtraRun(), (param) => CanSetExtraRun());
                }

                return _setExtraRunCommand;
            }
            set
            {
                _setExtraRunCommand = value;
                NotifyPropertyChanged(nameof(SetExtraRunCommand));
            }
        }

        /// <summary>
        /// Enables the extra-run button only when the configured invoices cron job exists and has
        /// no pending ExtraRun. An ExtraRun that is past, or due within five seconds, is cleared in
        /// the database together with SenderUserId (0 without a session), which re-enables the
        /// button. Example: SetExtraRun at time t stores t+30s. A tick at t+20s sees t+30s not
        /// earlier than t+25s and keeps the button disabled; a tick at t+26s sees t+30s earlier
        /// than t+31s, clears it and returns true.
        /// </summary>
        private bool CanSetExtraRun()
        {
            int defaultInvoicesCronJobId = AppSettings.GetValue<int>("Advanced.DefaultInvoicesCronJobId");

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // A fresh context is created on each call, so every validation tick reads the
                // database's current ExtraRun rather than a cached one.
                CronJob cronjob = dbContext.CronJobs.Where(x => x.Id == defaultInvoicesCronJobId).FirstOrDefault();

                if (cronjob == null)
                {
                    return false;
                }

                if (cronjob.ExtraRun != null)
                {
                    if (cronjob.ExtraRun < DateTime.Now.AddSeconds(5))
                    {
                        cronjob.ExtraRun = null;
                        cronjob.SenderUserId = SessionHandler.CurrentSession?.UserId ?? 0;
                        dbContext.SaveChanges();

                        // The row is reloaded after saving, so the return value reads the stored
                        // state.
                        dbContext.Entry(cronjob).Reload();
                    }
                }

                return cronjob.ExtraRun == null;
            }
        }

        /// <summary>
        /// Schedules the cron job's extra run 30 seconds from now. It shows that time, formatted
        /// HH:mm:ss into the localized ExtraRun label, in the main window's snackbar and then
        /// saves. CanSetExtraRun then keeps the button disabled until that time is near, as traced
        /// there.
        /// </summary>
        private void SetExtraRun()
        {
            int defaultInvoicesCronJobId = AppSettings.GetValue<int>("Advanced.DefaultInvoicesCronJobId");

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                CronJob cronjob = dbContext.CronJobs.Where(x => x.Id == defaultInvoicesCronJobId).FirstOrDefault();
                var newExtraRun = DateTime.Now.AddSeconds(30);
                cronjob.ExtraRun = newExtraRun;

                var extraRunText = App.Resources.GetByKey("Entities.CronJob.Properties.ExtraRun.Label");
                MainWindow.Snackbar.MessageQueue.Enqueue(String.Format(extraRunText, newExtraRun.ToString("HH:mm:ss")));
                dbContext.SaveChanges();

                // The row is reloaded after saving so the tracked cronjob reflects what the database
                // now holds. CanSetExtraRun reads ExtraRun from the database on every validation tick.
                dbContext.Entry(cronjob).Reload();
            }

        }
        #endregion SetExtraRunCommand

        #region UpdateRowsCommand

        private DelegateCommand _updateRowsCommand;
        /// <summary>
        /// Runs UpdateRows, gated by CanUpdateRows. It is created once, on first access.
        /// </summary>
        public DelegateCommand UpdateRowsCommand
        {
            get
            {
                if (_updateRowsCommand == null)
                {
                    _updateRowsCommand = new DelegateCommand(
                        (param) => UpdateRows(), (param) => CanUpdateRows());
                }

                return _updateRowsCommand;
            }
        }
        #endregion UpdateRowsCommand
        #endregion Commands

        #region Constructors

        /// <summary>
        /// Nothing is set up here: lookups, search lists and commands are all created lazily by
        /// their getters.
        /// </summary>
        public OutboundProductTransactionsStatusManagementReportViewModel()
        {
        }

        #endregion Constructors

        #region Methods

        #region General

        private ObservableCollection<ProductTransactionModel> _productTransactionModels;
        /// <summary>
        /// Rows from the last report run; null until CreateReport first completes. The setter is
        /// called from CreateReport's background task.
        /// </summary>
        public ObservableCollection<ProductTransactionModel> ProductTransactionModels
        {
            get
            {
                return _productTransactionModels;
            }
            set
            {
                _productTransactionModels = value;
                NotifyPropertyChanged(nameof(ProductTransactionModels));
            }
        }

        #endregion General

        #region Report

        /// <summary>
        /// Builds the filter from the current properties, then runs the query on a background task
        /// using the shared DbContext and wraps each entity in a ProductTransactionModel. The
        /// report view over the new list is created on the UI dispatcher. The wait cursor set here
        /// is cleared either on the dispatcher after success or in the faulted continuation.
        /// </summary>
        public override void CreateReport()
        {
            // Clearing the view first removes the previous report while the new one loads.
            DynamicList = null;

            System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
            StartReport();

            List<Expression<Func<ProductTransaction, bool>>> expressions = new List<Expression<Func<ProductTransaction, bool>>>();

            // Every expression added below is applied through its own Where call, so all
            // conditions must hold together.
            expressions.Add(x => !x.IsDeleted);

            if (string.IsNullOrEmpty(MixedFilterString) == false)
            {
                // Splitting on ' ' gives one condition per word. Example: "acme 15" adds two
                // conditions, so a row needs some column containing "acme" and some column
                // containing "15", and these may be different columns.
                string[] mixedFilters = MixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilters)
                {
                    // Each loop iteration captures its own mixedFilter, so every expression tests
                    // its own word. Number and date columns are compared through their ToString
                    // text.
                    Expression<Func<ProductTransaction, bool>> mixedFilterExpression = entity => entity.TransactionType.Description.Contains(mixedFilter)
                        || entity.DocumentNumber.Contains(mixedFilter)
                        || entity.DocumentDate.ToString().Contains(mixedFilter)
                        || entity.Deposit.Description.Contains(mixedFilter)
                        || entity.Supplier.Name1.Contains(mixedFilter)
                        || entity.Machine.Description.Contains(mixedFilter)
                        || entity.Customer.Name1.Contains(mixedFilter)
                        || entity.PaymentMethod.Description.Contains(mixedFilter)
                        || entity.Deadline.Description.Contains(mixedFilter)
                        || entity.CarriageType.Description.Contains(mixedFilter)
                        || entity.TransportType.Description.Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.Discount2.ToString().Contains(mixedFilter)
                        || entity.StateIdComboBoxItem.Name.Contains(mixedFilter)
                        || entity.Currency.Code.Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.ExchangeRateValue.ToString().Contains(mixedFilter);
                    expressions.Add(mixedFilterExpression);
                }
            }


            if (!TransactionTypeTreatmentId.IsNullOrZero())
            {
                // The lambda reads TransactionTypeTreatmentId from this instance, so the value
                // used is the one current when the query runs on the background task. The same
                // holds for the other filters below that are built from properties.
                expressions.Add(x => x.TransactionType.TreatmentId == TransactionTypeTreatmentId);
            }

            // A customer takes precedence: with both ids set, only CustomerId filters and
            // SupplierId is ignored.
            if (!CustomerId.IsNullOrZero() || !SupplierId.IsNullOrZero())
            {
                if (!CustomerId.IsNullOrZero())
                {
                    expressions.Add(x => x.CustomerId == CustomerId);
                }
                else if (!SupplierId.IsNullOrZero())
                {
                    expressions.Add(x => x.SupplierId == SupplierId);
                }
            }

            // Checked types limit the result to their ids. With nothing checked, the query falls
            // back to any type with the Active or Passive invoicing id, which is what the type
            // list itself offers.
            var transactionTypesIds = TransactionTypeModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionTypesIds.Count > 0)
            {
                expressions.Add(x => transactionTypesIds.Contains(x.TransactionTypeId));
            }
            else
            {
                var active = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
                var passive = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
                expressions.Add(x => x.TransactionType.InvoicingId == active || x.TransactionType.InvoicingId == passive);
            }

            // With one period set, the customer's InvoicePeriodId must equal it; with both set,
            // either period matches.
            if (InvoicePeriod1ComboBoxViewModelId != null || InvoicePeriod2ComboBoxViewModelId != null)
            {
                if (InvoicePeriod1ComboBoxViewModelId != null && InvoicePeriod2ComboBoxViewModelId == null)
                {
                    expressions.Add(x => x.Customer.InvoicePeriodId == InvoicePeriod1ComboBoxViewModelId);
                }
                else if (InvoicePeriod2ComboBoxViewModelId != null && InvoicePeriod1ComboBoxViewModelId == null)
                {
                    expressions.Add(x => x.Customer.InvoicePeriodId == InvoicePeriod2ComboBoxViewModelId);
                }
                else
                {
                    expressions.Add(x => x.Customer.InvoicePeriodId == InvoicePeriod1ComboBoxViewModelId
                    || x.Customer.InvoicePeriodId == InvoicePeriod2ComboBoxViewModelId);
                }
            }

            // Checked states limit the result, and a null StateId is compared as 0. A row without
            // a state therefore matches only when an item with id 0 is checked. With nothing
            // checked, state is not filtered.
            var transactionStatesIds = ProductTransactionStateModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionStatesIds.Count > 0)
            {
                expressions.Add(x => transactionStatesIds.Contains(x.StateId ?? 0));
            }

            if (!PaymentMethodId.IsNullOrZero())
            {
                expressions.Add(x => x.PaymentMethodId == PaymentMethodId);
            }

            if (!DeadlineId.IsNullOrZero())
            {
                expressions.Add(x => x.DeadlineId == DeadlineId);
            }

            // The date comparison repeats the range rule the setters already keep. When
            // ShouldUseTransportDateTime is on, rows with a transport time are compared by its
            // date part only, so any time on the start day qualifies. Rows without a transport
            // time fall back to the full DocumentDate.
            if (StartDate != null && (EndDate == null || StartDate <= EndDate))
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => (x.TransportDateTime != null) ? DbFunctions.TruncateTime(x.TransportDateTime) >= DbFunctions.TruncateTime(StartDate) : (x.DocumentDate >= StartDate));
                }
                else
                {
                    expressions.Add(x => x.DocumentDate >= StartDate);
                }
            }

            // The end bound follows the same pattern. With a transport time the whole end day is
            // included because both sides are truncated to dates, while DocumentDate is compared
            // as stored, time included.
            if (EndDate != null && (StartDate == null || EndDate >= StartDate))
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => (x.TransportDateTime != null) ? DbFunctions.TruncateTime(x.TransportDateTime) <= DbFunctions.TruncateTime(EndDate) : (x.DocumentDate <= EndDate));
                }
                else
                {
                    expressions.Add(x => x.DocumentDate <= EndDate);
                }
            }

            // The list is filled on the background task and only then assigned to
            // ProductTransactionModels, so the bound list is replaced once the load ends.
            var productTransactionModels = new ObservableCollection<ProductTransactionModel>();

            Task.Run(() =>
            {
                // Navigations loaded eagerly with each transaction through Include, so the report
                // view has them on every entity.
                List<string> includes = new List<string>
                {
                        nameof(TransactionType),
                        nameof(Customer),
                        nameof(Supplier),
                        nameof(Machine),
                        nameof(ProductTransaction.HolderDeposit),
                        nameof(ProductTransaction.StateIdComboBoxItem),
                        nameof(ProductTransaction.PaymentMethod),
                        nameof(ProductTransaction.Deadline)
                };
                IQueryable<ProductTransaction> query = DbContext.ProductTransactions;
                foreach (string include in includes)
                {
                    query = query.Include(include);
                }

                foreach (var expression in expressions)
                {
                    query = query.Where(expression);
                }


                // The on-screen list is newest first by DocumentDate, then by DocumentNumber
                // descending.
                query = query
                    .OrderByDescending(x => x.DocumentDate)
                    .ThenByDescending(x => x.DocumentNumber);

                // Enumerating runs the query. The entities come from the shared DbContext without
                // AsNoTracking, so they stay tracked and UpdateRows can save edits made to them.
                foreach (var entity in query)
                {
                    var currentEntityModel = new ProductTransactionModel(entity);

                    productTransactionModels.Add(currentEntityModel);
                }

                // A single hit is checked automatically, so it can be edited without being ticked
                // first.
                if (productTransactionModels.Count == 1)
                    productTransactionModels.First().IsChecked = true;

                // StopReport is called before the view is built. The notifications for
                // AreUpdateFieldsVisible and the command states follow on the dispatcher.
                this.ProductTransactionModels = productTransactionModels;
                this.StopReport();

                // The report control is a WPF element, so it is created on the UI thread. Its
                // DataContext is the same list now held in ProductTransactionModels.
                System.Windows.Application.Current.Dispatcher.Invoke(
                    delegate
                    {
                        DynamicList = new OutboundProductTransactionsStatusManagementReport
                        {
                            DataContext = productTransactionModels
                        };

                        System.Windows.Input.Mouse.OverrideCursor = null;
                        NotifyPropertyChanged(nameof(AreUpdateFieldsVisible));
                        UpdateRowsCommand.RaiseCanExecuteChanged();
                        ExportExcelCommand.RaiseCanExecuteChanged();
                    }
                );
            }).ContinueWith(t =>
            {
                // Runs only when the background work faults: it stops the report, clears the
                // cursor and shows the innermost exception's message in the snackbar.
                this.StopReport();
                System.Windows.Application.Current.Dispatcher.Invoke(
                    delegate
                    {
                        System.Windows.Input.Mouse.OverrideCursor = null;
                        MainWindow.Snackbar.MessageQueue.Enqueue(t.Exception.GetBaseException().Message);
                    }
                );
            }, TaskContinuationOptions.OnlyOnFaulted);
        }
        /// <summary>
        /// Export is enabled only after a report run has produced at least one row. The export
        /// itself queries the database again rather than using these rows.
        /// </summary>
        public override bool CanExportExcel()
        {
            return ProductTransactionModels != null && ProductTransactionModels.Count > 0;
        }
        /// <summary>
        /// Passes the current filter values to _getQuery and hands the resulting query, not yet
        /// executed, to the export view model opened as a dialog. The context is disposed when the
        /// using block ends, so the query can run only until OpenWindowDialog returns.
        /// </summary>
        public override async void ExportExcel()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                DynaExportWindow viewModel = new DynaExportWindow(
                    new OutboundProductTransactionsStatusManagementReportExportViewModel(
                        _getQuery(dbContext, MixedFilterString, TransactionTypeTreatmentId, CustomerId,
                                                       SupplierId, TransactionTypeModels, InvoicePeriod1ComboBoxViewModelId,
                                                       InvoicePeriod2ComboBoxViewModelId, ProductTransactionStateModels,
                                                       PaymentMethodId, DeadlineId, StartDate, EndDate)
                        ));
                WindowsManager.OpenWindowDialog(viewModel, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// Static copy of the filter rules in CreateReport that takes every value as a parameter,
        /// so the export can build the same where-expressions outside the view model. The lambdas
        /// capture the parameters, so values are fixed when this method is called. Screen and
        /// export select the same rows only while the two rule sets are kept identical.
        /// </summary>
        public static List<Expression<Func<ProductTransaction, bool>>> _getWhereExpressions(string mixedFilterString, int? transactionTypeTreatmentId, int? customerId,
                                                                          int? supplierId, ObservableCollection<TransactionTypeModel> transactionTypeModels,
                                                                          int? invoicePeriod1ComboBoxViewModelId, int? invoicePeriod2ComboBoxViewModelId,
                                                                          ObservableCollection<ComboBoxItemModel> productTransactionStateModels,
                                                                          int? paymentMethodId, int? deadlineId, DateTime? startDate, DateTime? endDate)
        {

            List<Expression<Func<ProductTransaction, bool>>> expressions = new List<Expression<Func<ProductTransaction, bool>>>();

            expressions.Add(x => !x.IsDeleted);

            if (string.IsNullOrEmpty(mixedFilterString) == false)
            {
                // One condition per space-separated word, all of them required, as in
                // CreateReport.
                string[] mixedFilters = mixedFilterString.Split(' ');

                foreach (string mixedFilter in mixedFilters)
                {
                    Expression<Func<ProductTransaction, bool>> mixedFilterExpression = entity => entity.TransactionType.Description.Contains(mixedFilter)
                        || entity.DocumentNumber.Contains(mixedFilter)
                        || entity.DocumentDate.ToString().Contains(mixedFilter)
                        || entity.Deposit.Description.Contains(mixedFilter)
                        || entity.Supplier.Name1.Contains(mixedFilter)
                        || entity.Machine.Description.Contains(mixedFilter)
                        || entity.Customer.Name1.Contains(mixedFilter)
                        || entity.PaymentMethod.Description.Contains(mixedFilter)
                        || entity.Deadline.Description.Contains(mixedFilter)
                        || entity.CarriageType.Description.Contains(mixedFilter)
                        || entity.TransportType.Description.Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.Discount2.ToString().Contains(mixedFilter)
                        || entity.StateIdComboBoxItem.Name.Contains(mixedFilter)
                        || entity.Currency.Code.Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.Discount1.ToString().Contains(mixedFilter)
                        || entity.ExchangeRateValue.ToString().Contains(mixedFilter);
                    expressions.Add(mixedFilterExpression);
                }
            }


            if (!transactionTypeTreatmentId.IsNullOrZero())
            {
                expressions.Add(x => x.TransactionType.TreatmentId == transactionTypeTreatmentId);
            }

            if (!customerId.IsNullOrZero() || !supplierId.IsNullOrZero())
            {
                if (!customerId.IsNullOrZero())
                {
                    expressions.Add(x => x.CustomerId == customerId);
                }
                else if (!supplierId.IsNullOrZero())
                {
                    expressions.Add(x => x.SupplierId == supplierId);
                }
            }

            // Checked types or, when none is checked, any type with the Active or Passive
            // invoicing id.
            var transactionTypesIds = transactionTypeModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionTypesIds.Count > 0)
            {
                expressions.Add(x => transactionTypesIds.Contains(x.TransactionTypeId));
            }
            else
            {
                var active = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Active");
                var passive = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeInvoicings:Passive");
                expressions.Add(x => x.TransactionType.InvoicingId == active || x.TransactionType.InvoicingId == passive);
            }

            if (invoicePeriod1ComboBoxViewModelId != null || invoicePeriod2ComboBoxViewModelId != null)
            {
                if (invoicePeriod1ComboBoxViewModelId != null && invoicePeriod2ComboBoxViewModelId == null)
                {
                    expressions.Add(x => x.Customer.InvoicePeriodId == invoicePeriod1ComboBoxViewModelId);
                }
                else if (invoicePeriod2ComboBoxViewModelId != null && invoicePeriod1ComboBoxViewModelId == null)
                {
                    expressions.Add(x => x.Customer.InvoicePeriodId == invoicePeriod2ComboBoxViewModelId);
                }
                else
                {
                    expressions.Add(x => x.Customer.InvoicePeriodId == invoicePeriod1ComboBoxViewModelId
                    || x.Customer.InvoicePeriodId == invoicePeriod2ComboBoxViewModelId);
                }
            }

            // A null StateId is compared as 0, as in CreateReport.
            var transactionStatesIds = productTransactionStateModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionStatesIds.Count > 0)
            {
                expressions.Add(x => transactionStatesIds.Contains(x.StateId ?? 0));
            }

            if (!paymentMethodId.IsNullOrZero())
            {
                expressions.Add(x => x.PaymentMethodId == paymentMethodId);
            }

            if (!deadlineId.IsNullOrZero())
            {
                expressions.Add(x => x.DeadlineId == deadlineId);
            }

            // Same date rules as CreateReport, including the ShouldUseTransportDateTime switch,
            // which is read when the expressions are built.
            if (startDate != null && (endDate == null || startDate <= endDate))
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => (x.TransportDateTime != null) ? DbFunctions.TruncateTime(x.TransportDateTime) >= DbFunctions.TruncateTime(startDate) : (x.DocumentDate >= startDate));
                }
                else
                {
                    expressions.Add(x => x.DocumentDate >= startDate);
                }
            }

            if (endDate != null && (startDate == null || endDate >= startDate))
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => (x.TransportDateTime != null) ? DbFunctions.TruncateTime(x.TransportDateTime) <= DbFunctions.TruncateTime(endDate) : (x.DocumentDate <= endDate));
                }
                else
                {
                    expressions.Add(x => x.DocumentDate <= endDate);
                }
            }

            return expressions;
        }


        /// <summary>
        /// Builds the export query on the caller's context. It includes the same navigations as
        /// CreateReport and applies every expression from _getWhereExpressions. It orders by
        /// TransportDateTime, then DocumentNumber, both descending, unlike the on-screen
        /// DocumentDate order. Nothing is executed here; the caller decides when the query runs and
        /// must keep the context alive until then.
        /// </summary>
        public static IQueryable<ProductTransaction> _getQuery(ErpDatabaseContainer dbContext,  string mixedFilterString, int? transactionTypeTreatmentId, int? customerId,
                                                               int? supplierId, ObservableCollection<TransactionTypeModel> transactionTypeModels,
                                                               int? invoicePeriod1ComboBoxViewModelId, int? invoicePeriod2ComboBoxViewModelId,
                                                               ObservableCollection<ComboBoxItemModel> productTransactionStateModels,
                                                               int? paymentMethodId, int? deadlineId, DateTime? startDate, DateTime? endDate)
        {
            IQueryable<ProductTransaction> query = dbContext.ProductTransactions;
            List<string> includes = new List<string>
                {
                        nameof(TransactionType),
                        nameof(Customer),
                        nameof(Supplier),
                        nameof(Machine),
                        nameof(ProductTransaction.HolderDeposit),
                        nameof(ProductTransaction.StateIdComboBoxItem),
                        nameof(ProductTransaction.PaymentMethod),
                        nameof(ProductTransaction.Deadline)
                };
            List<Expression<Func<ProductTransaction, bool>>> expressions = _getWhereExpressions(mixedFilterString, transactionTypeTreatmentId, customerId,
                                                  supplierId, transactionTypeModels, invoicePeriod1ComboBoxViewModelId, invoicePeriod2ComboBoxViewModelId,
                                                  productTransactionStateModels, paymentMethodId, deadlineId, startDate, endDate);
            foreach (string include in includes)
            {
                query = query.Include(include);
            }

            foreach (var expression in expressions)
            {
                query = query.Where(expression);
            }
            query = query
                .OrderByDescending(x => x.TransportDateTime)
                .ThenByDescending(x => x.DocumentNumber);
            return query;
        }
        /// <summary>
        /// Requires that a report has run, where an empty list still qualifies, and, when the state
        /// edit is on, that a state is chosen. The other edit toggles add no precondition.
        /// </summary>
        private bool CanUpdateRows()
        {
            bool _canCreateReport = ProductTransactionModels != null;

            if (UpdateStateId)
            {
                _canCreateReport = _canCreateReport && StateId != null;
            }
            return _canCreateReport;
        }

        /// <summary>
        /// Applies each enabled edit to the checked rows only, then saves once on the shared
        /// DbContext that loaded them. Unchecked rows are left unchanged, and with no row checked
        /// the loop changes nothing.
        /// </summary>
        private void UpdateRows()
        {
            List<ProductTransactionModel> productTransactionModels = ProductTransactionModels.Where(x => x.IsChecked).ToList();

            foreach (ProductTransactionModel currentEntityModel in productTransactionModels)
            {
                if (UpdateStateId)
                {
                    currentEntityModel.Entity.StateId = StateId;
                    // Loads the matching combo box item through the same context, so the row's
                    // state name matches the new StateId before the save.
                    currentEntityModel.Entity.StateIdComboBoxItem = DbContext.ComboBoxItems.Where(x => x.Id == StateId).FirstOrDefault();
                }
                if (UpdateInvoiceDate)
                {
                    currentEntityModel.Entity.InvoiceDate = InvoiceDate;
                }
                if (UpdateInvoiceNumber)
                {
                    currentEntityModel.Entity.InvoiceNumber = InvoiceNumber;
                }
                if (UpdateVoucherNumber)
                {
                    currentEntityModel.Entity.VoucherNumber = VoucherNumber;
                }


                // Raises a change on Entity so the row's bindings read the edited values again.
                currentEntityModel.NotifyPropertyChanged(nameof(currentEntityModel.Entity));
            }
            // A single SaveChanges persists the edits to all tracked rows at once.
            DbContext.SaveChanges();
        }
        /// <summary>
        /// On each validation tick the extra-run command re-evaluates CanSetExtraRun, which queries
        /// the cron job and may clear an expired ExtraRun. The base handler runs afterwards.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            SetExtraRunCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }
        #endregion Report

        #endregion Methods

    }
}
