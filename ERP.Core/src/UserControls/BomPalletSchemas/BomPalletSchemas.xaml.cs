/*
 * Code-behind that loads the pallet schema XAML and passes its seven arguments, a BOM routing
 * among them, unchanged to a new BomPalletSchemasViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BomPalletTypes;

namespace ERP.Core.UserControls.BomPalletSchemas
{
    /// <summary>
    /// Interaction logic for BomPalletSchemas.xaml
    /// </summary>
    public partial class BomPalletSchemas : UserControl
    {
        public BomPalletSchemas(int palletTypeId, int customerId, int volumetricDimension1, int volumetricDimension2, decimal volumetricDimension3, int compressionTolerance, Database.BomRouting bomRouting)
        {
            InitializeComponent();
            // Assigned after InitializeComponent, so bindings start with no context and refresh
            // once it is set.
            DataContext = new BomPalletSchemasViewModel(palletTypeId, customerId, volumetricDimension1, volumetricDimension2, volumetricDimension3, compressionTolerance, bomRouting);
        }
    }
}
