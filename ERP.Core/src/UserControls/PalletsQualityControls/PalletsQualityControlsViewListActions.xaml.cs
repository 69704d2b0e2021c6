/*
 * Action bar for the pallet quality controls view list. It creates no view model of its own. It
 * binds directly to the list view model the caller passes, so the commands and state here are
 * shared with that list.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.PalletsQualityControls;

namespace ERP.Core.UserControls.PalletsQualityControls
{
    /// <summary>
    /// Logica di interazione per PalletsQualityControlsViewListActions.xaml
    /// </summary>
    public partial class PalletsQualityControlsViewListActions : UserControl
    {

        public PalletsQualityControlsViewListActions(PalletsQualityControlsViewListViewModel palletsQualityControlsViewListViewModel)
        {
            DataContext = palletsQualityControlsViewListViewModel;
            InitializeComponent();
        }
    }
}
