/*
 * Code-behind for a details control that builds its own view model from a production order row id
 * and a product id.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RawMaterialUsages
{
    public partial class RawMaterialUsageDetails : UserControl, DynaUserControl
    {
        public RawMaterialUsageDetails(int productionOrderRowId, int productId)
        {
            // The view model is assigned before InitializeComponent, so the XAML bindings resolve
            // against it as soon as they are created.
            DataContext = new RawMaterialUsageDetailsViewModel(productionOrderRowId, productId);
            InitializeComponent();
        }
    }
}
