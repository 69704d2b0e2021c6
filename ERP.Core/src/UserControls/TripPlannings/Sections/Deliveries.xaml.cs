using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings.Sections;
/// <summary>
/// Lógica de interacción para Deliveries.xaml
/// </summary>
public partial class Deliveries : System.Windows.Controls.UserControl
{
    public Deliveries()
    {
        InitializeComponent();
    }
}
