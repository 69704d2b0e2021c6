/*
 * Hosts the form for adding a distance transport cost. The constructor with arguments gives it a
 * DistanceTransportCostAddViewModel tied to the editable list view model and the new model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DistanceTransportCosts;
using ERP.Core.Models;

namespace ERP.Core.UserControls.DistanceTransportCosts
{
    /// <summary>
    /// Interaction logic for DistanceTransportCostAdd.xaml
    /// </summary>
    public partial class DistanceTransportCostAdd : UserControl, DynaUserControl
    {

        /// <summary>
        /// With no arguments no DataContext is set here, so the bindings use whatever DataContext
        /// the control inherits from its parent.
        /// </summary>
        public DistanceTransportCostAdd()
        {
            InitializeComponent();
        }

        public DistanceTransportCostAdd(DistanceTransportCostsEditableListViewModel editableListViewModel, DistanceTransportCostModel model)
        {
            DataContext = new DistanceTransportCostAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

    }
}
