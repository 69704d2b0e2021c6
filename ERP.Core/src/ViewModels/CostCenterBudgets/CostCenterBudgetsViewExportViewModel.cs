/*
 * Lists the columns that can be exported from the cost center budget list: code, description and
 * budget. The constructor passes the list's item collection to the base export view model and then
 * loads the user's exportable fields through the base class. LoadExportableFields runs the base
 * version first and then sets its own three fields.
 */
using ERP.Database.Views;
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.CostCenterBudgets
{
  public class CostCenterBudgetsViewExportViewModel : BaseViewExportViewModel<CostCenterBudgetItem>
  {
    public CostCenterBudgetsViewExportViewModel(ObservableCollection<CostCenterBudgetItem> itemsCollection) : base(itemsCollection)
    {
      LoadUserBaseViewExportableFields();
    }

    #region Methods

    public override void LoadExportableFields()
    {
      base.LoadExportableFields();
      // Builds a new collection of three fields. Each field pairs a localized header with a
      // selector on the row, and the trailing numbers 0, 1 and 2 follow the order in which the
      // fields are added.
      ObservableCollection<BaseViewExportableField<CostCenterBudgetItem>> ExportableFields = new ObservableCollection<BaseViewExportableField<CostCenterBudgetItem>>();
      ExportableFields.Add(new BaseViewExportableField<CostCenterBudgetItem>(Resources.Entities_Default_Properties_Code_Label, costCenterBudgetItem => costCenterBudgetItem.Code, 0));
      ExportableFields.Add(new BaseViewExportableField<CostCenterBudgetItem>(Resources.Entities_Default_Properties_Description_Label, costCenterBudgetItem => costCenterBudgetItem.Description, 1));
      ExportableFields.Add(new BaseViewExportableField<CostCenterBudgetItem>(Resources.Entities_Default_Properties_Budget_Label, costCenterBudgetItem => costCenterBudgetItem.Budget, 2));
      // The local variable has the same name as the inherited property, so "this." is needed to
      // assign to the property. The assignment replaces any value the base call left there.
      this.ExportableFields = ExportableFields;
    }
		#endregion
  }
}
