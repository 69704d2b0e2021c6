/*
 * Runs the cleaner report on product transaction rows. The user sets a document number, product
 * group, product, customer and date range through bound properties, and CreateReport queries the
 * matching rows on a worker thread. The constructor looks up the table functionality record tied
 * to this report's filter control. Results go into ProductTransactionRowModels, and the dynamic
 * list that shows them is built on the UI thread once loading ends. A failure is shown in a
 * message box instead.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ProductTransactionRowsReports.DynamicLists;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ERP.Core.ViewModels
{
    public class CleanerProductTransactionRowsReportViewModel : BaseReportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region PRIVATE FIELDS
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private Dictionary<int, string> _productGroupComboItems;
        private string _documentNumber;
        private int? _productGroupId;
        private int? _productId;
        private int? _customerId;
        private DateTime? _startDate;
        private DateTime? _endDate;
        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Created on first read with the current Window and kept, so each search list is built
        /// once unless the setter replaces it.
        /// </summary>
        public CustomersSearchListViewModel CustomersSearchListViewModel { get => _customersSearchListViewModel ??= new CustomersSearchListViewModel(Window); set => _customersSearchListViewModel = value; }

        public ProductsSearchListViewModel ProductsSearchListViewModel { get => _productsSearchListViewModel ??= new ProductsSearchListViewModel(Window); set => _productsSearchListViewModel = value; }

        /// <summary>
        /// The groups not deleted, by code.
        /// </summary>
        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    using (var productGroupModel = new ProductGroupModel())
                    {
                        // Read once per view model and cached, so a group added later appears only
                        // in a new instance. Keys are group ids and values are code plus
                        // description; for example, code A1 with description Bulk becomes "A1 -
                        // Bulk".
                        _productGroupComboItems = productGroupModel.GetEntities(x => !x.IsDeleted).OrderBy(x => x.Code)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _productGroupComboItems;
            }
        }

        public string DocumentNumber { get => _documentNumber; set { _documentNumber = value; NotifyPropertyChanged("DocumentNumber"); } }

        public int? ProductGroupId { get => _productGroupId; set { _productGroupId = value; NotifyPropertyChanged("ProductGroupId"); } }

        public int? ProductId { get => _productId; set { _productId = value; NotifyPropertyChanged("ProductId"); } }

        public int? CustomerId { get => _customerId; set { _customerId = value; NotifyPropertyChanged("CustomerId"); } }

        /// <summary>
        /// A start later than the end is not kept, as in the other report filters.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // Example: with EndDate 10 March, setting 12 March stores null instead. The change
                // is notified either way, so the bound field shows the cleared value. Setting null
                // while EndDate is set also stores null, because a lifted comparison with null is
                // false.
                if ((EndDate == null) || (value <= EndDate)) _startDate = value; else _startDate = null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of the StartDate rule: with StartDate 10 March, setting 5 March clears
                // the end date.
                if ((StartDate == null) || (value >= StartDate)) _endDate = value; else _endDate = null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels { get => _productTransactionRowModels; set { _productTransactionRowModels = value; NotifyPropertyChanged("ProductTransactionRowModels"); } }
        #endregion

        public CleanerProductTransactionRowsReportViewModel()
        {
            // Matches the filter control's full name exactly; FirstOrDefault leaves the property
            // null when no row matches.
            using (ErpDatabaseContainer edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                this.CustomTableApplicationFunctionality = edc.TablesApplicationFunctionalities.Where(x => x.UserControlFullName == "ERP.UserControls.ProductTransactionRowsReports.Filters.CleanerProductTransactionRowsReportFilter").FirstOrDefault();
            }
        }

        /// <summary>
        /// Loads the rows the filter gives, by document date and number, then shows them in the
        /// report's list.
        /// </summary>
        public override void CreateReport()
        {
            // Clears the previous list and sets the wait cursor before the background work starts.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;
            StartReport();
            // The query runs off the UI thread, so the cursor, the message box and the controls
            // are touched only through the dispatcher.
            Task.Run(() =>
            {
                try
                {
                using (var edc = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // WhereCleanerReport applies the filter values. The Includes load each row's
                    // transaction and product in the same query, before the context is disposed.
                    // Rows are ordered by document date, then document number, then row number.
                    var rows = ProductTransactionRowModel.WhereCleanerReport(edc.ProductTransactionRows, DocumentNumber, ProductGroupId, ProductId, CustomerId, StartDate, EndDate)
                        .Include(x => x.ProductTransaction).Include(x => x.Product)
                        .OrderBy(x => x.ProductTransaction.DocumentDate).ThenBy(x => x.ProductTransaction.DocumentNumber).ThenBy(x => x.RowNumber)
                        .ToList();
                    // Assigned from the worker thread; the new collection replaces the old one
                    // whole.
                    this.ProductTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>(rows.Select(x => new ProductTransactionRowModel(x)));
                }
                }
                catch (Exception ex)
                {
                    // On failure, StopReport runs, the cursor is reset and the exception message
                    // is shown, and the return skips building the list.
                    StopReport();

                    System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    {
                        Mouse.OverrideCursor = null;

                        System.Windows.MessageBox.Show(ex.Message);
                    });

                    return;
                }
                StopReport();
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    // The list is a control, so it is created on the UI thread, with its
                    // DataContext set to the collection just loaded.
                    this.DynamicList = new CleanerProductTransactionRowsReportDynamicList() { DataContext = this.ProductTransactionRowModels };
                    Mouse.OverrideCursor = null;
                });
            });
        }
    }
}
