/*
 * Holds the filters of the paper roll movements report, which are a date range plus an optional
 * product group and product, and turns them into report SQL or a Crystal viewer. The product
 * picker is created on first access and bound to ProductGroupId and ProductId through setter and
 * getter delegates, and both of its lists show only paper roll types. GetCustomQuery rewrites
 * fixed SET statements in the report's SQL text with the current filter values. Crystal export is
 * offered only when the template file exists and ValidateFilter passes, and ExportCrystal then
 * opens a maximized viewer built from the dates and ids.
 */
using System;
using System.Linq.Expressions;
using ERP.Core.DynaReports.PaperRollsMovementsReport;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components.Exporter;
using ERP.Domain.ComboBoxItems;
using ZetaLongPaths;

namespace ERP.Core.ViewModels.DynaReports.PaperRollsMovementsReport
{
    public class PaperRollsMovementsReportViewModel : BaseDynaReportViewModel
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        private DateTime? _startDate;
        private DateTime? _endDate;
       
        private int? _productId;
        private int? _productGroupId;

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The delegates let the picker read and write this view model's ids, and the
                    // product getter turns a null ProductId into 0.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        value => ProductGroupId = value,
                        () => ProductGroupId,
                        null,
                        null,
                        value => ProductId = value,
                        () => ProductId.GetValueOrDefault())
                    {
                    };

                    // The same default condition goes on both search lists, so only paper roll
                    // groups and products can be chosen.
                    var productTypeFilter = ProductGroupProductTypes.PaperRoll;
                    _productGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeFilter);
                    _productGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeFilter);
                }


                return _productGroupsProductCategoriesViewModel;
            }
        }

        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start later than the current end is not rejected by keeping the old value;
                // null is stored instead. For example, with EndDate 31 Aug, setting 1 Sep gives
                // StartDate null. With no end set, any start is kept.
                _startDate = value <= EndDate || EndDate == null ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // This mirrors StartDate: an end earlier than the start stores null. With no start
                // set, any end is kept.
                _endDate = value >= StartDate || StartDate == null ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged("ProductId");
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged("ProductGroupId");
            }
        }

        public PaperRollsMovementsReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }


        /// <summary>
        /// The validator is created once and reused on later calls, and the base Validate then runs
        /// it, which requires both dates.
        /// </summary>
        public override bool ValidateFilter()
        {
            if (Validator == null)
            {
                Validator = new PaperRollsMovementsReportValidator();
            }

            return Validate();
        }


        public override string GetCustomQuery(string query)
        {
            // Replace matches only this exact text, so the report SQL must contain the SET line
            // verbatim or the date is not applied. When a date is null, today's date is written
            // with the dd/MM/yyyy pattern instead.
            query = query.Replace("SET @StartDate = CONVERT(datetime, '01-08-2021', 105)", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");
            query = query.Replace("SET @EndDate = CONVERT(datetime, '31-08-2021', 105)", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy")) + "', 105)");

            // For example, group 12 gives "SET @ProductGroupId = 12", and a null id writes the SQL
            // keyword NULL.
            query = query.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + (ProductGroupId?.ToString() ?? "NULL"));
            query = query.Replace("SET @ProductId = NULL", "SET @ProductId = " + (ProductId?.ToString() ?? "NULL"));

            return query;
        }

        public override bool CanExportCrystal()
        {

            // Any exception from the file check or from validation makes the export unavailable
            // instead of propagating.
            try
            {
                // The template path is built from the client's Crystal templates folder plus this
                // report's subfolder and file name.
                if (!ZlpIOHelper.FileExists(DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\PaperRollsMovementsReport\PaperRollsMovementsReportCrystal.rpt"))
                {
                    return false;
                }

                return ValidateFilter();
            }

            catch (Exception)
            {
            }

            return false;
        }

        public override async void ExportCrystal()
        {
            try
            {
                // StartDate.Value and EndDate.Value throw when a date is null; the surrounding
                // catch shows it, and no viewer opens.
                var paperRollsMovementsReportCrystalViewerViewModel = new PaperRollsMovementsReportCrystalViewerViewModel(StartDate.Value, EndDate.Value, ProductGroupId, ProductId);
                WindowsManager.OpenWindow(new CrystalViewerWindow(paperRollsMovementsReportCrystalViewerViewModel)
                {
                    SizeToContent = System.Windows.SizeToContent.Manual,
                    WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen,
                    WindowState = System.Windows.WindowState.Maximized
                }, "Views.MainWindow.Menu.Items.PalletProductTransactionRows.Text");
            }

            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message);
            }
        }
    }
}
