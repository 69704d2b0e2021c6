/*
 * Supplies the base filter view model with two active, non-advanced predicates over production
 * routes. Each predicate reads this.MixedFilterString when it runs, so the current search text
 * always applies.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Filters production routes by code or description in the mixed search box.
    /// </summary>
    public class ItersFilterViewModel : BaseFilterViewModel<IterModel, Iter>
    {
        public ItersFilterViewModel(Action filter)
            : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Labels are resolved once here from resource keys. The empty culture-change override
            // leaves them unchanged if the culture changes later.
            this.FilterableFields = new List<FilterableField<Iter>>()
            {
                new FilterableField<Iter>(
                    iter => iter.Code.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"),
                    true,
                    false),
                 new FilterableField<Iter>(
                    iter => iter.Description.Contains(this.MixedFilterString),
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"),
                    true,
                    false),
            };
        }

        /// <inheritdoc/>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
