/*
 * Edit form for one product category budget, either bare or with a view model built from the
 * budget's id.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductCategoryBudgets
{
    /// <summary>
    /// Interaction logic for ProductGroupBudgetEdit.xaml
    /// </summary>
    public partial class ProductCategoryBudgetEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductCategoryBudgetEdit() => InitializeComponent();
        public ProductCategoryBudgetEdit(int ProductCategoryBudgetId)
        {
            // Null is passed as the first argument along with the id; the view model is set before
            // InitializeComponent so the bindings see it.
            DataContext = new ProductCategoryBudgetEditViewModel(null, ProductCategoryBudgetId);
            InitializeComponent();
        }
    }
}
