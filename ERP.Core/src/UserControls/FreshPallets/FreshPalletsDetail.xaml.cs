/*
 * Detail view for one machine order item; its view model receives both the item and the parent
 * pallets view model, linking the detail to the parent screen's state.
 */
using ERP.Core.ViewModels.FreshPallets;
using ERP.Domain.Helpers;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FreshPallets
{
    /// <summary>
    /// Interaction logic for FreshPalletsDetail.xaml
    /// </summary>
    public partial class FreshPalletsDetail : UserControl
    {
        public FreshPalletsDetail(MachineOrderItem machineOrderItem, FreshPalletsViewModel fatherViewModel)
        {
            DataContext = new FreshPalletsDetailViewModel(machineOrderItem, fatherViewModel);
            InitializeComponent();
        }
    }
}
