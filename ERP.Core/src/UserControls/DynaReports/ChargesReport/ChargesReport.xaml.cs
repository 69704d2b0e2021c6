/*
 * Binds this report view to a new charges view model and then loads its markup.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports.ChargesReport;

namespace ERP.Core.UserControls.DynaReports.ChargesReport
{
	/// <summary>
	/// Lógica de interacción para ChargesReport.xaml
	/// </summary>
	public partial class ChargesReport : UserControl
	{
		public ChargesReport()
		{
			// Assigned before InitializeComponent, so markup bindings resolve against it from the
			// start.
			DataContext = new ChargesReportViewModel("ChargesReport");
			InitializeComponent();
		}
	}
}
