/*
 * Defines the Excel export of area transport cost quantities. Its rows come either from a
 * paginator or from a prebuilt sequence of quantity models. The available columns are supplier
 * code and name, transport area, vehicle type, truckload volume and cost. Both constructors load
 * the user's saved field selection after the base constructor runs.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.AreaTransportCosts
{
    public class AreaTransportCostsExportViewModel : DynaExportViewModel<AreaTransportCostQuantityModel, AreaTransportCostQuantity>
    {
        public AreaTransportCostsExportViewModel(Paginator<AreaTransportCostQuantity> paginator)
             : base(paginator, false)
        {
            // Runs after the base has taken the paginator, so the saved selection applies to this
            // export.
            this.LoadUserDynaExportableFields();
        }

        public AreaTransportCostsExportViewModel(IEnumerable<AreaTransportCostQuantityModel> query)
            : base(query, false )
        {
            // Used by the list's Export with quantity models that are already built.
            this.LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps one quantity entity in a model; with the default argument the model is built from
        /// null.
        /// </summary>
        public override AreaTransportCostQuantityModel ModelBuilder(AreaTransportCostQuantity entity = null)
        {
            return new AreaTransportCostQuantityModel(entity);
        }


        public override void LoadExportableFields()
        {
            // The base fields are loaded first, then fully replaced by the list below.
            base.LoadExportableFields();

            ObservableCollection<DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>> exportableFields = new ObservableCollection<DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>>
            {
              new DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>(Resources.Entities_Supplier_Properties_SupplierCode_Label, x => x.SupplierCode, 0),
              new DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>(Resources.Entities_Supplier_Properties_Name1_Label, x => x.SupplierName, 0),
              new DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>(Resources.Entities_Customer_Properties_TransportArea_Label, x => x.TransportAreaDescription, 1),
              new DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>(Resources.Entities_Default_Properties_VehicleType_Label, x => x.VehicleTypeDescription, 2),
              new DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>(Resources.Entities_TripRow_Properties_TruckloadM3_Label, x => x.Entity.QuantityM3, 3),
              new DynaExportableField<AreaTransportCostQuantity, AreaTransportCostQuantityModel>(Resources.ComboBoxes_EstimateStructureDetailTypes_Items_Cost, x => x.Entity.Cost, 4)
            };

            // The last constructor argument is 0 for both supplier columns and rises from 1 to 4
            // for the others; the cost column reads Entity.Cost directly.
            this.ExportableFields = exportableFields;

        }

    }

}
