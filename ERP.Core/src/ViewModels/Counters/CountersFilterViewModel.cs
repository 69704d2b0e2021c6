/*
 * Filters counters by matching the shared MixedFilterString against their code or their
 * description.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Data.Entity;

namespace ERP.Core.ViewModels.Counters
{
    class CountersFilterViewModel : BaseFilterViewModel<CounterModel, Counter>
    {

        #region Constructor

        public CountersFilterViewModel(Action filterAction) : base(filterAction, true) { }

        #endregion Constructor

        #region Overrides

        /// <summary>
        /// shouldLoadAdvancedFilters is not read here. The lambdas read MixedFilterString when they
        /// are evaluated, not when the list is built, so changes to the search text take effect
        /// without rebuilding the list.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            FilterableFields = new List<FilterableField<Counter>>()
            {
                new FilterableField<Counter>(Counter => Counter.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Counter>(Counter => Counter.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
            };
        }

        #endregion Overrides
    }
}
