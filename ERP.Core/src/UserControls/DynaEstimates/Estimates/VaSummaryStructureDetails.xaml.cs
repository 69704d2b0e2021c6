/*
 * Code-behind for the VA summary structure details control. It only loads its markup and takes its
 * data context from the parent.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for VaSummaryStructureDetails.xaml
    /// </summary>
    public partial class VaSummaryStructureDetails : UserControl
    {
        public VaSummaryStructureDetails()
        {
            InitializeComponent();
        }
    }
}
