/*
 * Code-behind for the estimate details control. It only loads markup and sets no data context, so
 * it uses the one inherited from its parent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for EstimateDetails.xaml
    /// </summary>
    public partial class EstimateDetails : UserControl
    {
        public EstimateDetails()
        {
            InitializeComponent();
        }
    }
}
