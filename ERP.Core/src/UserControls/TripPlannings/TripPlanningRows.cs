/*
 * Hosts the trip planning rows markup; the code only loads its XAML.
 */
using ERP.Core.ViewModels.TripPlannings;
using System.Windows;
using System.Windows.Controls;


namespace ERP.Core.UserControls.TripPlannings;
public partial class TripPlanningRows : UserControl
{
    public TripPlanningRows()
    {
        InitializeComponent();
    }
}
