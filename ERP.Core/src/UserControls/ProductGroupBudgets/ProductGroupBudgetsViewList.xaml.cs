/*
 * Code-behind that gives every instance of this list a fresh ProductGroupBudgetsViewListViewModel
 * as DataContext, set before the XAML loads.
 */
using ERP.Core.ViewModels.ProductGroupBudgets;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductGroupBudgets
{
    /// <summary>
    /// Interaction logic for ProductGroupBudgetsViewList.xaml
    /// </summary>
    public partial class ProductGroupBudgetsViewList : UserControl
    {
        public ProductGroupBudgetsViewList()
        {
            DataContext = new ProductGroupBudgetsViewListViewModel();

            InitializeComponent();
        }
    }
}
