using System.Windows.Controls;

namespace ERP.Core.UserControls.TrayAssemblyCosts;
/// <summary>
/// Lógica de interacción para TrayAssemblyCostsEditableListActions.xaml
/// </summary>
public partial class TrayAssemblyCostsEditableListActions : UserControl
{
    public TrayAssemblyCostsEditableListActions()
    {
        InitializeComponent();
    }
}
