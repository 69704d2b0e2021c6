/*
 * Builds three free-text predicates over a scheduled job's event id, name and executable path,
 * each labelled with a resource string and marked active; the base filter view model holds them in
 * FilterableFields and supplies MixedFilterString.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Free-text filter for scheduled jobs. Each mixed field is matched against the same search
    /// string.
    /// </summary>
    class CronJobFilterViewModel : BaseFilterViewModel<CronJobModel, CronJob>
    {
        #region Attributes and constructors

        public CronJobFilterViewModel(Action filterAction) : base(filterAction)
        {
        }

        #endregion

        #region View model implementation

        /// <summary>
        /// The labels are looked up once here, while the predicates read MixedFilterString each
        /// time they are evaluated, so typing a new search needs no rebuild.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The event id is compared as text, so a search for "12" matches event ids 12, 112 and
            // 1205.
            FilterableFields = new List<FilterableField<CronJob>>
            {
                //Mixed
                new FilterableField<CronJob>(
                      predicate: cronJob => cronJob.LogEventId.ToString().Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.CronJob.Properties.LogEventId.Label")
                    , isActive: true),

                new FilterableField<CronJob>(
                      predicate: cronJob => cronJob.Name.Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Name.Label")
                    , isActive: true),

                new FilterableField<CronJob>(
                      predicate: cronJob => cronJob.ExecutablePath.Contains(MixedFilterString)
                    , fieldDisplayName: App.Resources.GetByKey("Entities.CronJob.Properties.ExecutablePath.Label")
                    , isActive: true),
            };
        }
        #endregion
    }
}
