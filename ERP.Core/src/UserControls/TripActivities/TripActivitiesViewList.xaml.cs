/*
 * Code-behind for the trip activities list, whose view model is built from the given trip id and
 * set as DataContext before the markup loads.
 */
namespace ERP.Core.UserControls.TripActivities;

using System.Windows.Controls;

using ERP.Core.ViewModels.TripActivities;

/// <summary>
/// Interaction logic for TripActivitiesViewList.xaml
/// </summary>
public partial class TripActivitiesViewList : UserControl
{
    public TripActivitiesViewList(int TripId)
    {
        this.DataContext = new TripActivitiesViewListViewModel(TripId);

        this.InitializeComponent();
    }
}
