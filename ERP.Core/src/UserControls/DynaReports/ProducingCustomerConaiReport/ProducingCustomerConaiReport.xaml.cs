/*
 * Producing-customer report view whose constructor creates its view model with a fixed identifier
 * and assigns it before InitializeComponent, so bindings see it immediately.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports.ProducingCustomerConaiReport;

namespace ERP.Core.UserControls.DynaReports.ProducingCustomerConaiReport
{
    public partial class ProducingCustomerConaiReport : UserControl
    {
        public ProducingCustomerConaiReport()
        {
            DataContext = new ProducingCustomerConaiReportViewModel("PCCRVM");
            InitializeComponent();
        }
    }
}
