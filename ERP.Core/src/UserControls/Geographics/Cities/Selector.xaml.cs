namespace ERP.Core.UserControls.Geographics.Cities;

using System.Windows.Controls;

/// <summary>
/// Lógica de interacción para Selector.xaml.
/// </summary>
public partial class Selector : UserControl, DynaUserControl
{
    /// <summary>
    /// No DataContext is set here, so it is inherited or set by the host.
    /// </summary>
    public Selector()
    {
        this.InitializeComponent();
    }
}
