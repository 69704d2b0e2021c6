/*
 * Builds the corrugated sheet purchase order rows report. The supplier, document date and delivery
 * date filters bound on this view model become Entity Framework conditions. Matching rows are
 * loaded on a background task and turned into CorrugatedSheetPurchaseOrderRowModel lines, either
 * one per row or one per quality. The lines are shown by creating a dynamic list on the UI thread.
 * PurchaseOrderRows is the shared list that the dynamic list, the Excel export and CanExportExcel
 * all read, and each CreateReport refills it. The Crystal export does not use that list; it passes
 * the same filter values to a viewer.
 */
using ERP.Core.DynaReports.Base;
using ERP.Core.DynaReports.CorrugatedSheetPurchaseOrderRowsReport;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrderRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetPurchaseOrderRowsReportViewModel : BaseReportViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
    {
        /// <summary>
        /// Defaults to true, which gives one output line per purchase order row; false groups the
        /// lines by quality.
        /// </summary>
        private bool _detailsMode = true;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // Created on first read with the Window known at that moment, then reused for the
                // life of this view model.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        public bool DetailsMode
        {
            get => _detailsMode;
            set
            {
                _detailsMode = value;
                NotifyPropertyChanged("DetailsMode");
            }
        }

        private int? _supplierId;

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        private DateTime? _startDate;

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start later than the current end is stored as null instead of being rejected,
                // so the range never ends up inverted; with no end set, any value is kept.
                _startDate = (!EndDate.HasValue || value <= EndDate) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // Mirror of the StartDate rule: an end earlier than the current start clears the
                // end date.
                _endDate = (!StartDate.HasValue || value >= StartDate) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        private DateTime? _deliveryStartDate;

        public DateTime? DeliveryStartDate
        {
            get => _deliveryStartDate;
            set
            {
                // Same ordering rule for the delivery range: a delivery start after the delivery
                // end is stored as null.
                _deliveryStartDate = (!DeliveryEndDate.HasValue || value <= DeliveryEndDate) ? value : null;
                NotifyPropertyChanged("DeliveryStartDate");
            }
        }

        private DateTime? _deliveryEndDate;

        public DateTime? DeliveryEndDate
        {
            get => _deliveryEndDate;
            set
            {
                _deliveryEndDate = (!DeliveryStartDate.HasValue || value >= DeliveryStartDate) ? value : null;
                NotifyPropertyChanged("DeliveryEndDate");
            }
        }

        private List<CrystalTemplate> _crystalTemplates;

        public override List<CrystalTemplate> CrystalTemplates
        {
            get
            {
                // Built once: a template is listed only if its .rpt file exists when this getter
                // first runs, so a file added later is not picked up by this instance.
                if (_crystalTemplates == null)
                {
                    _crystalTemplates = new List<CrystalTemplate>();

                    var template1Path = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CorrugatedSheetPurchaseOrderRowsReport\\CorrugatedSheetPurchaseOrderRowsReportCrystal.rpt";

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(template1Path))
                    {
                        // The id and display name are fixed here, and the template gets a path
                        // relative to the client templates folder, while the existence check above
                        // uses the full path.
                        var crystalTemplate = new CrystalTemplate(1, "Template 1", string.Empty, "CorrugatedSheetPurchaseOrderRowsReport\\CorrugatedSheetPurchaseOrderRowsReportCrystal.rpt");

                        _crystalTemplates.Add(crystalTemplate);
                    }
                    var templatePath2 = DynaAssetsManager.GetClientCrystalTemplatesPath() + "\\CorrugatedSheetPurchaseOrderRowsReport\\CorrugatedSheetPurchaseOrderRowsReportCrystal2.rpt";

                    if (ZetaLongPaths.ZlpIOHelper.FileExists(templatePath2))
                    {
                        var crystalTemplate2 = new CrystalTemplate(2, "Template 2", string.Empty, "CorrugatedSheetPurchaseOrderRowsReport\\CorrugatedSheetPurchaseOrderRowsReportCrystal2.rpt");

                        _crystalTemplates.Add(crystalTemplate2);
                    }
                }

                return _crystalTemplates;
            }
        }

        private List<CorrugatedSheetPurchaseOrderRowModel> _purchaseOrderRows;

        public List<CorrugatedSheetPurchaseOrderRowModel> PurchaseOrderRows
        {
            get
            {
                // Never returns null, so callers can Clear and AddRange without a check; only the
                // setter raises change notification, not the in-place changes made by
                // CreateReport.
                if (_purchaseOrderRows == null)
                {
                    _purchaseOrderRows = new List<CorrugatedSheetPurchaseOrderRowModel>();
                }

                return _purchaseOrderRows;
            }

            set
            {
                _purchaseOrderRows = value;
                NotifyPropertyChanged("PurchaseOrderRows");
            }
        }

        public CorrugatedSheetPurchaseOrderRowsReportViewModel()
        {
        }

        public override void CreateReport()
        {
            // Clearing DynamicList first removes the previous result from view while the new query
            // runs.
            DynamicList = null;

            StartReport();

            // The query and the mapping run off the UI thread; anything that touches WPF objects
            // later goes through the Dispatcher.
            Task.Run(() =>
            {
                try
                {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Emptied before the query, so a query that fails leaves an empty list and
                    // CanExportExcel then returns false.
                    PurchaseOrderRows.Clear();

                    // ToList executes the query built by _getQuery; the lambdas refer to the
                    // filter properties themselves, so their values are read here, when the task
                    // runs.
                    List<PurchaseOrderRow> purchaseOrderRows = _getQuery(dbContext).ToList();

                    // Sorting by quality code fixes the order for both modes: detail lines keep
                    // it, and GroupBy keeps groups in the order in which their first member
                    // appears.
                    var purchaseOrderRowsModels = purchaseOrderRows
                        .Select(x => new PurchaseOrderRowModel(x))
                       .OrderBy(x => x.Quality.Code)
                       .ToList();

                    // Detail mode copies each row's document number, dates, supplier and product;
                    // a missing value per unit or invoice value per unit becomes zero through
                    // GetValueOrDefault.
                    if (DetailsMode)
                    {
                        PurchaseOrderRows.AddRange(purchaseOrderRowsModels
                        .Select(x => new CorrugatedSheetPurchaseOrderRowModel(x.Entity.PurchaseOrder.DocumentNumber, x.Entity.PurchaseOrder.DocumentDate, x.Entity.DeliveryDate, x.Entity.PurchaseOrder.Supplier, x.Entity.Product, x.Quality, x.Entity.MainQuantity, x.Entity.InvoiceQuantity, x.Entity.ValuePerUnit.GetValueOrDefault(), x.Entity.InvoiceValuePerUnit.GetValueOrDefault(), x.Amount)));
                    }
                    else
                    {
                        // Summary mode makes one line per Quality.Id with no document number or
                        // dates. Supplier and product come from the first row of the group. Both
                        // unit values are weighted averages, total amount over total quantity:
                        // amounts 100 and 50 over main quantities 10 and 5 give 150 / 15 = 10 per
                        // unit.
                        PurchaseOrderRows.AddRange(purchaseOrderRowsModels
                            .GroupBy(x => x.Quality.Id)
                            .Select(x => new CorrugatedSheetPurchaseOrderRowModel(string.Empty, null, null, x.First().Entity.PurchaseOrder.Supplier, x.First().Entity.Product, x.First().Quality, x.Sum(y => y.Entity.MainQuantity), x.Sum(y => y.Entity.InvoiceQuantity), x.Sum(y => y.Amount) / x.Sum(y => y.Entity.MainQuantity), x.Sum(y => y.Amount) / x.Sum(y => y.Entity.InvoiceQuantity), x.Sum(y => y.Amount))));
                    }

                }
                }
                catch (Exception ex)
                {
                    // StopReport is called on the failure path as well; the message box is raised
                    // through the Dispatcher because this code runs on a worker thread, and return
                    // skips building the dynamic list.
                    StopReport();

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(ex.Message);
                    });

                    return;
                }

                // Stopped before the list is rebuilt. A failure in the query stops the report and
                // is shown in the catch above.
                StopReport();

                // The dynamic list must be created on the UI thread; RaiseCanExecuteChanged makes
                // the Excel command check CanExportExcel again now that PurchaseOrderRows is
                // filled.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    DynamicList = new CorrugatedSheetPurchaseOrderRowsReportDynamicList { DataContext = this };
                    ExportExcelCommand.RaiseCanExecuteChanged();
                });
            });
        }

        public override bool CanExportExcel()
        {
            // True when the last loaded report has at least one line.
            return PurchaseOrderRows.Any();
        }

        public override async void ExportExcel()
        {
            // The export window gets the current PurchaseOrderRows list, so it exports the lines
            // last built by CreateReport, in whichever mode was active.
            var exportFrm = new DynaExportWindow(new CorrugatedSheetPurchaseOrderRowsReportExportViewModel(PurchaseOrderRows));

            WindowsManager.OpenWindowDialog(exportFrm, Window, "EXPORT EXCEL");
        }

        public override bool CanExportCrystal()
        {
            // Reading CrystalTemplates here runs the one-time file check, so the Crystal command
            // is enabled only if at least one template file existed then.
            return CrystalTemplates.Any();
        }

        public override async void ExportCrystal()
        {
            // A null or empty path from GetCrystalTemplatePath means no viewer is opened.
            var crystalTemplatePath = await GetCrystalTemplatePath();

            if (!string.IsNullOrEmpty(crystalTemplatePath))
            {
                // The viewer receives the filter values rather than the loaded lines, so what it
                // shows does not depend on DetailsMode or on whether CreateReport has run.
                var crystalViewer = new CorrugatedSheetPurchaseOrderRowsReportCrystalViewerViewModel(crystalTemplatePath, SupplierId, StartDate, EndDate, DeliveryStartDate, DeliveryEndDate);

                var crystalViewerWindow = new CrystalViewerWindow(crystalViewer) { SizeToContent = SizeToContent.Manual, WindowStartupLocation = WindowStartupLocation.CenterScreen, WindowState = WindowState.Maximized };

                WindowsManager.OpenWindow(crystalViewerWindow, "Crystals.PurchaseOrderRowsReport.Description");
            }
        }

        #region Querying

        private List<Expression<Func<PurchaseOrderRow, bool>>> _getWhereExpressions(ErpDatabaseContainer dbContext)
        {
            var corrugatedSheet = ProductGroupProductTypes.CorrugatedSheet;

            List<Expression<Func<PurchaseOrderRow, bool>>> whereExpressions = new List<Expression<Func<PurchaseOrderRow, bool>>>();

            // Rows that are not deleted and whose material has the corrugated sheet product type
            // are always required; every condition below is optional.
            whereExpressions.Add(x => !x.IsDeleted);
            whereExpressions.Add(x => x.Product.ProductGroup.Material.ProductTypeId == corrugatedSheet);

            // The supplier condition is added only when IsNullOrZero is false for SupplierId.
            if (SupplierId.IsNullOrZero() == false)
            {
                whereExpressions.Add(x => x.PurchaseOrder.SupplierId == SupplierId);
            }

            // Each date bound is added only if it is set and the other bound does not contradict
            // it. The setters already prevent inverted ranges, so each bound that is set becomes
            // one condition, and a bound that is missing leaves that side open.
            if (StartDate.HasValue && (!EndDate.HasValue || StartDate <= EndDate))
            {
                whereExpressions.Add(x => x.PurchaseOrder.DocumentDate >= StartDate);
            }

            if (EndDate.HasValue && (!StartDate.HasValue || EndDate >= StartDate))
            {
                whereExpressions.Add(x => x.PurchaseOrder.DocumentDate <= EndDate);
            }

            // Delivery bounds filter the row's own DeliveryDate, while the bounds above filter the
            // purchase order's DocumentDate.
            if (DeliveryStartDate.HasValue && (!DeliveryEndDate.HasValue || DeliveryStartDate <= DeliveryEndDate))
            {
                whereExpressions.Add(x => x.DeliveryDate >= DeliveryStartDate);
            }

            if (DeliveryEndDate.HasValue && (!DeliveryStartDate.HasValue || DeliveryEndDate >= DeliveryStartDate))
            {
                whereExpressions.Add(x => x.DeliveryDate <= DeliveryEndDate);
            }

            return whereExpressions;
        }

        private IQueryable<PurchaseOrderRow> _getQuery(ErpDatabaseContainer dbContext)
        {
            var whereExpressions = _getWhereExpressions(dbContext);

            // These Include paths load the listed related entities in the same query as the rows.
            List<string> defaultIncludes = new List<string>()
            {
                "PurchaseOrder.Supplier.City.Province",
                "PurchaseOrder.TransportType",
                "PurchaseOrder.CarriageType",
                "PurchaseOrder.PaymentMethod",
                "PurchaseOrder.Deadline",
                "PurchaseOrder.Deposit.City",
                "PurchaseOrder.PurchaseOrderReason",
                "Product",
                "Product.ProductGroup",
                "ProductCategory",
                "ProductionOrderRow.Order.Customer"
            };

            IQueryable<PurchaseOrderRow> query = dbContext.PurchaseOrderRows;

            foreach (string defaultInclude in defaultIncludes)
            {
                query = query.Include(defaultInclude);
            }

            // Successive Where calls are combined with AND; nothing runs against the database
            // until the caller enumerates the query.
            foreach (Expression<Func<PurchaseOrderRow, bool>> whereExpression in whereExpressions)
            {
                query = query.Where(whereExpression);
            }

            return query;
        }

        #endregion
    }
}
