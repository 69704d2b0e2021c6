/*
 * Coordinates three linked pickers (product category, product group and product) whose values live
 * outside this view model and are reached only through getter and setter delegates given to the
 * constructor. Each id property reads and writes through its delegate pair and yields null when
 * either delegate is missing. The three search lists are built lazily. The group and product lists
 * add query conditions on the current category and group, and each list's AfterAdd selects a
 * record just added. Setting a product looks it up in DbContext and copies its group and category
 * into the other ids. Dispose releases whichever lists were built.
 */
using System;
using System.Linq;
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public partial class ProductGroupsProductCategoriesViewModel : Base.BaseViewModel
    {
        #region Attributes
        private bool _isLinkedProductManaged;
        private bool _isProductCategoryEnabled;
        private bool _isProductGroupEnabled;
        private bool _isProductEnabled;
        private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel;
        private bool _showOnlyNonUdcProductGroups;
        private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        #endregion

        #region Properties

        /// <summary>
        /// An id counts as managed only when both its setter and getter were supplied. The id
        /// properties below check this before touching either delegate, so a missing delegate is
        /// never invoked.
        /// </summary>
        public bool IsProductCategoryManaged => (SetProductCategoryId != null && GetProductCategoryId != null);
        public bool IsProductGroupManaged => (SetProductGroupId != null && GetProductGroupId != null);
        public bool IsProductManaged => (SetProductId != null && GetProductId != null);

        public bool IsLinkedProductManaged
        {
            get => _isLinkedProductManaged;
            set
            {
                _isLinkedProductManaged = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsProductCategoryEnabled
        {
            get => _isProductCategoryEnabled;
            set
            {
                _isProductCategoryEnabled = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsProductGroupEnabled
        {
            get => _isProductGroupEnabled;
            set
            {
                _isProductGroupEnabled = value;
                NotifyPropertyChanged();
            }
        }

        public bool IsProductEnabled
        {
            get => _isProductEnabled;
            set
            {
                _isProductEnabled = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Supplied by the owner of the actual ids. Any of them may be null, in which case the
        /// matching id is unmanaged.
        /// </summary>
        public Action<int?> SetProductGroupId { get; set; }
        public Func<int?> GetProductGroupId { get; set; }
        public Action<int?> SetProductCategoryId { get; set; }
        public Func<int?> GetProductCategoryId { get; set; }
        public Action<int?> SetProductId { get; set; }
        public Func<int?> GetProductId { get; set; }

        public int? ProductGroupId
        {
            // Without management this reads null, which the search-list conditions treat as no
            // restriction.
            get => IsProductGroupManaged ? GetProductGroupId() : null;
            set
            {
                if (IsProductGroupManaged)
                {
                    SetProductGroupId(value);
                }

                // Raised even when not managed, so bindings refresh though nothing was stored.
                NotifyPropertyChanged();
            }
        }

        public int? ProductCategoryId
        {
            get => IsProductCategoryManaged ? GetProductCategoryId() : null;
            set
            {
                if (IsProductCategoryManaged)
                {
                    SetProductCategoryId(value);
                }

                NotifyPropertyChanged();
            }
        }

        public int? ProductId
        {
            get => IsProductManaged ? GetProductId() : null;
            set
            {
                if (IsProductManaged)
                {
                    SetProductId(value);

                    // The id is read back through the getter, not taken from value, so whatever
                    // the owner stored decides whether a lookup happens; null or 0 skips it.
                    if (!(GetProductId().IsNullOrZero()))
                    {
                        // First throws when no undeleted product has this id. ProductId is read
                        // again inside the query through the getter.
                        var producto = DbContext.Products.Where(x => x.Id == ProductId && !x.IsDeleted).First();
                        // These assignments go through the group and category setters, so each
                        // writes via its delegate when managed and raises its own notice. A
                        // product with no category stores 0, which the list conditions treat the
                        // same as null.
                        ProductGroupId = producto.ProductGroupId;
                        ProductCategoryId = producto.ProductCategoryId ?? 0;
                    }
                }
                NotifyPropertyChanged();
            }
        }

        public bool ShowOnlyNonUdcProductGroups
        {
            get => _showOnlyNonUdcProductGroups;
            set
            {
                _showOnlyNonUdcProductGroups = value;
                NotifyPropertyChanged();
            }
        }

        public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    // Created lazily with the current group, or 0 when none, like the products'
                    // list below.
                    _productGroupsSearchListViewModel = new ProductGroupsDynaSearchListViewModel(ProductGroupId ?? 0, Window) { CanAddPermission = true };

                    // Read when the query runs: the groups of the chosen category (none chosen: all),
                    // and only the groups without load units when asked.
                    _productGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => (ProductCategoryId == null || ProductCategoryId == 0 || ProductCategoryId == x.ProductCategoryId));
                    _productGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => !ShowOnlyNonUdcProductGroups || !x.IsUdcHandled);

                    // A record added from the list becomes the current group; a null or 0 id
                    // leaves the selection unchanged.
                    _productGroupsSearchListViewModel.AfterAdd = (insertedId) =>
                                                        {
                                                            if (!((int?)insertedId).IsNullOrZero())
                                                            {
                                                                ProductGroupId = insertedId;
                                                            }
                                                        };
                }

                return _productGroupsSearchListViewModel;
            }

            // Replacing the list skips the lazy setup, so a list set here carries no category
            // condition or AfterAdd from this class.
            set
            {
                _productGroupsSearchListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    // Unlike the group and product lists, no conditions are added, so every
                    // category is offered.
                    _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(ProductCategoryId ?? 0, Window) { CanAddPermission = true };

                    _productCategoriesSearchListViewModel.AfterAdd = (insertedId) =>
                                                        {
                                                            if (!((int?)insertedId).IsNullOrZero())
                                                            {
                                                                ProductCategoryId = insertedId;
                                                            }
                                                        };
                }

                return _productCategoriesSearchListViewModel;
            }

            set
            {
                _productCategoriesSearchListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(ProductId ?? 0, Window, true) { CanAddPermission = true };

                    // Both conditions drop out when their id is null or 0. Example: category 3
                    // with no group lists only products whose ProductCategoryId is 3; choosing
                    // group 8 narrows that to products matching both.
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => (ProductCategoryId == null || ProductCategoryId == 0 || ProductCategoryId == x.ProductCategoryId));
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => (ProductGroupId == null || ProductGroupId == 0 || ProductGroupId == x.ProductGroupId));

                    _productsSearchListViewModel.AfterAdd = (insertedId) =>
                                                        {
                                                            if (!((int?)insertedId).IsNullOrZero())
                                                            {
                                                                // Setting ProductId here also runs the lookup in its
                                                                // setter, so the new product's group and category
                                                                // become current too.
                                                                ProductId = insertedId;
                                                            }
                                                        };
                }

                return _productsSearchListViewModel;
            }

            set
            {
                _productsSearchListViewModel = value;
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Constructor
        public ProductGroupsProductCategoriesViewModel(Action<int?> setProductGroupId,
                                                    Func<int?> getProductGroupId,
                                                    Action<int?> setProductCategoryId,
                                                    Func<int?> getProductCategoryId,
                                                    Action<int?> setProductId,
                                                    Func<int?> getProductId,
                                                    bool isLinkedProductManaged = false,
                                                    bool productGroupEnabled = true,
                                                    bool productCategoryEnabled = true,
                                                    bool productEnabled = true) : base(true)
        {
            // Delegates are stored before anything reads the ids, since every id getter depends on
            // them.
            GetProductGroupId = getProductGroupId;
            SetProductGroupId = setProductGroupId;

            GetProductCategoryId = getProductCategoryId;
            SetProductCategoryId = setProductCategoryId;

            GetProductId = getProductId;
            SetProductId = setProductId;

            IsLinkedProductManaged = isLinkedProductManaged;

            IsProductGroupEnabled = productGroupEnabled;
            IsProductCategoryEnabled = productCategoryEnabled;
            IsProductEnabled = productEnabled;

            // When a group getter exists, the stored group is aligned with the current product's
            // group. Example: if the product belongs to group 7 while the stored group is 5,
            // ProductGroupId becomes 7; the category is not touched here. FirstOrDefault leaves
            // everything as it is when no undeleted product matches.
            if (GetProductGroupId != null)
            {
                var producto = DbContext.Products.Where(x => x.Id == ProductId && !x.IsDeleted).FirstOrDefault();

                if (producto != null && producto.ProductGroupId != GetProductGroupId())
                {
                    ProductGroupId = producto.ProductGroupId;
                }
            }
        }
        #endregion

        #region Methods

        #region IDisposable Support
        #region Attributes
        private bool disposedValue;
        #endregion

        #region Properties

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    // The field check keeps the property getter from building a new list just to
                    // dispose it. With the field set, the getter returns that list unchanged.
                    if (_productsSearchListViewModel != null)
                    {
                        ProductsSearchListViewModel.Dispose();
                        _productsSearchListViewModel = null;
                    }

                    if (_productGroupsSearchListViewModel != null)
                    {
                        ProductGroupsSearchListViewModel.Dispose();
                        _productGroupsSearchListViewModel = null;
                    }

                    if (_productCategoriesSearchListViewModel != null)
                    {
                        ProductCategoriesSearchListViewModel.Dispose();
                        _productCategoriesSearchListViewModel = null;
                    }
                }

                // Set after the lists are released, so repeated calls do nothing more in this
                // class.
                disposedValue = true;
            }
        }
        #endregion
        #endregion
    }
}
