using System.Windows.Controls;

namespace ERP.Core.UserControls.DynaReports.ShippedReport
{
	/// <summary>
	/// Lógica de interacción para ShippedReportCrystalOptions.xaml
	/// </summary>
	public partial class ShippedReportCrystalOptions : UserControl
	{
		/// <summary>
		/// Holds only markup; the Groupby selector gets its DataContext from whatever hosts this
		/// control.
		/// </summary>
		public ShippedReportCrystalOptions()
		{
			InitializeComponent();
		}
	}
}
