/*
 * Builds the filter fields for the deposit location list. Code and description each test for
 * MixedFilterString, and unlike the other filter view models, both start active.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class DepositLocationsFilterViewModel : BaseFilterViewModel<DepositLocationModel, DepositLocation>
    {
        public DepositLocationsFilterViewModel(Action filter) : base(filter)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Overwrites any earlier list on each call. Both labels are fetched once from
            // App.Resources, so a later culture switch leaves them as they are.
            FilterableFields = new List<FilterableField<DepositLocation>>()
            {
                new FilterableField<DepositLocation>(depositLocation => depositLocation.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isActive: true),
                new FilterableField<DepositLocation>(depositLocation => depositLocation.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), isActive: true)
            };
        }

        /// <summary>
        /// Left empty, so a culture change does not refresh the labels.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
