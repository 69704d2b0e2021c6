/*
 * A report control that implements DynaUserControl. Its data context is a
 * CarrierMovementsReportViewModel built with the string "CarrierMovementsReport", set before the
 * XAML loads so bindings resolve at once.
 */
using System.Windows.Controls;

using ERP.Core.ViewModels.DynaReports.CarrierMovementsReport;

namespace ERP.Core.UserControls.DynaReports.CarrierMovementsReport
{
    /// <summary>
    /// Interaction logic for CarrierMovementsReport.xaml
    /// </summary>
    public partial class CarrierMovementsReport : UserControl, DynaUserControl
    {
        public CarrierMovementsReport()
        {
            DataContext = new CarrierMovementsReportViewModel("CarrierMovementsReport");
            InitializeComponent();
        }
    }
}
