/*
 * Filters bill-of-materials statuses. On initialisation it sets two filterable fields, labelled
 * from resources, that match the mixed filter string as a substring of Code or of Description.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;


namespace ERP.Core.ViewModels
{
    class BomStatusFilterViewModel : BaseFilterViewModel<BomStatusModel, BomStatus>
    {
        public BomStatusFilterViewModel(Action filterAction) : base(filterAction, true)
        {

        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each lambda reads MixedFilterString when it is evaluated, so filtering uses the
            // current text, not the text at initialisation.
            FilterableFields = new List<FilterableField<BomStatus>>
            {
                new FilterableField<BomStatus>(BomStatus => BomStatus.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<BomStatus>(BomStatus => BomStatus.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
            };
        }
    }
}
