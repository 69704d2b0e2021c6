using System;
using System.Collections.Generic;
using System.ComponentModel;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.MachineCatalogs;

public class MachineCatalogsFilterViewModel : BaseFilterViewModel<MachineCatalogModel, MachineCatalog>
{
    public MachineCatalogsFilterViewModel(Action filter) : base(filter, shouldLoadAdvancedFilters: true) { }

    public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
    {
        // Both fields search the machine by the same mixed string with a substring match, and each
        // disables the advanced filter; neither is checked by default.
        FilterableFields = new List<FilterableField<MachineCatalog>>
        {
            new FilterableField<MachineCatalog>(
                expression: machineCatalog => 
                    machineCatalog.Machine.Code.Contains(MixedFilterString),
                displayName: App.Resources.GetByKey("Entities.Machine.Properties.Code.Label"),
                disablesAdvancedFilter: true, shouldCheck: false, filter: null),
            new FilterableField<MachineCatalog>(
                expression: machineCatalog =>
                    machineCatalog.Machine.Description.Contains(MixedFilterString),
                displayName: App.Resources.GetByKey("Entities.Machine.Properties.Description.Label"),
                disablesAdvancedFilter: true, shouldCheck: false, filter: null),
        };
    }

    /// <summary>
    /// Left empty so a culture change does not rebuild the fields, whose labels keep the text read
    /// at initialization.
    /// </summary>
    protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args) { }
}
