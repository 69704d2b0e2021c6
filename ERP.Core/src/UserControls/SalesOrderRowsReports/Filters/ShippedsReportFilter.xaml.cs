/*
 * Filter view for the shipped report that creates its own view model as the data context.
 */
namespace ERP.Core.UserControls.SalesOrderRowsReports.Filters
{
	using System.Windows.Controls;
	using ERP.Core.Models;
	using ERP.Core.UserControls.Styles.Components;
	using ERP.Core.ViewModels;
	using TomsToolbox.Essentials;

	/// <summary>
	/// Interaction logic for ShippedsReportFilter.xaml
	/// </summary>
	public partial class ShippedsReportFilter : UserControl, DynaUserControl
	{
		public ShippedsReportFilter()
		{
			// Assigned before InitializeComponent so every binding finds the view model when the
			// XAML loads.
			DataContext = new ShippedsReportViewModel();

			InitializeComponent();
		}
	}
}
