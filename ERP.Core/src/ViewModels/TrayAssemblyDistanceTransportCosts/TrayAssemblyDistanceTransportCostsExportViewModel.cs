/*
 * Describes how tray assembly distance transport costs are exported. Rows come either from a
 * paginator or from an in-memory sequence of models. LoadExportableFields defines six columns over
 * each model's entity. Both constructors call LoadUserDynaExportableFields after the base
 * constructor has stored the source, and ModelBuilder wraps each entity in a model so the column
 * selectors can read x.Entity.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PropertiesResources = ERP.Core.Properties.Resources;
namespace ERP.Core.ViewModels.TrayAssemblyDistanceTransportCosts
{
    public class TrayAssemblyDistanceTransportCostsExportViewModel : DynaExportViewModel<TrayAssemblyDistanceTransportCostModel, TrayAssemblyDistanceTransportCost>
    {
        public TrayAssemblyDistanceTransportCostsExportViewModel(Paginator<TrayAssemblyDistanceTransportCost> paginator) : base(paginator) 
        {
            LoadUserDynaExportableFields();
        }
        public TrayAssemblyDistanceTransportCostsExportViewModel(IEnumerable<TrayAssemblyDistanceTransportCostModel> query) : base(query)
        {
            LoadUserDynaExportableFields();
        }
        public override TrayAssemblyDistanceTransportCostModel ModelBuilder(TrayAssemblyDistanceTransportCost entity = default)
        {
            // With the default argument, the model wraps a null entity.
            return new TrayAssemblyDistanceTransportCostModel(entity);
        }
        public override void LoadExportableFields()
        {
            // The base call runs first, and its ExportableFields are then replaced entirely by the
            // list below.
            base.LoadExportableFields();
            // The columns are supplier code, supplier name, tool family description, destination
            // name, distance and cost, numbered 0 to 5 in that order. Their headers come from
            // resource strings.
            ExportableFields = new ObservableCollection<DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>>
            {
                new DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>(PropertiesResources.Entities_Supplier_Properties_SupplierCode_Label, x => x.Entity.Supplier.Code, 0),
                new DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>(PropertiesResources.Entities_Default_Properties_Supplier_Label, x => x.Entity.Supplier.Name1, 1),
                new DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>(PropertiesResources.Entities_ToolFamilies_Properties_ToolFamily_Label, x => x.Entity.ToolFamily.Description, 2),
                new DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>(PropertiesResources.Entities_Default_Properties_Destination_Label, x => x.Entity.Destination.Name1, 3),
                new DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>(PropertiesResources.Entities_Customer_Properties_Distance_Label, x => x.Entity.Distance, 4),
                new DynaExportableField<TrayAssemblyDistanceTransportCost, TrayAssemblyDistanceTransportCostModel>(PropertiesResources.Entities_ProductValues_Properties_Cost_Label, x => x.Entity.Cost, 5)
            };
        }
    }
}
