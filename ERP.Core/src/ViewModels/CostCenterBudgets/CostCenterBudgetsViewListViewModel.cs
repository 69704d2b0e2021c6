/*
 * Drives the cost center budget list screen. It sets the view title, attaches the export and
 * filter view models, and opens windows for adding or editing a budget. The constructor gives the
 * export view model the list's ItemsCollection and then calls BuildList to load the first rows.
 * The filter view model is created on first access and holds BuildList as its refresh delegate.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CostCenterBudgets;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.CostCenterBudgets
{
  public class CostCenterBudgetsViewListViewModel : BaseViewListViewModel<CostCenterBudgetItem>
  {
    #region Filter

    public CostCenterBudgetsViewFilterViewModel _CostCenterBudgetsViewFilterViewModel;
    public override BaseViewFilterViewModel<CostCenterBudgetItem> FilterViewModel
    {
      get
      {
        // Created once on first access. BuildList is passed as a method group, so it has to match
        // Func<Task>.
        if (_CostCenterBudgetsViewFilterViewModel == null)
          _CostCenterBudgetsViewFilterViewModel = new CostCenterBudgetsViewFilterViewModel(BuildList);
        return _CostCenterBudgetsViewFilterViewModel;
      }     
    }
    #endregion

    public CostCenterBudgetsViewListViewModel()
    {
      // The title is set from the resource text for the cost center budgets menu item.
      CustomTitleNameResourceKey = Properties.Resources.Views_MainWindow_Menu_Items_CostCenterBudgets_Text;
      BaseViewExportViewModel = new CostCenterBudgetsViewExportViewModel(ItemsCollection);
      BuildList();
    }

    #region Methods

    public override void Add(object param)
    {
      // Adding starts from a new, empty CostCenterBudget entity wrapped in a model. The second
      // argument is the resource key for the window title.
      WindowsManager.OpenWindow(new AddWindow(new CostCenterBudgetAdd(new CostCenterBudgetModel(new Database.CostCenterBudget()))), "CostCenterBudget.CostCenterBudgetAdd.Title.Label");
    }

    public override void Edit(CostCenterBudgetItem viewItem)
    {
      // Only the row's Id is handed on. The edit control receives none of the list item's other
      // values.
      WindowsManager.OpenWindow(new EditWindow(new CostCenterBudgetEdit(viewItem.Id)), "CostCenterBudget.CostCenterBudgetEdit.Title.Label");
    }
    #endregion
  }
}
