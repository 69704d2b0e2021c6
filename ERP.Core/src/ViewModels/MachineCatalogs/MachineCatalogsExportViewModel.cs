/*
 * Configures the export of machine catalog rows. The two constructors take either items already in
 * memory or a paginator over catalog entities, and both pass applyFilters false to the base class
 * before loading user fields. LoadExportableFields lets the base class run first, then swaps in a
 * fixed set of eight localized columns: machine code and description, catalog type, parameter, and
 * four cost values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using MachineCatalogItem = ERP.Core.ViewModels.MachineCatalogsEditableListViewModel.MachineCatalogItem;

namespace ERP.Core.ViewModels.MachineCatalogs;

public class MachineCatalogsExportViewModel : DynaExportViewModel<MachineCatalogItem, MachineCatalog>
{
    /// <summary>
    /// Built from items already in memory, while the other constructor starts from a paginator;
    /// filters are turned off in both.
    /// </summary>
    public MachineCatalogsExportViewModel(IEnumerable<MachineCatalogItem> machineCatalogModel) : base(machineCatalogModel, applyFilters: false)
    {
        LoadUserDynaExportableFields();
    }

    public MachineCatalogsExportViewModel(Paginator<MachineCatalog> paginator) : base(paginator, applyFilters: false)
    {
        LoadUserDynaExportableFields();
    }

    public override MachineCatalogItem ModelBuilder(MachineCatalog entity = null)
    {
        return null;
    }

    public override void LoadExportableFields()
    {
        // The base call runs before the assignment below, so whatever ExportableFields holds after
        // it is replaced by this list.
        base.LoadExportableFields();
        // Headers are resolved from resource keys when this method runs, and the order values run
        // from 0 to 7 in listing order, one per column.
        var fields = new ObservableCollection<DynaExportableField<MachineCatalog, MachineCatalogItem>>
            {
                new(header: App.Resources.GetByKey("Entities.Machine.Properties.Code.Label"), value: x => x.Machine.Code, order: 0),
                new(header: App.Resources.GetByKey("Entities.Machine.Properties.Description.Label"), value: x => x.Machine.Description, order: 1),
                new(header: App.Resources.GetByKey("Entities.Default.Properties.Type.Label"), value: x => x.CatalogType, order: 2),
                new(header: App.Resources.GetByKey("Entities.BomDetail.Properties.Adjustments.Label"), value: x => x.Parameter, order: 3),
                new(header: App.Resources.GetByKey("Entities.ProductValues.Properties.Cost.Label"), value: x => x.Cost, order: 4),
                new(header: App.Resources.GetByKey("Entities.MachineCatalog.Properties.FixCost.Label"), value: x => x.FixCost, order: 5),
                new(header: App.Resources.GetByKey("Entities.MachineCatalog.Properties.VariableCost.Label"), value: x => x.VariableCost, order: 6),
                new(header: App.Resources.GetByKey("Entities.MachineCatalog.Properties.AmortizationCost.Label"), value: x => x.AmortizationCost, order: 7),
            };

        ExportableFields = fields;
    }
}
