/*
 * Advanced filter control for trip items; one constructor leaves the DataContext inherited, the
 * other wraps a caller's filter view model in a new filter view model.
 */
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TripViews;
using ERP.Database.Views;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripsView
{
	/// <summary>
	/// Interaction logic for TripsViewAdvancedFilter.xaml
	/// </summary>
	public partial class TripsViewAdvancedFilter : UserControl, DynaUserControl
	{
		public TripsViewAdvancedFilter()
		{
			InitializeComponent();
		}

		public TripsViewAdvancedFilter(BaseViewFilterViewModel<TripItem> filterViewModel, bool isFromTripPickingsCustom = false)
		{
			// Set before InitializeComponent so bindings see the view model when the layout loads.
			DataContext = new TripsViewAdvancedFilterViewModel(filterViewModel, isFromTripPickingsCustom);
			InitializeComponent();
		}
	}
}
