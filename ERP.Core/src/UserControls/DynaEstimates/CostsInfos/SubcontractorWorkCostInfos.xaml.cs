/*
 * Code-behind for a WPF control that shows one subcontractor work cost through a
 * SubcontractorWorkCostInfosViewModel built from the given cost and set as data context.
 */
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    public partial class SubcontractorWorkCostInfos : UserControl
    {
        public SubcontractorWorkCostInfos(SubcontractorWorkCost subcontractorWorkCost)
        {
            DataContext = new SubcontractorWorkCostInfosViewModel(subcontractorWorkCost);
            InitializeComponent();
        }
    }
}
