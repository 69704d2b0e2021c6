/*
 * Creates a daily production view model, passing it a fixed code string, and makes it the data
 * context before the markup loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports.DailyProductionReport;

namespace ERP.Core.UserControls.DynaReports.DailyProductionReport
{
	/// <summary>
	/// Lógica de interacción para DailyProductionReport.xaml
	/// </summary>
	public partial class DailyProductionReport : UserControl
	{
		public DailyProductionReport()
		{
			DataContext = new DailyProductionReportViewModel("RPGPF");
			InitializeComponent();
		}
	}
}
