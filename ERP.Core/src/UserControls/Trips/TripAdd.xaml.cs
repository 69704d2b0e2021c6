/*
 * Builds a trip add view model from the given trip model and sets it as DataContext before the
 * XAML is loaded.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TripViews;
using ERP.Core.Models;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Trips
{
    /// <summary>
    /// Interaction logic for TripAdd.xaml
    /// </summary>
    public partial class TripAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no DataContext is set here, so the control relies on an inherited one.
        /// </summary>
        public TripAdd()
        {
            InitializeComponent();
        }

        public TripAdd(TripsViewListViewModel editableListViewModel, TripModel model)
        {
            DataContext = new TripAddViewModel(editableListViewModel: null, model);
            InitializeComponent();
        }
    }
}
