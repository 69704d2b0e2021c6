/*
 * Loads the layout, then binds it to a view model that receives the WebViewRender element.
 */
using ERP.Core.ViewModels.TripPlannings;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripPlannings
{
	/// <summary>
	/// Interaction logic for NewMap.xaml
	/// </summary>
	public partial class NewMap : UserControl
	{
		public NewMap()
		{
			InitializeComponent();

			// This must follow InitializeComponent because WebViewRender is created by the XAML
			// load and is still null before it.
			this.DataContext = new GoogleMapsViewModel(this.WebViewRender);
		}
		
	}
}
