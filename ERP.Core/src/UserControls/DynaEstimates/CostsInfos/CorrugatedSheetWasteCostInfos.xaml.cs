/*
 * Code-behind for a WPF control that shows one corrugated sheet waste cost by wrapping the given
 * cost in a CorrugatedSheetWasteCostInfosViewModel set as data context.
 */
using ERP.Core.ViewModels.DynaEstimates.CostsInfos;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.CostsInfos
{
    public partial class CorrugatedSheetWasteCostInfos : UserControl
    {
        public CorrugatedSheetWasteCostInfos(CorrugatedSheetWasteCost CorrugatedSheetWasteCost)
        {
            DataContext = new CorrugatedSheetWasteCostInfosViewModel(CorrugatedSheetWasteCost);
            InitializeComponent();
        }
    }
}
