/*
 * Shows the activities of one trip as a read-only list. The constructor adds a trip id condition
 * to the default filters before the first load. The filter view model is created on demand and
 * gets BuildList as its callback, so each filter change reloads the same trip-limited list. Every
 * Can method returns false, so adding, editing and deleting are all disabled.
 */
using ERP.Core.Interfaces;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.TripActivities
{
    public class TripActivitiesViewListViewModel : BaseViewListViewModel<TripActivityItem>
    {
        public TripActivitiesViewFilterViewModel _tripActivitiesViewFilterViewModel;
        public override BaseViewFilterViewModel<TripActivityItem> FilterViewModel
        {
            get
            {
                // Created on first access. BuildList is passed in as the filter callback, so
                // applying a filter re-runs the list build.
                if (_tripActivitiesViewFilterViewModel == null)
                {
                    _tripActivitiesViewFilterViewModel = new TripActivitiesViewFilterViewModel(BuildList);
                }
                return _tripActivitiesViewFilterViewModel;
            }
        }
        public TripActivitiesViewListViewModel(int tripId) : base()
        {
            // The condition is added before BuildList, so even the first load already holds only
            // this trip's rows.
            DefaultWhereExpressions.Add(x => x.TripId == tripId);

            BuildList();
        }

        public override void Add(object param)
        {
          
        }
        public override bool CanAdd(object param)
        {
            return false;
        }

        public override void Edit(TripActivityItem CustomerItem)
        {
           
        }
        public override bool CanEdit(TripActivityItem viewItem)
        {
            return false;
        }
        public override void View(TripActivityItem CustomerItem)
        {
     
        }

        public override void Undock(object param)
        {

        }
        public override bool Delete(int id)
        {
            return true;
        }
        public override bool CanDelete(int? id)
        {
            return false;
        }
    }
}
