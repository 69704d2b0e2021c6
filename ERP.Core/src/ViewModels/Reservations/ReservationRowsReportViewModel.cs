/*
 * Builds a report of reservation rows filtered by document date range, row status, product
 * category and product group, then shows the rows in a list control that can be exported to Excel.
 * The constructor fills the status combo labels from stored combo box items, and the category and
 * group combos load from the shared DbContext on first read. CreateReport opens its own database
 * context, runs the filtered query, wraps each row in a ReservationRowModel and stores them in
 * ModelsList. Export is enabled only once ModelsList holds results, and ExportExcel passes that
 * list to the export window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Data.Entity.Core.Common.EntitySql;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Input;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Core.UserControls.ReservationRowsReport;
using ERP.Core.ViewModels.PurchaseOrders;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.Reservations
{
    public class ReservationRowsReportViewModel : BaseReportViewModel<ReservationRowModel, ReservationRow>
    {
        private DelegateCommand _createReportCommand;
        private int? _productCategoryId;
        private int? _productGroupId;
        private Dictionary<int, string> _productCategoryComboItems;
        private Dictionary<int, string> _productGroupComboItems;
        /// <summary>
        /// Defaults to Both, so no status filter is applied until the user picks another value.
        /// </summary>
        public StatusFilter Status { get; set; } = StatusFilter.Both;

        public ReservationRowsReportViewModel()
        {
            // The array is indexed in the enum's order (Open, Closed, Both). Each label comes from
            // the combo item whose resource key contains the given text, compared in lower case.
            StatusFilterComboItems = new Tuple<StatusFilter, string>[3];
            var statusFilterComboItemValues = DbContext.ComboBoxItems.Include(x => x.ComboBox)
                .Where(x => x.ComboBox.Description == "PurchaseOrderRowsEditableListFilters");

            StatusFilterComboItems[0] = new Tuple<StatusFilter, string>(StatusFilter.Open,
                App.Resources.GetByKey(statusFilterComboItemValues.Where(x => x.NameResourceKey.ToLower().Contains("open")).FirstOrDefault().NameResourceKey));

            StatusFilterComboItems[1] = new Tuple<StatusFilter, string>(StatusFilter.Closed,
                App.Resources.GetByKey(statusFilterComboItemValues.Where(x => x.NameResourceKey.ToLower().Contains("closed")).FirstOrDefault().NameResourceKey));

            StatusFilterComboItems[2] = new Tuple<StatusFilter, string>(StatusFilter.Both,
                App.Resources.GetByKey(statusFilterComboItemValues.Where(x => x.NameResourceKey.ToLower().Contains("closedandopen")).FirstOrDefault().NameResourceKey));
        }

        public DelegateCommand CreateReportCommand
        {
            get
            {
                if (_createReportCommand == null)
                {
                    // The command is created once on first access and then reused; its can-execute
                    // check calls CanCreateReport.
                    _createReportCommand = new DelegateCommand(param => CreateReport(), param => CanCreateReport());
                }
                return _createReportCommand;
            }
        }

        /// <summary>
        /// A null date leaves that bound open, because the query then compares DocumentDate with
        /// itself. For example, with StartDate null and EndDate set, every reservation up to
        /// EndDate is kept.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public int? ProductCategoryId
        {
            get { return _productCategoryId; }
            set { _productCategoryId = value; }
        }

        public int? ProductGroupId
        {
            get { return _productGroupId; }
            set { _productGroupId = value; }
        }

        public Tuple<StatusFilter, string>[] StatusFilterComboItems { get; set; }

        public Dictionary<int, string> ProductCategoryComboItems
        {
            get
            {
                if (_productCategoryComboItems == null)
                {
                    // Loaded only once per view model and skips soft-deleted categories. Keys are
                    // ids and values are descriptions.
                    _productCategoryComboItems = DbContext.ProductCategories.Where(x => x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Description);
                }
                return _productCategoryComboItems;
            }
        }

        public Dictionary<int, string> ProductGroupComboItems
        {
            get
            {
                if (_productGroupComboItems == null)
                {
                    // Same lazy, one-time load as the category combo, skipping deleted groups.
                    _productGroupComboItems = DbContext.ProductGroups.Where(x => x.IsDeleted == false).ToDictionary(x => x.Id, x => x.Description);
                }
                return _productGroupComboItems;
            }
        }

        public ObservableCollection<ReservationRowModel> ModelsList { get; set; }

        public override async void CreateReport()
        {
            // Clears the previous list control so that old results are not shown while the query
            // runs.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            try
            {
            // A fresh context is made for each run with the selected connection string and is
            // disposed when the block ends.
            using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var purchaseOrders = databaseContext.Reservations
                    .Where(x => x.IsDeleted == false && x.DocumentDate >= (StartDate ?? x.DocumentDate) && x.DocumentDate <= (EndDate ?? x.DocumentDate))
                    .Include(x => x.ReservationRows);

                var results = purchaseOrders.SelectMany(x => x.ReservationRows)
                    .Where(x => Status == StatusFilter.Both ? true : (Status == StatusFilter.Closed ? x.IsClosed : Status == StatusFilter.Open ? x.IsClosed == false : false))
                    .Where(x => ProductCategoryId.HasValue ? x.Product.ProductCategoryId == ProductCategoryId : true)
                    .Where(x => ProductGroupId.HasValue ? x.Product.ProductGroupId == ProductGroupId : true)
                    .Include(x => x.MainMeasureUnit)
                    .Include(x => x.AlternativeMeasureUnit)
                    .Include(x => x.Product.ProductCategory)
                    .Include(x => x.Product.ProductGroup)
                    .Include(x => x.Reservation)
                    .Include(x => x.ProductionOrderRow.Order.Customer)
                    .ToList().Select(x => new ReservationRowModel(x));

                // A new collection replaces the old one, and CanExportExcel relies on this value
                // being non-null.
                ModelsList = new ObservableCollection<ReservationRowModel>(results);
            }
            }
            catch (Exception ex)
            {
                // On failure the cursor is reset and the message is shown. The early return skips
                // building the list control, but the finally block still calls StopReport.
                Mouse.OverrideCursor = null;
                MessageBox.Show(ex.Message);
                return;
            }
            finally
            {
                StopReport();
            }

            // The list control is created through the application dispatcher, so it is built on
            // the UI thread. On success the wait cursor set at the start is cleared here; a
            // failed query clears it in the catch block.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                DynamicList = new ReservationRowsReportDynamicList() { DataContext = this };
                ExportExcelCommand.RaiseCanExecuteChanged();
                Mouse.OverrideCursor = null;
            });
        }

        public override bool CanExportExcel()
        {
            // Export is allowed only after a report has filled ModelsList and while no report is
            // being built.
            return ModelsList != null && IsBuildingReport == false;
        }

        public override async void ExportExcel()
        {
            // The export view model receives the rows from the last successful report.
            var viewModel = new ReservationRowsReportExportViewModel(ModelsList);
            var window = new DynaExportWindow(viewModel);
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        public enum StatusFilter
        {
            Open = 0,
            Closed = 1,
            Both = 2
        }
    }
}
