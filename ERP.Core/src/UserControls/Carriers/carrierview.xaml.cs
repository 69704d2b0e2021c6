/*
 * Displays one carrier: the full constructor pairs a list view model, typed over CarrierModel and
 * Carrier, with the chosen model in a CarrierViewViewModel, while the parameterless one sets no
 * DataContext itself.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;

namespace ERP.Core.UserControls.Carriers
{
    /// <summary>
    /// Logica di interazione per CarrierView.xaml
    /// </summary>
    public partial class CarrierView : DynaUserControl
    {
        public CarrierView()
        {
            InitializeComponent();
        }

        public CarrierView(IViewListViewModel<Models.CarrierModel, Carrier> viewListViewModel, Models.CarrierModel model)
        {
            DataContext = new CarrierViewViewModel(viewListViewModel, model);
            InitializeComponent();
        }
    }
}
