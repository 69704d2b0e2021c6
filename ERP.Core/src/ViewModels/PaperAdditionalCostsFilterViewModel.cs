/*
 * Supplies the search criteria for the list of paper additional costs: seven predicates that match
 * the shared MixedFilterString against the flute code and against the trim, starch and tube costs
 * and percents. No advanced filter or extra state is kept. The class only passes its filter action
 * to the base class and fills FilterableFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Declared without an access modifier, so as a top-level class it is internal and usable only
    /// within its own assembly.
    /// </summary>
    class PaperAdditionalCostsFilterViewModel : BaseFilterViewModel<PaperAdditionalCostModel, PaperAdditionalCost>
    {
        /// <summary>
        /// The action is handed straight to the base constructor; this class adds no setup of its
        /// own.
        /// </summary>
        public PaperAdditionalCostsFilterViewModel(Action filterAction) : base(filterAction) { }

        /// <summary>
        /// Only the flute code is checked by default. The cost and percent fields are converted to
        /// text and matched by substring, so "5" also matches 15 or 0.5, depending on how the
        /// provider formats the number.
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Each call builds a new list in place of the old one. The flute predicate goes
            // through the FluteDefinition navigation to reach its code. The numeric fields come in
            // cost-then-percent pairs for trim, starch and tube. Each of them has its own resource
            // key for its label and is given no isActive argument.
            FilterableFields = new System.Collections.Generic.List<FilterableField<PaperAdditionalCost>>()
            {

                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.FluteDefinition.Code.Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"),
                    isActive:           true
                ),
                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.TrimCost.ToString().Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TrimCost.Label")
                ),
                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.TrimPercent.ToString().Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TrimPercent.Label")
                ),
                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.StarchCost.ToString().Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.StarchCost.Label")
                ),
                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.StarchPercent.ToString().Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.StarchPercent.Label")
                ),
                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.TubeCost.ToString().Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TubeCost.Label")
                ),
                new FilterableField<PaperAdditionalCost>
                (
                    predicate:          paperAdditionalCost => paperAdditionalCost.TubePercent.ToString().Contains(MixedFilterString),
                    fieldDisplayName:   App.Resources.GetByKey("Entities.PaperAdditionalCost.Properties.TubePercent.Label")
                )

            };
        }
    }
}
