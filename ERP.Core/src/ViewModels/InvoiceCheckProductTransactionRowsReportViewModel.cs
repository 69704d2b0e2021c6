/*
 * Builds a filtered list of product transaction rows whose transaction type has the configured
 * outbound treatment, and shows it in a dynamic list control. The filter lookups (suppliers,
 * customers, machines, deposit types, deposits, transaction states and types) are read from the
 * database the first time each property is read, then cached. CreateReport gathers filter
 * expressions on the calling thread and runs the query with eager includes on a background task.
 * It then publishes the rows and rebuilds DynamicList through the dispatcher. ExportExcel opens an
 * export dialog over the same ProductTransactionRowModels, and CanExportExcel allows it only when
 * that collection holds rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Helpers;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class InvoiceCheckProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel,
        ProductTransactionRow>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Created on first read and bound to Window. The setter replaces the instance
                // without raising a change notification.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set { _suppliersSearchListViewModel = value; }
        }

        private CustomersSearchListViewModel _customersSearchListViewModel;
        /// <summary>
        /// A null value in these cache fields means the lookup has not been loaded yet; each getter
        /// fills its field once and reuses it afterwards.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;
        private Dictionary<int, string> _depositTypeComboItems;
        private ObservableCollection<ComboBoxItemModel> _productTransactionStateModels;
        private ObservableCollection<TransactionTypeModel> _transactionTypeModels;
        private Dictionary<int, string> _depositComboItems;


        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                     // Same lazy pattern as the supplier list: one instance per view model,
                     // created on first access.
                     _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set { _customersSearchListViewModel = value; }
        }

        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    // Rows are sorted by description before building the dictionary keyed by
                    // machine id. Assigning through the setter later replaces the cache and
                    // notifies bindings.
                    using (var machineModel = new MachineModel())
                    {
                        _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description }).OrderBy(x => x.Description)
                            .ToList().ToDictionary(x => x.Id, y => y.Description);
                    }
                }

                return _machineComboItems;
            }
            set
            {
                _machineComboItems = value;
                NotifyPropertyChanged();
            }
        }

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items belonging to the combo box described as "DepositTypes" are
                        // kept. Each label is the resource text for the item's NameResourceKey
                        // rather than a stored description.
                        _depositTypeComboItems =
                            comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes",
                                    new List<string>() { "ComboBox" })
                                .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                                .ToList()
                                .ToDictionary(x => x.Id, y => y.Description);
                    }
                }

                return _depositTypeComboItems;
            }
        }

        public ObservableCollection<ComboBoxItemModel> ProductTransactionStateModels
        {
            get
            {
                if (_productTransactionStateModels == null)
                {
                    using (var erpDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                               .SelectedConnectionString))
                    {
                        // Entities are read with AsNoTracking and materialized with ToList before
                        // being wrapped, so the models are built in memory. The checked ones drive
                        // the state filter in CreateReport.
                        _productTransactionStateModels = new ObservableCollection<ComboBoxItemModel>(
                            erpDatabase.ComboBoxItems
                                .Where(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionStates")
                                .AsNoTracking().ToList().Select(x => new ComboBoxItemModel(x)));
                    }
                }

                return _productTransactionStateModels;
            }
        }

        public ObservableCollection<TransactionTypeModel> TransactionTypeModels
        {
            get
            {
                if (_transactionTypeModels == null)
                {
                    using (var erpDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                               .SelectedConnectionString))
                    {
                        // Only transaction types whose treatment equals _outboundId are offered.
                        // This matches the fixed treatment filter that CreateReport always
                        // applies, so any checked type can still return rows.
                        _transactionTypeModels = new ObservableCollection<TransactionTypeModel>(
                            erpDatabase.TransactionTypes
                                .Where(x => !x.IsDeleted && x.TreatmentId == _outboundId)
                                .AsNoTracking().ToList().Select(x => new TransactionTypeModel(x)));
                    }
                }

                return _transactionTypeModels;
            }
        }

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // Unlike the machine lookup, this dictionary is built without ordering by
                        // description.
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, x.Description })
                            .ToList().ToDictionary(x => x.Id, y => y.Description);
                    }
                }

                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged();
            }
        }


        private int? _customerId;

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _supplierId;

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _machineId;

        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _depositTypeId;

        public int? DepositTypeId
        {
            get => _depositTypeId;
            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged();
            }
        }

        private int? _depositId;

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date after the current end date is stored as null. Example: with EndDate
                // = 10 March, setting StartDate to 15 March leaves StartDate null; setting it to 5
                // March keeps it.
                _startDate = EndDate >= value || EndDate == null ? value : null;
                NotifyPropertyChanged();
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of the StartDate rule. An end date before the current start date is
                // stored as null, so the pair never holds an inverted range.
                _endDate = StartDate <= value || StartDate == null ? value : null;
                NotifyPropertyChanged();
            }
        }

        private DelegateCommand _createReportCommand;

        public DelegateCommand CreateReportCommand
        {
            get
            {
                // The command is built once and cached. Execution calls CreateReport, and its
                // enabled state comes from CanCreateReport.
                return _createReportCommand ?? (_createReportCommand =
                    new DelegateCommand(param => CreateReport(), param => CanCreateReport()));
            }
        }

        /// <summary>
        /// Read from settings once per instance by the field initializer, so it is already set when
        /// the constructor body and the lazy TransactionTypeModels getter use it.
        /// </summary>
        private int _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");

        public InvoiceCheckProductTransactionRowsReportViewModel()
        {
            using (var erpDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                       .SelectedConnectionString))
            {
                // Finds the table functionality record registered for this report's filter control
                // by its full type name. FirstOrDefault leaves the property null if no record
                // matches.
                CustomTableApplicationFunctionality = erpDatabase.TablesApplicationFunctionalities.Where(x =>
                        x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.InvoiceCheckProductTransactionRowsReportFilter")
                    .FirstOrDefault();
            }
        }

        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get => _productTransactionRowModels;
            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged();
            }
        }

        public override void CreateReport()
        {
            // The old list is dropped and the wait cursor set before querying. The cursor is
            // cleared only in the dispatcher callback at the end of the background task.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>> expressions =
                new List<System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>>();
            // Every expression in this list is applied later as its own Where call, so all
            // conditions must hold at once.
            expressions.Add(x => !x.IsDeleted);
            if (!App.IsF1)
            {
                // Unless App.IsF1 is set, rows whose document number begins with "*" are left out.
                expressions.Add(x => !x.ProductTransaction.DocumentNumber.StartsWith("*"));
            }
            expressions.Add(x => x.ProductTransaction.TransactionType.TreatmentId == _outboundId);
            // Rows of the transaction type given by DivisionHelper.DivisionTransactionTypeId are
            // always excluded, even though they may share the outbound treatment.
            expressions.Add(x => x.ProductTransaction.TransactionTypeId != DivisionHelper.DivisionTransactionTypeId);

            // Reading TransactionTypeModels may load the lookup here if it was never shown. With
            // nothing checked, no type filter is added and every outbound type qualifies.
            var transactionTypesIds = TransactionTypeModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionTypesIds.Count > 0)
            {
                expressions.Add(x => transactionTypesIds.Contains(x.ProductTransaction.TransactionTypeId));
            }
            var transactionStatesIds = ProductTransactionStateModels.Where(x => x.IsChecked)
                .Select(y => y.Entity.Id).ToList();
            if (transactionStatesIds.Count > 0)
            {
                // A null StateId is compared as 0, so rows without a state pass only if a checked
                // item has Id 0.
                expressions.Add(x => transactionStatesIds.Contains(x.ProductTransaction.StateId ?? 0));
            }
            if (StartDate != null)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    // With the setting on, rows that have a transport date are compared by
                    // calendar day, while rows without one fall back to DocumentDate with its full
                    // time. Example: StartDate 5 March 00:00 and transport 5 March 18:00 both
                    // truncate to 5 March, so the row passes.
                    expressions.Add(x => (x.ProductTransaction.TransportDateTime != null && DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(StartDate)) || (x.ProductTransaction.TransportDateTime == null && x.ProductTransaction.DocumentDate >= StartDate));
                }
                else
                {
                    expressions.Add(x => x.ProductTransaction.DocumentDate >= StartDate);
                }
            }
            if (EndDate != null)
            {
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    // Truncation on this side lets a transport at 20 March 23:00 pass EndDate 20
                    // March 00:00. A row without a transport date and a DocumentDate of 20 March
                    // 10:00 is compared untruncated and does not pass.
                    expressions.Add(x => (x.ProductTransaction.TransportDateTime != null && DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(EndDate)) || (x.ProductTransaction.TransportDateTime == null && x.ProductTransaction.DocumentDate <= EndDate));
                }
                else
                {
                    expressions.Add(x => x.ProductTransaction.DocumentDate <= EndDate);
                }
            }
            // These lambdas read CustomerId, SupplierId and MachineId through the view model, so
            // EF picks up the property values when the query is translated inside the task. Each
            // filter is added only when IsNullOrZero returns false.
            if (!CustomerId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductTransaction.CustomerId == CustomerId);
            }
            if (!SupplierId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductTransaction.SupplierId == SupplierId);
            }
            if (!MachineId.IsNullOrZero())
            {
                expressions.Add(x => x.ProductTransaction.MachineId == MachineId);
            }

            if (!DepositTypeId.IsNullOrZero())
            {
                // A row matches if either the transaction's own deposit or its holder deposit has
                // the selected deposit type.
                expressions.Add(
                    x => x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId ||
                         (x.ProductTransaction.HolderDepositId != null
                          && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId));
            }
            if (!DepositId.IsNullOrZero())
            {
                // Matches the selected deposit on either the DepositId or the HolderDepositId of
                // the transaction.
                expressions.Add(
                    x => x.ProductTransaction.DepositId == DepositId ||
                         x.ProductTransaction.HolderDepositId == DepositId);
            }

            var authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
            // A logged-in sales agent sees only rows whose customer lists them as first or second
            // agent. Rows without a customer are excluded.
            if (authenticationEntityModel.PersonalInformationsEntity is SalesAgent agent)
            {
                expressions.Add(x => x.ProductTransaction.CustomerId != null &&
                                     (x.ProductTransaction.Customer.SalesAgentId == agent.Id ||
                                      x.ProductTransaction.Customer.SalesAgent2Id == agent.Id));
            }

            // This check is independent of the agent check. A commercial sees rows whose customer
            // names them in any of the three commercial slots.
            if (authenticationEntityModel.PersonalInformationsEntity is Commercial commercial)
            {
                expressions.Add(x => x.ProductTransaction.CustomerId != null &&
                                     (x.ProductTransaction.Customer.CommercialId == commercial.Id ||
                                      x.ProductTransaction.Customer.Commercial2Id == commercial.Id ||
                                      x.ProductTransaction.Customer.Commercial3Id == commercial.Id));
            }
            // The collection is filled on the worker thread and handed to
            // ProductTransactionRowModels only after the query finishes or fails.
            var productTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>();
            Task.Run(() =>
            {
                try
                {
                using (var erpDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                           .SelectedConnectionString))
                {
                    // These paths are eager-loaded because the context is disposed at the end of
                    // the using block. The row models and the list can only read navigation data
                    // fetched here.
                    List<string> includes = new List<string>()
                    {
                        "ProductTransaction",
                        "ProductTransaction.StateIdComboBoxItem",
                        "ProductTransaction.PaymentMethod",
                        "ProductTransaction.Deadline",
                        "ProductTransaction.TransactionType",
                        "ProductTransaction.Customer",
                        "ProductTransaction.Supplier",
                        "ProductTransaction.Machine",
                        "ProductTransaction.HolderDeposit",

                        "ProductionOrderRow",
                        "ProductionOrderRow.Order",

                        "PurchaseOrderRow",
                        "PurchaseOrderRow.PurchaseOrder",

                        "Delivery",
                        "Delivery.SalesOrderRow",
                        "Delivery.SalesOrderRow.Order",

                        "Vat",
                        "Product",
                        "Product.ProductGroup",
                        "ProductCategory",
                        "MainMeasureUnit",
                        "AlternativeMeasureUnit",
                        "InvoiceMeasureUnit",
                        "ConaiCodification",
                    };
                    var queryable = erpDatabase.ProductTransactionRows.AsQueryable();
                    foreach (var include in includes)
                    {
                        queryable = queryable.Include(include);
                    }

                    // Chaining Where calls ANDs the conditions in list order into one SQL query.
                    foreach (var expression in expressions)
                    {
                        queryable = queryable.Where(expression);
                    }
                    
                    // Sorted by document number as text, then by row number within each document.
                    queryable = queryable.OrderBy(x => x.ProductTransaction.DocumentNumber)
                        .ThenBy(x => x.RowNumber);

                    // The SQL runs when this loop enumerates the query, still inside the
                    // background task.
                    foreach (var productTransactionRow in queryable)
                    {
                        ProductTransactionRowModel productTransactionRowModel =
                            new ProductTransactionRowModel(productTransactionRow);
                        productTransactionRowModels.Add(productTransactionRowModel);
                    }
                }
                }
                catch (Exception ex)
                {
                    // On any failure, rows added before the exception are discarded so the report
                    // shows an empty list. The message box is marshalled to the UI thread.
                    productTransactionRowModels.Clear();
                    Application.Current.Dispatcher.Invoke(() => MessageBox.Show(ex.Message));
                }

                // Assigned from the worker thread, so the change notification is raised off the UI
                // thread.
                ProductTransactionRowModels = productTransactionRowModels;

                StopReport();

                // The wait cursor set at the start of CreateReport is cleared only here. If the
                // query throws inside Task.Run, the error is shown and this is still reached.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The list control must be created on the UI thread, hence the dispatcher
                    // call. It binds to the same collection instance that was just published.
                    DynamicList = new InvoiceCheckProductTransactionRowsReportDynamicList()
                    {
                        DataContext = productTransactionRowModels,
                    };

                    // Re-evaluates CanExportExcel now that ProductTransactionRowModels has been
                    // replaced.
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                });

            });
        }

        public override bool CanExportExcel()
        {
            // Export is disabled before any report has run (null) and after a report returns no
            // rows.
            return ProductTransactionRowModels != null && ProductTransactionRowModels.Count > 0;
        }

        public override async void ExportExcel()
        {
            using (var erpDatabase = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                       .SelectedConnectionString))
            {
                // The export view model receives the current result collection, so it exports
                // exactly what the last report produced. It is opened as a modal dialog owned by
                // Window.
                var dynaExportWindow =
                    new DynaExportWindow(
                        new InvoiceCheckProductTransactionRowsReportExportViewModel(ProductTransactionRowModels));
                WindowsManager.OpenWindowDialog(dynaExportWindow, Window, "EXPORT EXCEL");
            }
        }
    }
}
