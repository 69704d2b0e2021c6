/*
 * Code-behind that loads the XAML layout of this estimates report dynamic list; it sets no
 * DataContext, so bindings use the inherited one.
 */
namespace ERP.Core.UserControls.SalesOrderRowsReports.DynamicLists
{
	#region using

	using System.Windows.Controls;

	#endregion using

	/// <summary>
	///   Interaction logic for SalesOrderRowsEstimatesReportDynamicList.xaml
	/// </summary>
	public partial class SalesOrderRowsEstimatesReportDynamicList : UserControl, DynaUserControl
	{
		public SalesOrderRowsEstimatesReportDynamicList()
		{
			// Builds the controls declared in the XAML.
			InitializeComponent();
		}
	}
}
