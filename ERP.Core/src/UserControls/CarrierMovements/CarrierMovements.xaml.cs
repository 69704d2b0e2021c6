/*
 * Code-behind that gives each instance its own movements view model as DataContext, assigned
 * before the XAML layout is loaded.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.CarrierLocations;
using ERP.Core.ViewModels.CarrierMovements;


namespace ERP.Core.UserControls.CarrierMovements
{
    /// <summary>
    /// Interaction logic for CarrierMovements.xaml
    /// </summary>
    public partial class CarrierMovements : UserControl
    {

        public CarrierMovements()
        {
            DataContext = new CarrierMovementsViewModel();
            InitializeComponent();
        }
    }
}
