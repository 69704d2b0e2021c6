/*
 * Builds the report view by creating its view model from a fixed string key before loading the
 * markup.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.PurchaseRequestsReport
{
    /// <summary>
    /// Lógica de interacción para PurchaseRequestsReport.xaml
    /// </summary>
    public partial class PurchaseRequestsReport : UserControl, DynaUserControl
    {
        public PurchaseRequestsReport()
        {
            // Assigning the model before InitializeComponent means that bindings created during
            // loading already see it.
            DataContext = new PurchaseRequestsReportViewModel("PRR");
            InitializeComponent();
        }
    }
}
