/*
 * Advanced filter for trips that wraps a trip filter view model, with a flag for use from
 * pickings.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Trips;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Trips
{
    public partial class TripsAdvancedFilter : UserControl, DynaUserControl
    {
        public TripsAdvancedFilter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// isFromPickings defaults to false and is passed on unchanged with the filter view model
        /// before the XAML loads.
        /// </summary>
        public TripsAdvancedFilter(BaseFilterViewModel<TripModel, Trip> searchViewModel, bool isFromPickings=false)
        {
            DataContext = new TripsAdvancedFilterViewModel(searchViewModel, isFromPickings);
            InitializeComponent();
        }
    }
}
