/*
 * Gathers a product group, category, product and date range for a products value report, and
 * writes them into the query's SET placeholders. The group/category/product picker is a child view
 * model that reads and writes this class's properties through getter and setter delegates, rather
 * than holding its own copies. GetCustomQuery replaces every placeholder unconditionally: missing
 * ids become 0 and missing dates become today.
 */
using System;
using System.Text;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class ProductsValueReportViewModel : BaseDynaReportViewModel
    {
        #region ViewModels

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // The constructor receives setter and getter pairs in the order group,
                    // category, product. The closures capture this instance, so a choice made in
                    // the picker lands in ProductGroupId, ProductCategoryId or ProductId and
                    // raises their change notifications.
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        (value) =>
                        {
                            ProductGroupId = value;
                        },
                        () =>
                        {
                            return ProductGroupId;
                        },
                        (value) =>
                        {
                            ProductCategoryId = value;
                        },
                        () =>
                        {
                            return ProductCategoryId;
                        },
                        (value) =>
                        {
                            ProductId = value;
                        },
                        () =>
                        {
                            return ProductId;
                        });
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }
        #endregion ViewModels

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

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get
            {
                return _productCategoryId;
            }
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get
            {
                return _productGroupId;
            }
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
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
                // A start after EndDate is stored as null; the EndDate setter applies the matching
                // check from the other side.
                if (EndDate != null &&
                   value <= EndDate ||
                   EndDate == null)
                {
                    _startDate = value;
                }
                else
                {
                    _startDate = null;
                }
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
                if (StartDate != null &&
                   value >= StartDate ||
                   StartDate == null)
                {
                    _endDate = value;
                }
                else
                {
                    _endDate = null;
                }
                NotifyPropertyChanged(nameof(EndDate));
            }
        }
        #endregion Properties

        #region Constructors

        public ProductsValueReportViewModel(string dynaReportName) : base(dynaReportName)
        {
        }

        #endregion Constructors

        #region Methods
        public override string GetCustomQuery(string query)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(query);
            #region Fields

            // Replacement happens even when the id is null, using 0, which rewrites "= 0" to "= 0"
            // and leaves the template value as it was. With ProductGroupId 3, the line becomes
            // "SET @ProductGroupId = 3".
            sb.Replace("SET @ProductGroupId = 0", "SET @ProductGroupId = " + (ProductGroupId ?? 0));
            sb.Replace("SET @ProductId = 0", "SET @ProductId = " + (ProductId ?? 0));
            sb.Replace("SET @ProductCategoryId = 0", "SET @ProductCategoryId = " + (ProductCategoryId ?? 0));

            // Dates are always filled in: an unset start or end becomes today's date, formatted
            // "dd-MM-yyyy" for CONVERT style 105, so these two SET lines never keep NULL.
            sb.Replace("SET @StartDate = NULL", "SET @StartDate = CONVERT(datetime, '" +
                    (StartDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) +
                    "', 105)");
            sb.Replace("SET @EndDate = NULL", "SET @EndDate = CONVERT(datetime, '" +
                    (EndDate?.ToString("dd-MM-yyyy") ?? DateTime.Today.ToString("dd-MM-yyyy")) +
                    "', 105)");

            #endregion Fields
            return sb.ToString();
        }

        /// <summary>
        /// Any filter combination is accepted, since GetCustomQuery supplies a value for each of
        /// its placeholders.
        /// </summary>
        public override bool ValidateFilter()
        {
            return true;
        }
        #endregion Methods
    }
}
