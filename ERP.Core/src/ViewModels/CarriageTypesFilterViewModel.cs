/*
 * Builds the carriage type filter's two text fields: a Code field and a Description field, each
 * matching entities whose value contains MixedFilterString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CarriageTypesFilterViewModel : BaseFilterViewModel<CarriageTypeModel, CarriageType>
    {
        public CarriageTypesFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Labels are resolved from the resources once, when this runs. The lambdas capture the
            // instance and read the filter string only when they are evaluated.
            FilterableFields = new List<FilterableField<CarriageType>>
            {
                new FilterableField<CarriageType>(customer => customer.Code.Contains(MixedFilterString), 
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<CarriageType>(customer => customer.Description.Contains(MixedFilterString), 
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false)
            };
        }

        /// <summary>
        /// Because this override is empty, labels keep the culture they had at initialization.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
