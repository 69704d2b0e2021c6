/*
 * Defines which columns a sales order row export offers, picking one of four fixed column sets by
 * the first CustomizedCode check that returns true. The class is built over either a Paginator of
 * SalesOrderRow entities or a raw IQueryable of them. Both are handed to the DynaExportViewModel
 * base before LoadUserDynaExportableFields runs. ModelBuilder wraps each entity in a
 * SalesOrderRowModel. Every column is a DynaExportableField that pairs a localized label with a
 * lambda reading one value from that model, plus a running integer. LoadExportableFields assigns a
 * new collection to ExportableFields on every branch, so earlier contents are never kept.
 */
namespace ERP.Core.ViewModels.SalesOrderRows {
    #region //using

    using System.Collections.ObjectModel;
    using ERP.Core.Components;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain.Components.Paginator;
    using System.Linq;
    using System.Linq.Expressions;

    #endregion

    /// <summary>
    /// Export view model tied to SalesOrderRow entities seen through SalesOrderRowModel. The two
    /// generic arguments fix the types every DynaExportableField here must use. A selector can
    /// therefore only reach members of SalesOrderRowModel, or the underlying row through its Entity
    /// property, as several price columns do. Nothing in this class fetches rows or writes output;
    /// its own logic is limited to building models and choosing the column list.
    /// </summary>
    public class SalesOrderRowsReportExportViewModel : DynaExportViewModel<SalesOrderRowModel, SalesOrderRow> {
        #region //cons

        /// <summary>
        /// Builds the export over a paginated source. The paginator goes unchanged to the base
        /// constructor. C# always finishes the base constructor before running this body, so
        /// LoadUserDynaExportableFields runs only afterwards and can use whatever the base
        /// constructor has set up.
        /// </summary>
        public SalesOrderRowsReportExportViewModel(
            Paginator<SalesOrderRow> paginator) : base(paginator) {
            // Both constructors end with this same call, so both ways of building the view model
            // pass through the same step. A new constructor should end the same way.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Second entry point, taking an IQueryable of SalesOrderRow instead of a paginator. The
        /// query is passed to the base constructor as it is. As with the paginator overload, the
        /// user field loading follows only once the base constructor has completed.
        /// </summary>
        public SalesOrderRowsReportExportViewModel(IQueryable<SalesOrderRow> query) : base(query) {
            LoadUserDynaExportableFields();
        }

        #endregion

        #region //view

        /// <summary>
        /// Override of the base model factory. It turns a SalesOrderRow into the SalesOrderRowModel
        /// that every field selector in LoadExportableFields reads from. The entity parameter
        /// defaults to null, so a call with no argument passes null straight to the
        /// SalesOrderRowModel constructor, and that constructor decides what an empty model looks
        /// like.
        /// </summary>
        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity = null) {
            // A fresh model is created on every call, with no caching. Two calls for the same
            // entity therefore yield two distinct model objects, and changes made to one are not
            // seen through the other.
            return new SalesOrderRowModel(entity);
        }

        #endregion

        /// <summary>
        /// Picks the column set by testing CustomizedCode.IsElrorio, then IsFENLELIO, then
        /// IsDalnevan, in that order, and falls back to a general list when none returns true.
        /// Every branch builds a new ObservableCollection and assigns it to ExportableFields. Code
        /// still holding the previous collection object keeps the old list. Within each list the
        /// integer argument starts at 0 and rises by one per entry, with no gaps or repeats.
        /// </summary>
        public override void LoadExportableFields() {
            // Checked first. When it returns true, the other three lists are never built, whatever
            // the later checks would have returned.
            if (CustomizedCode.IsElrorio()) {
                // 24 columns, numbered 0 to 23. Unlike the other lists, this one has no production
                // or sales status columns and opens with the document number (read from FullName)
                // and the document date. Its destination column reads FirstDestinationExternalCode
                // under the default destination label. Its UDC column reads ReportUdcNumber
                // instead of UdcNumber, and its price reads Entity.Price straight from the row. It
                // alone carries machine codes, quality name and to-produce quantity. Its
                // AmountVAMQ label is fed from AmountVAMQ, next to TotalMQ, AmountVA and
                // AmountVAUnit.
                ExportableFields = new ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>> {
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                        x =>
                            x.FullName, 0),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                        x =>
                            x.OrderDocumentDate,
                        1),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties
                            .Resources.Entities_SalesOrderRow_Properties_FirstNotReferencedShippingDate_Label,
                        x =>
                            x.FirstNotReferencedShippingDate, 2),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label,
                        x => x.CustomerFullName, 3),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Code_Label,
                        x => x.ProductCode, 4),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label,
                        x =>
                            x.ProductDescription1, 5),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Dimensions_Label, x => x.ProductDimensions,
                        6),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Order_Properties_ManufacturingRouting_Label, x => x.MachineCodes,
                        7),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_QualityFullName_Label,
                        x => x.QualityFullName, 8),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label,
                        x =>
                            x.OrderedQuantity, 9),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_InternalDepositsStock_Label,
                        x =>
                            x.InternalDepositsStock, 10),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ShippingQuantity_Label, x =>
                            x.ShippingQuantity, 11),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Destination_Label, x => x.FirstDestinationExternalCode,
                        12),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_ProductionOrderRowRoutingStatus_Properties_ToProduceQuantity_Label,
                        x => x.ToProduceQuantity, 13),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label,
                        x => x.ReportUdcNumber, 14),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_Marginality_Label,
                        x =>
                            x.MarginalityString, 15),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Price_Label, x => x.Entity.Price, 16),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Order_Properties_CustomerReferences_Label, x => x.ReportCustomerReferenceString,
                        17),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_TotalMQ_Label, x => x.TotalMQ, 18),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_AmountVA_Label, x => x.AmountVA, 19),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_AmountVAUnit_Label, x => x.AmountVAUnit,
                        20),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_AmountVAMQ_Label, x => x.AmountVAMQ, 21),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionEnd_Label, x => x.ProductionEndDate,
                            22),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_StockWeightKG_Label, x => x.StockWeightKG,
                        23)
                };
            }
            else if (CustomizedCode.IsFENLELIO()) {
                // 29 columns, numbered 0 to 28, opening with production and sales status. This is
                // the only list whose price column reads ParsedPrice from the model instead of
                // Entity.Price. Column 4 reads one level deeper, through ProductionOrderRowModel
                // to PurchaseOrderRowFullName. The document number comes from FullName, and the
                // document date is moved near the end at 26. ProcessedQuantity appears under the
                // delivered label, next to produced, shipped and returned quantities and the three
                // deposit stocks.
                ExportableFields = new ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>> {
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ProductionStatus_Label,
                        x =>
                            x.ProductionStatus, 0),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_SalesStatus_Label,
                        x =>
                            x.SalesStatus, 1),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label,
                        x => x.CustomerFullName, 2),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                        x =>
                            x.FullName, 3),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_PurchaseOrders_Properties_PurchaseOrder_Label,
                        x => x.ProductionOrderRowModel.PurchaseOrderRowFullName, 4),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_Destination_Label,
                        x => x.FirstDestinationFullName, 5),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_Order_Properties_CustomerReferences_Label,
                        x =>
                            x.ReportCustomerReferenceString, 6),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label,
                        x =>
                            x.ProductCustomerReference, 7),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Boms_BomNotesSummary_Bom, x => x.BomCode, 8),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.ProductDescription1,
                        9),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 10),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 11),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label,
                        x =>
                            x.OrderedQuantity, 12),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Delivery_Properties_ProducedQuantity_Label, x => x.ProducedQuantity,
                        13),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ShippingQuantity_Label, x => x.ShippingQuantity,
                        14),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Delivery_Properties_ReturnedQuantity_Label, x => x.ReturnedQuantity, 15),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_PurchaseOrders_Properties_Delivered_Label, x => x.ProcessedQuantity, 16),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Price_Label, x => x.ParsedPrice, 17),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_ProductionOrderRow_Properties_OnStockQuantity_Label, x => x.StockQuantity, 18),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_StockWeightKG_Label, x => x.StockWeightKG,
                        19),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ExternalDepositsStock_Label,
                        x =>
                            x.ExternalDepositsStock, 20),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_InternalDepositsStock_Label,
                        x =>
                            x.InternalDepositsStock, 21),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_QualityDepositsStock_Label,
                        x =>
                            x.QualityDepositsStock, 22),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_SalesOrderRow_Properties_FirstNotReferencedShippingDate_Label,
                        x =>
                            x.FirstNotReferencedShippingDate, 23),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label,
                        x => x.UdcNumber, 24),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label,
                        x => x.QuantityPerPallet, 25),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                        x =>
                            x.OrderDocumentDate, 26),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Boms_BomNotesSummary_BomRoutingCutter, x => x.FirstCutter,
                        27),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionEnd_Label,
                        x => x.ProductionEndDate,
                        28)
                };
            } else if (CustomizedCode.IsDalnevan()) {
                // 29 columns, numbered 0 to 28, close to the preceding list but with easily missed
                // differences. The document number reads OrderDocumentNumber rather than FullName,
                // and the date follows it at 4. The purchase order and processed quantity columns
                // are absent, and returned quantity comes before shipping quantity. Price reads
                // Entity.Price. Production start and end read FullProductionStartDate and
                // FullProductionEndDate instead of ProductionEndDate, and an Output column closes
                // the list at 28.
                ExportableFields = new ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>> {
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>
                        (Core.Properties.Resources.Entities_SalesOrderRow_Properties_ProductionStatus_Label,
                        x =>
                            x.ProductionStatus, 0),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_SalesStatus_Label,
                        x =>
                            x.SalesStatus, 1),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label,
                        x => x.CustomerFullName, 2),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                        x =>
                            x.OrderDocumentNumber, 3),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                        x =>
                            x.OrderDocumentDate, 4),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_Destination_Label,
                        x => x.FirstDestinationFullName, 5),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_Order_Properties_CustomerReferences_Label,
                        x =>
                            x.ReportCustomerReferenceString, 6),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_Order_Properties_ProductCustomerReference_Label,
                        x =>
                            x.ProductCustomerReference, 7),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Boms_BomNotesSummary_Bom, x => x.BomCode, 8),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.ProductDescription1,
                        9),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 10),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 11),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label,
                        x =>
                            x.OrderedQuantity, 12),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Delivery_Properties_ProducedQuantity_Label, x => x.ProducedQuantity,
                        13),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Delivery_Properties_ReturnedQuantity_Label, x => x.ReturnedQuantity, 14),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ShippingQuantity_Label, x => x.ShippingQuantity,
                        15),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Price_Label, x => x.Entity.Price, 16),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_ProductionOrderRow_Properties_OnStockQuantity_Label, x => x.StockQuantity, 17),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_StockWeightKG_Label, x => x.StockWeightKG,
                        18),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ExternalDepositsStock_Label,
                        x =>
                            x.ExternalDepositsStock, 19),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_InternalDepositsStock_Label,
                        x =>
                            x.InternalDepositsStock, 20),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_QualityDepositsStock_Label,
                        x =>
                            x.QualityDepositsStock, 21),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_SalesOrderRow_Properties_FirstNotReferencedShippingDate_Label,
                        x =>
                            x.FirstNotReferencedShippingDate, 22),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label,
                        x => x.UdcNumber, 23),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label,
                        x => x.QuantityPerPallet, 24),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Boms_BomNotesSummary_BomRoutingCutter, x => x.FirstCutter,
                        25),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionStart_Label,
                        x => x.FullProductionStartDate, 26),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProductionEnd_Label,
                        x => x.FullProductionEndDate, 27),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Tools_Properties_Output_Label,
                        x =>
                            x.Output, 28)
                };
            } else {
                // Fallback used when none of the three checks returns true; it has 40 columns,
                // numbered 0 to 39. It adds customer city via CustomerModel, both commercials,
                // product full name, Amount, square metres and produced pallets. Columns 24 to 26
                // each read LastOrderDateAndPriceByCustomer separately, taking Item1, Item2 and
                // Item3 in turn. The AmountVAMQ label is fed here from AmountVAMQTotal. The last
                // label is looked up with App.Resources.GetByKey and a literal key rather than a
                // generated resource property. Inserting a column means renumbering those after it
                // to keep the sequence.
                ExportableFields = new ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>> {
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>
                        (Core.Properties.Resources.Entities_SalesOrderRow_Properties_ProductionStatus_Label,
                        x =>
                            x.ProductionStatus, 0),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_SalesStatus_Label,
                        x =>
                            x.SalesStatus, 1),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Bom_Properties_CustomerFullName_Label,
                        x => x.CustomerFullName, 2),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_City_Label, x => x.CustomerModel.CityandProvinceName,
                        3),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Customer_Properties_Commercial_Label,
                        x =>
                            x.CommercialFullName, 4),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Customer_Properties_Commercial2_Label,
                        x =>
                            x.Commercial2FullName, 5),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                        x =>
                            x.FullName, 6),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                        x =>
                            x.OrderDocumentDate, 7),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_Order_Properties_CustomerReferences_Label,
                        x =>
                            x.ReportCustomerReferenceString, 8),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ProductFullName, 9),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_Order_Properties_ProductCustomerReference_Label,
                        x =>
                            x.ProductCustomerReference, 10),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Description_Label,
                        x =>
                            x.ProductDescription1, 11),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Description2_Label,
                        x => x.ProductDescription2, 12),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Product_Properties_Description3_Label,
                        x => x.ProductDescription3, 13),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Dimensions_Label,
                        x =>
                            x.ProductDimensions, 14),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductStock_Properties_OrderedQuantity_Label,
                        x =>
                            x.OrderedQuantity, 15),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_TotalMQ_Label,
                        x => x.TotalMQ, 16),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Delivery_Properties_ProducedQuantity_Label,
                        x => x.ProducedQuantity, 17),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Delivery_Properties_ReturnedQuantity_Label,
                        x => x.ReturnedQuantity, 18),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_SalesOrderRow_Properties_ExternalDepositsStock_Label,
                        x =>
                            x.ExternalDepositsStock, 19),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_SalesOrderRow_Properties_InternalDepositsStock_Label,
                        x =>
                            x.InternalDepositsStock, 20),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_SalesOrderRow_Properties_QualityDepositsStock_Label,
                        x =>
                            x.QualityDepositsStock, 21),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_ShippingQuantity_Label,
                        x => x.ShippingQuantity, 22),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_SalesOrderRow_Properties_FirstNotReferencedShippingDate_Label,
                        x =>
                            x.FirstNotReferencedShippingDate, 23),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransactionRow_Properties_LastOrder_Label,
                        x => x.LastOrderDateAndPriceByCustomer.Item1, 24),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransactionRow_Properties_LastOrderDate_Label,
                        x => x.LastOrderDateAndPriceByCustomer.Item2, 25),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.SalesOrderRowsReport_LastSalesOrderRowPrice_Label,
                        x => x.LastOrderDateAndPriceByCustomer.Item3, 26),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Default_Properties_Price_Label, x => x.Entity.Price, 27),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources
                            .Entities_ProductTransactionRow_Properties_Amount_Label,
                        x =>
                            x.Amount, 28),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_AmountVA_Label, x => x.AmountVA, 29),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_AmountVAMQ_Label,
                        x => x.AmountVAMQTotal, 30),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_Widget_Properties_AmountVAUnit_Label,
                        x => x.AmountVAUnit, 31),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label,
                        x =>
                            x.UdcNumber, 32),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Boms_BomNotesSummary_BomRoutingCutter, x => x.FirstCutter,
                        33),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_Marginality_Label,
                        x =>
                            x.MarginalityString, 34),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_OnStockQuantity_Label,
                        x =>
                            x.StockQuantity, 35),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_StockWeightKG_Label,
                        x => x.StockWeightKG, 36),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_SalesOrderRow_Properties_StockAreaM2_Label,
                        x => x.StockM2, 37),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        Core.Properties.Resources.Entities_ProductionOrderRow_Properties_ProducedPallets_Label,
                        x =>
                            x.OrderProducedPallets, 38),
                    new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(
                        App.Resources.GetByKey("Entities.OutboundProductTransaction.Properties.DestinationCity.Label"),
                        x => x.FirstDestinationCityandProvinceName, 39)
                };
            }
        }
    }
}
