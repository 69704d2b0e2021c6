/*
 * Wraps an add view model, built from the owning inner editable list and the row model, as the
 * DataContext of this control.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteTransportCostDistances
{
    /// <summary>
    /// Interaction logic for FluteTransportCostDistanceAdd.xaml
    /// </summary>
    public partial class FluteTransportCostDistanceAdd : UserControl, DynaUserControl
    {
        public FluteTransportCostDistanceAdd()
        {
            InitializeComponent();
        }

        public FluteTransportCostDistanceAdd(FluteTransportCostDistancesInnerEditableListViewModel editableListViewModel, FluteTransportCostDistanceModel model)
        {
            // Set before InitializeComponent so bindings created from the XAML resolve against it
            // from the start.
            DataContext = new FluteTransportCostDistanceAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
