/*
 * Code-behind that creates a fresh list view model for each instance and sets it as DataContext
 * before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.CarrierLocations;


namespace ERP.Core.UserControls.CarrierLocations
{
    /// <summary>
    /// Interaction logic for CarrierLocationsView.xaml
    /// </summary>
    public partial class CarrierLocationsView : UserControl
    {
        public CarrierLocationsView()
        {
            DataContext = new CarrierLocationsViewListViewModel();
            InitializeComponent();
        }
    }
}
