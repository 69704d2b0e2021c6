/*
 * Code-behind for an edit view of one hourly machine final cost; it can be built with or without a
 * view model of its own.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.HourlyMachineFinalCosts
{
    /// <summary>
    /// Lógica de interacción para HourlyMachineFinalCostEdit.xaml
    /// </summary>
    public partial class HourlyMachineFinalCostEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// No DataContext is set here, so the view inherits its parent's DataContext.
        /// </summary>
        public HourlyMachineFinalCostEdit()
        {
            InitializeComponent();
        }
        public HourlyMachineFinalCostEdit(HourlyMachineFinalCostsEditableListViewModel editableListViewModel, int hourlyMachineFinalCostId)
        {
            DataContext = new HourlyMachineFinalCostEditViewModel(editableListViewModel, hourlyMachineFinalCostId);

            InitializeComponent();
        }
    }
}
