/*
 * Configures the dynamic export of sales catalog data at lot level: every exported line is one
 * SalesCatalogRowLot wrapped in a SalesCatalogRowLotModel. Both constructors hand their source,
 * either a paginator or a ready list of models, to the base export view model. Each then calls
 * LoadUserDynaExportableFields. LoadExportableFields replaces the base field list with a fixed set
 * of eighteen columns, each made of a label, a value selector and a position.
 */
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.SalesCatalogRows
{
    public class SalesCatalogRowsExportViewModel : DynaExportViewModel<SalesCatalogRowLotModel, SalesCatalogRowLot>
    {
        public SalesCatalogRowsExportViewModel(Paginator<SalesCatalogRowLot> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        public SalesCatalogRowsExportViewModel(IEnumerable<SalesCatalogRowLotModel> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        public override SalesCatalogRowLotModel ModelBuilder(SalesCatalogRowLot entity = null)
        {
            // Wraps each SalesCatalogRowLot entity for export; the optional entity is passed
            // straight through, including null.
            return new SalesCatalogRowLotModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base call runs first, and the assignment below then replaces whatever list it
            // set.
            base.LoadExportableFields();

            // Row-level columns (customer, destination, dates, product code, minimum order
            // quantity and quality) reach through Entity.SalesCatalogRow. So a catalog row with
            // three lots exports three lines that repeat those values and differ in the lot's own
            // Quantity and Price. Computed values such as dimensions, m2 figures and BOM qualities
            // come from SalesCatalogRowModel instead. The last argument numbers the columns 0 to
            // 17 in list order.
            ExportableFields = new ObservableCollection<DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>>()
            {
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.Entity.SalesCatalogRow.Customer.Name1, 0),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_Destination_Label, x => x.Entity.SalesCatalogRow.Destination.Name1, 1),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label , x => x.Entity.SalesCatalogRow.EffectiveDate, 2),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label , x => x.Entity.SalesCatalogRow.ExpirationDate, 3),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_Code_Label, x => x.Entity.SalesCatalogRow.Product.Code, 4),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Description1, 5),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_InternalDimensions_Label, x => x.SalesCatalogRowModel.BomModel.PrintableBoxInternalDimensions, 6),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.BomDetails_BomDetail_MinimumProductionOrderQuantity_Label, x => x.Entity.SalesCatalogRow.Product.MinimumProductionOrderQuantity, 7),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.SalesCatalogRowModel.ProductCustomerReference, 8),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_BomDetail_Properties_QualityCode_Label, x => x.Entity.SalesCatalogRow.Product.Quality.Code, 9),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_Quantity_Label, x => x.Entity.Quantity, 10),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Default_Properties_Price_Label, x => x.Entity.Price, 11),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Settings_Items_Dimensions, x => x.SalesCatalogRowModel.SheetDimensions, 12),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_BomDetail_Properties_M2Unit_Label, x => x.SalesCatalogRowModel.M2Unit, 13),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_SalesCatalogRowLot_Properties_M2Price_Label, x => x.SalesCatalogRowModel.SalesCatalogRowLotM2Price, 14),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_BomDetail_Properties_RequestQuality_Label, x => x.SalesCatalogRowModel.BomModel.RequestQuality.Code, 15),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_Quality_Properties_IsProductionQuality_Label, x => x.SalesCatalogRowModel.BomModel.ProductionQuality.Code, 16),
                new DynaExportableField<SalesCatalogRowLot, SalesCatalogRowLotModel>(Resources.Entities_BomDetail_Properties_PieceSize_Label, x => x.SalesCatalogRowModel.BomModel.PieceDimensions, 17)
            };
        }
    }
}
