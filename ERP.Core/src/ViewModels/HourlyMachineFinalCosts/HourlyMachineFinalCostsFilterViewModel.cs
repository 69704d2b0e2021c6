/*
 * Filter view model for hourly machine final cost records. It defines two text-filterable fields
 * that match MixedFilterString against the related machine's code and against its description. The
 * filter callback and a true flag are passed to the base constructor. Culture-change notifications
 * are deliberately ignored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Database;
using System.ComponentModel;

namespace ERP.Core.ViewModels.HourlyMachineFinalCosts
{
    public class HourlyMachineFinalCostsFilterViewModel : BaseFilterViewModel<HourlyMachineFinalCostModel, HourlyMachineFinalCost>
    {
        #region Constructors

        public HourlyMachineFinalCostsFilterViewModel(System.Action filter) : base(filter, true)
        {
        }

        #endregion Constructors

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each call replaces the whole list, and shouldLoadAdvancedFilters is ignored. The
            // predicates read MixedFilterString when they are evaluated, not when the list is
            // built. Both fields pass true as their third argument.
            FilterableFields = new List<FilterableField<HourlyMachineFinalCost>>
            {
               new FilterableField<HourlyMachineFinalCost>(hourlyMachineFinalCost => hourlyMachineFinalCost.Machine.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.Code.Label"), true),
               new FilterableField<HourlyMachineFinalCost>(hourlyMachineFinalCost => hourlyMachineFinalCost.Machine.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Machine.Properties.Description.Label"), true)
            };
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild the header labels resolved in
        /// InitializeViewModel.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        #endregion Methods
    }
}
