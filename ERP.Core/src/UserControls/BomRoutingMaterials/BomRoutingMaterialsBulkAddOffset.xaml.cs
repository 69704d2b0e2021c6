/*
 * Offset variant of the BOM routing materials bulk-add view, sharing the caller's inner view model
 * instance as its DataContext instead of building one.
 */
namespace ERP.Core.UserControls.BomRoutingMaterials
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels.BomRoutingMaterials;

    /// <summary>
    /// Interaction logic for BomRoutingMaterialsBulkAddOffset.xaml
    /// </summary>
    public partial class BomRoutingMaterialsBulkAddOffset
    {
        /// <summary>
        /// Without an argument, the DataContext must come from the parent element.
        /// </summary>
        public BomRoutingMaterialsBulkAddOffset()
        {
            this.InitializeComponent();
        }

        public BomRoutingMaterialsBulkAddOffset(BomRoutingMaterialsInnerViewModel bomRoutingMaterialsInnerViewModel)
        {
            this.DataContext = bomRoutingMaterialsInnerViewModel;
            this.InitializeComponent();
        }
    }
}
