/*
 * Builds the search filter for PDF templates from a single predicate that matches the name against
 * MixedFilterString.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Only the template name is searchable.
    /// </summary>
    internal class PdfTemplatesFilterViewModel : BaseFilterViewModel<PdfTemplateModel, PdfTemplate>
    {
        public PdfTemplatesFilterViewModel(Action filterAction) : base(filterAction, true)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            #region Filterable Fields

            // With only this entry, a template is matched by its name alone. No culture-change
            // override is declared, so the base handler stays in use.
            FilterableFields = new List<FilterableField<PdfTemplate>>()
            {
                new FilterableField<PdfTemplate> (pdfTemplate => pdfTemplate.Name.Contains(MixedFilterString),App.Resources.GetByKey("Entities.Default.Properties.Name.Label"),true,false),
            };

            #endregion
        }
    }
}
