/*
 * Keeps the monthly values list's criteria in private nullable fields, apart from the wrapped
 * MonthlyValue, so setting a criterion leaves the entity untouched. Every setter stores its value
 * and then raises change notification under the property's own name, so bound filter controls
 * refresh.
 */
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// The criteria of the monthly values list: month, year, product, product group and product
    /// category; null (or 0 for month and year) means the criterion is unset.
    /// </summary>
    public class MonthlyValueFilterModel : BaseFilterModel<MonthlyValue, IGenericTable<ITableField>>
    {
        /// <summary>
        /// A null entity becomes a fresh MonthlyValue, so the base always has one; all criteria
        /// start null.
        /// </summary>
        public MonthlyValueFilterModel(MonthlyValue entity = null) : base(entity ?? new MonthlyValue())
        {
        }

        private int? _month;
        public int? Month
        {
            get => _month;
            // The value is stored as given, with no range check, and notification fires even when
            // it equals the old one.
            set
            {
                _month = value;
                NotifyPropertyChanged(nameof(Month));
            }
        }

        private int? _year;
        public int? Year
        {
            get => _year;
            set
            {
                _year = value;
                NotifyPropertyChanged(nameof(Year));
            }
        }

        private int? _productId;
        public int? ProductId
        {
            get => _productId;
            set
            {
                _productId = value;
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        private int? _productGroupId;
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private int? _productCategoryId;
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }
    }
}
