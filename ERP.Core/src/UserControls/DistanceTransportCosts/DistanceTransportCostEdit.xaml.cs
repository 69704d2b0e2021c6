/*
 * Hosts the form for editing one distance transport cost, found by id, through a
 * DistanceTransportCostEditViewModel that also receives the editable list view model.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DistanceTransportCosts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DistanceTransportCosts
{
    /// <summary>
    /// Interaction logic for DistanceTransportCostEdit.xaml
    /// </summary>
    public partial class DistanceTransportCostEdit : UserControl, DynaUserControl
    {

        public DistanceTransportCostEdit()
        {
            InitializeComponent();
        }

        public DistanceTransportCostEdit(DistanceTransportCostsEditableListViewModel editableListViewModel, int distanceTransportCostId)
        {
            // This is created before InitializeComponent, so the bindings declared in XAML find
            // their source when the markup loads.
            DataContext = new DistanceTransportCostEditViewModel(editableListViewModel, distanceTransportCostId);
            InitializeComponent();
        }

    }
}
