/*
 * Code-behind for a WPF control that edits one last total of an estimate; the builder and that
 * total's id go to an EstimatesEditLastTotalViewModel used as data context.
 */
using ERP.Core.ViewModels.DynaEstimates.Builder;
using ERP.Core.ViewModels.DynaEstimates.EditTotals;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EditTotals
{
    /// <summary>
    /// Interação lógica para EstimatesEditLastTotal.xam
    /// </summary>
    public partial class EstimatesEditLastTotal : UserControl
    {
        public EstimatesEditLastTotal(ERP.Core.ViewModels.DynaEstimates.Builder.EstimatesBuilder estimatesBuilder, int lastTotalId)
        {
            DataContext = new EstimatesEditLastTotalViewModel(estimatesBuilder, lastTotalId);
            InitializeComponent();
        }
    }
}
