/*
 * Code-behind for a pallet transfers user control; its constructor only loads the XAML and assigns
 * no DataContext in code.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PalletsView;

namespace ERP.Core.UserControls.PalletsView
{
    /// <summary>
    /// Interaction logic for PalletTransfersManagement.xaml
    /// </summary>
    public partial class PalletTransfersManagement : UserControl
    {
        public PalletTransfersManagement()
        {
            InitializeComponent();
        }

    }
}
