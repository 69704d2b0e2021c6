/*
 * Supplies the search fields that the deadline dyna search list can filter on, for the list view
 * model to apply. The field list is built on first read of FilterableFields and then cached. Three
 * fields match text against MixedFilterString, and two match on a boolean flag of the deadline.
 * The constructor takes the callback that runs the filtering and hands it to the base class.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Deadlines
{
    /// <summary>
    /// Filter view model for the dyna search list of deadlines
    /// </summary>
    public class DeadlinesDynaSearchFilterViewModel :
        BaseDynaSearchFilterViewModel<DeadlineDynaSearchItem>
    {
        /// <summary>
        /// Backing cache for FilterableFields; it stays null until the first read.
        /// </summary>
        private List<FilterableDynaSearchField<DeadlineDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<DeadlineDynaSearchItem>> FilterableFields
        {
            get
            {
                // Builds the list only once, so every later read returns the same instance, and
                // the labels are resource lookups made at that moment.
                if (_filterableFields == null)
                {
                    // Each text predicate reads MixedFilterString when it is evaluated rather than
                    // when the list is built, so the cached fields follow the current filter text.
                    // The two flag predicates ignore the text entirely.
                    _filterableFields = new List<FilterableDynaSearchField<DeadlineDynaSearchItem>>()
                    {
                        new FilterableDynaSearchField<DeadlineDynaSearchItem>
                        (
                            deadline => deadline.Code.Contains(MixedFilterString),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                            isShownByDefault: true
                        ),
                        new FilterableDynaSearchField<DeadlineDynaSearchItem>
                        (
                            deadline => deadline.Description.Contains(MixedFilterString),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Product.Properties.Description.Label"),
                            isShownByDefault: true
                        ),
                        new FilterableDynaSearchField<DeadlineDynaSearchItem>
                        (
                            deadline => deadline.ExternalCode.Contains(MixedFilterString),
                            fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"),
                            isShownByDefault: true
                        ),
                        new FilterableDynaSearchField<DeadlineDynaSearchItem>
                        (
                            deadline => deadline.IsCustomerDefault,
                            fieldDisplayName: App.Resources.GetByKey("PaymentMethods.PaymentMethods.IsCustomerDefault.Label"),
                            isShownByDefault: true
                        ),
                        new FilterableDynaSearchField<DeadlineDynaSearchItem>
                        (
                            deadline => deadline.IsSupplierDefault,
                            fieldDisplayName: App.Resources.GetByKey("PaymentMethods.PaymentMethods.IsSupplierDefault.Label"),
                            isShownByDefault: true
                        ),
                    };
                }

                return _filterableFields;
            }
        }

        /// <summary>
        /// DeadlinesDynaSearchListViewModel passes its BuildList here, so running this filter
        /// rebuilds that list.
        /// </summary>
        public DeadlinesDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Initialize view model
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
