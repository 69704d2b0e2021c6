/*
 * List view of product category budgets that builds its own view model and needs no arguments from
 * the caller.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.ProductCategoryBudgets;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductCategoryBudgets
{
    /// <summary>
    /// Interaction logic for ProductGroupBudgetsViewList.xaml
    /// </summary>
    public partial class ProductCategoryBudgetsViewList : System.Windows.Controls.UserControl
    {
        public ProductCategoryBudgetsViewList()
        {
            // Set before InitializeComponent, so the markup's bindings resolve against this view
            // model when first created.
            DataContext = new ProductCategoryBudgetsViewListViewModel();
            InitializeComponent();
        }
    }
}
