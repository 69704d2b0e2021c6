using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for editing tool families list filter.
    /// Extends the BaseFilterViewModel class.
    /// </summary>
    public class ToolsFamiliesFilterViewModel : BaseFilterViewModel<ToolFamilyModel, ToolFamily>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="filter">The filter action.</param>
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:Fields should be private", Justification = "Check if view model filter is active.")]
        public ToolsFamiliesFilterViewModel(Action filter) : base(filter, true)
        {
            return;
        }

        /// <summary>
        /// Initializes the view model.
        /// Colocar as colunas que será feito a pesquisa em formato de preview
        /// </summary>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Code and description are both matched against the same filter text; a tool family
            // matches if either contains it.
            this.FilterableFields = new List<FilterableField<ToolFamily>>()
            {
                new FilterableField<ToolFamily>(toolFamily => toolFamily.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label")),
                new FilterableField<ToolFamily>(toolFamily => toolFamily.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };

            return;
        }

    }
}
