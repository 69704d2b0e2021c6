/*
 * Backs the tray assembly cost advanced filter panel, passing the parent filter view model to the
 * base and exposing lookup lists for suppliers, customers and products. Each lookup view model is
 * created on first read with the current Window, then cached and reused for later reads. When the
 * culture changes, it raises a notification for every property so that localized bindings refresh.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class TrayAssemblyCostsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<TrayAssemblyCostModel, TrayAssemblyCost>
    {
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private ProductsSearchListViewModel _productsSearchListViewModel;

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
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }
                return _customersSearchListViewModel;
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

        public TrayAssemblyCostsAdvancedFilterViewModel(BaseFilterViewModel<TrayAssemblyCostModel, TrayAssemblyCost> searchViewModel) : base(searchViewModel)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            // An empty property name tells WPF that all properties changed, so every binding on
            // this view model reads its value again.
            NotifyPropertyChanged("");
        }
    }
}
