/*
 * Sets up text filtering for machine catalogs. The constructor passes the filter callback to the
 * base class and asks for advanced filters. InitializeViewModel builds two inactive fields whose
 * predicates match the shared mixed filter string against the machine's code or its description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.MachineCatalogs;

public class MachineCatalogsFilterViewModel : BaseFilterViewModel<MachineCatalogModel, MachineCatalog>
{
    public MachineCatalogsFilterViewModel(Action filter) : base(filter, shouldLoadAdvancedFilters: true) { }

    /// <summary>
    /// The predicates read MixedFilterString when they are evaluated, not when they are created, so
    /// a changed search string takes effect without rebuilding this list.
    /// </summary>
    public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
    {
        // Both fields search the machine by the same mixed string with a substring match; neither
        // is checked by default.
        FilterableFields = new List<FilterableField<MachineCatalog>>
        {
            new FilterableField<MachineCatalog>(
                predicate: machineCatalog =>
                    machineCatalog.Machine.Code.Contains(MixedFilterString),
                fieldDisplayName: App.Resources.GetByKey("Entities.Machine.Properties.Code.Label"),
                isActive: false),
            new FilterableField<MachineCatalog>(
                predicate: machineCatalog =>
                    machineCatalog.Machine.Description.Contains(MixedFilterString),
                fieldDisplayName: App.Resources.GetByKey("Entities.Machine.Properties.Description.Label"),
                isActive: false),
        };
    }

    protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
}
