/*
 * Exposes product category budget items for export through three columns: code, description and
 * budget, each labelled from localized resources. The constructor runs the base class's user field
 * loading, while LoadExportableFields runs the base version first and then swaps in its own field
 * list.
 */
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.ProductCategoryBudgets
{
    /// <summary>
    /// View export view model for product category budget view.
    /// </summary>
    public class ProductCategoryBudgetsViewExportViewModel : BaseViewExportViewModel<ProductCategoryBudgetItem>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProductCategoryBudgetsViewExportViewModel"/> class.
        /// </summary>
        /// <param name="itemsCollection">The items collection.</param>
        public ProductCategoryBudgetsViewExportViewModel(ObservableCollection<ProductCategoryBudgetItem> itemsCollection) : base(itemsCollection) => LoadUserBaseViewExportableFields();
        /// <summary>
        /// Loads the exportable fields.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Runs before the assignment below, so any ExportableFields value set by the base is
            // replaced.
            base.LoadExportableFields();

            ObservableCollection<BaseViewExportableField<ProductCategoryBudgetItem>> PropertiesToExport = new ObservableCollection<BaseViewExportableField<ProductCategoryBudgetItem>>();

            // The trailing integers 0, 1 and 2 follow the order the fields are added; keep them in
            // step when inserting a field.
            PropertiesToExport.Add(new BaseViewExportableField<ProductCategoryBudgetItem>(Properties.Resources.Entities_Default_Properties_Code_Label, x => x.Code, 0));
            
            PropertiesToExport.Add(new BaseViewExportableField<ProductCategoryBudgetItem>(Properties.Resources.Entities_Default_Properties_Description_Label, x => x.Description, 1));
            
            PropertiesToExport.Add(new BaseViewExportableField<ProductCategoryBudgetItem>(Properties.Resources.Entities_Default_Properties_Budget_Label, x => x.Budget, 2));

            // Replaces the whole collection rather than adding to it, so the property then holds
            // exactly these three fields.
            ExportableFields = PropertiesToExport;
        }
    }
}
