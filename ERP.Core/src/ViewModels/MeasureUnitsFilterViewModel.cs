/*
 * Gives the measure unit list a search that matches MixedFilterString as a substring of the code,
 * the external code or the description.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace ERP.Core.ViewModels
{
    internal class MeasureUnitsFilterViewModel : BaseFilterViewModel<MeasureUnitModel, MeasureUnit>
    {
        public MeasureUnitsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each field reads MixedFilterString when the query runs, so a new search term needs
            // no rebuild. All three fields are passed true as their third argument.
            FilterableFields = new List<FilterableField<MeasureUnit>>()
            {
                new FilterableField<MeasureUnit>(measureUnit => measureUnit.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<MeasureUnit>(measureUnit => measureUnit.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true),
                new FilterableField<MeasureUnit>(measureUnit => measureUnit.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
            };
        }
    }
}
