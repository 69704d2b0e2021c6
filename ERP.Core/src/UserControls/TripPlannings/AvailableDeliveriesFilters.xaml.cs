using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings;
/// <summary>
/// Lógica de interacción para AvailableDeliveriesFilters.xaml
/// </summary>
public partial class AvailableDeliveriesFilters : System.Windows.Controls.UserControl
{
    public AvailableDeliveriesFilters()
    {
        // Builds the visual tree from the XAML; the control has no logic of its own beyond that.
        InitializeComponent();
    }
}
