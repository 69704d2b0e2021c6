/*
 * Drives the tray assembly report screen, with filters for supplier, customer, product and a date
 * range. InitializeViewModel creates the export view model over Items and the three picker search
 * lists, then defaults the range to the current calendar month. Each picker is set up in its
 * property setter: it is attached to this window, adding is disabled, and products are limited to
 * finished goods. GetQueryResults runs the report query with the current filters and then, for
 * each row, looks up the catalog assembly cost, compares it with the row's own cost and looks up
 * the sales price, all on the same database context.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Core.UserControls.UtilityDynaReport.TrayAssemblyReport;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SuppliersView;
using System.Linq.Expressions;
using ERP.Core.Helpers;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model associated with the Tray assembly report screen
    /// </summary>
    public class TrayAssemblyReportViewModel : BaseUtilityDynaReportViewModel<GetTrayAssemblyReportResult>
    {
        #region FIELDS

        /// <summary>
        /// These back the supplier, customer and product pickers. Each one is configured when its
        /// property is assigned, not here.
        /// </summary>
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        /// <summary>
        /// These filter values are passed to the report query as they are, null included.
        /// </summary>
        private int? _productId;
        private int? _customerId;
        private int? _supplierId;
        private DateTime? _startDate;
        private DateTime? _endDate;

        #endregion

        #region PROPERTIES

        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get { return _suppliersDynaSearchListViewModel; }
            // The setter body runs through the current thread's dispatcher. The value must not be
            // null, because its Window is set straight away.
            set => System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _suppliersDynaSearchListViewModel = value;
                _suppliersDynaSearchListViewModel.Window = Window;

                _suppliersDynaSearchListViewModel.CanAddPermission = false;

                NotifyPropertyChanged("SuppliersDynaSearchListViewModel");
            });
        }

        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get { return _customersDynaSearchListViewModel; }
            set => System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _customersDynaSearchListViewModel = value;
                _customersDynaSearchListViewModel.Window = Window;

                _customersDynaSearchListViewModel.CanAddPermission = false;

                NotifyPropertyChanged("CustomersDynaSearchListViewModel");
            });
        }

        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get { return _productsDynaSearchListViewModel; }
            set => System.Windows.Threading.Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _productsDynaSearchListViewModel = value;
                _productsDynaSearchListViewModel.Window = Window;

                _productsDynaSearchListViewModel.CanAddPermission = false;

                // Adds the finished-goods condition to the assigned instance's default filters, so
                // product searches in this picker return only finished goods.
                _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(
                    (Expression<Func<Database.DynaSearchs.ProductDynaSearchItem, bool>>)(x =>
                        x.ProductTypeId == ProductGroupProductTypes.FinishedGood));

                NotifyPropertyChanged("ProductsDynaSearchListViewModel");
            });
        }

        public int? ProductId
        {
            get { return _productId; }
            set { _productId = value; NotifyPropertyChanged("ProductId"); }
        }

        public int? CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; NotifyPropertyChanged("CustomerId"); }
        }

        public int? SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; NotifyPropertyChanged("SupplierId"); }
        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                // A start date later than the current end date is cleared instead of rejected:
                // with EndDate on day 10, setting day 15 leaves StartDate null. Setting null while
                // an end date exists also gives null.
                _startDate = value <= EndDate || EndDate == null ? value : default(DateTime?);

                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                // Mirrors StartDate: an end date earlier than the current start date is stored as
                // null rather than kept.
                _endDate = value >= StartDate || StartDate == null ? value : default(DateTime?);

                NotifyPropertyChanged("EndDate");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public TrayAssemblyReportViewModel()
        {

        }

        #endregion

        #region METHODS

        /// <summary>
        /// Every filter combination passes, including all filters left empty.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }

        /// <summary>
        /// Initialice de <see cref="TrayAssemblyReportViewModel"/>'s
        /// </summary>
        /// <returns>Async task</returns>
        public override async Task InitializeViewModel()
        {
            // The exporter wraps the same Items collection that receives the query results, so
            // exports follow the loaded rows.
            BaseViewExportViewModel = new TrayAssemblyReportExportViewModel(Items);

            SuppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);

            ProductsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);

            CustomersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);

            // Worked example: in a 30-day month, the start becomes day 1, and day 1 plus one month
            // minus one day gives day 30 as the end.
            DateTime currentDateTime = DateTime.Now;

            StartDate = new DateTime(currentDateTime.Year, currentDateTime.Month, 1);

            // EndDate is set after StartDate, so its setter checks it against the new start date.
            EndDate = StartDate.Value.AddMonths(1).AddDays(-1);
        }

        /// <summary>
        /// Each call returns a new list control.
        /// </summary>
        public override UserControl GetDynamicList() => new TrayAssemblyReportList();

        public override async Task<List<GetTrayAssemblyReportResult>> GetQueryResults(CancellationToken cancellationToken)
        {
            // The context uses the currently selected connection string. It stays open through the
            // loop because both helper calls reuse it, and it is disposed on return.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only this query receives the cancellation token; the per-row helper calls below
                // do not.
                var results = await dbContext.GetTrayAssemblyReportAsync(StartDate, EndDate, ProductId, CustomerId, SupplierId, cancellationToken);

                foreach (var result in results)
                {
                    // The helper calls run one after another. For 100 rows that means 200 awaited
                    // lookups. A row without a supplier is looked up with supplier id 0.
                    result.TrayAssemblyCost =
                        await TrayAssemblyHelper.GetAssemblyPriceAsync(dbContext,
                            result.SupplierId.GetValueOrDefault(), result.CustomerId, result.ProductCode,
                            result.OutboundDocDate, true);

                    // This flag is true only when the catalog cost just computed equals the cost
                    // stored on the row.
                    result.AreAssemblyCostEqual = result.TrayAssemblyCost == result.InboundTrayAssemblyCost;

                    result.PriceTypeValue =
                        await TrayAssemblyHelper.GetSalesPriceAsync(dbContext, result.ProductTransactionRowId);
                }

                return results;
            }
        }

        #endregion
    }
}
