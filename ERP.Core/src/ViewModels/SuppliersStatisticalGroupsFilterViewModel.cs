/*
 * Filters supplier statistical groups by matching one shared search string against each group's
 * code or description, with advanced filters requested from the base class. Field display names
 * are looked up from resources when the field list is built.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filter for supplier statistical groups with advanced search enabled.
    /// </summary>
    public class SuppliersStatisticalGroupsFilterViewModel : BaseFilterViewModel<SuppliersStatisticalGroupModel, SuppliersStatisticalGroup>
    {
        /// <summary>
        /// The filter action is passed unchanged to the base class.
        /// </summary>
        public SuppliersStatisticalGroupsFilterViewModel(System.Action filter) : base(filter, shouldLoadAdvancedFilters: true)
        {
        }

        /// <summary>
        /// Each call replaces FilterableFields with a new two-entry list and reads the display
        /// labels from resources again at that moment.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Both use Contains on MixedFilterString, so an empty string matches every row.
            FilterableFields = new List<FilterableField<SuppliersStatisticalGroup>>
            {
                new FilterableField<SuppliersStatisticalGroup>(predicate: suppliersStatisticalGroup => (suppliersStatisticalGroup.Code.Contains(MixedFilterString)),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<SuppliersStatisticalGroup>(predicate: suppliersStatisticalGroup => (suppliersStatisticalGroup.Description.Contains(MixedFilterString)),
                    fieldDisplayName: App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }

        /// <summary>
        /// Left empty, so field labels stay in the culture that was current when
        /// InitializeViewModel last ran.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }       
    }
}
