using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings.Sections;
/// <summary>
/// Lógica de interacción para Trips.xaml
/// </summary>
public partial class Trips : System.Windows.Controls.UserControl
{
    public Trips()
    {
        InitializeComponent();
    }
}
