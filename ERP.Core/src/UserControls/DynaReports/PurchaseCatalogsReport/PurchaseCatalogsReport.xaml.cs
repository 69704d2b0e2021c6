/*
 * Purchase catalogs report control implementing DynaUserControl; its constructor wires a new view
 * model in as data context.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.DynaReports.PurchaseCatalogsReport
{
    public partial class PurchaseCatalogsReport : UserControl, DynaUserControl
    {
        public PurchaseCatalogsReport()
        {
            DataContext = new PurchaseCatalogsReportViewModel("PCR");
            InitializeComponent();
        }
    }
}
