/*
 * Shows the sales order rows estimates report; the constructor sets a new
 * SalesOrderRowsEstimatesReportViewModel as DataContext before InitializeComponent, so XAML
 * bindings resolve against it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.UtilityDynaReport.OrderRowsEstimatesReport
{
    /// <summary>
    /// Interaction logic for OrderRowsEstimatesReport.xaml
    /// </summary>
    public partial class OrderRowsEstimatesReport : UserControl
    {
        public OrderRowsEstimatesReport()
        {
            DataContext = new ERP.Core.ViewModels.SalesOrderRowsEstimatesReportViewModel();
            InitializeComponent();
        }
    }
}
