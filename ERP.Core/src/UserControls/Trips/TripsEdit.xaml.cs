/*
 * Loads a trip for editing by its entity id: each constructor that takes an id builds a trip edit
 * view model from it and sets it as DataContext.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;
using System.Windows.Controls;
using ERP.Core.ViewModels.TripViews;

namespace ERP.Core.UserControls.Trips
{
    /// <summary>
    /// Interaction logic for TripEdit.xaml
    /// </summary>
    public partial class TripEdit : UserControl, DynaUserControl
    {
        public TripEdit()
        {
            InitializeComponent();
        }

        public TripEdit(TripsViewListViewModel editableListViewModel, int entityId)
        {
            DataContext = new TripEditViewModel(editableListViewModel: null, entityId);
            InitializeComponent();
        }
        /// <summary>
        /// Gives the same view model as the two-argument constructor, for callers that have only
        /// the id.
        /// </summary>
        public TripEdit(int entityId)
        {
            DataContext = new TripEditViewModel(editableListViewModel: null, entityId);
            InitializeComponent();
        }
    }
}
