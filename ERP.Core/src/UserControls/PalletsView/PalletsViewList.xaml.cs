/*
 * Code-behind for the pallets list, which creates its own PalletsViewListViewModel before loading
 * the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.PalletsViews;

namespace ERP.Core.UserControls.PalletsView;

public partial class PalletsViewList
{
    public PalletsViewList()
    {
        DataContext  = new PalletsViewListViewModel();
        InitializeComponent();
    }
}
