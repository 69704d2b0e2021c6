/*
 * Collects the parameters for a dynamic outbound product transactions report: a product, picked
 * from a search list limited to folding carton products, and an optional date range.
 * GetCustomQuery writes these values into the report's SQL text by replacing fixed NULL
 * assignments. Crystal export is disabled and the filter always passes validation.
 */
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Text;

namespace ERP.Core.ViewModels
{
    public class OutboundProductTransactionsReportVALVONIAViewModel : BaseDynaReportViewModel
    {
        #region ViewModels
        private ERP.Core.ViewModels.ProductsView.ProductsDynaSearchListViewModel _productsSearchViewModel;
        public ProductsDynaSearchListViewModel ProductsDynaSearchListViewModel
        {
            get
            {
                if (_productsSearchViewModel == null)
                {
                    var foldingCartonId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FoldingCarton;

                    _productsSearchViewModel = new ProductsDynaSearchListViewModel(Window);
                    // Every search made through this list only returns products whose type is
                    // folding carton.
                    _productsSearchViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == foldingCartonId);
                }
                return _productsSearchViewModel;
            }
        }
        #endregion

        #region Properties
        private int? _productId;
        public int? ProductId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }


        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // Keeps the range ordered. A start date later than the current end date is stored
                // as null rather than kept; for example, with the end date on day 10, setting the
                // start date to day 12 leaves it null.
                _startDate = (value == null || EndDate == null || value <= EndDate) ? value : null;
                NotifyPropertyChanged(nameof(StartDate));
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // Mirrors the StartDate rule: an end date earlier than the current start date is
                // stored as null.
                _endDate = (value == null || StartDate == null || value >= StartDate) ? value : null;
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        #endregion

        #region Constructors
        public OutboundProductTransactionsReportVALVONIAViewModel(string dynaReportName) : base(dynaReportName)
        { }
        #endregion

        #region Overrides
        public override string GetCustomQuery(string query)
        {
            var queryStringBuilder = new StringBuilder();
            queryStringBuilder.AppendLine(query);

            // A product id that is null or 0 leaves the product parameter NULL, so the report is
            // not limited to one product.
            if (ProductId.IsNullOrZero() == false)
            {
                queryStringBuilder.Replace("@ProductId = NULL", "@ProductId = " + ProductId);
            }
            if (StartDate != null)
            {
                // The dd-MM-yyyy text matches SQL Server CONVERT style 105, so 5 March becomes
                // '05-03-' followed by the year. Only the date part is sent, and the time of day
                // is dropped.
                var sqlDataTimeStartDate = $"CONVERT(datetime, '{StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")}', 105)";
                queryStringBuilder.Replace("SET @StartDate = NULL", "SET @StartDate = " + sqlDataTimeStartDate);
            }
            if (EndDate != null)
            {
                var sqlDataTimeEndDate = $"CONVERT(datetime, '{EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")}', 105)";
                queryStringBuilder.Replace("SET @EndDate = NULL", "SET @EndDate = " + sqlDataTimeEndDate);
            }

            return queryStringBuilder.ToString();
        }

        /// <summary>
        /// Crystal export is turned off for this report, and ExportCrystal below does nothing.
        /// </summary>
        public override bool CanExportCrystal()
        {
            return false;
        }
        public override async void ExportCrystal()
        {
        }

        /// <summary>
        /// No filter value is required, so the report can run with every parameter left NULL.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion
    }
}
