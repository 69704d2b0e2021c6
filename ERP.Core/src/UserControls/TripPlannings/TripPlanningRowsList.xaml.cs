using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings
{
	/// <summary>
	/// Interaction logic for TripPlanningRowsList.xaml
	/// </summary>
	public partial class TripPlanningRowsList : UserControl
	{
		public TripPlanningRowsList()
		{

			// No view model is set here; the data context is inherited from the parent.
			InitializeComponent();
		}
	}
}
