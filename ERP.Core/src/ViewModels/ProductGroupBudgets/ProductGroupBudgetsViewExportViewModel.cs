/*
 * Lists the columns that can be exported from the product group budget list: code, description and
 * budget. The constructor passes the list's item collection to the base export view model and then
 * loads the user's exportable fields through the base class. LoadExportableFields calls the base
 * version first and then sets its own three fields.
 */
using ERP.Database.Views;
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Core.Models;

namespace ERP.Core.ViewModels.ProductGroupBudgets
{
  public class ProductGroupBudgetsViewExportViewModel : BaseViewExportViewModel<ProductGroupBudgetItem>
  {
    public ProductGroupBudgetsViewExportViewModel(ObservableCollection<ProductGroupBudgetItem> itemsCollection) : base(itemsCollection)
    {
      LoadUserBaseViewExportableFields();
    }

    #region Methods

    public override void LoadExportableFields()
    {
      base.LoadExportableFields();
      // Builds a new collection of three fields. Each field pairs a localized header with a
      // selector on the row, and the numbers 0, 1 and 2 follow the order in which the fields are
      // added.
      ObservableCollection<BaseViewExportableField<ProductGroupBudgetItem>> ExportableFields = new ObservableCollection<BaseViewExportableField<ProductGroupBudgetItem>>();
      ExportableFields.Add(new BaseViewExportableField<ProductGroupBudgetItem>(Resources.Entities_Default_Properties_Code_Label, productGroupBudgetItem => productGroupBudgetItem.Code, 0));
      ExportableFields.Add(new BaseViewExportableField<ProductGroupBudgetItem>(Resources.Entities_Default_Properties_Description_Label, productGroupBudgetItem => productGroupBudgetItem.Description, 1));
      ExportableFields.Add(new BaseViewExportableField<ProductGroupBudgetItem>(Resources.Entities_Default_Properties_Budget_Label, productGroupBudgetItem => productGroupBudgetItem.Budget, 2));
      // "this." is needed because the local variable shadows the inherited property. The
      // assignment replaces whatever the base call left in it.
      this.ExportableFields = ExportableFields;
    }
		#endregion
  }
}
