/*
 * Shows delivery modes; the only constructor creates a new DeliveryModesViewListViewModel for each
 * instance and assigns it as DataContext before loading the XAML.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DeliveryModes
{
    /// <summary>
    /// Interaction logic for DeliveryModesViewList.xaml
    /// </summary>
    public partial class DeliveryModesViewList : UserControl, DynaUserControl
    {
        public DeliveryModesViewList()
        {
            DataContext = new DeliveryModesViewListViewModel();
            InitializeComponent();
        }
    }
}
