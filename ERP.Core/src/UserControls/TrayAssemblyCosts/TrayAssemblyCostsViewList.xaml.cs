/*
 * Shows the tray assembly cost view list, creating its own list view model as data context before
 * the markup is loaded.
 */
using ERP.Core.ViewModels.TrayAssemblyCosts;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblyCosts;
#region Codebehind
/// <summary>
/// Interaction logic for TrayAssemblyCostsViewList.xaml
/// </summary>
public partial class TrayAssemblyCostsViewList : UserControl, DynaUserControl
{
    #region Properties
    #endregion
    #region Constructor
    public TrayAssemblyCostsViewList()
    {
        DataContext = new TrayAssemblyCostsViewListViewModel();

        InitializeComponent();
    }
    #endregion
}
#endregion
