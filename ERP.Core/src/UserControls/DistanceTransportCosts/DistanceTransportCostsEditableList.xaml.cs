/*
 * Shows the top-level editable list of distance transport costs. It always creates its own view
 * model, so it needs no arguments.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DistanceTransportCosts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DistanceTransportCosts
{
    /// <summary>
    /// Interaction logic for DistanceTransportCostsEditableList.xaml
    /// </summary>
    public partial class DistanceTransportCostsEditableList : UserControl, DynaUserControl
    {
        public DistanceTransportCostsEditableList()
        {
            // Passes true to the view model constructor, and is assigned before
            // InitializeComponent so the bindings resolve on load.
            DataContext = new DistanceTransportCostsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
