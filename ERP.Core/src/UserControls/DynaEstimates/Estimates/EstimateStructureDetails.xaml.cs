/*
 * Code-behind for the estimate structure details control. It loads markup only and inherits its
 * data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateStructureDetails.xaml
    /// </summary>
    public partial class EstimateStructureDetails : UserControl
    {
        public EstimateStructureDetails()
        {
            InitializeComponent();
        }
    }
}
