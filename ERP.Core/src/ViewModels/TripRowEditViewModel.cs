using ERP.Core.Models;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits a trip row: from the trip planning the row is read by its id and saved at once, then
    /// its item is refreshed; from the trip's rows list the row is edited in place and saved with
    /// the trip.
    /// </summary>
    public class TripRowEditViewModel : BaseEditViewModel<TripRowModel, TripRow>
    {
        private readonly bool _isFromTripPlanning;
        private readonly Action<int> _refreshItem;

        public TripRowEditViewModel(TripPlanningRowsViewModel tripPlanningRowsViewModel, int tripRowId, Action<int> refreshItem = null) : base(tripRowId, tripPlanningRowsViewModel.DbContext)
        {
            _isFromTripPlanning = true;
            _refreshItem = refreshItem;
        }

        public TripRowEditViewModel(BaseInnerEditableListViewModel<TripRowModel, TripRow> innerEditableListViewModel, TripRowModel model) : base(innerEditableListViewModel, model, innerEditableListViewModel.DbContext)
        {
        }

        public override async Task CancelAsync() { }

        public override Task<bool> SaveAsync()
        {
            if (!_isFromTripPlanning)
                return Task.FromResult(true);

            var saved = Model.Save(DbContext) != null;
            if (saved)
                _refreshItem?.Invoke(Model.Entity.Id);
            return Task.FromResult(saved);
        }
    }
}
