/*
 * Filter panel for the cliche locations report; each instance creates its own report view model as
 * DataContext, so filter state is not shared between instances.
 */
namespace ERP.Core.UserControls.BomRoutingMaterials.Filters
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    public partial class BomRoutingMaterialsClicheLocationsReportFilter : DynaUserControl
    {
        public BomRoutingMaterialsClicheLocationsReportFilter()
        {
            this.DataContext = new BomRoutingMaterialsClicheLocationsReportViewModel();
            this.InitializeComponent();
        }
    }
}
