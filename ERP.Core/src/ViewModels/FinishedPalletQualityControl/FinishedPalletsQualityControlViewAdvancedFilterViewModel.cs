/*
 * Advanced-filter view model for finished pallet quality control; it hands the filter view model
 * it receives to its base class. It exposes three search-list view models, for customers,
 * production order rows and products. Each list is created on first read, bound to Window, and
 * cached in a backing field, so every later read returns the same instance. The customer and
 * product lists have adding turned off. The product list is limited to finished goods.
 */
#nullable enable

using ERP.Core.ViewModels.CustomersView;
using ERP.Core.ViewModels.ProductionOrderRows;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.ViewModels.FinishedPalletQualityControl
{
    public class FinishedPalletsQualityControlViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<PalletItem>
    {
        #region Properties

        private CustomersDynaSearchListViewModel? _customersSearchListViewModel;
        public CustomersDynaSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Built only on first access, using the Window value available at that moment;
                    // later changes to Window do not reach this cached instance.
                    _customersSearchListViewModel = new CustomersDynaSearchListViewModel(Window)
                    {
                        CanAddPermission = false
                    };
                }

                return _customersSearchListViewModel;
            }
        }

        private ProductionOrderRowsDynaSearchListViewModel? _productionOrderRowsSearchListViewModel;
        public ProductionOrderRowsDynaSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsDynaSearchListViewModel(Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        private ProductsDynaSearchListViewModel? _productsSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window)
                    {
                        CanAddPermission = false
                    };

                    //the product search must only search for finished goods
                    var finishedGoodProductTypeId = ProductGroupProductTypes.FinishedGood;
                    // The where clause is added only once, when the instance is created, so
                    // repeated reads never stack duplicate conditions. The type id is captured in
                    // a local before the lambda uses it.
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == finishedGoodProductTypeId);
                }

                return _productsSearchListViewModel;
            }
        }

        #endregion Properties
        #region Constructors

        /// <summary>
        /// Does no setup of its own, so none of the search lists is built until a binding or caller
        /// reads it.
        /// </summary>
        public FinishedPalletsQualityControlViewAdvancedFilterViewModel(FinishedPalletQualityControlViewFilterViewModel filterViewModel) : base(filterViewModel)
        {
        }
        #endregion Constructors

    }
}
