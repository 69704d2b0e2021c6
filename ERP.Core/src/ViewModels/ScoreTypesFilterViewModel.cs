/*
 * Supplies the quick-search fields for score types: the filter text is matched as a substring
 * against each score type's code and its description, and each field carries a localized label.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    class ScoreTypesFilterViewModel : BaseFilterViewModel<ScoreTypeModel, ScoreType>
    {
        public ScoreTypesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambdas read MixedFilterString each time they are evaluated, so they follow the
            // current filter text rather than the text present when this list was built.
            FilterableFields = new List<FilterableField<ScoreType>>()
            {
                new FilterableField<ScoreType>(scoreType => scoreType.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<ScoreType>(scoreType => scoreType.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }
    }
}
