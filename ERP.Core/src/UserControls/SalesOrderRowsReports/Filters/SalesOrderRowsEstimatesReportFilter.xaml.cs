/*
 * Filter view for the estimates report that creates its own view model as the data context.
 */
namespace ERP.Core.UserControls.SalesOrderRowsReports.Filters
{
	using System.Windows.Controls;
	using ERP.Core.Models;
	using ERP.Core.UserControls.Styles.Components;
	using ERP.Core.ViewModels;
	using TomsToolbox.Essentials;

	/// <summary>
	/// Interaction logic for SalesOrderRowsEstimatesReportFilter.xaml
	/// </summary>
	public partial class SalesOrderRowsEstimatesReportFilter : UserControl, DynaUserControl
	{
		public SalesOrderRowsEstimatesReportFilter()
		{
			// Set before InitializeComponent so XAML bindings resolve against this view model from
			// the start.
			DataContext = new SalesOrderRowsEstimatesReportViewModel();

			InitializeComponent();
		}
	}
}
