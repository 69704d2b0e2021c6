/*
 * Only loads its XAML layout and sets no DataContext, so its bindings use the one inherited from
 * the parent element.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.OrderRowsEstimatesReport
{
    /// <summary>
    /// Interaction logic for OrderRowsEstimatesReportActions.xaml
    /// </summary>
    public partial class OrderRowsEstimatesReportActions : UserControl
    {
        public OrderRowsEstimatesReportActions()
        {
            InitializeComponent();
        }
    }
}
