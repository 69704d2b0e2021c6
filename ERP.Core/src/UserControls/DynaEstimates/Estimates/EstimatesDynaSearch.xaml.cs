/*
 * Code-behind for the estimates search list control. It loads the markup and sets no data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaEstimates.Estimates
{
    /// <summary>
    /// Interaction logic for EstimatesDynaSearchList.xaml
    /// </summary>
    public partial class EstimatesDynaSearchList : UserControl
    {
        public EstimatesDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
