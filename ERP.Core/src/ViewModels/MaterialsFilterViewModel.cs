/*
 * Gives the materials list a search that matches MixedFilterString as a substring of a material's
 * code or description, with the term read when the query runs.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Windows;

namespace ERP.Core.ViewModels
{
    internal class MaterialsFilterViewModel : BaseFilterViewModel<MaterialModel, Material>
    {
        public MaterialsFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // FilterableFields is rebuilt on each call, and no advanced fields are defined here.
            FilterableFields = new List<FilterableField<Material>>()
            {
                new FilterableField<Material>(Material => Material.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<Material>(Material => Material.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true),
            };
        }
    }
}
