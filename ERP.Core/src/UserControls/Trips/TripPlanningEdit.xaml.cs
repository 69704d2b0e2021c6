using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Trips
{
    /// <summary>
    /// Interaction logic for TripPlanningEdit.xaml
    /// </summary>
    public partial class TripPlanningEdit : UserControl, DynaUserControl
    {
        public TripPlanningEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The trip plan is identified by entityId and shown in the trip's edit view model, with no
        /// list, as the trip edit screen does.
        /// </summary>
        public TripPlanningEdit(ViewModels.TripViews.TripsViewListViewModel tripsViewListViewModel, int entityId)
        {
            DataContext = new TripEditViewModel(editableListViewModel: null, entityId);
            InitializeComponent();
        }
    }
}
