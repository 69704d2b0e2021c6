/*
 * Code-behind for the locks list, which creates its own LocksViewListViewModel with no arguments.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.LocksView;

namespace ERP.Core.UserControls.LocksView;

public partial class LocksViewList
{
    public LocksViewList()
    {
        DataContext  = new LocksViewListViewModel();
        InitializeComponent();
    }
}
