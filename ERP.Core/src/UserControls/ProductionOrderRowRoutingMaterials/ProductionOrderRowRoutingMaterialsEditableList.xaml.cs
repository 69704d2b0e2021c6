/*
 * Backs the editable list of materials for a production order row routing; it sets no DataContext,
 * so one is inherited from the containing element.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductionOrderRowRoutingMaterials
{
    /// <summary>
    /// Logica di interazione per ProductionOrderRowRoutingMaterialsEditableList.xaml
    /// </summary>
    public partial class ProductionOrderRowRoutingMaterialsEditableList : UserControl, DynaUserControl
    {
        public ProductionOrderRowRoutingMaterialsEditableList()
        {
            InitializeComponent();
        }
    }
}
