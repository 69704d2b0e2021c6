/*
 * Lists tray-assembly documents, meaning product transactions whose type has a Close or
 * RequestClose action, filtered by the user's criteria, and sends the selected ones in bulk.
 * InitializeViewModel fills two ticked-type lists used as filters. GetQueryResults opens its own
 * database context and runs a query built from the filter properties, then folds the flattened row
 * results into one item per document, each with its rows. Every item receives a callback that
 * refreshes the header checkbox and the Send command. Send raises IsLoading, sends documents one
 * by one on a worker thread and unselects those that succeeded. The Excel export flattens each
 * document into a single line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ERP.Core.Components;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyBulkSenderReport;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels.TrayAssemblyBulkSenderReport
{
    public class TrayAssemblyBulkSenderReportViewModel : BaseUtilityDynaReportViewModel<TrayAssemblyBulkSenderItem>
    {
        #region Properties

        #region Commands

        /// <summary>
        /// Created once and reused, so the RaiseCanExecuteChanged calls made after selection and
        /// loading changes reach the same instance that the button is bound to.
        /// </summary>
        private DelegateCommand _sendCommand;

        public DelegateCommand SendCommand
        {
            get
            {
                if (_sendCommand == null)
                {
                    _sendCommand = new DelegateCommand(param => Send(), param => CanSend());
                }

                return _sendCommand;
            }
        }
        #endregion

        #region ViewModels

        /// <summary>
        /// Customers are searched through two separate instances, one for the holder customer and
        /// one for the invoice customer, so each picker keeps its own search state.
        /// </summary>
        private CustomersDynaSearchListViewModel _customersSearchListViewModel;
        private CustomersDynaSearchListViewModel _invoiceCustomersSearchListViewModel;
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;

        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // The picker is created on first binding with the current Window, and adding
                    // new records from it is turned off.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersSearchListViewModel.CanAddPermission = false;
                }

                return _customersSearchListViewModel;
            }
        }

        public CustomersDynaSearchListViewModel InvoiceCustomersSearchListViewModel
        {
            get
            {
                if (_invoiceCustomersSearchListViewModel == null)
                {
                    _invoiceCustomersSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _invoiceCustomersSearchListViewModel.CanAddPermission = false;
                }

                return _invoiceCustomersSearchListViewModel;
            }
        }

        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersSearchListViewModel.CanAddPermission = false;
                }

                return _suppliersSearchListViewModel;
            }
        }

        #endregion

        #region ComboBox Items

        /// <summary>
        /// Filled lazily by the properties below. The ids are primary keys, so ToDictionary cannot
        /// meet a duplicate key.
        /// </summary>
        private Dictionary<int, string> _seriesComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _machinesComboItems;

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (var model = new SeriesModel())
                    {
                        // Loaded once on first access and cached for the life of the view model,
                        // keyed by id and shown as "code - description". Deleted records are left
                        // out.
                        _seriesComboItems = model.GetEntities(predicate: x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _seriesComboItems;
            }
        }

        /// <summary>
        /// The series picker is shown only when SeriesHelpers.HasSeries is true. The series filter
        /// still applies whenever SeriesId holds a non-zero value.
        /// </summary>
        public bool IsSeriesComboItemsVisible => SeriesHelpers.HasSeries;

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var model = new DepositModel())
                    {
                        // Same format as the series list: a deposit with code D1 and description
                        // Main appears as "D1 - Main".
                        _depositsComboItems = model.GetEntities(predicate: x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (var model = new MachineModel())
                    {
                        _machinesComboItems = model.GetEntities(predicate: x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machinesComboItems;
            }
        }
        #endregion

        #region Search

        /// <summary>
        /// The fields below are read when the query is built. Each id filter counts as unset when
        /// it is null or 0, because the query tests IsNullOrZero.
        /// </summary>
        private ObservableCollection<TransactionTypeManagementItem> _transformationTransactionTypes;
        private ObservableCollection<TransactionTypeManagementItem> _outboundTransactionTypes;
        private string _mixedFilterString;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private int? _seriesId;
        private int? _customerId;
        private int? _invoiceCustomerId;
        private int? _supplierId;
        private int? _machineId;
        private int? _depositId;


        /// <summary>
        /// Created empty on first access and never replaced, so bindings stay attached while
        /// InitializeViewModel adds the types.
        /// </summary>
        public ObservableCollection<TransactionTypeManagementItem> TransformationTransactionTypes => _transformationTransactionTypes ?? (_transformationTransactionTypes = new ObservableCollection<TransactionTypeManagementItem>());

        public ObservableCollection<TransactionTypeManagementItem> OutboundTransactionTypes => _outboundTransactionTypes ?? (_outboundTransactionTypes = new ObservableCollection<TransactionTypeManagementItem>());

        public string MixedFilterString
        {
            get => _mixedFilterString;
            set
            {
                _mixedFilterString = value;
                NotifyPropertyChanged(nameof(MixedFilterString));
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Setting a start date later than the end date clears the start date rather than
                // keeping an inverted range. EndDate applies the same rule in reverse.
                if (EndDate.HasValue && value <= EndDate || EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // The && binds tighter than ||. With StartDate on the 10th, an EndDate on the 5th
                // is stored as null, while the 10th or the 12th is kept. When StartDate is set, a
                // null value fails the comparison and is stored as null anyway.
                if (StartDate.HasValue && value >= StartDate || StartDate == null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public int? SeriesId
        {
            get => _seriesId;
            set
            {
                _seriesId = value;
                NotifyPropertyChanged(nameof(SeriesId));
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        public int? InvoiceCustomerId
        {
            get => _invoiceCustomerId;
            set
            {
                _invoiceCustomerId = value;
                NotifyPropertyChanged(nameof(InvoiceCustomerId));
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged(nameof(MachineId));
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }
        #endregion

        #region Items

        /// <summary>
        /// Three-state value for the header checkbox. It is true when every item is selected, false
        /// when none is, and null when the selection is mixed. An empty list reads as true, because
        /// All on no elements is true.
        /// </summary>
        public bool? AreAllItemsSelected
        {
            get
            {
                // Both All checks enumerate Items. The first one returns early when everything is
                // selected, and that includes the empty list.
                if (Items.All(x => x.IsSelected))
                {
                    return true;
                }

                if (Items.All(x => !x.IsSelected))
                {
                    return false;
                }

                return null;
            }
            set
            {
                // A null coming from the checkbox cycling to indeterminate changes nothing; only
                // true or false is pushed down to the items.
                if (value != null)
                {
                    foreach (var item in Items)
                    {
                        // Each item is set individually, and the header notification is raised
                        // once after the loop.
                        item.IsSelected = value.Value;
                    }
                }

                NotifyPropertyChanged(nameof(AreAllItemsSelected));
            }
        }
        #endregion

        #region Controls

        private UserControl _actions;
        /// <summary>
        /// Built on first access and bound to this view model, so the action buttons reach its
        /// commands, such as SendCommand.
        /// </summary>
        public override UserControl Actions
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new TrayAssemblyBulkSenderReportWindowActions()
                    {
                        DataContext = this
                    };
                }

                return _actions;
            }
        }
        #endregion
        #endregion [Properties]

        #region Constructors

        /// <summary>
        /// For this installation the invoice customer is preset to match the fixed filter applied
        /// in the query.
        /// </summary>
        public TrayAssemblyBulkSenderReportViewModel()
        {
            if (CustomizedCode.IsPelvinex())
            {
                InvoiceCustomerId = 29996;
            }
        }
        #endregion [Constructors]

        #region Methods

        #region Export

        public override async Task ExportExcel()
        {
            // Nothing opens when the list is empty.
            if (await _buildExcelExportItems() is var items && items != null && items.Any())
            {
                // The export view model receives the already flattened lines. The dialog is opened
                // with this view model's Window and a fixed title.
                var exportWindow = new BaseViewExportWindow(new TrayAssemblyBulkSenderReportExportViewModel(items));
                WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
            }
        }

        /// <summary>
        /// Produces one export line per document. The per-row fields are overwritten on each pass
        /// of the inner loop, so a document with several rows exports the values of its last row
        /// only, and a document with no rows exports those fields blank.
        /// </summary>
        private async Task<ObservableCollection<TrayAssemblyBulkSenderExportItem>> _buildExcelExportItems()
        {
            // The method contains no await, so it finishes synchronously and returns a completed
            // task. Lines follow the current order of Items.
            var items = new ObservableCollection<TrayAssemblyBulkSenderExportItem>();

            foreach (var item in Items)
            {
                var exportItem = new TrayAssemblyBulkSenderExportItem()
                {
                    Id = item.Id,
                    DocumentNumber = item.DocumentNumber,
                    DocumentDate = item.DocumentDate,
                    TransportDateTime = item.TransportDateTime,
                    TransactionTypeDescription = item.TransactionTypeDescription,
                    HolderCode = item.HolderCode,
                    HolderName = item.HolderName,
                    InvoiceCustomerCode = item.InvoiceCustomerCode,
                    InvoiceCustomerName = item.InvoiceCustomerName,
                    SeriesDescription = item.SeriesDescription,
                };


                foreach (var row in item.TrayAssemblyBulkSenderRowItems)
                {
                    exportItem.ProductFullName = row.ProductFullName;
                    exportItem.MainMeasureUnit = row.MainMeasureUnit;
                    exportItem.MainQuantity = row.MainQuantity;
                    exportItem.InvoiceMeasureUnit = row.InvoiceMeasureUnit;
                    exportItem.InvoiceQuantity = row.InvoiceQuantity;
                    exportItem.OrderFullName = row.OrderFullName;
                    exportItem.Reference = row.Reference;
                    exportItem.ProductCustomerReference = row.ProductCustomerReference;                   
                };

                items.Add(exportItem);
            }

            return items;
        }
        #endregion

        /// <summary>
        /// Opens a new maximized window with manual sizing that hosts a freshly created report
        /// control. The last argument is the resource key used for the window title.
        /// </summary>
        public override void Undock(object param)
        {
            WindowsManager.OpenWindow(
                new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyBulkSenderReport.TrayAssemblyBulkSenderReport()))
                {
                    WindowState = WindowState.Maximized,
                    SizeToContent = SizeToContent.Manual
                },
                "Views.MainWindow.Menu.Items.OutboundProductTransactionsStatusManagementReportViewModel.Text");
        }

        /// <summary>
        /// A new list control is created on every call.
        /// </summary>
        public override UserControl GetDynamicList()
        {
            return new TrayAssemblyBulkSenderReportList();
        }

        public override async Task<List<TrayAssemblyBulkSenderItem>> GetQueryResults(CancellationToken cancellationToken)
        {
            // Each search gets its own context. Awaiting inside the using block makes the query
            // finish loading before the context is disposed.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return await _getProductTransactionQueryResult(dbContext, cancellationToken);
            }
        }

        public async Task<List<TrayAssemblyBulkSenderItem>> _getProductTransactionQueryResult(ErpDatabaseContainer dbContext, CancellationToken cancellationToken)
        {
            // The list is sent to the database as an IN filter on the transaction type's action
            // type.
            var actionTypes = new List<int> { (int)TrayAssemblyActionType.Close, (int)TrayAssemblyActionType.RequestClose };

            // Only rows whose transaction type has a tray-assembly action of Close or RequestClose
            // are listed. The "?? -1" gives Contains a non-null int to compare, and the explicit
            // null check already drops rows without an action type.
            var query = dbContext.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductTransaction.TransactionType.TrayAssemblyActionType != null && actionTypes.Contains(x.ProductTransaction.TransactionType.TrayAssemblyActionType ?? -1));

            if (!string.IsNullOrEmpty(MixedFilterString))
            {
                // Each space-separated word adds its own Where, so every word must match at least
                // one of the searched fields (AND across words, OR across fields). Consecutive
                // spaces produce empty words, and Contains("") matches everything, so extra spaces
                // don't narrow the result.
                var values = MixedFilterString.Split(' ');

                // Each foreach iteration captures its own filter variable, so every deferred Where
                // keeps its own word until the query runs at ToListAsync. Searching "ABC 12"
                // requires one field containing "ABC" and one field containing "12".
                foreach (var filter in values)
                {
                    // The null checks on the foreign keys keep a document from matching on a
                    // holder it doesn't have.
                    query = query.Where(x => x.ProductTransaction.DocumentNumber.Contains(filter)
                                             || x.ProductTransaction.SupplierId != null && x.ProductTransaction.Supplier.Name1.Contains(filter)
                                             || x.ProductTransaction.MachineId != null && x.ProductTransaction.Machine.Description.Contains(filter)
                                             || x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDeposit.Description.Contains(filter)
                                             || x.ProductTransaction.CustomerId != null && x.ProductTransaction.Customer.Name1.Contains(filter));
                }
            }

            // For this installation the invoice customer is fixed, whatever filter the user picks;
            // the constructor presets the same id so the UI shows it.
            if (CustomizedCode.IsPelvinex())
            {
                query = query.Where(x => x.ProductTransaction.InvoiceCustomerId == 29996);
            }

            // A combo cleared to 0 is treated like null, so that case adds no condition.
            if (!CustomerId.IsNullOrZero())
            {
                query = query.Where(x => x.ProductTransaction.CustomerId == CustomerId);
            }


            // When the installation-specific fixed invoice customer filter is also active, both
            // conditions apply. Choosing a different invoice customer then returns no rows.
            if (!InvoiceCustomerId.IsNullOrZero())
            {
                query = query.Where(x => x.ProductTransaction.InvoiceCustomerId == InvoiceCustomerId);
            }

            if (!SupplierId.IsNullOrZero())
            {
                query = query.Where(x => x.ProductTransaction.SupplierId == SupplierId);
            }

            if (!MachineId.IsNullOrZero())
            {
                query = query.Where(x => x.ProductTransaction.MachineId == MachineId);
            }

            if (!DepositId.IsNullOrZero())
            {
                // A deposit matches either as the holder deposit or as the transaction's own
                // deposit.
                query = query.Where(x => x.ProductTransaction.HolderDepositId == DepositId || (int?)x.ProductTransaction.DepositId == DepositId);
            }

            if (!SeriesId.IsNullOrZero())
            {
                query = query.Where(x => x.ProductTransaction.SeriesId == SeriesId);
            }

            if (StartDate != null)
            {
                // With the setting on, documents that have a transport date are filtered by that
                // date with the time cut off. Documents without one fall back to the document
                // date. With the setting off, only the document date counts, and documents without
                // one are excluded.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    // TruncateTime drops the time on both sides. A transport at 15:30 on the start
                    // day therefore still matches even if StartDate carries a later time.
                    query = query.Where(x => x.ProductTransaction.TransportDateTime != null
                                                 ? DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(StartDate)
                                                 : x.ProductTransaction.DocumentDate >= StartDate);
                }
                else
                {
                    query = query.Where(x => x.ProductTransaction.DocumentDate != null && x.ProductTransaction.DocumentDate >= StartDate.Value);
                }
            }

            // Both setters already reset a date that would make the range inverted, so this check
            // only repeats that rule before the end bound is applied.
            if (EndDate != null && (StartDate != null && EndDate >= StartDate || StartDate == null))
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    // Truncating both sides includes the whole end day for transport dates, so a
                    // transport late on the end day is kept.
                    query = query.Where(x => x.ProductTransaction.TransportDateTime != null
                                                 ? DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(EndDate)
                                                 : x.ProductTransaction.DocumentDate <= EndDate);
                }
                else
                {
                    query = query.Where(x => x.ProductTransaction.DocumentDate != null && x.ProductTransaction.DocumentDate <= EndDate.Value);
                }
            }

            // When no transaction type is ticked in either list, no type filter is applied, so all
            // tray-assembly types show. Ticked ids from both lists are combined with OR.
            if (TransformationTransactionTypes.Any(x => x.IsSelected) || OutboundTransactionTypes.Any(x => x.IsSelected))
            {
                // Ids from the two lists are merged into one list, which the database receives as
                // a single IN filter. Any duplicates have no effect.
                var transactionTypeIds = new List<int>();

                if (TransformationTransactionTypes.Any(x => x.IsSelected))
                {
                    transactionTypeIds.AddRange(TransformationTransactionTypes.Where(x => x.IsSelected).Select(x => x.Id));
                }

                if (OutboundTransactionTypes.Any(x => x.IsSelected))
                {
                    transactionTypeIds.AddRange(OutboundTransactionTypes.Where(x => x.IsSelected).Select(x => x.Id));
                }

                query = query.Where(x => transactionTypeIds.Contains(x.ProductTransaction.TransactionTypeId));
            }

            // The result has one row per product transaction row. Related entities such as
            // InvoiceCustomer, Delivery and the order rows are selected whole, so their fields can
            // be read in memory after the context is gone. Order document numbers are projected as
            // separate scalars, so the grouping step never has to navigate from a row to its
            // order. Holder code and holder name follow the same precedence: customer first, then
            // supplier, then machine, then holder deposit, otherwise empty. A transaction with
            // both a customer and a supplier therefore shows the customer. A missing
            // InvoiceQuantity becomes 0. ProductCustomerReference takes the first non-deleted
            // reference for the transaction's customer and yields null when none exists, because
            // the expression runs as SQL.
            var selectExpression = query.Select(x => new
                                                     {
                                                         Id = x.ProductTransactionId,
                                                         TransactionTypeCode = x.ProductTransaction.TransactionType.Code,
                                                         TransactionTypeDescription = x.ProductTransaction.TransactionType.Description,
                                                         TrayAssemblyActionType = x.ProductTransaction.TransactionType.TrayAssemblyActionType.Value,
                                                         DocumentNumber = x.ProductTransaction.DocumentNumber,
                                                         DocumentDate = x.ProductTransaction.DocumentDate,
                                                         TransportDateTime = x.ProductTransaction.TransportDateTime,
                                                         InvoiceCustomer = x.ProductTransaction.InvoiceCustomer,
                                                         HolderCode = x.ProductTransaction.CustomerId != null
                                                                          ? x.ProductTransaction.Customer.Code
                                                                          : (x.ProductTransaction.SupplierId != null
                                                                                 ? x.ProductTransaction.Supplier.Code
                                                                                 : (x.ProductTransaction.MachineId != null
                                                                                        ? x.ProductTransaction.Machine.Code
                                                                                        : (x.ProductTransaction.HolderDepositId != null
                                                                                               ? x.ProductTransaction.HolderDeposit.Code
                                                                                               : string.Empty))),
                                                         HolderName = x.ProductTransaction.CustomerId != null
                                                                          ? x.ProductTransaction.Customer.Name1
                                                                          : (x.ProductTransaction.SupplierId != null
                                                                                 ? x.ProductTransaction.Supplier.Name1
                                                                                 : (x.ProductTransaction.MachineId != null
                                                                                        ? x.ProductTransaction.Machine.Description
                                                                                        : (x.ProductTransaction.HolderDepositId != null
                                                                                               ? x.ProductTransaction.HolderDeposit.Description
                                                                                               : string.Empty))),
                                                         StateResourceKey = x.ProductTransaction.StateIdComboBoxItem.NameResourceKey,
                                                         SeriesDescription = x.ProductTransaction.SeriesId != null
                                                                                 ? x.ProductTransaction.Series.Description
                                                                                 : string.Empty,
                                                         MainMeasureUnit = x.MainMeasureUnit.Code,
                                                         InvoiceMeasureUnit = x.InvoiceMeasureUnit != null
                                                                                  ? x.InvoiceMeasureUnit.Code
                                                                                  : string.Empty,
                                                         InvoiceQuantity = x.InvoiceQuantity ?? 0,
                                                         MainQuantity = x.MainQuantity,
                                                         ProductFullName = x.Product.Code + " - " + x.Description1,
                                                         Delivery = x.Delivery,
                                                         DeliverySalesOrderRow = x.Delivery != null ? x.Delivery.SalesOrderRow : null,
                                                         DeliverySalesOrderRowOrderDocumentNumber = x.Delivery != null && x.Delivery.SalesOrderRow != null ? x.Delivery.SalesOrderRow.Order.DocumentNumber : null,
                                                         DeliveryProductionOrderRowOrderDocumentNumber = x.Delivery != null && x.Delivery.ProductionOrderRow != null ? x.Delivery.ProductionOrderRow.Order.DocumentNumber : null,
                                                         DeliveryProductionOrderRow = x.Delivery.ProductionOrderRowId.HasValue
                                                                                          ? x.Delivery.ProductionOrderRow
                                                                                          : null,
                                                         ProductionOrderRow = x.ProductionOrderRow,
                                                         ProductionOrderRowOrderDocumentNumber = x.ProductionOrderRow != null ? x.ProductionOrderRow.Order.DocumentNumber : null,
                                                         DecimalsNumber = x.Product.ProductGroup.DecimalsNumber,
                                                         PriceDecimalsNumber = x.Product.ProductGroup.PriceDecimalsNumber,
                                                         ProductCustomerReference = x.ProductTransaction.CustomerId != null
                                                                                        ? x.Product.ProductCustomerReferences
                                                                                           .Where(y => !y.IsDeleted && (int?)y.CustomerId == x.ProductTransaction.CustomerId)
                                                                                           .FirstOrDefault()
                                                                                           .Reference
                                                                                        : string.Empty
                                                     });

            // Newest documents first; the document number breaks ties between documents with the
            // same date.
            var results = await selectExpression.OrderByDescending(x => x.DocumentDate).ThenByDescending(x => x.DocumentNumber).ToListAsync(cancellationToken);

            // Query rows are flattened one per product transaction row, so grouping by document id
            // folds them back into one item per document. The header fields are read from the
            // first row because every row of a group shares the same transaction. The result keeps
            // the date/number order of the query, since GroupBy preserves the order in which keys
            // first appear.
            return results.GroupBy(x => x.Id).Select(x => new TrayAssemblyBulkSenderItem(() =>
            {
                // This callback is shared by every item of the result. It refreshes the header
                // checkbox and re-evaluates CanSend, so the Send button follows the selection.
                NotifyPropertyChanged(nameof(AreAllItemsSelected));
                SendCommand.RaiseCanExecuteChanged();
            })
            {
                // Header fields come from the group's first row. Each row item's OrderFullName
                // joins the order document number and the 1-based row number padded to two digits,
                // so row index 4 of order SO123 gives "SO123.05". A delivery's sales order row
                // wins over its production order row, and without a delivery the row's own
                // production order row is used. Reference prefers the delivery's customer
                // reference and falls back to its order row's reference.
                Id = x.First().Id,
                TransactionTypeCode = x.First().TransactionTypeCode,
                TransactionTypeDescription = x.First().TransactionTypeDescription,
                TrayAssemblyActionType = x.First().TrayAssemblyActionType,
                DocumentNumber = x.First().DocumentNumber,
                DocumentDate = x.First().DocumentDate,
                TransportDateTime = x.First().TransportDateTime,
                InvoiceCustomerName = x.First().InvoiceCustomer?.Name1 ?? string.Empty,
                InvoiceCustomerCode = x.First().InvoiceCustomer?.Code ?? string.Empty,
                HolderCode = x.First().HolderCode,
                HolderName = x.First().HolderName,
                SeriesDescription = x.First().SeriesDescription,
                TrayAssemblyBulkSenderRowItems = x.Select(y => new TrayAssemblyBulkSenderRowItem()
                                                  {
                                                      MainMeasureUnit = y.MainMeasureUnit,
                                                      InvoiceMeasureUnit = y.InvoiceMeasureUnit,
                                                      InvoiceQuantity = y.InvoiceQuantity,
                                                      MainQuantity = y.MainQuantity,
                                                      ProductFullName = y.ProductFullName,
                                                      DecimalsNumber = y.DecimalsNumber,
                                                      PriceDecimalsNumber = y.PriceDecimalsNumber,
                                                      ProductCustomerReference = y.ProductCustomerReference,
                                                      OrderFullName = y.Delivery != null
                                                                          ? y.DeliverySalesOrderRow != null
                                                                                ? y.DeliverySalesOrderRowOrderDocumentNumber + '.' + (y.DeliverySalesOrderRow.RowNumber + 1).ToString("00")
                                                                                : y.DeliveryProductionOrderRow != null
                                                                                    ? y.DeliveryProductionOrderRowOrderDocumentNumber + '.' + (y.DeliveryProductionOrderRow.RowNumber + 1).ToString("00")
                                                                                    : string.Empty
                                                                          : y.ProductionOrderRow != null
                                                                              ? y.ProductionOrderRowOrderDocumentNumber + '.' + (y.ProductionOrderRow.RowNumber + 1).ToString("00")
                                                                              : string.Empty,
                                                      Reference = y.Delivery != null
                                                                      ? y.Delivery.CustomerReference ?? (y.DeliverySalesOrderRow != null ? y.DeliverySalesOrderRow.CustomerReference : y.DeliveryProductionOrderRow?.CustomerReference)
                                                                      : y.ProductionOrderRow != null ? y.ProductionOrderRow.CustomerReference : string.Empty,
                                                  })
                                                  .ToList()
            }).ToList();
        }

        /// <summary>
        /// Transformation and outbound types are loaded into separate lists so each can be ticked
        /// on its own as a filter.
        /// </summary>
        public override async Task InitializeViewModel()
        {
            // The two loads are awaited one after the other because both use the same DbContext,
            // and an Entity Framework context does not allow concurrent operations. The
            // transformation list is therefore filled first.
            await _buildTransactionTypesList(DynaTransactionTypeModel.TransformationTreatmentId, add: param => TransformationTransactionTypes.Add(param));
            await _buildTransactionTypesList(DynaTransactionTypeModel.OutboundTreatmentId, add: param => OutboundTransactionTypes.Add(param));
        }

        /// <summary>
        /// Fills a transaction type list for one treatment, limited to types that have a
        /// tray-assembly action, shown as "code - description".
        /// </summary>
        private async Task _buildTransactionTypesList(int tratmentId, Action<TransactionTypeManagementItem> add)
        {
            // The query keeps only non-deleted types of the given treatment that have an action
            // type. They are not restricted to Close or RequestClose here, although the result
            // query applies that restriction anyway.
            var model = await DbContext.TransactionTypes.Where(x => !x.IsDeleted && x.TreatmentId == tratmentId && x.TrayAssemblyActionType != null)
                                       .Select(x => new
                                                    {
                                                        x.Id,
                                                        x.Code,
                                                        x.Description,
                                                        x.InvoicingId
                                                    })
                                       .ToListAsync();

            // Types are added in the order the database returns them, with no sorting.
            foreach (var row in model)
            {
                var item = new TransactionTypeManagementItem()
                           {
                               Id = row.Id,
                               Description = $"{row.Code} - {row.Description}",
                           };

                add(item);
            }
        }

        /// <summary>
        /// Refreshes the header checkbox once results are loaded, since the new item set can change
        /// its state.
        /// </summary>
        public override Task OnCompleted()
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                // Raised through the dispatcher because the header checkbox is bound on the UI
                // side.
                NotifyPropertyChanged(nameof(AreAllItemsSelected));
            });


            return base.OnCompleted();
        }

        public override bool ValidateFilter()
        {
            // Searching is always allowed, even with no filter, and then lists every Close or
            // RequestClose document.
            return true;
        }

        private bool CanSend()
        {
            // Enabled only while at least one document is selected and no load or send is running.
            return Items.Any(x => x.IsSelected) && !IsLoading;
        }

        /// <summary>
        /// IsLoading is raised before the send and cleared after it, which disables Send while a
        /// bulk send is running.
        /// </summary>
        private async Task Send()
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = true;
                SendCommand.RaiseCanExecuteChanged();
            });

            // Awaited so that IsLoading is cleared only after every selected document has been
            // attempted.
            await _sendInBulk();

            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                IsLoading = false;
                SendCommand.RaiseCanExecuteChanged();
            });
        }

        /// <summary>
        /// Selected documents are sent one at a time on a worker thread. Only those whose action
        /// type allows sending are sent, and an item is unselected only when sending returned no
        /// error text, so failed documents stay selected for a retry.
        /// </summary>
        private async Task _sendInBulk()
        {
            await Task.Run(async () =>
            {
                // The Where is evaluated lazily while sending. Unselect changes only the item and
                // never the collection, so the enumeration stays valid.
                foreach (var item in Items.Where(x => x.IsSelected))
                {
                    // Documents whose action type does not allow sending are skipped and stay
                    // selected.
                    if (ERP.Domain.Helpers.TrayAssemblyHelper.CanSend(item.TrayAssemblyActionType))
                    {
                        // SendAndNotifyError returns error text, and a null or whitespace result
                        // counts as success.
                        if (string.IsNullOrWhiteSpace(await ERP.Core.Helpers.TrayAssemblyHelper.SendAndNotifyError(item.Id, true)))
                        {
                            item.Unselect();
                        }
                    }
                }
            });

            // Raised after the loop because unselecting several items changes the header checkbox
            // state.
            NotifyPropertyChanged(nameof(AreAllItemsSelected));
        }

        /// <summary>
        /// Resets the filters and empties the list. InvoiceCustomerId and SeriesId are left as they
        /// are.
        /// </summary>
        public async Task ClearFilters()
        {
            // StartDate is cleared first. Its setter stores null in both branches, so the order
            // leaves both dates empty whatever EndDate held.
            MixedFilterString = null;
            StartDate = null;
            EndDate = null;
            CustomerId = null;
            SupplierId = null;
            MachineId = null;
            DepositId = null;
            // Unselects everything before the items are cleared.
            AreAllItemsSelected = false;
            // Clearing Items and dropping DynamicList removes both the results and the list
            // control that showed them.
            Items.Clear();
            DynamicList = null;

            // ToList provides ForEach. Only the ticks are reset, so the types themselves stay
            // loaded for the next search.
            OutboundTransactionTypes.ToList().ForEach(x => x.IsSelected = false);
            TransformationTransactionTypes.ToList().ForEach(x => x.IsSelected = false);

            // Resets a loading flag left from a search or send that was running when the filters
            // were cleared.
            if (IsLoading)
            {
                Dispatcher.CurrentDispatcher.Invoke(() => { IsLoading = false; });
            }

            // Export availability is re-evaluated now that Items is empty.
            ExportExcelCommand.RaiseCanExecuteChanged();
        }
        #endregion

    }
}
