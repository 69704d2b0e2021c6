/*
 * Holds the filter for a fiscal movements register report. A product is chosen through a lazily
 * created group, category and product selector, and a date range defaults to the last month up to
 * today. Before the report runs, the NULL defaults for the product and date variables in its SQL
 * text are replaced with the chosen values. Validation requires a product, Crystal export is
 * reported unavailable, and disposal releases the selector.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Domain.Utilities.MathExtensions;
    using System;
    using System.Text;

    public class FiscalMovementsRegisterReportViewModel : BaseDynaReportViewModel
    {
        #region private properties

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;

        #endregion

        #region Properties

        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                // The selector is created on first access. It reads and writes the three ids
                // through these lambdas, so a null id reads as 0 and a choice made in it lands in
                // these properties.
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        (value) => ProductGroupId = value,
                        () => ProductGroupId ?? 0,
                        (value) => ProductCategoryId = value,
                        () => ProductCategoryId ?? 0,
                        (value) => ProductId = value,
                        () => ProductId ?? 0,
                        false,
                        true,
                        true,
                        true
                    );
                }

                return _productGroupsProductCategoriesViewModel;
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId { get => _productGroupId; set { _productGroupId = value; NotifyPropertyChanged(); } }

        private int? _productCategoryId;
        public int? ProductCategoryId { get => _productCategoryId; set { _productCategoryId = value; NotifyPropertyChanged(); } }

        private int? _productId;
        public int? ProductId { get => _productId; set { _productId = value; NotifyPropertyChanged(); } }

        private DateTime? _startDate = DateTime.Today.AddMonths(-1);
        public DateTime? StartDate
        {
            get => _startDate;
            set
            {
                // A start later than the current end is dropped, and so is a null start while an
                // end exists. Either way the notification still fires, so listeners re-read the
                // unchanged value.
                if (EndDate == null || (EndDate != null && value <= EndDate))
                {
                    _startDate = value;
                }

                NotifyPropertyChanged();
            }
        }

        private DateTime? _endDate = DateTime.Today;
        public DateTime? EndDate
        {
            get => _endDate;
            set
            {
                // This mirrors the start rule: an end earlier than the start, or a null end while
                // a start exists, is ignored.
                if (StartDate == null || (StartDate != null && value >= StartDate))
                {
                    _endDate = value;
                }

                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Builders

        public FiscalMovementsRegisterReportViewModel(string dynareportName) : base(dynareportName) { }

        #endregion

        #region Methods

        public override string GetCustomQuery(string query)
        {
            StringBuilder customSql = new StringBuilder();
            customSql.AppendLine(query);

            // ProductId
            if (!ProductId.IsNullOrZero())
                customSql.Replace("@ProductId = NULL", $"@ProductId = {ProductId.ToString()}");

            // StartDate
            if (StartDate != null)
                customSql.Replace("SET @StartDate = NULL", $"SET @StartDate = CONVERT(datetime, '{(StartDate)?.ToString("dd-MM-yyyy")}', 105)");

            // EndDate
            if (EndDate != null)
                customSql.Replace("SET @EndDate = NULL", $"SET @EndDate = CONVERT(datetime, '{(EndDate)?.ToString("dd-MM-yyyy")}', 105)");

            return customSql.ToString();
        }

        public override bool CanExportCrystal()
        {
            // The Crystal export is reported as unavailable for this report, and ExportCrystal
            // below has an empty body.
            return false;
        }

        public async override void ExportCrystal()
        {
        }

        #region Validation

        public override bool ValidateFilter()
        {
            // The validator is created on first use and reused, and it is assigned before
            // base.Validate runs.
            if (Validator == null)
                Validator = new FiscalMovementsRegisterReportValidator();
            return base.Validate();
        }

        #endregion

        #endregion

        #region IDisposable

        private bool disposedValue;

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call. The flag guards only the release of the selector,
            // so a repeated call does not dispose it twice.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // The field is tested rather than the property, so disposal never creates a
                    // selector just to dispose it.
                    if (_productGroupsProductCategoriesViewModel != null)
                    {
                        ProductGroupsProductCategoriesViewModel.Dispose();
                        _productGroupsProductCategoriesViewModel = null;
                    }

                }

                disposedValue = true;
            }
        }

        #endregion   

    }
}
