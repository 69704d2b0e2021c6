/*
 * Shows trips as a filterable list and opens add, edit, view and undocked windows for them, all
 * maximized with manual sizing, while delete goes straight through a trip model. The filter view
 * model is created lazily on the first read of FilterViewModel and is handed BuildList to call.
 * The pickings flag must be stored before that first read, because the filter takes it only once,
 * when it is created.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Trips;
using ERP.Core.UserControls.TripsView;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.Views;
using System.Windows;

namespace ERP.Core.ViewModels.TripViews
{
    /// <summary>
    /// List of the trips view. The trips custom screen hosts it and sets its permissions; the trip
    /// pickings screen opens it with the pickings' filter.
    /// </summary>
    public class TripsViewListViewModel : BaseViewListViewModel<TripItem>
    {
        private readonly bool _isFromTripPickingsCustom;
        private TripsViewFilterViewModel _tripsViewFilterViewModel;

        public override BaseViewFilterViewModel<TripItem> FilterViewModel =>
            _tripsViewFilterViewModel ?? (_tripsViewFilterViewModel = new TripsViewFilterViewModel(BuildList, _isFromTripPickingsCustom));

        /// <summary>
        /// The custom trips screen this list is shown in, if any.
        /// </summary>
        public TripsCustomViewModel TripsCustomViewModel { get; }

        #region Constructors
        public TripsViewListViewModel() : this(false)
        {
        }

        public TripsViewListViewModel(bool isFromTripPickingsCustom) : base()
        {
            _isFromTripPickingsCustom = isFromTripPickingsCustom;
            // Reading FilterViewModel here creates the filter with the flag just set. The export
            // shares the list's items collection and that same filter instance.
            BaseViewExportViewModel = new TripsViewExportViewModel(ItemsCollection, FilterViewModel as TripsViewFilterViewModel);
            BuildList();
        }

        /// <summary>
        /// Chains to the flag-false constructor, so BuildList has already run while
        /// TripsCustomViewModel is still null.
        /// </summary>
        public TripsViewListViewModel(TripsCustomViewModel tripsCustomViewModel) : this(false)
        {
            TripsCustomViewModel = tripsCustomViewModel;
        }
        #endregion Constructors

        #region Methods
        public override void Add(object param) =>
            WindowsManager.OpenWindow(new AddWindow(new TripAdd(this, new TripModel(new Trip()))) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized }, "Trips.TripAdd.Title.Label");

        public override void Edit(TripItem tripItem) =>
            WindowsManager.OpenWindow(new EditWindow(new TripEdit(this, tripItem.Id)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized }, "Trips.TripEdit.Title.Label");

        /// <summary>
        /// Uses the same TripEdit control and title as Edit, but inside a ViewWindow instead of an
        /// EditWindow.
        /// </summary>
        public override void View(TripItem tripItem) =>
            WindowsManager.OpenWindow(new ViewWindow(new TripEdit(this, tripItem.Id)) { SizeToContent = SizeToContent.Manual, WindowState = WindowState.Maximized }, "Trips.TripEdit.Title.Label");

        /// <summary>
        /// Hosts a new TripsViewList control in a child window rather than moving this instance
        /// there.
        /// </summary>
        public override void Undock(object param) =>
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new TripsViewList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Trips.Text");

        /// <summary>
        /// Loads the trip by id on this list's DbContext and deletes it through the model with the
        /// same context. The model is disposed afterwards, and the result is whatever the model's
        /// Delete reports.
        /// </summary>
        public override bool Delete(int id)
        {
            using (TripModel model = new TripModel(id, DbContext))
            {
                return model.Delete(DbContext);
            }
        }
        #endregion Methods
    }
}
