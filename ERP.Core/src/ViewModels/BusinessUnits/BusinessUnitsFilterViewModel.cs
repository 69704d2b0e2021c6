/*
 * Defines the quick-search filters for the business-unit list: Code, Description and ExternalCode.
 * Each field matches when it contains MixedFilterString, and all three start active.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels.BusinessUnits
{
    class BusinessUnitsFilterViewModel : BaseFilterViewModel<BusinessUnitModel, BusinessUnit>
    {
        public BusinessUnitsFilterViewModel(System.Action filterAction) : base(filterAction, true) { }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Define Filterable Fields
            List<FilterableField<BusinessUnit>> filterableFields = new List<FilterableField<BusinessUnit>>();
            filterableFields.Add(new FilterableField<BusinessUnit>(x => x.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isActive: true));
            filterableFields.Add(new FilterableField<BusinessUnit>(x => x.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), isActive: true));
            filterableFields.Add(new FilterableField<BusinessUnit>(x => x.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), isActive: true));
            // Each call builds a fresh list and replaces FilterableFields, so a repeated
            // InitializeViewModel discards the earlier fields. shouldLoadAdvancedFilters is not
            // used here.
            FilterableFields = filterableFields;
        }
    }
}
