/*
 * Actions control for a trips list that creates no view model of its own and binds to the
 * TripsViewListViewModel the caller passes in.
 */
using ERP.Core.ViewModels.TripViews;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripsView
{
	/// <summary>
	/// Interaction logic for TripsViewListActions.xaml
	/// </summary>
	public partial class TripsViewListActions : UserControl
	{
		public TripsViewListActions(TripsViewListViewModel tripsViewListViewModel)
		{
			DataContext = tripsViewListViewModel;
			InitializeComponent();
		}
	}
}
