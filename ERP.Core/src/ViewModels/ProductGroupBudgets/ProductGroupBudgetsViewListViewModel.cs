/*
 * Drives the product group budget list screen. It sets the view title, attaches the export and
 * filter view models, and opens windows for adding or editing a budget. The constructor gives the
 * export view model the list's ItemsCollection and then calls BuildList to load the first rows.
 * The filter view model is created on first access with BuildList as its refresh delegate.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductGroupBudgets;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.ProductGroupBudgets
{
  public class ProductGroupBudgetsViewListViewModel : BaseViewListViewModel<ProductGroupBudgetItem>
  {
    #region Filter

    public ProductGroupBudgetsViewFilterViewModel _ProductGroupBudgetsViewFilterViewModel;
    public override BaseViewFilterViewModel<ProductGroupBudgetItem> FilterViewModel
    {
      get
      {
        // Created once on first access. BuildList is passed as a method group, so it has to match
        // Func<Task>.
        if (_ProductGroupBudgetsViewFilterViewModel == null)
          _ProductGroupBudgetsViewFilterViewModel = new ProductGroupBudgetsViewFilterViewModel(BuildList);
        return _ProductGroupBudgetsViewFilterViewModel;
      }     
    }
    #endregion

    public ProductGroupBudgetsViewListViewModel()
    {
      // The title is set from the resource text for the product group budgets menu item.
      CustomTitleNameResourceKey = Properties.Resources.Views_MainWindow_Menu_Items_ProductGroupBudgets_Text;
      BaseViewExportViewModel = new ProductGroupBudgetsViewExportViewModel(ItemsCollection);
      BuildList();
    }

    #region Methods

    public override void Add(object param)
    {
      // Adding starts from a new, empty ProductGroupBudget entity wrapped in a model. The second
      // argument is the resource key for the window title.
      WindowsManager.OpenWindow(new AddWindow(new ProductGroupBudgetAdd(new ProductGroupBudgetModel(new Database.ProductGroupBudget()))), "ProductGroupBudget.ProductGroupBudgetAdd.Title.Label");
    }

    public override void Edit(ProductGroupBudgetItem viewItem)
    {
      // Only the row's Id is passed to the edit control, not the list item's other values.
      WindowsManager.OpenWindow(new EditWindow(new ProductGroupBudgetEdit(viewItem.Id)), "ProductGroupBudget.ProductGroupBudgetEdit.Title.Label");
    }
    #endregion
  }
}
