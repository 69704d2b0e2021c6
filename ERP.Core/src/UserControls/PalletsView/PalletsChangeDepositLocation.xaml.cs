/*
 * Code-behind for a pallet deposit change control that passes a list of pallet ids and a selected
 * deposit id into its view model.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using ERP.Core.ViewModels.PalletsView;

namespace ERP.Core.UserControls.PalletsView
{
    /// <summary>
    /// Interaction logic for PalletsChangeDepositLocation.xaml
    /// </summary>
    public partial class PalletsChangeDepositLocation : UserControl
    {
        public PalletsChangeDepositLocation(List<int> palletToChange, int selectedPalletDepositId)
        {
            // The DataContext is set before InitializeComponent, so the view model already exists
            // when the XAML loads and its bindings attach.
            this.DataContext =new PalletsChangeDepositLocationViewModel( palletToChange,  selectedPalletDepositId);
            InitializeComponent();
        }
    }
}
