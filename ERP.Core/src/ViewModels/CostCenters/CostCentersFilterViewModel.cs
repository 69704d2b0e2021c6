/*
 * Defines the quick-search fields for the cost-center list. Each field pairs a substring test on
 * one text column with a localized label, and all of them match against the shared
 * MixedFilterString.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.CostCenters
{
    internal class CostCentersFilterViewModel : BaseFilterViewModel<CostCenterModel, CostCenter>
    {
        public CostCentersFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The predicates read MixedFilterString when they run, so new search text takes effect
            // without rebuilding this list.
            FilterableFields = new List<FilterableField<CostCenter>>
            {
                new FilterableField<CostCenter>(entity => entity.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<CostCenter>(entity => entity.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<CostCenter>(entity => entity.Department.Contains(MixedFilterString), App.Resources.GetByKey("Entities.CostCenter.Properties.Department.Label")),
                new FilterableField<CostCenter>(entity => entity.Plant.Contains(MixedFilterString), App.Resources.GetByKey("Entities.CostCenter.Properties.Plant.Label"))
            };
        }
    }
}
