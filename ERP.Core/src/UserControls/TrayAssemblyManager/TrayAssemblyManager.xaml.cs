/*
 * Code-behind for the tray assembly manager view, which builds its own view model with no
 * arguments and uses it as DataContext.
 */
namespace ERP.Core.UserControls.TrayAssemblyManager;

using System.Windows.Controls;

using ERP.Core.ViewModels.TrayAssemblyManager;

/// <summary>
/// Logica di interazione per TrayAssemblyManager.xaml
/// </summary>
public partial class TrayAssemblyManager : UserControl
{
    public TrayAssemblyManager()
    {
        this.DataContext = new TrayAssemblyManagerViewModel();

        this.InitializeComponent();
    }
}
