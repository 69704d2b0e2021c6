/*
 * Builds a report of outbound product transaction rows and lets the user export it. Filter sources
 * such as machines, deposit types, transaction states, transaction types and deposits are each
 * read from the database the first time they are asked for, then kept. CreateReport turns the
 * selected filter values into a list of predicates on the calling thread, then runs the query on a
 * background task. That task wraps each row in a model and stores the result in
 * ProductTransactionRowModels. Back on the UI dispatcher it shows the dynamic list and
 * re-evaluates ExportCommand, which stays disabled until a report has produced at least one row.
 */
using Meziantou.Framework.Win32;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Report view model typed on the row model and the ProductTransactionRow entity; the base
    /// class supplies Window, DynamicList, StartReport, StopReport and
    /// CustomTableApplicationFunctionality used below.
    /// </summary>
    public class InvoiceCheckProductTransactionRowLorvotecReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Fields
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private Dictionary<int, string> _machineComboItems;
        private Dictionary<int, string> _depositTypeComboItems;
        private ObservableCollection<ComboBoxItemModel> _productTransactionStateModels;
        private ObservableCollection<TransactionTypeModel> _transactionTypeModels;
        private Dictionary<int, string> _depositComboItems;
        private int? _customerId;
        private int? _supplierId;
        private int? _machineId;
        private int? _depositTypeId;
        private int? _depositId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private DelegateCommand _createReportCommand;
        private DelegateCommand _exportCommand;
        /// <summary>
        /// Read once when the instance is created; the same id restricts both the
        /// TransactionTypeModels list and the report query to one treatment.
        /// </summary>
        private int _outboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Outbound");
        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;
        #endregion

        #region Properties

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // Created on first read, bound to the current Window; the setter replaces it
                    // without raising a change notification.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
            set => _suppliersSearchListViewModel = value;
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set => _customersSearchListViewModel = value;
        }

        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (MachineModel model = new MachineModel())
                    {
                        // Non-deleted machines sorted by description, keyed by id; loaded once,
                        // and only the setter can replace the cached dictionary.
                        _machineComboItems = model.GetEntities(x => !x.IsDeleted)
                                                  .Select(x => new { x.Id, x.Description })
                                                  .OrderBy(x => x.Description)
                                                  .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _machineComboItems;
            }
            set
            {
                _machineComboItems = value;
                NotifyPropertyChanged("MachineComboItems");
            }
        }

        public Dictionary<int, string> DepositTypeComboItems
        {
            get
            {
                if (_depositTypeComboItems == null)
                {
                    using (ComboBoxItemModel model = new ComboBoxItemModel())
                    {
                        // Only combo items under the "DepositTypes" combo box; the "ComboBox"
                        // include lets the filter reach its description, and display names come
                        // from resource keys. There is no setter, so the list is fixed after the
                        // first read.
                        _depositTypeComboItems = model.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "DepositTypes", new List<string>() { "ComboBox" })
                                                      .Select(x => new
                                                      {
                                                          x.Id,
                                                          Name = App.Resources.GetByKey(x.NameResourceKey)
                                                      })
                                                      .ToDictionary(x => x.Id, x => x.Name);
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
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Materialized with AsNoTracking and ToList before the context is
                        // disposed, so the wrapped models do not depend on it; their IsChecked
                        // flags are what CreateReport reads as the state filter.
                        _productTransactionStateModels = new ObservableCollection<ComboBoxItemModel>(context.ComboBoxItems.Where(x => !x.IsDeleted && x.ComboBox.Description == "ProductTransactionStates").AsNoTracking().ToList().Select(x => new ComboBoxItemModel(x)));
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
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Only non-deleted transaction types whose treatment equals the outbound
                        // id read from settings.
                        _transactionTypeModels = new ObservableCollection<TransactionTypeModel>(context.TransactionTypes.Where(x => !x.IsDeleted && x.TreatmentId == _outboundId).AsNoTracking().ToList().Select(x => new TransactionTypeModel(x)));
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
                    using (DepositModel model = new DepositModel())
                    {
                        // Unlike machines, deposits are not sorted; the dictionary keeps the order
                        // the query returns.
                        _depositComboItems = model.GetEntities(x => !x.IsDeleted)
                                                  .Select(x => new { x.Id, x.Description })
                                                  .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositComboItems;
            }
            set
            {
                _depositComboItems = value;
                NotifyPropertyChanged("DepositComboItems");
            }
        }

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        public int? MachineId
        {
            get => _machineId;
            set
            {
                _machineId = value;
                NotifyPropertyChanged("MachineId");
            }
        }

        public int? DepositTypeId
        {
            get => _depositTypeId;
            set
            {
                _depositTypeId = value;
                NotifyPropertyChanged("DepositTypeId");
            }
        }

        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start date later than the current end date is stored as null instead. Example:
                // with EndDate 10 March, setting 12 March leaves StartDate null, while 8 March is
                // kept.
                _startDate = !EndDate.HasValue || (value.HasValue && EndDate.HasValue && value.Value <= EndDate.Value) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of StartDate: an end date before the current start date becomes null, and
                // any value is accepted when no start date is set.
                _endDate = !StartDate.HasValue || (value.HasValue && StartDate.HasValue && value.Value >= StartDate.Value) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // Execute runs CreateReport; availability is delegated to CanCreateReport.
                    _createReportCommand = new DelegateCommand
                    (
                        param =>
                        {
                            CreateReport();
                        },
                        param =>
                        {
                            return CanCreateReport();
                        }
                    );
                }
                return _createReportCommand;
            }
        }

        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    // Enabled only while CanExport finds rows; CreateReport raises
                    // RaiseCanExecuteChanged after loading so bound buttons refresh.
                    _exportCommand = new DelegateCommand
                    (
                        param =>
                        {
                            Export();
                        },
                        param =>
                        {
                            return CanExport();
                        }
                    );
                }
                return _exportCommand;
            }
        }

        public InvoiceCheckProductTransactionRowLorvotecReportViewModel() : base()
        {
            using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Links the report to the functionality record whose user control name matches the
                // filter control; FirstOrDefault leaves it null when no record matches.
                CustomTableApplicationFunctionality = context.TablesApplicationFunctionalities.FirstOrDefault(x => x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.InvoiceCheckProductTransactionRowLorvotecReportFilter");
            }
        }

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get
            {
                return _productTransactionRowModels;
            }
            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged("ProductTransactionRowModels");
            }
        }
        #endregion

        #region Methods
        public override void CreateReport()
        {
            // Clears the previous list and shows the wait cursor before any query work; the cursor
            // is reset on both the success and fault paths.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();

            List<Expression<Func<ProductTransactionRow, bool>>> expressions = new List<Expression<Func<ProductTransactionRow, bool>>>();
            // Fixed filters on every run: row not deleted, transaction of the outbound treatment,
            // and transaction type equal to the division transaction type id. All predicates are
            // later chained with Where, so every one must hold.
            expressions.Add(x => !x.IsDeleted);
            expressions.Add(x => x.ProductTransaction.TransactionType.TreatmentId == _outboundId);
            expressions.Add(x => x.ProductTransaction.TransactionType.Id == Helpers.DivisionHelper.DivisionTransactionTypeId);

            // When no state is checked, no state filter is added and all states are included.
            List<int> transactionStatesIds = ProductTransactionStateModels.Where(x => x.IsChecked).Select(y => y.Entity.Id).ToList();
            if (transactionStatesIds.Count > 0)
            {
                // A transaction with no state is compared as 0, so it matches only if a checked
                // item has id 0. The captured id list becomes a set-membership test in the query.
                expressions.Add(x => transactionStatesIds.Contains(x.ProductTransaction.StateId ?? 0));
            }

            if (StartDate != null)
            {
                // The setting is read on each run. When it is on, transactions with a transport
                // date are compared on that date with time removed, and the rest fall back to
                // DocumentDate compared with the full StartDate value.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime"))
                {
                    expressions.Add(x => x.ProductTransaction.TransportDateTime != null ? DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) >= DbFunctions.TruncateTime(StartDate) : x.ProductTransaction.DocumentDate >= StartDate);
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
                    // Truncating both sides keeps the whole end day. Example: EndDate 5 March
                    // 09:00 still includes a transport at 5 March 18:00, since both become 5
                    // March.
                    expressions.Add(x => x.ProductTransaction.TransportDateTime != null ? DbFunctions.TruncateTime(x.ProductTransaction.TransportDateTime) <= DbFunctions.TruncateTime(EndDate) : x.ProductTransaction.DocumentDate <= EndDate);
                }
                else
                {
                    expressions.Add(x => x.ProductTransaction.DocumentDate <= EndDate);
                }
            }

            // A customer id that IsNullOrZero reports as empty adds no filter; the same pattern
            // applies to supplier, machine, deposit type and deposit.
            if (!CustomerId.IsNullOrZero())
            {
                // The lambda reads CustomerId through this view model, so the value used is the
                // one present when the query is translated on the background task.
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
                // A deposit type matches through the transaction's own deposit, or through its
                // holder deposit when one is set.
                expressions.Add(x => x.ProductTransaction.Deposit.DepositTypeId == DepositTypeId || x.ProductTransaction.HolderDepositId != null && x.ProductTransaction.HolderDeposit.DepositTypeId == DepositTypeId);
            }

            if (!DepositId.IsNullOrZero())
            {
                // The selected deposit matches either the transaction's deposit or its holder
                // deposit.
                expressions.Add(x => x.ProductTransaction.DepositId == DepositId || x.ProductTransaction.HolderDepositId == DepositId);
            }

            // Filled on the background task and handed to the UI only after it is complete.
            ObservableCollection<ProductTransactionRowModel> productTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>();

            Task.Run(() =>
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Navigation paths loaded in the same query, so the related data is present
                    // after the context is disposed at the end of the using block.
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
                        "ConaiCodification"
                    };

                    IQueryable<ProductTransactionRow> productTransactionRows = context.ProductTransactionRows;
                    foreach (string include in includes)
                    {
                        // Each Include is applied to the unfiltered set before the predicates are
                        // chained.
                        productTransactionRows = productTransactionRows.Include(include);
                    }

                    foreach (var expression in expressions)
                    {
                        productTransactionRows = productTransactionRows.Where(expression);
                    }

                    // Rows are grouped by transaction document number and kept in row order within
                    // each document.
                    productTransactionRows = productTransactionRows.OrderBy(x => x.ProductTransaction.DocumentNumber).ThenBy(x => x.RowNumber);
                    // Enumerating runs the query; each entity is wrapped in its own model.
                    foreach (ProductTransactionRow productTransactionRowEntity in productTransactionRows)
                    {
                        ProductTransactionRowModel productTransactionRowModel = new ProductTransactionRowModel(productTransactionRowEntity);
                        productTransactionRowModels.Add(productTransactionRowModel);
                    }
                }

                // Set from the worker thread, so the change notification is raised off the UI
                // thread.
                ProductTransactionRowModels = productTransactionRowModels;

                StopReport();

                // The dynamic list is a UI control, so it is built and bound through the
                // dispatcher rather than on the worker thread.
                App.Current.Dispatcher.Invoke(() =>
                {
                    DynamicList = new UserControls.ProductTransactionRowsReports.DynamicLists.InvoiceCheckProductTransactionRowLorvotecReportDynamicList()
                    {
                        DataContext = productTransactionRowModels
                    };

                    ExportCommand.RaiseCanExecuteChanged();

                    Mouse.OverrideCursor = null;
                });
            }).ContinueWith(task =>
            {
                // Runs only when the task faults: the report is stopped, the cursor reset, and the
                // base exception's message shown to the user.
                StopReport();
                App.Current.Dispatcher.Invoke(() =>
                {
                    Mouse.OverrideCursor = null;
                    System.Windows.MessageBox.Show(task.Exception.GetBaseException().Message);
                });
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private bool CanExport()
        {
            // False before the first report and after a report that returned no rows.
            return ProductTransactionRowModels != null && ProductTransactionRowModels.Count > 0;
        }

        private void Export()
        {
            // Passes the rows currently loaded to the export view model and opens it as a dialog
            // owned by this report's window.
            DynaExportWindow exportWindow = new DynaExportWindow(new InvoiceCheckProductTransactionRowsReportExportViewModel(ProductTransactionRowModels));
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }
        #endregion
    }
}
