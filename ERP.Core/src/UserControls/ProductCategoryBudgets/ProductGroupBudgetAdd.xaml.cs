/*
 * Add form for a product category budget. It is created either bare or around a budget model
 * wrapped in a new view model.
 */
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductCategoryBudgets
{
    /// <summary>
    /// Interaction logic for ProductGroupBudgetAdd.xaml
    /// </summary>
    public partial class ProductCategoryBudgetAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public ProductCategoryBudgetAdd() => InitializeComponent();
        public ProductCategoryBudgetAdd(ERP.Core.Models.ProductCategoryBudgetModel model)
        {
            // A null first argument goes to the view model, and the model is passed on as given;
            // the view model is bound before the markup loads.
            DataContext = new ProductCategoryBudgetAddViewModel(null, model);
            InitializeComponent();
        }


    }
}
