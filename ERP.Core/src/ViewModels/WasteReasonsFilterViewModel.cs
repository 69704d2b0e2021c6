/*
 * Filters waste reasons by text. Code, external code and description each match when they contain
 * the shared filter string, and each field is labeled from localized resources.
 */
using System;
using System.Collections.Generic;
using ERP.Core.Models;
using ERP.Database;
using Infralution.Localization.Wpf.Properties;

namespace ERP.Core.ViewModels
{
    internal class WasteReasonsFilterViewModel : BaseFilterViewModel<WasteReasonModel, WasteReason>
    {
        public WasteReasonsFilterViewModel(Action filterAction) : base(filterAction)
        {
            // Intentionally left blank
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The lambdas read MixedFilterString each time they are evaluated, not when the list
            // is built, so edits to the filter text apply without rebuilding the list.
            FilterableFields = new List<FilterableField<WasteReason>>
            {                
                new FilterableField<WasteReason>(WasteReason => WasteReason.Code.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Code.Label"), true),
                new FilterableField<WasteReason>(WasteReason => WasteReason.ExternalCode.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.ExternalCode.Label"), true),
                new FilterableField<WasteReason>(WasteReason => WasteReason.Description.Contains(MixedFilterString), App.Resources.GetByKey("Entities.Default.Properties.Description.Label"), true)
};
        }
    }
}
