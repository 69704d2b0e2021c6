/*
 * Builds the search fields for purchase order reasons. Each field pairs a predicate that tests the
 * shared filter text against one column with a localized label. The finished list then replaces
 * FilterableFields.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    class PurchaseOrderReasonsFilterViewModel : BaseFilterViewModel<PurchaseOrderReasonModel, PurchaseOrderReason>
    {
        public PurchaseOrderReasonsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            List<FilterableField<PurchaseOrderReason>> filterableFields = new List<FilterableField<PurchaseOrderReason>>();

            // The lambda reads MixedFilterString each time the predicate runs, not when it is
            // built, so it always uses the current filter text.
            filterableFields.Add(new FilterableField<PurchaseOrderReason>(PurchaseOrderReason => PurchaseOrderReason.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")));

            filterableFields.Add(new FilterableField<PurchaseOrderReason>(PurchaseOrderReason => PurchaseOrderReason.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")));

            FilterableFields = filterableFields;
        }
    }
}
