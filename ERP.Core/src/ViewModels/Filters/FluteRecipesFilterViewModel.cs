/*
 * Defines the simple filter for flute recipes: one active, non-advanced field that keeps recipes
 * whose flute definition code contains the typed text.
 */
namespace ERP.Core.ViewModels.Filters
{
    using System;
    using System.Collections.Generic;
    using ERP.Core.Models;
    using ERP.Database;

    internal class FluteRecipesFilterViewModel : BaseFilterViewModel<FluteRecipeModel, FluteRecipe>
    {
        public FluteRecipesFilterViewModel(Action filterAction)
            : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            this.FilterableFields = new List<FilterableField<FluteRecipe>>()
            {
                new FilterableField<FluteRecipe>(
                    fluteRecipe => fluteRecipe.FluteDefinition.Code.Contains(MixedFilterString),
                    App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"),
                    true,
                    false)
            };
        }
    }
}
