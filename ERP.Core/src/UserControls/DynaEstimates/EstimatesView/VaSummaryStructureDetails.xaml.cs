/*
 * Loads its XAML and nothing else, so its DataContext has to be provided externally.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EstimatesView
{
    public partial class VaSummaryStructureDetails : UserControl
    {
        public VaSummaryStructureDetails()
        {
            InitializeComponent();
        }

    }
}
