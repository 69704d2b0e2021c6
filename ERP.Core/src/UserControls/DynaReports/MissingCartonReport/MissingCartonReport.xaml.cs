/*
 * Each new control gets its own missing-carton view model, built with a fixed code string, as data
 * context ahead of InitializeComponent.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaReports.MissingCartonReport;
using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.MissingCartonReport {
	/// <summary>
	/// Lógica de interacción para MissingCartonReport.xaml
	/// </summary>
	public partial class MissingCartonReport : UserControl {
		public MissingCartonReport() {
			this.DataContext = new MissingCartonReportViewModel("MCRLL");
			InitializeComponent();
		}
	}
}
