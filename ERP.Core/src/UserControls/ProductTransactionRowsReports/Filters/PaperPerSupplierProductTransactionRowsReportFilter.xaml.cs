/*
 * Report filter control whose data context is set, before its XAML loads, to a paper rolls
 * inventory view model built with a fixed code.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.ProductTransactionRowsReports.Filters
{
	public partial class PaperPerSupplierProductTransactionRowsReportFilter : UserControl, DynaUserControl
	{
		public PaperPerSupplierProductTransactionRowsReportFilter()
		{
			DataContext = new ViewModels.PaperRollsInventoryReportViewModel("BB20");
			InitializeComponent();
		}
	}
}
