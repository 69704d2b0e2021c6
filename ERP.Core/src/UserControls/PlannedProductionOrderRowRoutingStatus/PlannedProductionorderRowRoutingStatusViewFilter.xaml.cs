/*
 * Code-behind whose constructor only loads the XAML-defined content, adding no logic of its own.
 */
namespace ERP.Core.UserControls.PlannedProductionOrderRowRoutingStatus
{
    public partial class PlannedProductionorderRowRoutingStatusViewFilter
    {
        public PlannedProductionorderRowRoutingStatusViewFilter()
        {
            InitializeComponent();
        }
    }
}
