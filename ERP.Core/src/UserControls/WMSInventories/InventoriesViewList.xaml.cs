/*
 * Inventory list view that creates its own InventoriesViewListViewModel before loading its XAML,
 * so it needs no DataContext from its parent and has no other code-behind logic.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.WMSInventories;
using ERP.Database.Views;
using Infralution.Localization.Wpf;
using Notification.Wpf;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.WMSInventories
{
    public partial class InventoriesViewList : UserControl
    {
        public InventoriesViewList()
        {
            DataContext = new InventoriesViewListViewModel();
            InitializeComponent();
        }
    }
}
