/*
 * Supplies what the purchase catalogs advanced filter binds to. Search lists for product groups,
 * products, product categories and suppliers are each created with the current Window on first
 * read and then reused. A lookup of subcontractor works, keyed by id, is loaded from the database
 * the first time it is read. The base class receives the simple filter view model this panel
 * extends. Nothing here is created or queried until its property is first read.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class PurchaseCatalogsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<PurchaseCatalogModel, PurchaseCatalog>
    {
        private ProductGroupsSearchListViewModel _productGroupsSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductCategoriesSearchListViewModel _productCategoriesSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// Cache for SubcontractorWorks, mapping id to description; it is null until first read, or
        /// after the setter assigns null.
        /// </summary>
        private Dictionary<int, string> _subcontractorWorks;

        public ProductGroupsSearchListViewModel ProductGroupsSearchListViewModel
        {
            get
            {
                if (_productGroupsSearchListViewModel == null)
                {
                    _productGroupsSearchListViewModel = new ProductGroupsSearchListViewModel(Window);
                }

                return _productGroupsSearchListViewModel;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }

                return _productsSearchListViewModel;
            }
        }

        public ProductCategoriesSearchListViewModel ProductCategoriesSearchListViewModel
        {
            get
            {
                if (_productCategoriesSearchListViewModel == null)
                {
                    _productCategoriesSearchListViewModel = new ProductCategoriesSearchListViewModel(Window);
                }

                return _productCategoriesSearchListViewModel;
            }
        }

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

            // Lets a caller replace the supplier search list without raising a notification;
            // assigning null makes the next read build a fresh one.
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        public Dictionary<int, string> SubcontractorWorks
        {
            get
            {
                if (_subcontractorWorks == null)
                {
                    // Loaded once through a SubcontractorWorkModel that is disposed right after.
                    // Only works not flagged IsDeleted are included, and ToDictionary throws if
                    // two of them share an id.
                    using (SubcontractorWorkModel entity = new SubcontractorWorkModel())
                    {
                        _subcontractorWorks = entity.GetEntities(x => !x.IsDeleted)
                                                    .Select(x => new { x.Id, x.Description })
                                                    .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _subcontractorWorks;
            }

            set
            {
                // Replacing the lookup raises a notification so bound lists refresh; assigning
                // null makes the next read reload it from the database.
                _subcontractorWorks = value;
                NotifyPropertyChanged("SubcontractorWorks");
            }
        }

        public PurchaseCatalogsAdvancedFilterViewModel(BaseFilterViewModel<PurchaseCatalogModel, PurchaseCatalog> searchViewModel) : base(searchViewModel)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // Raises a property-change notification on every culture change, so bindings on this
            // view model re-read their values.
            NotifyPropertyChanged("");
        }
    }
}
