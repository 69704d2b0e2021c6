/*
 * Builds the filter fields for the delivery mode list. Each field is a predicate testing whether a
 * column contains the shared MixedFilterString, paired with a localized label. Only the code field
 * is explicitly marked active.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class DeliveryModesFilterViewModel : BaseFilterViewModel<DeliveryModeModel, DeliveryMode>
    {
        public DeliveryModesFilterViewModel(Action filter) : base(filter)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Replaces any earlier field list on each call. Labels are read from App.Resources
            // here, so they reflect the culture current at that moment.
            FilterableFields = new List<FilterableField<DeliveryMode>>()
            {
                new FilterableField<DeliveryMode>(deliveryMode => deliveryMode.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), isActive: true),
                new FilterableField<DeliveryMode>(deliveryMode => deliveryMode.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"))
            };
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild the labels set in InitializeViewModel.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
