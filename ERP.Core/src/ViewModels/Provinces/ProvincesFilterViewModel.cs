/*
 * Supplies the filter fields for provinces: each predicate checks whether MixedFilterString occurs
 * in the province name, the province code, its region's name or that region's country name. Each
 * field has a label looked up in App.Resources.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.Provinces
{
    class ProvincesFilterViewModel : BaseFilterViewModel<ProvinceModel, Province>
    {
        public ProvincesFilterViewModel(Action filterAction) : base(filterAction)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The list is replaced on every call. Each lambda reads MixedFilterString when the
            // expression is evaluated, so the list need not be rebuilt when the search text
            // changes.
            this.FilterableFields = new List<FilterableField<Province>>()
            {
                new FilterableField<Province>(x => x.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                new FilterableField<Province>(x => x.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Province>(x => x.Region.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Region.Label")),
                new FilterableField<Province>(x => x.Region.Country.Name.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Country.Label")),
            };          
        }
    }
}
