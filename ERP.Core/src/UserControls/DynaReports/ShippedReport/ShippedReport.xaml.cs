/*
 * Gives each shipped report control its own view model, created with a code string, as data
 * context, then loads the XAML.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports.ShippedReport;

namespace ERP.Core.UserControls.DynaReports.ShippedReport
{
	/// <summary>
	/// Lógica de interacción para ShippedReport.xaml
	/// </summary>
	public partial class ShippedReport : UserControl
	{
		public ShippedReport()
		{
			DataContext = new ShippedReportViewModel("SDR");
			InitializeComponent();
		}
	}
}
