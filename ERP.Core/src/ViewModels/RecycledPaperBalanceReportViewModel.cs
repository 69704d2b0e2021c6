/*
 * Backs a recycled paper balance report. Nullable filters for supplier, customer, product and a
 * date range, plus a multi-select of paper types, are written into the report's SQL text by
 * GetCustomQuery and passed to a Crystal viewer by ExportCrystal. The supplier, customer and
 * product search lists are built lazily with CanAddPermission off, and the product list is limited
 * to finished goods and paper rolls. The date setters clear a value that would put the start after
 * the end. ValidateFilter always passes, so whether Crystal export is offered depends only on the
 * template file being present.
 */
using ERP.Core.DynaReports.RecycledPaperBalanceReport;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.PaperTypes;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database.DynaSearchs;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    public class RecycledPaperBalanceReportViewModel : BaseDynaReportViewModel
    {
        #region View Models
     
        // Suppliers
        private SuppliersDynaSearchListViewModel _suppliersDynaSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersDynaSearchListViewModel
        {
            get
            {
                if (_suppliersDynaSearchListViewModel == null)
                {
                    // Built on first access with CanAddPermission switched off; the customer and
                    // product lists below follow the same pattern.
                    _suppliersDynaSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersDynaSearchListViewModel.CanAddPermission = false;
                }
   
                return _suppliersDynaSearchListViewModel;
            }
        }

        // Customers
        private CustomersDynaSearchListViewModel _customersDynaSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersDynaSearchListViewModel
        {
            get
            {
                if (_customersDynaSearchListViewModel == null)
                {
                    _customersDynaSearchListViewModel = new CustomersDynaSearchListViewModel(Window);
                    _customersDynaSearchListViewModel.CanAddPermission = false;
                }
     
                return _customersDynaSearchListViewModel;
            }
        }

        // Products
        private ProductsDynaSearchListViewModel _productsDynaSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsDynaSearchListViewModel == null)
                {
                    _productsDynaSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    _productsDynaSearchListViewModel.CanAddPermission = false;
                    // Only products of type FinishedGood or PaperRoll are offered for the
                    // ProductId filter.
                    _productsDynaSearchListViewModel.DefaultWhereExpressions.Add(x =>
                        x.ProductTypeId == ProductGroupProductTypes.FinishedGood ||
                        x.ProductTypeId == ProductGroupProductTypes.PaperRoll);
                }

                return _productsDynaSearchListViewModel;
            }
        }

        // Paper Type
        private PaperTypeSelectionViewModel _paperTypeSelectionViewModel;
        public PaperTypeSelectionViewModel PaperTypeSelectionViewModel
        {
            get
            {
                // Created once with the paper type label from resources. Its SelectedIds feed both
                // GetCustomQuery and ExportCrystal.
                _paperTypeSelectionViewModel ??= new PaperTypeSelectionViewModel(Properties.Resources.EntityTypes_PaperType_Label);
                return _paperTypeSelectionViewModel;
            }
        }

        #endregion

        #region Search Properties

        // Search Property
        private DateTime? _startDate = null;
        public DateTime? StartDate
        {
            get => _startDate;
            // An out-of-range value clears the start date instead of being ignored. A value later
            // than EndDate becomes null, and null stays null, while any value is kept when EndDate
            // is null. Example: with EndDate on the 10th, setting the 15th leaves StartDate empty.
            set
            {
                // Alan aralığı bitiş tarihinden ileri tarih yapılmaz
                _startDate = EndDate is { } && value <= EndDate || EndDate is null ? value : (DateTime?)null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        // Search Property
        private DateTime? _endDate = null;
        public DateTime? EndDate
        {
            get => _endDate;
            // Same rule from the other side: an end earlier than StartDate is replaced by null.
            set
            {
                // Alan aralığı Başlangıç tarihinden geri tarih yapılmaz
                _endDate = StartDate is { } && value >= StartDate || StartDate is null ? value : (DateTime?) null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        // Search Property
        private int? _supplierId = null;
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }

        // Search Property
        private int? _customerId = null;
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        // Search Property
        private int? _productId = null;
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Both dates start empty, so with no input the date placeholders in the query stay NULL.
        /// </summary>
        public RecycledPaperBalanceReportViewModel(string dynaReportName) : base(dynaReportName)
        {


        }

        #endregion
      
        // Custom Query
        public override string GetCustomQuery(string query)
        {
            // Each placeholder found in the query text is rewritten. StringBuilder.Replace changes
            // every occurrence and leaves the text unchanged when the placeholder is missing.
            var newQuery = new StringBuilder();
            newQuery.AppendLine(query);

            // Insert PaperTypeIds
            if (PaperTypeSelectionViewModel.SelectedIds.Any())
            {
                // The template holds a commented-out insert, and replacing it uncomments the line
                // and fills the table variable. Example: SelectedIds 3 and 7 give INSERT INTO
                // @PaperTypeIds(Id) VALUES (3), (7). With nothing selected the line stays a
                // comment.
                var ids = new List<string>();
                foreach (var id in PaperTypeSelectionViewModel.SelectedIds)
                {
                    ids.Add("(" + id + ")");
                }

                newQuery.Replace("--INSERT INTO @PaperTypeIds(Id) VALUES ()", "INSERT INTO @PaperTypeIds(Id) VALUES " + string.Join(", ", ids));
            }


            // Dates go out as dd-MM-yyyy text read by SQL Server CONVERT style 105, and this
            // branch runs only when the date is set.
            if (StartDate != null)
                newQuery.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))  + "', 105)");

            if (EndDate != null)
                newQuery.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd/MM/yyyy"))  + "', 105)");

            // These patterns lack the SET prefix, so they match @CustomerId = NULL wherever it
            // appears in the text, not only on a SET line. An id for which IsNullOrZero holds
            // leaves the placeholder, and the parameter stays NULL.
            if (!CustomerId.IsNullOrZero())
                newQuery.Replace("@CustomerId = NULL", "@CustomerId = " + CustomerId);

            if (!SupplierId.IsNullOrZero())
                newQuery.Replace("@SupplierId = NULL", "@SupplierId = " + SupplierId);

            if (!ProductId.IsNullOrZero())
                newQuery.Replace("@ProductId = NULL", "@ProductId = " + ProductId);


            return newQuery.ToString();
        }

        #region Crystal Report

        #region Crystal Export

        public override bool CanExportCrystal()
        {
            // The template must sit in a RecycledPaperBalanceReport subfolder of the client
            // Crystal templates folder. No filter check follows, in line with ValidateFilter
            // returning true.
            var crystalTemplatePath = DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\" + @"RecycledPaperBalanceReport\RecycledPaperBalanceReportCrystal.rpt";
            if (!ZlpIOHelper.FileExists(crystalTemplatePath))
                return false;

            return true;
        }

        public override async void ExportCrystal()
        {
            // get crystal template
            var crystalTemplatePath = await GetCrystalTemplatePath();
            // A null or empty path from GetCrystalTemplatePath ends the export without opening a
            // window.
            if (string.IsNullOrEmpty(crystalTemplatePath))
                return;

            // The viewer gets the resolved template path, the selected paper type ids and the raw
            // nullable filter values, not the SQL text from GetCustomQuery.
            RecycledPaperBalanceReportCrystalViewerViewModel crystalViewModel = new RecycledPaperBalanceReportCrystalViewerViewModel(crystalTemplatePath, 
                                                                                                                                      PaperTypeSelectionViewModel.SelectedIds,
                                                                                                                                      customerId: CustomerId,
                                                                                                                                      supplierId: SupplierId,
                                                                                                                                      startDate: StartDate,
                                                                                                                                      endDate: EndDate,
                                                                                                                                      productId: ProductId);
            
            // The viewer opens maximized and centred on screen.
            WindowsManager.OpenWindow(new CrystalViewerWindow(crystalViewModel)
                                                                 {
                                                                     SizeToContent = SizeToContent.Manual,
                                                                     WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                                                     WindowState = WindowState.Maximized
                                                                 }, "Views.MainWindow.Menu.Items.RecycledPaperBalanceReport.Text");
        }

        #endregion

        #region  Validator

        public override bool ValidateFilter()
        {
            // No filter is required for this report, so any combination passes, including an empty
            // one.
            return true;
        }

        #endregion

        #endregion
    }
}
