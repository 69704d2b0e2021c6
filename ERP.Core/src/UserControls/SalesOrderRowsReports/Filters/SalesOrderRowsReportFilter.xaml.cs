/*
 * Each instance creates its own new SalesOrderRowsReportViewModel and sets it as DataContext
 * before loading the XAML.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SalesOrderRowsReports.Filters
{
	public partial class SalesOrderRowsReportFilter : UserControl, DynaUserControl
	{
		public SalesOrderRowsReportFilter()
		{
			DataContext = new SalesOrderRowsReportViewModel();
			InitializeComponent();
		}
	}
}
