/*
 * Bulk-add view for BOM routing materials that binds directly to the caller's inner view model, so
 * edits made here act on that same instance.
 */
namespace ERP.Core.UserControls.BomRoutingMaterials
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.ViewModels.BomRoutingMaterials;

    /// <summary>
    /// Interaction logic for BomRoutingMaterialsBulkAdd.xaml
    /// </summary>
    public partial class BomRoutingMaterialsBulkAdd : DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset for inheritance from the parent.
        /// </summary>
        public BomRoutingMaterialsBulkAdd()
        {
            this.InitializeComponent();
        }

        public BomRoutingMaterialsBulkAdd(BomRoutingMaterialsInnerViewModel bomRoutingMaterialInnerViewModel)
        {
            this.DataContext = bomRoutingMaterialInnerViewModel;
            this.InitializeComponent();
        }
    }
}
