/*
 * Loads the XAML for the cutter locations report list of BOM routing materials, with no
 * DataContext of its own.
 */
namespace ERP.Core.UserControls.BomRoutingMaterials.DynamicLists
{
    using System.Windows.Controls;

    public partial class BomRoutingMaterialsCutterLocationsReportDynamicList : DynaUserControl
    {
        public BomRoutingMaterialsCutterLocationsReportDynamicList()
        {
            this.InitializeComponent();
        }
    }
}
