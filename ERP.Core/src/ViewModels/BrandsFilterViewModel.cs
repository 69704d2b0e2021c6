/*
 * Builds the brand filter's two text fields, Code and Description, each labelled from the
 * application resources and each matching rows whose value contains MixedFilterString.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class BrandsFilterViewModel : BaseFilterViewModel<BrandModel, Brand>
    {
        public BrandsFilterViewModel(Action filter) : base(filter, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each lambda reads MixedFilterString when it is evaluated, not when the list is
            // built, so later changes to the filter text take effect without rebuilding this list.
            FilterableFields = new List<FilterableField<Brand>>
            {
                new FilterableField<Brand>(brand => brand.Code.Contains(MixedFilterString), 
                    App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Brand>(brand => brand.Description.Contains(MixedFilterString), 
                    App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), false)
            };
        }
        /// <summary>
        /// The empty override means a culture change does nothing here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
