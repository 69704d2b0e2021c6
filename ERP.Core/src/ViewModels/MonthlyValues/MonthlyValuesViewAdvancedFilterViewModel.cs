/*
 * Provides the advanced filter for the monthly values view, adding three search lists for product
 * groups, product categories and products. Each list is built on its first read from the `Window`
 * inherited from the base class and then cached in its backing field. The category and product
 * lists switch off `CanAddPermission` when they are built; the group list leaves it at its
 * default.
 */
using ERP.Core.ViewModels.ProductCategories;
using ERP.Core.ViewModels.ProductGroups;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.MonthlyValues
{
   public class MonthlyValuesViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<MonthlyValueItem>
   {
      private ProductGroupsDynaSearchListViewModel _productGroupsSearchListViewModel = null;
      public ProductGroupsDynaSearchListViewModel ProductGroupsSearchListViewModel
      {
         get
         {
            // Built once on first access and reused afterwards; unlike the two lists below,
            // `CanAddPermission` is not changed here.
            _productGroupsSearchListViewModel = _productGroupsSearchListViewModel ?? new ProductGroupsDynaSearchListViewModel(Window);
            return _productGroupsSearchListViewModel;
         }
      }

      private ProductCategoriesDynaSearchListViewModel _productCategoriesSearchListViewModel = null;
      public ProductCategoriesDynaSearchListViewModel ProductCategoriesSearchListViewModel
      {
         get
         {
            if(_productCategoriesSearchListViewModel == null)
            {
               _productCategoriesSearchListViewModel = new ProductCategoriesDynaSearchListViewModel(Window);
               // Set only when the list is built, so a later change by a caller is not overwritten
               // by this getter.
               _productCategoriesSearchListViewModel.CanAddPermission = false;
            }
            
            return _productCategoriesSearchListViewModel;
         }
      }

      private ProductsDynaSearchListViewModel _productsSearchListViewModel = null;
      public ProductsDynaSearchListViewModel ProductsSearchListViewModel
      {
         get
         {
            if (_productsSearchListViewModel == null)
            {
               _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
               _productsSearchListViewModel.CanAddPermission = false;
            }

            return _productsSearchListViewModel;
         }
      }

      /// <summary>
      /// The simple filter is passed through to the base class, which ties this advanced filter to
      /// it.
      /// </summary>
      public MonthlyValuesViewAdvancedFilterViewModel(MonthlyValuesViewFilterViewModel filterViewModel) : base(filterViewModel)
      {
      }
   }   
}
