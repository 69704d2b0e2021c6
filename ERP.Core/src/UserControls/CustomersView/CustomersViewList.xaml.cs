/*
 * Code-behind for the customers list, which always creates its own CustomersViewListViewModel
 * before loading the XAML, so it ignores any inherited DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using ERP.Core.ViewModels.CustomersViews;

namespace ERP.Core.UserControls.CustomersView
{
    /// <summary>
    /// Logica di interazione per CustomersViewList.xaml
    /// </summary>
    public partial class CustomersViewList : UserControl
    {
        public CustomersViewList()
        {
            DataContext = new CustomersViewListViewModel();
            InitializeComponent();
        }
    }
}
