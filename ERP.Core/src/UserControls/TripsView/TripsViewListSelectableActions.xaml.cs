/*
 * Binds the selectable actions layout to the TripsViewListViewModel supplied by the caller, set
 * before InitializeComponent so bindings resolve on load.
 */
using ERP.Core.ViewModels.TripViews;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TripsView
{
	/// <summary>
	/// Interaction logic for TripsViewListSelectableActions.xaml
	/// </summary>
	public partial class TripsViewListSelectableActions : UserControl
	{
		public TripsViewListSelectableActions(TripsViewListViewModel dataContext)
		{
			DataContext = dataContext;
			InitializeComponent();
		}
	}
}
