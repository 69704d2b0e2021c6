/*
 * Extends the base advanced filter for production order rows with two search lists, one for
 * suppliers and one for products. Each list is created on first read with the view model's Window
 * and then kept. Either list can be replaced through its setter. On a culture change, the handler
 * only raises a property-change notification.
 */
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowsSubcontractorsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Attributes

        SuppliersSearchListViewModel _suppliersSearchListViewModel;

        ProductsSearchListViewModel _productsSearchListViewModel;

        #endregion

        #region Properties

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                // The list is created lazily, so none is built until something reads this
                // property; assigning null makes the next read build a fresh one.
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }
                return _suppliersSearchListViewModel;
            }
            set
            {
                _suppliersSearchListViewModel = value;
            }
        }

        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                // Follows the same lazy pattern as the supplier list, and is likewise given Window
                // when it is created.
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Window);
                }
                return _productsSearchListViewModel;
            }
            set
            {
                _productsSearchListViewModel = value;
            }
        }

        #endregion

        #region Constructors

        public ProductionOrderRowsSubcontractorsAdvancedFilterViewModel(BaseFilterViewModel<ProductionOrderRowModel, ProductionOrderRow> searchViewModel) : base(searchViewModel)
        {
        }

        #endregion

        #region Methods 

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            // Only raises a notification; neither search list is recreated or reloaded when the
            // culture changes.
            this.NotifyPropertyChanged("");
        }

        #endregion
    }
}
