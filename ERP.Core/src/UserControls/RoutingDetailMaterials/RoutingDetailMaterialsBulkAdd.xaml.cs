/*
 * Code-behind for a bulk-add control that binds directly to a caller-supplied view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.RoutingDetailMaterials;

namespace ERP.Core.UserControls.RoutingDetailMaterials
{
    /// <summary>
    /// Lógica de interacción para RoutingDetailMaterialsBulkAdd.xaml
    /// </summary>
    public partial class RoutingDetailMaterialsBulkAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without a view model argument no DataContext is set here.
        /// </summary>
        public RoutingDetailMaterialsBulkAdd()
        {
            InitializeComponent();
        }
        
        public RoutingDetailMaterialsBulkAdd(RoutingDetailMaterialsInnerViewModel routingDetailMaterialsInnerViewModel)
        {
            // The caller's view model instance itself becomes the DataContext, so whatever this
            // control changes is seen through that same object.
            DataContext = routingDetailMaterialsInnerViewModel;
            InitializeComponent();
        }
    }
}
