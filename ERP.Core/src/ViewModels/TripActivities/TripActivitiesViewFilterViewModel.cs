/*
 * Supplies the filter for the trip activity list: a lazily built set of two text filters, each
 * matching rows whose field contains the shared MixedFilterString, plus a constructor that passes
 * the refresh callback to the base class.
 */
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.TripActivities
{
    public class TripActivitiesViewFilterViewModel : BaseViewFilterViewModel<TripActivityItem>
    {
        private List<FilterableViewField<TripActivityItem>> _filterableFields;

        public override List<FilterableViewField<TripActivityItem>> FilterableFields
        {
            get
            {
                // Built on first read and then reused. The lambdas read MixedFilterString each
                // time they are evaluated, so a later change to the filter text still applies
                // without rebuilding the list.
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<TripActivityItem>>
                    {
                        new FilterableViewField<TripActivityItem>(tripActivity => tripActivity.InChargeUser.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false, null, null, null),
                        new FilterableViewField<TripActivityItem>(tripActivity => tripActivity.DepositLoadingZoneCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true, false, null, null, null)
                    };
                }

                return _filterableFields;
            }
        }

        public TripActivitiesViewFilterViewModel(Func<Task> filter) : base(filter)
        {

        }

        public override void InitializeViewModel()
        {

        }
    }
}
