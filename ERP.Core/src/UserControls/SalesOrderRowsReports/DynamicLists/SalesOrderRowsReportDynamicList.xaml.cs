/*
 * Code-behind that loads the XAML layout of the sales order rows report list and leaves its
 * DataContext to be inherited.
 */
namespace ERP.Core.UserControls.SalesOrderRowsReports.DynamicLists
{
	#region using

	using System.Windows.Controls;

	#endregion using

	/// <summary>
	///   Interaction logic for SalesOrderRowsReportDynamicList.xaml
	/// </summary>
	public partial class SalesOrderRowsReportDynamicList : UserControl, DynaUserControl
	{
		public SalesOrderRowsReportDynamicList()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent();
		}
	}
}
