/*
 * List view for the estimates report; it creates no view model and inherits DataContext from its
 * parent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.OrderRowsEstimatesReport
{
    public partial class OrderRowsEstimatesReportList : UserControl
    {
        public OrderRowsEstimatesReportList()
        {
            InitializeComponent();
        }
    }
}
