/*
 * Holds the filter state for a product list and turns it into LINQ predicates over ProductItem.
 * FilterableFields is built once, on first read. Text entries match MixedFilterString with
 * Contains. Id entries pair a guard lambda with a predicate, so each applies only when its id is
 * set. Every expression reads the view model's properties when it is evaluated, not when it is
 * built, so setters only store values and raise change notifications. The dimension entry ANDs
 * three tolerance ranges through LinqKit, and CleanUpProperties puts every criterion back to its
 * initial state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.ProductsView;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using LinqKit;


namespace ERP.Core.ViewModels.ProductsView
{
    public class ProductsViewFilterViewModel : BaseViewFilterViewModel<ProductItem>
    {
        private List<FilterableViewField<ProductItem>> _filterableFields;
        private UserControl _advancedFilter;
        private int? _customerId;
        private int? _supplierId;
        private int? _productGroupId;
        private int? _productCategoryId;
        private int? _productStatusId;
        private int? _depositLocationId;
        private int? _dimension1;
        private int? _dimension2;
        private int? _dimension3;
        public override List<FilterableViewField<ProductItem>> FilterableFields
        {
            get
            {
                // The list is cached after the first build. Later property changes still take
                // effect, because the lambdas capture this instance and read its properties on
                // each evaluation.
                if (_filterableFields == null)
                {
                    ProductFilterModel productsView = new ProductFilterModel(null);
                    // In the id-based entries, the leading lambda uses IsNullOrZero to tell
                    // whether that filter is in use. The second lambda is the predicate that
                    // compares the product against the selected id.
                    _filterableFields = new List<FilterableViewField<ProductItem>>()
                    {
                        new FilterableViewField<ProductItem>(product => product.ProductCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                        new FilterableViewField<ProductItem>(product => product.ProductExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                        new FilterableViewField<ProductItem>(product => product.ProductDescription1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true),
                        new FilterableViewField<ProductItem>(product => product.ProductDescription2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")),
                        new FilterableViewField<ProductItem>(product => product.ProductDescription3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")),
                        new FilterableViewField<ProductItem>(product => product.ProductDimensions.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label")),
                        new FilterableViewField<ProductItem>(product => product.ProductGrammage.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Grammage.Label")),
                        new FilterableViewField<ProductItem>(product => product.CustomerReference.ToString().Contains(MixedFilterString), App.Resources.GetByKey("Entities.SalesOrder.Properties.CustomerReference.Label")),
                        new FilterableViewField<ProductItem>(() => !CustomerId.IsNullOrZero(), product => product.CustomerIds.Contains(CustomerId.Value.ToString()), App.Resources.GetByKey("Entities.Default.Properties.Customer.Label")),
                        new FilterableViewField<ProductItem>(() => !SupplierId.IsNullOrZero(), product => product.SupplierIds.Contains(SupplierId.Value.ToString()), App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label")),
                        new FilterableViewField<ProductItem>(() => !ProductGroupId.IsNullOrZero(), product => product.ProductGroupId == ProductGroupId, App.Resources.GetByKey("Entities.Product.Properties.ProductGroup.Label")),
                        new FilterableViewField<ProductItem>(() => !ProductCategoryId.IsNullOrZero(), product => product.ProductCategoryId == ProductCategoryId, App.Resources.GetByKey("Entities.Product.Properties.CommodityCategory.Label")),
                        new FilterableViewField<ProductItem>(() => !ProductStatusId.IsNullOrZero(), product => product.StatusId == ProductStatusId, App.Resources.GetByKey("Entities.Products.Properties.ProductStatus.Label"), true),
                        new FilterableViewField<ProductItem>(() => !DepositLocationId.IsNullOrZero(), product => product.DepositLocationId == DepositLocationId, App.Resources.GetByKey("Entities.DepositLocation.Properties.DepositLocation.Label")),
                        new FilterableViewField<ProductItem>(GetDimensionsExpression(), App.Resources.GetByKey("AdvancedFilter.Default.FinderByDimensions.Label"), false, true),

                    };
                }
                return _filterableFields;
            }
        }

        public override UserControl AdvancedFilter
        {
            get
            {
                // The control is created once and given this instance, so it edits the same
                // properties the predicates read.
                if (_advancedFilter == null)
                {
                    _advancedFilter = new ProductsViewAdvancedFilter(this);
                }


                return _advancedFilter;
            }
        }
        /// <summary>
        /// Starts from a predicate that accepts every product and ANDs the dimension predicate onto
        /// it, so the result is equivalent to the dimension predicate alone.
        /// </summary>
        public Expression<Func<ProductItem, bool>> GetDimensionsExpression()
        {
            Expression<Func<ProductItem, bool>> expression = (productItem) => true;

            expression = expression.And(_getProductDimensionsExpression());
            return expression;
        }

        private Expression<Func<ProductItem, bool>> _getProductDimensionsExpression()
        {
            // A null target accepts any product. Otherwise the product's dimension must lie within
            // plus or minus Tollerance percent of the target, in integer arithmetic. For example,
            // 200 with 5 gives 200*5/100 = 10, so the range is 190 to 210. For 15 with 5, 75/100
            // truncates to 0, so only an exact 15 matches.
            Expression<Func<ProductItem, bool>> dimension1Expression = (product) => Dimension1 == null
                    || (product.ProductDimension1 >= Dimension1 - (Dimension1 * Tollerance / 100)
                        && product.ProductDimension1 <= Dimension1 + (Dimension1 * Tollerance / 100));

            Expression<Func<ProductItem, bool>> dimension2Expression = (product) => Dimension2 == null
                    || (product.ProductDimension2 >= Dimension2 - (Dimension2 * Tollerance / 100)
                        && product.ProductDimension2 <= Dimension2 + (Dimension2 * Tollerance / 100));

            Expression<Func<ProductItem, bool>> dimension3Expression = (product) => Dimension3 == null
                    || (product.ProductDimension3 >= Dimension3 - (Dimension3 * Tollerance / 100)
                        && product.ProductDimension3 <= Dimension3 + (Dimension3 * Tollerance / 100));

            // A product must satisfy all three ranges. Dimensions left null add no restriction.
            return dimension1Expression.And(dimension2Expression).And(dimension3Expression);
        }

        /// <summary>
        /// Each id property below only stores its value and notifies. The filter predicates pick up
        /// the new value the next time they are evaluated.
        /// </summary>
        public int? CustomerId
        {
            get => _customerId;
            set
            {
                _customerId = value;
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }
        public int? SupplierId
        {
            get => _supplierId;
            set
            {
                _supplierId = value;
                NotifyPropertyChanged(nameof(SupplierId));
            }
        }
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                _productGroupId = value;
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }
        public int? ProductCategoryId
        {
            get => _productCategoryId;
            set
            {
                _productCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }
        public int? ProductStatusId
        {
            get
            {
                // A null value triggers a database lookup of the status flagged IsDefault.
                // FirstOrDefault yields 0 when no such status exists, and that 0 is cached too, so
                // the query is not repeated. This lazy load does not raise a change notification.
                if (_productStatusId == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int statusId = dbContext.ProductStatus.Where(x => x.IsDefault).Select(x => x.Id).FirstOrDefault();
                        _productStatusId = statusId;
                    }
                }

                return _productStatusId;
            }
            set
            {
                // Setting null, as CleanUpProperties does, does not leave the status filter empty.
                // The next read reloads the default status from the database.
                _productStatusId = value;
                NotifyPropertyChanged(nameof(ProductStatusId));
            }
        }
        public int? DepositLocationId
        {
            get => _depositLocationId;
            set
            {
                _depositLocationId = value;
                NotifyPropertyChanged(nameof(DepositLocationId));
            }
        }

        /// <summary>
        /// Dimension targets are compared against ProductDimension1 to ProductDimension3 in the
        /// range predicates above. Null means that dimension is not filtered.
        /// </summary>
        public int? Dimension1
        {
            get => _dimension1;
            set
            {
                _dimension1 = value;
                NotifyPropertyChanged(nameof(Dimension1));
            }
        }
        public int? Dimension2
        {
            get => _dimension2;
            set
            {
                _dimension2 = value;
                NotifyPropertyChanged(nameof(Dimension2));
            }
        }
        public int? Dimension3
        {
            get => _dimension3;
            set
            {
                _dimension3 = value;
                NotifyPropertyChanged(nameof(Dimension3));
            }
        }
        /// <summary>
        /// The tolerance starts at 0, so the dimension ranges collapse to exact matches until a
        /// percentage is entered.
        /// </summary>
        private int? _tollerance = 0;
        public int? Tollerance
        {
            get => _tollerance;
            set
            {
                // Null is stored as 0. With a null tolerance, lifted int? arithmetic would make
                // the range bounds null. Comparisons against null are false, so any set dimension
                // would then match no product.
                if (value != null)
                    _tollerance = value;
                else
                    _tollerance = 0;

                NotifyPropertyChanged(nameof(Tollerance));
            }
        }
        /// <summary>
        /// Runs the base reset first, then clears each criterion through its setter, so every
        /// change is notified. Tollerance becomes 0 rather than null. ProductStatusId will reload
        /// its default on the next read.
        /// </summary>
        public override void CleanUpProperties()
        {
            base.CleanUpProperties();
            Dimension1 = null;
            Dimension2 = null;
            Dimension3 = null;
            Tollerance = null;

            CustomerId = null;
            SupplierId = null;
            ProductGroupId = null;
            ProductCategoryId = null;
            ProductStatusId = null;
            DepositLocationId = null;
        }

        /// <summary>
        /// The asynchronous filter callback is passed straight to the base class. This constructor
        /// does no other setup.
        /// </summary>
        public ProductsViewFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing needs initializing here, because the field list and the advanced filter control
        /// are created lazily when first read.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
