/*
 * Defines the fields that filter a supplier's plant links, all of them reading through the linked
 * Plant. Three fields match MixedFilterString, and one fixed condition keeps only active plants.
 * The labels are read from resources when InitializeViewModel runs.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The filtered entity is the supplier-to-plant link, so every predicate has to reach the plant
    /// through the Plant navigation property.
    /// </summary>
    public class SuppliersPlantsFilterViewModel : BaseFilterViewModel<SupplierPlantModel, SupplierPlant>
    {
        public SuppliersPlantsFilterViewModel(Action filter) : base(filter, true)
        { }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The three text fields search the linked plant, and the last field restricts results
            // to active plants.
            FilterableFields = new List<FilterableField<SupplierPlant>>
            {
                new FilterableField<SupplierPlant>(SupplierPlant => SupplierPlant.Plant.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<SupplierPlant>(SupplierPlant => SupplierPlant.Plant.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label")),
                new FilterableField<SupplierPlant>(SupplierPlant => SupplierPlant.Plant.Name1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Name.Label")),
                new FilterableField<SupplierPlant>(SupplierPlant => SupplierPlant.Plant.IsActive == true, App.Resources.GetByKey("Entities.QualityCatalog.Properties.OnlyShowActives.Label"), true, true)
            };
        }

        /// <summary>
        /// The handler is overridden with an empty body, so a change of culture triggers nothing in
        /// this view model and the labels stay as first read.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {

        }
    }
}
