/*
 * Creates a trip planning add view model from the trips list view model, the trip model and an
 * optional delivery selector, and sets it as DataContext before loading the XAML.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Core.ViewModels.TripViews;
using Infralution.Localization.Wpf;
using System.Collections.Generic;
using System.Windows.Controls;
using Models = ERP.Core.Models;

namespace ERP.Core.UserControls.Trips
{
    public partial class TripPlanningAdd : UserControl, DynaUserControl
    {
        public TripPlanningAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// selectedDeliveries defaults to null and is not invoked here, so the view model decides
        /// when the delivery list is read.
        /// </summary>
        public TripPlanningAdd(TripsViewListViewModel tripsViewListViewModel, Models.TripModel tripModel, System.Func<List<DeliveryItemWrapper>> selectedDeliveries = null)
        {
            DataContext = new TripPlanningAddViewModel(tripsViewListViewModel, tripModel, selectedDeliveries);
            InitializeComponent();
        }
    }
}
