/*
 * Defines the quick-filter fields for the area transport cost list. Each field pairs a localized
 * label with a predicate over an AreaTransportCost that tests whether a related text column
 * contains the shared MixedFilterString. The Action passed in goes to the base class, and
 * InitializeViewModel fills FilterableFields.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.AreaTransportCosts
{
    public class AreaTransportCostsFilterViewModel : BaseFilterViewModel<AreaTransportCostModel, AreaTransportCost>
    {
        public AreaTransportCostsFilterViewModel(Action filter) : base(filter, true) { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Both predicates read MixedFilterString when they are evaluated, not when this list
            // is built, so new filter text needs no rebuild. The first predicate matches the
            // transport area code and the second matches the supplier's Name1.
            this.FilterableFields = new List<FilterableField<AreaTransportCost>>
            {
                new FilterableField<AreaTransportCost>(areaTransportCost => areaTransportCost.TransportArea.Code.Contains(MixedFilterString),
                           App.Resources.GetByKey("Entities.Customer.Properties.TransportArea.Label"), false),
                new FilterableField<AreaTransportCost>(areaTransportCost => areaTransportCost.Supplier.Name1.Contains(MixedFilterString),
                           App.Resources.GetByKey("Entities.Default.Properties.Supplier.Label"), false)
            };
        }
        /// <summary>
        /// This override is empty, so a culture change does not rebuild FilterableFields here and
        /// the labels keep the text read at initialization.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
    }
}
