/*
 * Form for adding a pre-production cost, whose view model gets both the cost model and the
 * bill-of-material routing item it belongs to.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.PreProductionCosts;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PreProductionCosts
{
    /// <summary>
    /// Interaction logic for PreProductionCostAdd.xaml
    /// </summary>
    public partial class PreProductionCostAdd : UserControl
    {
        public PreProductionCostAdd(PreProductionCostModel preProductionCostModel, BomRountingMaterialItem bomRountingMaterialItem)
        {
            // Bound before InitializeComponent, so the markup resolves against the view model;
            // this class has no parameterless constructor.
            DataContext = new PreProductionCostAddViewModel(preProductionCostModel, bomRountingMaterialItem);
            InitializeComponent();
        }
    }
}
