/*
 * Produces the shipped-goods report. The user picks a customer, a sales agent and a date range,
 * and CreateReport turns those into a product transaction row query on a background task.
 * _getWhereExpressions builds the filter predicates, and _getQuery adds the eager-load paths and
 * chains the predicates with Where. The rows are wrapped as ProductTransactionRowModel objects and
 * stored in ProductTransactionRowModels. When the main Crystal template file exists, the UI thread
 * then calls ExportCrystal, which opens a viewer only for a template whose path contains
 * PalletType, and busy state and the wait cursor are cleared on both the success and the error
 * path.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ZetaLongPaths;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.PalletTypeShippedsReport;
using ERP.Core.Interfaces.ViewModels;


namespace ERP.Core.ViewModels
{
    public class ShippedsReportViewModel : BaseReportViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        private CustomersSearchListViewModel _customersSearchListViewModel;

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            // Created on first access with this report's Window; the setter lets another instance
            // take its place.
            get => _customersSearchListViewModel ?? (_customersSearchListViewModel = new CustomersSearchListViewModel(Window));
            set => _customersSearchListViewModel = value;
        }

        private Dictionary<int, string> _salesAgentsComboItems;

        public Dictionary<int, string> SalesAgentsComboItems
        {
            get
            {
                if (_salesAgentsComboItems == null)
                {
                    using (var salesAgentModel = new SalesAgentModel())
                    {
                        // Only agents that are not deleted, each shown as its code and description
                        // joined by a dash; loaded once and not cleared in this class.
                        _salesAgentsComboItems = salesAgentModel.GetEntities(x => x.IsDeleted == false).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _salesAgentsComboItems;
            }
        }

        private int? _customerId;

        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        private bool _isNormal;

        public bool IsNormal
        {
            get => _isNormal;
            set
            {
                _isNormal = value;
                NotifyPropertyChanged(nameof(IsNormal));
            }
        }

        private int? _salesAgentId;

        public int? SalesAgentId
        {
            get => _salesAgentId;
            set
            {
                _salesAgentId = value;
                NotifyPropertyChanged(nameof(SalesAgentId));
            }
        }

        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start later than the current end is refused and stored as null. Example: with
                // EndDate 10 March, setting StartDate to 12 March leaves StartDate null; with no
                // EndDate, any value is kept.
                _startDate = EndDate == null || value <= EndDate ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirrors StartDate: an end earlier than the current start is stored as null.
                _endDate = StartDate == null || value >= StartDate ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        public ShippedsReportViewModel() { }


        private ObservableCollection<ProductTransactionRowModel> _productTransactionRowModels;

        public ObservableCollection<ProductTransactionRowModel> ProductTransactionRowModels
        {
            get => _productTransactionRowModels;
            set
            {
                _productTransactionRowModels = value;
                NotifyPropertyChanged(nameof(ProductTransactionRowModels));
            }
        }


        public override void CreateReport()
        {
            // The previous result is cleared and the wait cursor set before the background work
            // starts.
            DynamicList = null;

            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            // Filled on the background task and published to the property as a whole only after
            // every row is added.
            var productTransactionRowModels = new ObservableCollection<ProductTransactionRowModel>();

            Task.Run(() =>
            {
              try
              {
                using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The query runs against DbContext and is materialised here by ToList with the
                    // current filter values.
                    var list = _getQuery(DbContext, CustomerId, SalesAgentId, StartDate, EndDate).ToList();

                    foreach (var item in list)
                    {
                        var model = new ProductTransactionRowModel(item);
                        productTransactionRowModels.Add(model);
                    }
                }

                ProductTransactionRowModels = productTransactionRowModels;

                StopReport();

                // Cursor, command state and the Crystal export touch WPF objects, so they run on
                // the UI dispatcher.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The only check before exporting is whether ShippedsCrystal.rpt exists.
                    if (CanExportCrystal())
                    {
                        ExportCrystal();
                    }

                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                });
              }
              catch (Exception ex)
              {
                // On any error the busy state is ended and the commands re-evaluated as on
                // success, and then the exception message is shown.
                StopReport();

                Application.Current.Dispatcher.Invoke(() =>
                {
                    ExportExcelCommand.RaiseCanExecuteChanged();
                    ExportCrystalCommand.RaiseCanExecuteChanged();
                    Mouse.OverrideCursor = null;
                    MessageBox.Show(ex.Message);
                });
              }
            });
        }

        /// <summary>
        /// Returns predicates that _getQuery chains with Where, so every one of them must hold for
        /// a row to be returned; deleted rows are always excluded.
        /// </summary>
        public static List<Expression<Func<ProductTransactionRow, bool>>> _getWhereExpressions(int? customerId, int? salesAgentId, DateTime? startDate, DateTime? endDate)
        {
            var listWhere = new List<Expression<Func<ProductTransactionRow, bool>>>();

            listWhere.Add(x => x.IsDeleted == false);

            // The customer and agent filters are skipped when IsNullOrZero is true for the id.
            if (!customerId.IsNullOrZero())
            {
                listWhere.Add(x => x.ProductTransaction.CustomerId == customerId);
            }

            if (!salesAgentId.IsNullOrZero())
            {
                listWhere.Add(x => x.ProductTransaction.SalesAgentId == salesAgentId);
            }

            // && binds tighter than ||, so the lower bound is added when a start is set and either
            // no end is set or start <= end; the upper bound below follows the same rule. Example:
            // start 5 March with end 1 March adds neither bound, so no date filter applies.
            if (startDate != null && endDate != null && startDate <= endDate || startDate != null && endDate == null)
            {
                // Both bounds are inclusive and are compared against DocumentDate on the parent
                // ProductTransaction.
                listWhere.Add(x => x.ProductTransaction.DocumentDate >= startDate);
            }

            if (endDate != null && startDate != null && endDate >= startDate || endDate != null && startDate == null)
            {
                listWhere.Add(x => x.ProductTransaction.DocumentDate <= endDate);
            }

            return listWhere;
        }

        public static IQueryable<ProductTransactionRow> _getQuery(ErpDatabaseContainer dbContext, int? customerId, int? salesAgentId, DateTime? startDate, DateTime? endDate)
        {
            // The query stays deferred, so nothing reaches the database until the caller
            // enumerates it.
            IQueryable<ProductTransactionRow> query = dbContext.ProductTransactionRows;

            // Dotted navigation paths loaded eagerly with each row through Include.
            var includes = new List<string>()
            {
                "PurchaseOrderRow.PurchaseOrder",
                "Delivery.SalesOrderRow.Order",
                "Charge.SalesOrderRow.Order",
                "ProductionOrderRow.Order",
                "Product.ProductGroup.Material",
                "ProductCategory",
                "MainMeasureUnit",
                "AlternativeMeasureUnit",
                "InvoiceMeasureUnit",
                "ProductTransaction",
                "Certification"

            };

            var listWhere = _getWhereExpressions(customerId, salesAgentId, startDate, endDate);

            foreach (var item in includes)
            {
                query = query.Include(item);
            }
            foreach (var item in listWhere)
            {
                query = query.Where(item);
            }

            return query;
        }



        #region Reports

        private List<CrystalTemplate> _crystalTemplates;

        /// <summary>
        /// Built once with two templates, ids 1 and 2, whose paths are relative to the client
        /// templates folder; the path chosen in ExportCrystal decides whether a viewer opens.
        /// </summary>
        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    var t1 = new CrystalTemplate(1, "Template 1", Properties.Resources.Crystals_ShippedsReport_Description,
                     "ShippedsReport\\ShippedsCrystal.rpt");

                    var t2 = new CrystalTemplate(2, "Template 2", Properties.Resources.Crystals_PalletTypeShippedsReport_Description,
                      "ShippedsReport\\PalletTypeProductTransactionRowsCrystal.rpt");

                    _crystalTemplates.Add(t1);

                    _crystalTemplates.Add(t2);
                }

                return _crystalTemplates;
            }
        }

        public override bool CanExportCrystal()
        {
            // Only the first template's file is looked for; the pallet-type template is not
            // checked here.
            if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\ShippedsReport\\ShippedsCrystal.rpt")) return false;

            return true;
        }

        public override async void ExportCrystal()
        {
            try
            {
                // A null or empty path, or one that does not contain PalletType, opens nothing
                // here.
                var templatePath = await GetCrystalTemplatePath();
                if (!string.IsNullOrEmpty(templatePath) && templatePath.Contains("PalletType"))
                {
                    // The viewer receives the customer id and the date range from this view model.
                    var vm = new PalletTypeShippedsReportCrystalViewerViewModel(templatePath,
                        CustomerId,
                        StartDate,
                        EndDate);

                    WindowsManager.OpenWindow(new CrystalViewerWindow(vm)
                    {
                        SizeToContent = SizeToContent.Manual,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        WindowState = WindowState.Maximized
                    }, "Views.MainWindow.Menu.Items.PalletTypeShippeds.Text");

                }
            }
            catch (Exception)
            {

            }
        }

        #endregion

    }
}
