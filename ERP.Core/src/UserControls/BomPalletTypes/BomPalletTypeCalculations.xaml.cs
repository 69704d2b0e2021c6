/*
 * Code-behind for a pallet-type calculation view, built from optional pallet type and customer
 * ids, three volumetric dimensions and a BomRouting, all handed unchanged to
 * BomPalletTypeCalculationsViewModel.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.BomPalletTypes;
using ERP.Database;

namespace ERP.Core.UserControls.BomPalletTypes
{
    /// <summary>
    /// Logica di interazione per BomPalletTypeCalculations.xaml
    /// </summary>
    public partial class BomPalletTypeCalculations : UserControl
    {
        public BomPalletTypeCalculations(
            int? palletTypeId,
            int? customerId,
            int volumetricDimension1,
            int volumetricDimension2,
            decimal volumetricDimension3,
            BomRouting bomRouting)
        {
            InitializeComponent();

            // Assigned after InitializeComponent, so bindings declared in the XAML are
            // re-evaluated when this view model arrives.
            this.DataContext = new BomPalletTypeCalculationsViewModel(palletTypeId, customerId, volumetricDimension1, volumetricDimension2, volumetricDimension3, bomRouting); ;
        }
    }
}
