/*
 * Code-behind for the VA summary details control. It loads markup only and uses the inherited data
 * context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for VaSummaryDetails.xaml
    /// </summary>
    public partial class VaSummaryDetails : UserControl
    {
        public VaSummaryDetails()
        {
            InitializeComponent();
        }
    }
}
