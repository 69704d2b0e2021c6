/*
 * Code-behind for the tray assembly order selector; it passes one product transaction row to a new
 * selector view model that becomes DataContext.
 */
namespace ERP.Core.UserControls.TrayAssemblyManager;

using System.Windows.Controls;

using ERP.Core.ViewModels.TrayAssemblyManager;
using ERP.Database;

/// <summary>
/// Logica di interazione per TrayAssemblyOrderSelector.xaml
/// </summary>
public partial class TrayAssemblyOrderSelector : UserControl
{
    public TrayAssemblyOrderSelector(ProductTransactionRow productTransactionRow)
    {
        this.DataContext = new TrayAssemblyOrderSelectorViewModel(productTransactionRow);

        this.InitializeComponent();
    }
}
