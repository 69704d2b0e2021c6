/*
 * Code-behind for adding a product group budget: given a model, it wraps it in a
 * ProductGroupBudgetAddViewModel (with a null first argument) as DataContext before loading the
 * XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;


namespace ERP.Core.UserControls.ProductGroupBudgets
{
    /// <summary>
    /// Interaction logic for ProductGroupBudgetAdd.xaml
    /// </summary>
    public partial class ProductGroupBudgetAdd : DynaUserControl
    {
        public ProductGroupBudgetAdd()
        {
            InitializeComponent();
        }

        public ProductGroupBudgetAdd(ProductGroupBudgetModel model)
        {
            DataContext = new ProductGroupBudgetAddViewModel(null, model);

            InitializeComponent();
        }
    }
}
