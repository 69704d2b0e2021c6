/*
 * Describes the columns for exporting cliche location report rows. Each exportable field pairs a
 * localized label with a selector that reads one value off a BomRoutingMaterialModel, reaching
 * into the cliche bom and its product, the cliche product, the last production order and the
 * deposit location name. Both constructors pass their source, either a paginator or an already
 * built sequence of models, to the base export view model together with false. They then call
 * LoadUserDynaExportableFields.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class BomRoutingMaterialsClicheLocationsReportExportViewModel : DynaExportViewModel<BomRoutingMaterialModel, BomRoutingMaterial>
    {
        /// <summary>
        /// Pages through BomRoutingMaterial entities with the paginator instead of taking models
        /// that already exist.
        /// </summary>
        public BomRoutingMaterialsClicheLocationsReportExportViewModel(Paginator<BomRoutingMaterial> paginator)
            : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Used when the rows are already held in memory as models, such as a finished report's
        /// list.
        /// </summary>
        public BomRoutingMaterialsClicheLocationsReportExportViewModel(IEnumerable<BomRoutingMaterialModel> query)
            : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base list is built first, but the assignment below replaces ExportableFields
            // with a new collection, so whatever the base put there is discarded.
            base.LoadExportableFields();

            // The trailing integers run from 0 to 9 in the same order as the entries. Some
            // selectors walk several references, such as x => x.ClicheBom.Product.Description1,
            // which goes from the model to the cliche bom's product description.
            ExportableFields = new ObservableCollection<DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>>
            {
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Boms_BomNotesSummary_Bom, x => x.ClicheBom.Code,0),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_Bom_Properties_BomDescription1_Label, x => x.ClicheBom.Product.Description1,1),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_Bom_Properties_BomDescription2_Label, x => x.ClicheBom.Product.Description2,2),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_Bom_Properties_BomDescription3_Label, x => x.ClicheBom.Product.Description3,3),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_ProductTransactionRow_Properties_LastOrderDate_Label, x => x.ClicheLastProductionOrderRow.Order.Date,4),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.ComboBoxes_DepositLocationTypes_Items_Clichè, x => x.ClicheProduct.Code,5),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_Product_Properties_Description_Label, x => x.ClicheProduct.Description1,6),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.ClicheProduct.Description2,7),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.ClicheProduct.Description3,8),
                new DynaExportableField<BomRoutingMaterial, BomRoutingMaterialModel>(Resources.Entities_DepositLocation_Properties_DepositLocation_Label, x => x.ClicheDepositLocationName,9),
            };
        }
    }
}
