/*
 * Loads the XAML for the cliche locations report list of BOM routing materials, with no
 * DataContext of its own.
 */
namespace ERP.Core.UserControls.BomRoutingMaterials.DynamicLists
{
    using System.Windows.Controls;

    public partial class BomRoutingMaterialsClicheLocationsReportDynamicList : DynaUserControl
    {
        public BomRoutingMaterialsClicheLocationsReportDynamicList()
        {
            this.InitializeComponent();
        }
    }
}
