using ERP.Core.Models;
using ERP.Core.ViewModels.TripPlannings;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Adds a row to a trip: from the trip's rows list the row joins the trip's rows (saved with
    /// the trip); from the trip planning it is saved at once on the planned trip and its item is
    /// refreshed.
    /// </summary>
    public class TripRowAddViewModel : BaseAddViewModel<TripRowModel, TripRow>
    {
        private readonly TripPlanningRowsViewModel _tripPlanningRowsViewModel;
        private readonly Action<int> _refreshItem;

        public TripRowAddViewModel(TripPlanningRowsViewModel tripPlanningRowsViewModel, TripRowModel model, Action<int> refreshItem) : base(model)
        {
            _tripPlanningRowsViewModel = tripPlanningRowsViewModel;
            _refreshItem = refreshItem;
            DbContext = tripPlanningRowsViewModel.DbContext;
        }

        public TripRowAddViewModel(BaseInnerEditableListViewModel<TripRowModel, TripRow> innerEditableListViewModel, TripRowModel model) : base(innerEditableListViewModel, model)
        {
        }

        public override async Task CancelAsync() { }

        public override Task<bool> SaveAsync()
        {
            if (_tripPlanningRowsViewModel != null)
            {
                Model.Entity.TripId = _tripPlanningRowsViewModel.GetTripModel().Entity.Id;
                var saved = Model.Save(DbContext) != null;
                if (saved)
                    _refreshItem?.Invoke(Model.Entity.Id);
                return Task.FromResult(saved);
            }

            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return Task.FromResult(true);
        }
    }
}
