/*
 * Code-behind for the locks list action bar; it only loads its XAML.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.LocksView;

public partial class LocksViewListActions : UserControl
{
    public LocksViewListActions()
    {
        InitializeComponent();
    }
}
