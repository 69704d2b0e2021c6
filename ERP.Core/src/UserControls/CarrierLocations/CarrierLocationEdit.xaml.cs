/*
 * Code-behind that loads the edit form's XAML and, given a carrier location id, binds it to an
 * edit view model built from that id.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.CarrierLocations;


namespace ERP.Core.UserControls.CarrierLocations
{
    /// <summary>
    /// Interaction logic for CarrierLocationEdit.xaml
    /// </summary>
    public partial class CarrierLocationEdit : UserControl, DynaUserControl
    {
        public CarrierLocationEdit()
        {
            InitializeComponent();
        }

        public CarrierLocationEdit(int carrierLocationId)
        {
            DataContext = new CarrierLocationEditViewModel(carrierLocationId);
            InitializeComponent();
        }
    }
}
