using ERP.Core.Models;
using ERP.Core.ViewModels.TripViews;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.TripPlannings
{
    /// <summary>
    /// Adds a trip from the planning: the deliveries selected there become the new trip's rows.
    /// </summary>
    public class TripPlanningAddViewModel : TripAddViewModel
    {
        public TripPlanningAddViewModel(TripsViewListViewModel tripsViewListViewModel, TripModel entityModel, Func<List<DeliveryItemWrapper>> selectedDeliveries = null)
            : base(editableListViewModel: null, entityModel)
        {
            foreach (var deliveryItemWrapper in selectedDeliveries?.Invoke() ?? new List<DeliveryItemWrapper>())
            {
                Model.Entity.TripRows.Add(DeliveryModel.GetTripRowModel(deliveryItemWrapper.DeliveryItem.Id).Entity);
            }
        }
    }
}
