/*
 * Sets up filtering of NoteUsage entities for a view, with one text field that matches against the
 * name.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class NoteUsagesFilterViewModel : BaseFilterViewModel<NoteUsageModel, NoteUsage>
    {
        /// <summary>
        /// Passes the filter callback to the base class and asks it to load the advanced filters.
        /// </summary>
        public NoteUsagesFilterViewModel(Action filter) : base(filter, shouldLoadAdvancedFilters: true)
        {
        }
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Replaces the list with a single field: an entity matches when its Name contains
            // MixedFilterString, and the field is labelled with the localized description text.
            FilterableFields = new List<FilterableField<NoteUsage>>()
            {
                new FilterableField<NoteUsage>(predicate: customer => customer.Name.Contains(MixedFilterString), fieldDisplayName: Core.App.Resources.GetByKey("Entities.Default.Properties.Description.Label")),
            };
        }

        /// <summary>
        /// Empty override, so a culture change does not refresh the label text here.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
    }
}
