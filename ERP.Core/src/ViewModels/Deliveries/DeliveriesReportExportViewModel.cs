/*
 * Defines the columns available when delivery records are exported as a report. Either constructor
 * passes a delivery query or a paginator to the generic export base class, and then calls
 * LoadUserDynaExportableFields. ModelBuilder wraps each Delivery entity in a DeliveryModel. The
 * selectors in LoadExportableFields read each column's value from that wrapper, either from the
 * raw entity or from properties and related models that the wrapper exposes.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels.Deliveries
{
    /// <summary>
    /// The first type argument is the model the column selectors receive, and the second is the
    /// database entity that the query yields.
    /// </summary>
    public class DeliveriesReportExportViewModel : DynaExportViewModel<DeliveryModel, Database.Delivery>
    {
        /// <summary>
        /// The base constructor runs before the body, so the query is already stored when the
        /// user's field selection is loaded.
        /// </summary>
        public DeliveriesReportExportViewModel(IQueryable<Database.Delivery> query) : base(query, false)
        {
            // The same call appears in both constructors, so the setup after construction is the
            // same whether the source is a plain query or a paginator.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// This overload takes a paginator instead of a raw IQueryable, and passes the same false
        /// flag as the query overload.
        /// </summary>
        public DeliveriesReportExportViewModel(Domain.Components.Paginator.Paginator<Database.Delivery> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// When entity is omitted, null is passed straight to the DeliveryModel constructor; no
        /// check is made here.
        /// </summary>
        public override DeliveryModel ModelBuilder(Database.Delivery entity = null)
        {
            return new DeliveryModel(entity);
        }

        /// <summary>
        /// Rebuilds the full catalogue of 37 exportable columns.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The list is built in a local collection first, so ExportableFields is assigned only
            // once, with every column present.
            ObservableCollection<DynaExportableField<Database.Delivery, DeliveryModel>> exportableFields = new ObservableCollection<DynaExportableField<Database.Delivery, DeliveryModel>>();

            // Each field takes a resource string as its header, a selector over the DeliveryModel,
            // and an integer that runs from 0 to 36 in the order the fields are added.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_SalesOrder_Properties_DeliveryMode_Label, x => x.Entity.DeliveryMode.Description, 0));
            // Some headers reuse resource keys that belong to other entities; the selector, not
            // the key's prefix, decides which value the column holds.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_ProductFullName_Label, x => x.ProductFullName, 1));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Delivery_Properties_ProductHolderReference_Label, x => x.HolderProductReferenceString, 2));
            // Product columns go through ProductModel.Entity, and each link in that chain is
            // dereferenced directly inside the lambda.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Product_Properties_Description_Label, x => x.ProductModel.Entity.Description1, 3));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Product_Properties_Description2_Label, x => x.ProductModel.Entity.Description2, 4));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Product_Properties_Description3_Label, x => x.ProductModel.Entity.Description3, 5));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Delivery_Properties_HolderReference_Label, x => x.HolderReferenceString, 6));
            // The raw shipping quantity comes from the entity, while the next column uses
            // ShippingQuantityM2, a value the model computes.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Delivery_Properties_ShippingQuantity_Label, x => x.Entity.ShippingQuantity, 7));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Delivery_Properties_ShippingQuantityMQ_Label, x => x.ShippingQuantityM2, 8));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Delivery_Properties_ShippingDate_Label, x => x.Entity.ShippingDate, 9));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Default_Properties_Customer_Label, x => x.DeliveryHolderName1, 10));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Default_Properties_Destination_Label, x => x.DestinationFullName, 11));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Default_Properties_City_Label, x => x.CityFullName, 12));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.UdcNumber, 13));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_VehicleTpe_Properties_AvailableM3_Label, x => x.TotalM3, 14));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label, x => x.QuantityPerPallet, 15));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Order_Properties_OrderRow_Label, x => x.DeliveriesFullName, 16));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_OnStockQuantity_Label, x => x.StockQuantity, 17));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_InternalDepositStock_Label, x => x.InternalDepositsStock, 18));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_ExternalDepositStock_Label, x => x.ExternalDepositsStock, 19));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Default_Properties_Dimensions_Label, x => x.PalletDimensions, 20));
            // The header text here is the main menu's Notes item text, and the value is the
            // model's combined AllNotesString.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Views_MainWindow_Menu_Items_Notes_Text, x => x.AllNotesString, 21));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Default_Properties_Price_Label, x => x.Price, 22));
            // The ordered quantity is read from the linked sales order row's entity, not from the
            // delivery itself.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_OrderedQuantity_Label, x => x.SalesOrderRowModel.Entity.Quantity, 23));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Product_Properties_Product_Label, x => x.ProductModel.Entity.Code, 24));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_ProducedQuantity_Label, x => x.StocksReportProducedQuantity, 25));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_BomDetail_Properties_ConaiWeightQ_Label, x => x.WeightQ, 26));
            // Quality deposit stock is read through StockProductionOrderRowModel, a second nested
            // model, unlike the internal and external deposit stock columns above, which come
            // straight from the delivery model.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRow_Properties_QualityDepositStock_Label, x => x.StockProductionOrderRowModel.StocksReportQualityDepositsStock, 27));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductionOrderRowRoutingStatus_Properties_ScheduledTime_Label, x => x.FirstScheduledProduction, 28));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductTransaction_Properties_TripDocumentNumber_Label, x => x.TripDocumentNumber, 29));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(ShippedReport_Properties_TransportDateTime_Label, x => x.TransportDateTime, 30));
            // Both this column and the next one follow the linked product transaction row to its
            // parent ProductTransaction header, for the document number and the document date.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Delivery_Properties_LinkedProductTransaction_Label, x => x.ProductTransactionRowModel.Entity.ProductTransaction.DocumentNumber, 31));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.ProductTransactionRowModel.Entity.ProductTransaction.DocumentDate, 32));
            // Shipped quantity comes from the transaction row's MainQuantity, and the next column
            // gives its square-metre counterpart, SendedQuantityM2.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_SalesOrderRow_Properties_ShippingQuantity_Label, x => x.ProductTransactionRowModel.Entity.MainQuantity, 33));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_SalesOrderRow_Properties_ShippingQuantityMQ_Label, x => x.SendedQuantityM2, 34));
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(Entities_Trip_Properties_Status_Label, x => x.TripStatus, 35));
            // The header reuses the "Late" combo item label, and IsLate_Export supplies the value,
            // as a model property named for export.
            exportableFields.Add(new DynaExportableField<Database.Delivery, DeliveryModel>(ShowDeliveryOnTimeOrNotComboItems_Late_Label, x => x.IsLate_Export, 36));

            // Assigning replaces any earlier list as a whole rather than merging into it.
            ExportableFields = exportableFields;
        }
    }
}
