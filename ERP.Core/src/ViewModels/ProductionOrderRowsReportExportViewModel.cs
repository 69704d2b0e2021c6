/*
 * Describes the columns offered when exporting production order rows. Both constructors hand their
 * source to DynaExportViewModel along with false, then load the user's saved field selection. The
 * source is either a paginator over ProductionOrderRow entities or a sequence of models that
 * already exists. LoadExportableFields fills ExportableFields with one of two column sets, chosen
 * by a CustomizedCode check. Each column pairs a resource label, a selector that reads a value
 * from a ProductionOrderRowModel, and an integer. ModelBuilder wraps an entity in that model so
 * the selectors have something to read.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels {

    public class ProductionOrderRowsReportExportViewModel : DynaExportViewModel<ProductionOrderRowModel, ProductionOrderRow> {
        /// <summary>
        /// Used when rows come from the paginator's entity query. The base constructor runs first,
        /// so LoadUserDynaExportableFields sees a base that is already set up with this source.
        /// </summary>
        public ProductionOrderRowsReportExportViewModel(Paginator<ProductionOrderRow> paginator) : base(paginator, false) {
            LoadUserDynaExportableFields();
        }
        /// <summary>
        /// Takes models that are already built instead of a paginator. The second base argument is
        /// false here as well, and the user's field selection is loaded the same way.
        /// </summary>
        public ProductionOrderRowsReportExportViewModel(IEnumerable<ProductionOrderRowModel> query) : base(query, false) {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps one entity in a new model. Because the default is null, a call without an argument
        /// passes null straight to the ProductionOrderRowModel constructor.
        /// </summary>
        public override ProductionOrderRowModel ModelBuilder(ProductionOrderRow entity = null) => new ProductionOrderRowModel(entity);

        public override void LoadExportableFields() {
            // Declared once so that either branch can fill it before it is assigned to
            // ExportableFields.
            ObservableCollection<DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>> exportableFields;
            // When this check is true, a shorter set of 21 columns is used, with integers 0 to 20.
            // In that case the 32-column default set below is never built.
            if (CustomizedCode.IsDalnevan()) {
                // Compared with the default set, the job column reads the order's document number
                // straight from the entity, and the product column shows ProductCode. The job
                // reservation product is a single full-name column rather than separate code and
                // description columns. Sheet sizes, tool code, machine, shipping date, the
                // overproduction flag, the three stock figures and routing speeds are left out.
                // The description column also uses the product description label rather than the
                // default one.
                exportableFields = new ObservableCollection<DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>> {
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label, x => x.Entity.Order.DocumentNumber, 1),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.OrderDocumentDate, 2),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Order_Properties_ProductionDate_Label, x => x.Entity.ProductionDate, 3),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Order_Properties_CustomerReferences_Label, x => x.ReportCustomerReferenceString, 4),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Product_Properties_Code_Label, x => x.ProductCode, 5),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Product_Properties_Description_Label, x => x.ProductDescription1, 6),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 7),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 8),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProductDimensions_Label, x => x.ProductDimensions, 9),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProducedQuantity_Label, x => x.ProducedQuantity, 10),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Delivery_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 11),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Delivery_Properties_ShippingQuantity_Label,x => x.ShippingQuantity, 12),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_OptimalSheetQuantity_Label, x => x.OptimalSheetQuantity, 13),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobReservationQuantity_Label, x => x.JobReservationQuantity, 14),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ActualSheetQuantity_Label, x => x.ActualSheetQuantity, 15),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_Waste_Label, x => x.Waste, 16),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_Output_Label, x => x.Output, 17),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.UdcNumber, 18),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobReservationProductCode_Label, x => x.JobReservationProductFullName, 19),
                    new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Default_Properties_IsClosed_Label, x => x.Entity.IsClosed, 20)
                };
                // The return stops execution before it reaches the default set, which would
                // otherwise replace this collection.
                ExportableFields = exportableFields;
                return;
            }
            // In the default set the integers run from 0 to 31 without gaps, in the same order as
            // the list. The selectors run once for each exported row. Those that go through Entity
            // or BomModel dereference them directly, so the column at index 10 needs a non-null
            // BomModel. Indices 25 to 27 pair the stock, carton stock and reservation labels with
            // the model's total deposit stock, production stock and production stock reservation.
            exportableFields = new ObservableCollection<DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>> {
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Default_Properties_Customer_Label, x => x.CustomerFullName, 0),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label, x => x.ReportFullName, 1),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.OrderDocumentDate, 2),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Order_Properties_ProductionDate_Label, x => x.Entity.ProductionDate, 3),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Order_Properties_CustomerReferences_Label, x => x.ReportCustomerReferenceString, 4),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label, x => x.ReportProductFullName, 5),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Default_Properties_Description_Label, x => x.ProductDescription1, 6),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 7),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 8),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProductDimensions_Label, x => x.ProductDimensions, 9),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_BomDetail_Properties_SheetSize_Label, x => x.BomModel.SheetDimensions, 10),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_SheetSize_Label, x => x.SheetRequirementDimensions, 11),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Bom_Properties_CutterCode_Label, x => x.ToolCode, 12),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductTransaction_Properties_Machine_Label, x => x.FirstMachineFullName, 13),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Delivery_Properties_ShippingDate_Label, x => x.FirstShippingDate, 14),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRowReport_Properties_Overproduced_Label, x => x.isOverProducedString, 15),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ProducedQuantity_Label, x => x.ProducedQuantity, 16),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Delivery_Properties_OrderedQuantity_Label, x => x.OrderedQuantity, 17),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Delivery_Properties_ShippingQuantity_Label,x => x.ShippingQuantity, 18),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_OptimalSheetQuantity_Label, x => x.OptimalSheetQuantity, 19),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobReservationQuantity_Label, x => x.JobReservationQuantity, 20),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_ActualSheetQuantity_Label, x => x.ActualSheetQuantity, 21),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_Waste_Label, x => x.Waste, 22),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_Output_Label, x => x.Output, 23),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.UdcNumber, 24),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductValues_Properties_Stock_Label, x => x.StocksReportTotalDepositsStock, 25),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductValues_Properties_CartonStock_Label, x => x.ProductionStock, 26),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_MaterialPickings_Properties_ReservationQuantity_Label, x => x.ProductionStockReservation, 27),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobReservationProductCode_Label, x => x.JobReservationProductCode, 28),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobReservationProductDescription_Label, x => x.JobReservationProductDescription, 29),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_Default_Properties_IsClosed_Label, x => x.Entity.IsClosed, 30),
                new DynaExportableField<ProductionOrderRow, ProductionOrderRowModel>(Resources.Entities_TabItem_Properties_Routing_Label, x => x.ConcatMachineProductionSpeeds, 31)
            };
            // The collection is assigned only after its initializer has finished, so
            // ExportableFields never holds a half-built list from this method.
            ExportableFields = exportableFields;
        }

    }
}
