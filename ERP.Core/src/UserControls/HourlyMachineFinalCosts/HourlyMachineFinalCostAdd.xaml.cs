/*
 * Code-behind for a control that adds an hourly machine final cost; its add view model is built
 * from the owning list view model and the edited model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.HourlyMachineFinalCosts {
    /// <summary>
    /// Interaction logic for HourlyMachineFinalCostAdd.xaml
    /// </summary>
    public partial class HourlyMachineFinalCostAdd : UserControl, DynaUserControl {
        public HourlyMachineFinalCostAdd () => InitializeComponent();
        public HourlyMachineFinalCostAdd ( HourlyMachineFinalCostsEditableListViewModel editableListViewModel, HourlyMachineFinalCostModel model ) {
            // Set before InitializeComponent so the XAML bindings find it when they load.
            DataContext = new HourlyMachineFinalCostAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
