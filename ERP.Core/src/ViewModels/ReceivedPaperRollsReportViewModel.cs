/*
 * Backs a received paper rolls report. Search properties hold the filter: product group, category,
 * product, supplier, deposit, paper type and a date range. GetCustomQuery writes those values into
 * the report's SQL text, and the Crystal export opens a viewer window with the same values.
 * Product group, category and product are set through a shared selection view model via delegates,
 * while suppliers, deposits and paper types come from lazy child lists or a cached dictionary.
 * Export is offered only when the template file exists and ValidateFilter passes, and Dispose
 * releases the child view models that were created.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.DynaDeposits;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using ERP.Core.DynaReports.ReceivedPaperRollsReport;
using System.Windows;
using ERP.Core.Models;
using ZetaLongPaths;
using ERP.Domain.Components.Exporter;

namespace ERP.Core.ViewModels
{
    public class ReceivedPaperRollsReportViewModel : BaseDynaReportViewModel
    {
        #region View Models

        // Product Group Combobox ViewModel
        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The selection view model reads and writes this view model's ids only through
                    // these delegates. A choice made there lands in ProductGroupId,
                    // ProductCategoryId or ProductId and raises their change notifications, and
                    // the getters hand it 0 while an id is null.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(setProductGroupId: (value) => { ProductGroupId = value; },
                                                                                                           getProductGroupId: () => ProductGroupId.GetValueOrDefault(),
                                                                                                           setProductCategoryId: (value) => { ProductCategoryId = value; },
                                                                                                           getProductCategoryId: () => ProductCategoryId.GetValueOrDefault(),
                                                                                                           setProductId: (value) => { ProductId = value; },
                                                                                                           getProductId: () => ProductId.GetValueOrDefault());
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        // Suppliers
        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if(_suppliersSearchListViewModel == null)
                {
                    // Created on first access with the report's window; the deposits list below
                    // follows the same pattern.
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        // Deposits
        private DepositsDynaSearchListViewModel _depositsSearchListViewModel;
        public DepositsDynaSearchListViewModel DepositsSearchListViewModel
        {
            get
            {
                if (_depositsSearchListViewModel == null)
                {
                    _depositsSearchListViewModel = new DepositsDynaSearchListViewModel(Window);
                }

                return _depositsSearchListViewModel;
            }
        }

        // Paper Type Combo Box
        Dictionary<int, string> _paperTypeComboItems;
        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                if (_paperTypeComboItems == null)
                {
                    using (PaperTypeModel paperTypeModel = new PaperTypeModel())
                    {
                        // Cached after the first read: non-deleted paper types keyed by Id, with
                        // Code as display text, used to choose PaperTypeId.
                        _paperTypeComboItems = paperTypeModel.GetEntities(x => !x.IsDeleted)
                                               .Select(x => new { Key = x.Id, Value = x.Code })
                                               .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _paperTypeComboItems;
            }
        }

        #endregion

        #region Search Property

        // Search Property
        private int? _productGroupId = null;
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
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

        // Search Property
        private int? _productCategoryId = null;
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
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
        private int? _depositId = null;
        public int? DepositId
        {
            get => _depositId;
            set
            {
                _depositId = value;
                NotifyPropertyChanged(nameof(DepositId));
            }
        }

        // Search Property
        private int? _paperTypeId = null;
        public int? PaperTypeId
        {
            get => _paperTypeId;
            set
            {
                _paperTypeId = value;
                NotifyPropertyChanged(nameof(PaperTypeId));
            }
        }

        // Search Property
        private DateTime? _startDate = DateTime.Today.AddMonths(-1);
        /// <summary>
        /// Defaults to one month before today; the field initializer bypasses the range check in
        /// the setter.
        /// </summary>
        public DateTime? StartDate
        {
            get => _startDate;
            // A value later than EndDate is ignored and the previous start date stays, yet the
            // change is still announced, so the bound control reads the kept value back. A null
            // value is also ignored while EndDate is set, because a lifted comparison with null is
            // false. Example: with EndDate on the 10th, picking the 15th keeps the old start.
            set
            {
                // Alan aralığı bitiş tarihinden ileri tarih yapılmaz
                if(EndDate == null || EndDate != null && value <= EndDate)
                    _startDate = value;

                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        // Search Property
        private DateTime? _endDate = DateTime.Today;
        /// <summary>
        /// Defaults to today, so the initial range covers the last month.
        /// </summary>
        public DateTime? EndDate
        {
            get => _endDate;
            // Mirror of the StartDate rule: an end before StartDate, or null while StartDate is
            // set, is ignored and the kept value is announced again.
            set
            {
                // Alan aralığı Başlangıç tarihinden geri tarih yapılmaz
                if (StartDate == null || StartDate != null && value >= StartDate)
                    _endDate = value;

                NotifyPropertyChanged(nameof(EndDate));
            }
        }

        #endregion

        // Custom Query
        public override string GetCustomQuery(string query)
        {
            // The query text carries placeholder lines such as SET @SupplierId = NULL, and each
            // one found is rewritten with the filter value. StringBuilder.Replace changes every
            // occurrence and does nothing when the text is absent. An id for which IsNullOrZero
            // holds leaves its placeholder, so that parameter stays NULL. Example: SupplierId 42
            // turns the line into SET @SupplierId = 42.
            var newQuery = new StringBuilder();
            newQuery.AppendLine(query);

            if (!SupplierId.IsNullOrZero())
                newQuery.Replace("SET @SupplierId = NULL", "SET @SupplierId = " + SupplierId);

            if (!DepositId.IsNullOrZero())
                newQuery.Replace("SET @DepositId = NULL", "SET @DepositId = " + DepositId);

            if (!ProductGroupId.IsNullOrZero())
                newQuery.Replace("SET @ProductGroupId = NULL", "SET @ProductGroupId = " + ProductGroupId);

            if (!ProductId.IsNullOrZero())
                newQuery.Replace("SET @ProductId = NULL", "SET @ProductId = " + ProductId);

            if (!ProductCategoryId.IsNullOrZero())
                newQuery.Replace("SET @ProductCategoryId = NULL", "SET @ProductCategoryId = " + ProductCategoryId);

            if (!PaperTypeId.IsNullOrZero())
                newQuery.Replace("SET @PaperTypeId = NULL", "SET @PaperTypeId = " + PaperTypeId);

            // Dates are written as dd-MM-yyyy text and read back by SQL Server CONVERT style 105,
            // which expects that day-month-year form. The format has no time part, so only the day
            // is sent.
            if (StartDate != null)
                newQuery.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" + StartDate?.ToString("dd-MM-yyyy") + "', 105)");

            if (EndDate != null)
                newQuery.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" + EndDate?.ToString("dd-MM-yyyy") + "', 105)");

            return newQuery.ToString();
        }


        #region Crystal Report

        #region Crystal Export

        public override bool CanExportCrystal()
        {
            // The template sits in a ReceivedPaperRollsReport subfolder of the client Crystal
            // templates folder. Without that file, export is refused before any filter check.
            var crystalTemplatePath = DynaAssetsManager.GetClientCrystalTemplatesPath() + @"\" + @"ReceivedPaperRollsReport\ReceivedPaperRollsReportCrystal.rpt";
            if (!ZlpIOHelper.FileExists(crystalTemplatePath))
                return false;

            return ValidateFilter();
        }

        public override async void ExportCrystal()
        {
            // The viewer view model gets the current filter values, nullable ids and dates as they
            // stand, not the SQL text produced by GetCustomQuery.
            ReceivedPaperRollsReportCrystalViewerViewModel crystalViewModel = new ReceivedPaperRollsReportCrystalViewerViewModel(supplierId: SupplierId,
                                                                                                                                 depositId: DepositId,
                                                                                                                                 productGroupId: ProductGroupId,
                                                                                                                                 productId: ProductId,
                                                                                                                                 productCategoryId: ProductCategoryId,
                                                                                                                                 paperTypeId: PaperTypeId,
                                                                                                                                 startDate: StartDate,
                                                                                                                                 endDate: EndDate);

            // Manual sizing together with the maximized state makes the viewer fill the screen
            // instead of sizing to its content.
            WindowsManager.OpenWindow(new CrystalViewerWindow(crystalViewModel)
                                                                 {
                                                                     SizeToContent = SizeToContent.Manual,
                                                                     WindowStartupLocation = WindowStartupLocation.CenterScreen,
                                                                     WindowState = WindowState.Maximized
                                                                 }, "Crystals.ReceivedPaperRollsReport.Description");
        }

        #endregion

        #region  Validator

        public override bool ValidateFilter()
        {
            // The validator is created on first use and then kept. It declares no rules of its
            // own, so the outcome comes from base.Validate.
            Validator ??= new ReceivedPaperRollReportViewModelValidator();
            return base.Validate();
        }

        #endregion

        #endregion

        #region Dispose

        #region Dispose Pattern

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first. Each field is checked for null before its property is
            // read, so the getters return the existing instance and no new child is created during
            // disposal. The fields are then cleared, and disposedValue stops a second pass.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposes
                    if (_productGroupsProductCategoriesViewModel != null)
                    {
                        ProductGroupsProductCategoriesViewModel.Dispose();
                        _productGroupsProductCategoriesViewModel = null;
                    }

                    if (_suppliersSearchListViewModel != null)
                    {
                        SuppliersSearchListViewModel.Dispose();
                        _suppliersSearchListViewModel = null;
                    }

                    if (_depositsSearchListViewModel != null)
                    {
                        DepositsSearchListViewModel.Dispose();
                        _depositsSearchListViewModel = null;
                    }
                }
                disposedValue = true;
            }
        }

        #endregion

        #endregion

        #region Constructor

        /// <summary>
        /// Only the report name goes to the base; the filter starts with the one-month date range
        /// and no ids.
        /// </summary>
        public ReceivedPaperRollsReportViewModel(string dynareportName) : base(dynareportName)
        {
        }

        #endregion
    }

    /// <summary>
    /// Assigned in ValidateFilter; its constructor adds no rules.
    /// </summary>
    public class ReceivedPaperRollReportViewModelValidator : FluentValidation.AbstractValidator<BaseDynaReportViewModel>
    {
        public ReceivedPaperRollReportViewModelValidator()
        {

        }
    }
}
