/*
 * Code-behind for a WPF user control showing a deliveries search list. The parameterless
 * constructor sets no data context, so bindings use an inherited or caller-assigned one; the other
 * constructor builds a view model for a given delivery.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.ProductionOrderRowDeliveries
{
    /// <summary>
    ///     Interaction logic for ProductionOrderRowDeliveriesSearchList.xaml
    /// </summary>
    public partial class ProductionOrderRowDeliveriesSearchList : UserControl, DynaUserControl
    {
        public ProductionOrderRowDeliveriesSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A null dynaWindow is passed unchanged to the view model constructor.
        /// </summary>
        public ProductionOrderRowDeliveriesSearchList(int deliveryId, DynaWindow dynaWindow = null)
        {
            DataContext = new DeliveriesSearchListViewModel(deliveryId, dynaWindow);
            InitializeComponent();
        }
    }
}
