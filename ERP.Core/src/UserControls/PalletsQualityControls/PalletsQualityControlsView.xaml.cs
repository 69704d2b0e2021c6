/*
 * Shows the read-only view list of pallet quality controls. The control always builds a new list
 * view model and assigns it as DataContext before InitializeComponent, so bindings resolve against
 * it at load time.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.PalletsQualityControls;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PalletsQualityControls
{
    /// <summary>
    /// Logica di interazione per PalletsQualityControlsView.xaml
    /// </summary>
    public partial class PalletsQualityControlsView : UserControl
    {
        public PalletsQualityControlsView()
        {
            DataContext = new PalletsQualityControlsViewListViewModel();
            InitializeComponent();
        }
    }
}
