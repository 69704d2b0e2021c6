/*
 * Code-behind that gives the report view a new AdvanceInvoiceDivertsReportViewModel as
 * DataContext, set before InitializeComponent so bindings built while loading the XAML find it at
 * once.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.AdvanceInvoiceDivertsReport;

namespace ERP.Core.UserControls.AdvanceInvoiceDivertsReport
{
	/// <summary>
	/// Lógica de interacción para AdvanceInvoiceDivertsReport.xaml.
	/// </summary>
	public partial class AdvanceInvoiceDivertsReport : UserControl
    {
        public AdvanceInvoiceDivertsReport()
        {
            DataContext = new AdvanceInvoiceDivertsReportViewModel();

            InitializeComponent();
        }
    }
}
