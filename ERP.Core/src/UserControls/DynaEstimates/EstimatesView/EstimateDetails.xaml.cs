/*
 * Estimate details view whose code-behind only loads the XAML; its DataContext must be supplied
 * from outside.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.EstimatesView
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
