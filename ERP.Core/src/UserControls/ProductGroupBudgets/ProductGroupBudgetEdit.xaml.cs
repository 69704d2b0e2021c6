/*
 * Code-behind for editing one product group budget by id. The id constructor builds a
 * ProductGroupBudgetEditViewModel from a null first argument and that id, and assigns it before
 * the XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;


namespace ERP.Core.UserControls.ProductGroupBudgets
{
    /// <summary>
    /// Interaction logic for ProductGroupBudgetEdit.xaml
    /// </summary>
    public partial class ProductGroupBudgetEdit : DynaUserControl
    {
        public ProductGroupBudgetEdit()
        {
            InitializeComponent();
        }

        public ProductGroupBudgetEdit(int ProductGroupBudgetId)
        {
            DataContext = new ProductGroupBudgetEditViewModel(null, ProductGroupBudgetId);

            InitializeComponent();
        }
    }
}
