/*
 * Wraps an edit view model, built from the owning inner editable list and the row model, as the
 * DataContext of this control.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteTransportCostDistances
{
    /// <summary>
    /// Interaction logic for FluteTransportCostDistanceEdit.xaml
    /// </summary>
    public partial class FluteTransportCostDistanceEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings use whatever DataContext the control inherits from
        /// its parent element.
        /// </summary>
        public FluteTransportCostDistanceEdit()
        {
            InitializeComponent();
        }

        public FluteTransportCostDistanceEdit(FluteTransportCostDistancesInnerEditableListViewModel editableListViewModel, FluteTransportCostDistanceModel model)
        {
            DataContext = new FluteTransportCostDistanceEditViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
