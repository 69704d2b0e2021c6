/*
 * Defines the search fields for the tools list. InitializeViewModel builds four FilterableField
 * entries, each testing one Tool text column (Code, Description1, Description2, Description3) with
 * Contains against MixedFilterString. It also stores a new ToolFilterModel as FilterModel. The
 * culture-change handler is overridden with an empty body.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for editing tools list filter.
    /// Extends the BaseFilterViewModel class.
    /// </summary>
    public class ToolsFilterViewModel : BaseFilterViewModel<ToolModel, Tool>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filter">The filter action.</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:Fields should be private", Justification = "Check if view model filter is active.")]
        public ToolsFilterViewModel(Action filter) : base(filter, true)
        {
            return;
        }

        /// <summary>
        /// Initializes the view model.
        /// Colocar as colunas que será feito a pesquisa em formato de preview
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // None of the field expressions below read this filter model; it is only stored as
            // FilterModel.
            ToolFilterModel filterModel = new ToolFilterModel();

            // Each label is fetched through App.Resources.GetByKey once, when this method runs.
            this.FilterableFields = new List<FilterableField<Tool>>()
            {
                new FilterableField<Tool>(customer => customer.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<Tool>(customer => customer.Description1.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
                new FilterableField<Tool>(customer => customer.Description2.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")),
                new FilterableField<Tool>(customer => customer.Description3.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")),
            };

            this.FilterModel = filterModel;
            return;
        }

        /// <summary>
        /// This empty override skips the base handler, so switching culture does not fetch the
        /// field labels above again.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            return;
        }
    }
}
