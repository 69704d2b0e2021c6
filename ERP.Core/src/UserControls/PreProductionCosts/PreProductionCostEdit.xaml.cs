/*
 * Form for editing one pre-production cost, found by id, with a view model built from that id.
 */
using ERP.Core.ViewModels.PreProductionCosts;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PreProductionCosts
{
    /// <summary>
    /// Interaction logic for PreProductionCostEdit.xaml
    /// </summary>
    public partial class PreProductionCostEdit : UserControl
    {
        public PreProductionCostEdit(int preProductionCostId)
        {
            // Set before InitializeComponent, so the markup's bindings find the view model from
            // the start.
            DataContext = new PreProductionCostEditViewModel(preProductionCostId);
            InitializeComponent();
        }
    }
}
