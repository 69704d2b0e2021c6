/*
 * Drives the product category budget list screen. It sets the view title, attaches the export and
 * filter view models, and opens windows for adding or editing a budget. The constructor gives the
 * export view model the list's ItemsCollection and then calls BuildList to load the first rows.
 * The filter view model is created on first access with BuildList as its refresh delegate.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductCategoryBudgets;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.ProductCategoryBudgets
{
  public class ProductCategoryBudgetsViewListViewModel : BaseViewListViewModel<ProductCategoryBudgetItem>
  {
    #region Filter

    public ProductCategoryBudgetsViewFilterViewModel _productCategoryBudgetsViewFilterViewModel;
    public override BaseViewFilterViewModel<ProductCategoryBudgetItem> FilterViewModel
    {
      get
      {
        // Created once on first access. BuildList is passed as a method group, so it has to match
        // Func<Task>.
        if (_productCategoryBudgetsViewFilterViewModel == null)
          _productCategoryBudgetsViewFilterViewModel = new ProductCategoryBudgetsViewFilterViewModel(BuildList);
        return _productCategoryBudgetsViewFilterViewModel;
      }     
    }
    #endregion

    public ProductCategoryBudgetsViewListViewModel()
    {
      // The title is set from the resource text for the product category budgets menu item.
      CustomTitleNameResourceKey = Properties.Resources.Views_MainWindow_Menu_Items_ProductCategoryBudgets_Text;
      BaseViewExportViewModel = new ProductCategoryBudgetsViewExportViewModel(ItemsCollection);
      BuildList();
    }

    #region Methods

    public override void Add(object param)
    {
      // Adding starts from a new, empty ProductCategoryBudget entity wrapped in a model. The
      // second argument is the resource key for the window title.
      WindowsManager.OpenWindow(new AddWindow(new ProductCategoryBudgetAdd(new ProductCategoryBudgetModel(new Database.ProductCategoryBudget()))), "ProductCategoryBudget.ProductCategoryBudgetAdd.Title.Label");
    }

    public override void Edit(ProductCategoryBudgetItem viewItem)
    {
      // Only the selected row's Id reaches the edit control. None of the list item's other values
      // are passed.
      WindowsManager.OpenWindow(new EditWindow(new ProductCategoryBudgetEdit(viewItem.Id)), "ProductCategoryBudget.ProductCategoryBudgetEdit.Title.Label");
    }
    #endregion
  }
}
