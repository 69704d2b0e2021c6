/*
 * Trips list control with three ways to get its view model: a new default one, one supplied by the
 * caller, or one built from a TripsCustomViewModel; each is set before InitializeComponent so
 * bindings find it on load.
 */
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TripViews;
using ERP.Database.Views;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripsView
{
	/// <summary>
	/// Interaction logic for TripsViewList.xaml
	/// </summary>
	public partial class TripsViewList : UserControl
	{
		public TripsViewList()
		{
			DataContext = new TripsViewListViewModel();
			InitializeComponent();
		}

		public TripsViewList(TripsViewListViewModel tripsViewListViewModel)
		{
			DataContext = tripsViewListViewModel;
			InitializeComponent();
		}

		public TripsViewList(TripsCustomViewModel tripCustomViewModel)
		{
			DataContext = new TripsViewListViewModel(tripCustomViewModel);
			InitializeComponent();
		}
	}
}
