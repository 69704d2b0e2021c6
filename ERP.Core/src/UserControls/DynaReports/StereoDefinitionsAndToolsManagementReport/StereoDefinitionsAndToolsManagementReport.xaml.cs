/*
 * Code-behind for the stereo definitions and tools report.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports.StereoDefinitionsAndToolsManagementReport;

namespace ERP.Core.UserControls.DynaReports.StereoDefinitionsAndToolsManagementReport
{
	/// <summary>
	/// Lógica de interacción para StereoDefinitionsAndToolsManagementReport.xaml
	/// </summary>
	public partial class StereoDefinitionsAndToolsManagementReport : UserControl
	{
		public StereoDefinitionsAndToolsManagementReport()
		{
			// The view model gets a fixed code string; setting it before InitializeComponent lets
			// the markup's bindings find it while elements are created.
			DataContext = new StereoDefinitionsAndToolsManagementReportViewModel("STR");
			InitializeComponent();
		}
	}
}
