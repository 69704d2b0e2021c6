/*
 * Configures the export of distance transport cost rows, either from a paginator or from a set of
 * row models already built. Both constructors load the user's exportable fields after the base
 * constructor runs. LoadExportableFields calls the base version and then replaces ExportableFields
 * with four columns: cost per trip, distance, supplier name and vehicle type description, in that
 * index order. ModelBuilder wraps each entity in a DistanceTransportCostRowModel.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.BomsViews;
using ERP.Database.Views;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.DistanceTransportCosts
{
    public class DistanceTransportCostsExportViewModel : DynaExportViewModel<DistanceTransportCostRowModel, DistanceTransportCostRow>
    {
        public DistanceTransportCostsExportViewModel(Paginator<DistanceTransportCostRow> paginator) : base(paginator,false)
        {
            LoadUserDynaExportableFields();
        }

        public DistanceTransportCostsExportViewModel(IEnumerable<DistanceTransportCostRowModel> query) : base(query,false)
        {            
            LoadUserDynaExportableFields();
        }
        public override DistanceTransportCostRowModel ModelBuilder(DistanceTransportCostRow entity = null)
        {
            return new DistanceTransportCostRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Built as a new collection and assigned only once all columns are added.
            ObservableCollection<DynaExportableField<DistanceTransportCostRow, DistanceTransportCostRowModel>> exportableFields = new ObservableCollection<DynaExportableField<DistanceTransportCostRow, DistanceTransportCostRowModel>>();

            
            // The third argument is the column's index, running 0 to 3 in the order cost,
            // distance, supplier, vehicle type.
            exportableFields.Add(new DynaExportableField<DistanceTransportCostRow, DistanceTransportCostRowModel>(Resources.Entities_DistanceTransportCost_Properties_CostPerTrip_Label, x => x.Entity.Cost, 0));
            exportableFields.Add(new DynaExportableField<DistanceTransportCostRow, DistanceTransportCostRowModel>(Resources.Entities_DistanceTransportCost_Properties_Distance_Label, x => x.Entity.Distance, 1));
            // The supplier name is read through the row's DistanceTransportCost and its Supplier,
            // so both navigations must be reachable on every exported row.
            exportableFields.Add(new DynaExportableField<DistanceTransportCostRow, DistanceTransportCostRowModel>(Resources.Entities_Product_Properties_Supplier_Label, x => x.Entity.DistanceTransportCost.Supplier.Name1, 2));
            exportableFields.Add(new DynaExportableField<DistanceTransportCostRow, DistanceTransportCostRowModel>(Resources.Entities_Default_Properties_Vehicle_Label, x => x.Entity.VehicleType.Description, 3));


            // Replaces whatever base.LoadExportableFields assigned, so these four columns are all
            // the export offers.
            this.ExportableFields= exportableFields;
        }
    }
}
