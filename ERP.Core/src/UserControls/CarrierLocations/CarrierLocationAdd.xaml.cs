/*
 * Code-behind that loads the control's XAML and, when given a carrier location model, binds it to
 * a view model built from that model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels.CarrierLocations;


namespace ERP.Core.UserControls.CarrierLocations
{
    /// <summary>
    /// Interaction logic for CarrierLocationAdd.xaml
    /// </summary>
    public partial class CarrierLocationAdd : UserControl, DynaUserControl
    {
        public CarrierLocationAdd()
        {
            InitializeComponent();
        }

        public CarrierLocationAdd(CarrierLocationModel entityModel)
        {
            // Null is passed as the first argument.
            DataContext = new CarrierLocationAddViewModel(null, entityModel);
            InitializeComponent();
        }
    }
}
