/*
 * Supplies the text filters for the cron jobs list. A lazily built list holds three predicates,
 * over Name, ExecutionTime and ExecutableArguments, and each tests whether that field contains
 * MixedFilterString. Name is the only field created with true as its third argument. The filter
 * callback received by the constructor is passed straight to the base class.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.CronJobsView
{
    public class CronJobsViewFilterViewModel: BaseViewFilterViewModel<CronJobItem>
    {
        #region Constructors

        public CronJobsViewFilterViewModel(Func<Task> filter): base(filter) { }

        #endregion
        #region Attributes

        public List<FilterableViewField<CronJobItem>> _filterableFields;

        #endregion
        #region Properties

        public override List<FilterableViewField<CronJobItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    _filterableFields = new List<FilterableViewField<CronJobItem>>()
                    {
                        new FilterableViewField<CronJobItem>(cronJobItem => cronJobItem.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label"), true),
                        new FilterableViewField<CronJobItem>(cronJobItem => cronJobItem.ExecutionTime.Contains(MixedFilterString), App.Resources.GetByKey("Entities.CronJob.Properties.ExecutionTime.Label")),
                        new FilterableViewField<CronJobItem>(cronJobItem => cronJobItem.ExecutableArguments.Contains(MixedFilterString), App.Resources.GetByKey("Entities.CronJob.Properties.ExecutableArguments.Label")),
                    };
                }

                return _filterableFields;
            }
        }

        #endregion

        #region Methods

        public override void InitializeViewModel()
        {

        }
        #endregion
    }
}
