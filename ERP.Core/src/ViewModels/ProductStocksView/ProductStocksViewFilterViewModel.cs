/*
 * Supplies the filters for the product stock list: a cached list of FilterableViewField predicates
 * over ProductItem, plus nullable ID properties that the advanced filter control is bound to. Text
 * predicates test Contains against MixedFilterString from the base class. ID predicates let every
 * item through while their ID is null and otherwise require a match, so an empty selection filters
 * nothing. The lambdas read the properties when they are evaluated, not when the list is built, so
 * the cached list picks up later changes to the selections. The constructor and CleanUpProperties
 * both set StatusId to the default status.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.Models;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ProductStocksView
{
    /// <summary>
    /// Filter state for the product stock list; the Func&lt;Task&gt; given to the constructor is
    /// the list's rebuild callback.
    /// </summary>
    public class ProductStocksViewFilterViewModel : BaseViewFilterViewModel<ProductItem>
    {
        /// <summary>
        /// Built on first access of FilterableFields and then reused; it is never rebuilt.
        /// </summary>
        private List<FilterableViewField<ProductItem>> _filterableFields;
        private UserControl _advancedFilter;
        /// <summary>
        /// Backing fields for the selection filters; null means that dimension does not restrict
        /// the list.
        /// </summary>
        private int? _customerId;
        private int? _supplierId;
        private int? _productGroupId;
        private int? _productCategoryId;
        private int? _statusId;
        private int? _businessUnitId;
        private int? _productLineId;

        /// <summary>
        /// The first three text fields pass true as their third argument, and so does StatusId;
        /// every ID filter passes true as a fourth argument. Grammage is converted to text before
        /// matching, so typing 80 matches both 80 and 180. For customer and supplier, a product
        /// with no reference items fails once an ID is chosen, because Any over an empty set is
        /// false. The business-unit test reads as (match &amp;&amp; set) || unset, which behaves
        /// the same as the others. A null AdministrativeStock compares false against 0, so that
        /// item fails the administrative-stock test.
        /// </summary>
        public override List<FilterableViewField<ProductItem>> FilterableFields => _filterableFields ??=
            new List<FilterableViewField<ProductItem>>
            {
                new FilterableViewField<ProductItem>(product => product.ProductCode.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableViewField<ProductItem>(product => product.ProductExternalCode.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true),
                new FilterableViewField<ProductItem>(
                    product => product.ProductDescription1.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true),
                new FilterableViewField<ProductItem>(product => product.ProductDescription2.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")),
                new FilterableViewField<ProductItem>(
                    product => product.ProductDescription3.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")),
                new FilterableViewField<ProductItem>(
                    product => product.ProductDimensions.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label")),
                new FilterableViewField<ProductItem>(
                    product => product.ProductGrammage.ToString().Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.Product.Properties.Grammage.Label")),
                new FilterableViewField<ProductItem>(
                    product => product.CustomerReference.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerReference.Label")),
                new FilterableViewField<ProductItem>(
                    product => product.SupplierReference.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.AlarmStocks.Properties.ProductSupplierReference.Label")
                ),
                new FilterableViewField<ProductItem>(
                    product => ProductGroupId == null || ProductGroupId != null &&
                        product.ProductGroupId == ProductGroupId,
                    App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label"), false, true),
                new FilterableViewField<ProductItem>(
                    product => ProductCategoryId == null || ProductCategoryId != null &&
                        product.ProductCategoryId == ProductCategoryId,
                    App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label"), false, true),
                new FilterableViewField<ProductItem>(
                    product => StatusId == null || StatusId != null && product.StatusId == StatusId,
                    App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"), true, true),
                new FilterableViewField<ProductItem>(
                    product => CustomerId == null || CustomerId != null && product.ProductCustomerReferenceItems.Any(x => x.CustomerId != null && x.CustomerId == CustomerId),
                    App.Resources.GetByKey("Entities.Default.Properties.Customer.Label"), false, true),
                new FilterableViewField<ProductItem>(
                    product => SupplierId == null || SupplierId != null && product.ProductSupplierReferenceItems.Any(x => x.SupplierId != null && x.SupplierId == SupplierId),
                    App.Resources.GetByKey("ComboBoxes.CustomerTypes.Items.Supplier"), false, true),
                new FilterableViewField<ProductItem>(
                    product => product.DepositLocationCode.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label")),
                new FilterableViewField<ProductItem>(
                    product => product.AdministrativeStock > (decimal?)0,
                    App.Resources.GetByKey("Entities.Deliveries.Properties.ShowOnlyOnAdministrativeStock.Label"),
                    false, true),
                new FilterableViewField<ProductItem>(
                    product => product.BusinessUnitId == BusinessUnitId &&
                               BusinessUnitId != null ||
                               BusinessUnitId == null,
                    App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"), false, true),
                new FilterableViewField<ProductItem>(product => ProductLineId == null || ProductLineId != null && product.ProductLineId == ProductLineId,
                    App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductLines.Text"), false, true)
            };

        /// <summary>
        /// Created once, on first access. It receives this instance so the control can bind to the
        /// ID properties below.
        /// </summary>
        public override UserControl AdvancedFilter => _advancedFilter ??=
            new UserControls.ProductStocksView.ProductStocksViewAdvancedFilter(this);

        /// <summary>
        /// Every set raises PropertyChanged, even when the value is unchanged, because the setters
        /// do not check for equality. The same applies to each ID property below.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged();
            }
        }

        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged();
            }
        }

        public int? StatusId
        {
            get => _statusId;
            set
            {
                _statusId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Wraps the ID in commas: 12 gives ",12,". A null CustomerId gives ",," because a null
        /// int? turns into an empty string.
        /// </summary>
        public string StringCustomerId => "," + CustomerId.ToString() + ",";

        /// <summary>
        /// Same shape for the supplier: 7 gives ",7,", and null gives ",,".
        /// </summary>
        public string StringSupplierId => "," + SupplierId.ToString() + ",";

        public int? BusinessUnitId
        {
            get => _businessUnitId;
            set
            {
                _businessUnitId = value;
                NotifyPropertyChanged();
            }
        }

        public int? ProductLineId
        {
            get => _productLineId;
            set
            {
                _productLineId = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Passes the rebuild callback to the base class. Starting StatusId at the default status
        /// means the first list load is already narrowed to that status. If TryGetDefaultId yields
        /// null, the status predicate lets every item through.
        /// </summary>
        public ProductStocksViewFilterViewModel(Func<Task> filter) : base(filter)
        {
            StatusId = ProductStatusModel.TryGetDefaultId();
        }

        public override void InitializeViewModel()
        {
        }

        /// <summary>
        /// Clears every selection except status, which goes back to the default, so a reset returns
        /// to the same state as a new instance. Each assignment raises its own change notification.
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();

            CustomerId = null;
            SupplierId = null;
            ProductGroupId = null;
            ProductCategoryId = null;
            BusinessUnitId = null;
            ProductLineId = null;
            StatusId = ProductStatusModel.TryGetDefaultId();
        }
    }
}
