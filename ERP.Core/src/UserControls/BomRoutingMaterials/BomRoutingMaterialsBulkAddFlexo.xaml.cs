/*
 * Flexo variant of the BOM routing materials bulk-add view; it binds to the caller's inner view
 * model instance rather than creating its own.
 */
namespace ERP.Core.UserControls.BomRoutingMaterials
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels.BomRoutingMaterials;

    /// <summary>
    /// Interaction logic for BomRoutingMaterialsBulkAddFlexo.xaml
    /// </summary>
    public partial class BomRoutingMaterialsBulkAddFlexo
    {
        public BomRoutingMaterialsBulkAddFlexo()
        {
            this.InitializeComponent();
        }

        public BomRoutingMaterialsBulkAddFlexo(BomRoutingMaterialsInnerViewModel bomRoutingMaterialsInnerViewModel)
        {
            // Set before InitializeComponent so bindings resolve against it immediately.
            this.DataContext = bomRoutingMaterialsInnerViewModel;
            this.InitializeComponent();
        }
    }
}
