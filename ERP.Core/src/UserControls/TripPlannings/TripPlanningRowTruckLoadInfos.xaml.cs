using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings
{
	/// <summary>
	/// Interaction logic for TripPlanningRowTruckLoadInfos.xaml
	/// </summary>
	public partial class TripPlanningRowTruckLoadInfos : UserControl
	{
		/// <summary>
		/// Data context is inherited from the parent element.
		/// </summary>
		public TripPlanningRowTruckLoadInfos()
		{
			InitializeComponent();
		}
	}
}
