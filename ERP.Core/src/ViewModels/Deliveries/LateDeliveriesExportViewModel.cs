/*
 * Defines the columns offered when exporting late deliveries. ModelBuilder wraps each Delivery
 * entity in a DeliveryModel, and each DynaExportableField pairs a resource label with a selector
 * over that model and an integer. Rows come from either an IQueryable or a Paginator, and both are
 * handed to the base together with false. LoadExportableFields picks one of two fixed layouts
 * depending on CustomizedCode.IsVellalor(). Both constructors call LoadUserDynaExportableFields
 * right after the base constructor has run.
 */
using System.Linq;
using ERP.Core.Components;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Domain.Components.Paginator;
using ERP.Database;

namespace ERP.Core.ViewModels.Deliveries
{
    public class LateDeliveriesExportViewModel : DynaExportViewModel<DeliveryModel, Delivery>
    {
        /// <summary>
        /// This constructor takes its rows from a query. The paginator constructor below does the
        /// same work with a Paginator&lt;Delivery&gt; as the source.
        /// </summary>
        public LateDeliveriesExportViewModel(IQueryable<Delivery> query) : base(query, false) 
        {
            LoadUserDynaExportableFields();
        }
        public LateDeliveriesExportViewModel(Paginator<Delivery> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps an entity in a new DeliveryModel. Called with no argument, it passes null to the
        /// DeliveryModel constructor.
        /// </summary>
        public override DeliveryModel ModelBuilder(Delivery entity = null) => new DeliveryModel(entity);

        /// <summary>
        /// Each call replaces ExportableFields with a new collection rather than editing the
        /// existing one. Fields added elsewhere to the old collection are not carried over.
        /// </summary>
        public override void LoadExportableFields()
        {
            // When IsVellalor() returns true, the export has 11 columns numbered 0 to 10.
            // Otherwise it has 21 columns numbered 0 to 20.
            if (CustomizedCode.IsVellalor())
            {
                // This layout starts with the customer full name, then the delivery full name and
                // the product code. The product code appears under the EntityTypes_Bom_Label text.
                // After it come holder product reference, first description, shipping quantity,
                // stock quantity, shipping date, destination, quantity per pallet and delivery
                // mode. Each field's integer equals its position in the list, as the numbered
                // comments show. Adding or moving a field means renumbering the ones after it to
                // keep that pairing. Shipping quantity, shipping date and delivery mode are read
                // from the Delivery entity through x.Entity, while the other columns use
                // DeliveryModel properties.
                ExportableFields = new ObservableCollection<DynaExportableField<Delivery, DeliveryModel>>
                {
                    // Agregar 0
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Default_Properties_Customer_Label,
                        x => x.SalesOrderRowModel.CustomerFullName, 0),

                    // Agregar 1
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label,
                        x => x.DeliveriesFullName, 1),

                    // Agregar 2
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.EntityTypes_Bom_Label,
                        x => x.ProductModel.Entity.Code, 2),

                    // Agregar 3
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_ProductHolderReference_Label,
                        x => x.HolderProductReferenceString, 3),

                    // Agregar 4
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Product_Properties_Description_Label,
                        x => x.ProductModel.Entity.Description1, 4),

                    // Agregar 5
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_ShippingQuantity_Label,
                        x => x.Entity.ShippingQuantity, 5),

                    // Agregar 6
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRow_Properties_OnStockQuantity_Label,
                        x => x.StockQuantity, 6),

                    // Agregar 7
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_ShippingDate_Label,
                        x => x.Entity.ShippingDate, 7),

                    // Agregar 8
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Default_Properties_Destination_Label,
                        x => x.DestinationFullName, 8),

                    // Agregar 9
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label,
                        x => x.QuantityPerPallet, 9),

                    // Agregar 10
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_SalesOrder_Properties_DeliveryMode_Label,
                        x => x.Entity.DeliveryMode.Description, 10)
                };
            }
            else
            {
                // The default layout opens with delivery mode and product full name. It also
                // exports the second and third descriptions, HolderReferenceString, city,
                // UdcNumber, TotalM3, internal and external deposit stock, pallet dimensions, all
                // notes and price, none of which the other layout includes. The numbering follows
                // list position as in the other layout. Price, at 20, is the last column, so a new
                // field appended after it would take 21. Delivery mode, shipping quantity and
                // shipping date are read from the entity through x.Entity, and the rest come from
                // DeliveryModel properties.
                ExportableFields = new ObservableCollection<DynaExportableField<Delivery, DeliveryModel>>
                {
                    // Agregar 0
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_SalesOrder_Properties_DeliveryMode_Label,
                        x => x.Entity.DeliveryMode.Description, 0),

                    // Agregar 1
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRow_Properties_ProductFullName_Label,
                        x => x.ProductFullName, 1),

                    // Agregar 2
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_ProductHolderReference_Label,
                        x => x.HolderProductReferenceString, 2),

                    // Agregar 3
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Product_Properties_Description_Label,
                        x => x.ProductModel.Entity.Description1, 3),

                    // Agregar 4
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Product_Properties_Description2_Label,
                        x => x.ProductModel.Entity.Description2, 4),

                    // Agregar 5
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Product_Properties_Description3_Label,
                        x => x.ProductModel.Entity.Description3, 5),

                    // Agregar 6
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_HolderReference_Label,
                        x => x.HolderReferenceString, 6),

                    // Agregar 7
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_ShippingQuantity_Label,
                        x => x.Entity.ShippingQuantity, 7),

                    // Agregar 8
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Delivery_Properties_ShippingDate_Label,
                        x => x.Entity.ShippingDate, 8),

                    // Agregar 9
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Default_Properties_Destination_Label,
                        x => x.DestinationFullName, 9),

                    // Agregar 10
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Default_Properties_City_Label,
                        x => x.CityFullName, 10),

                    // Agregar 11
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductTransaction_Properties_UdcNumber_Label,
                        x => x.UdcNumber, 11),

                    // Agregar 12
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_VehicleTpe_Properties_AvailableM3_Label,
                        x => x.TotalM3, 12),

                    // Agregar 13
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label,
                        x => x.QuantityPerPallet, 13),

                    // Agregar 14
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Order_Properties_OrderRow_Label,
                        x => x.DeliveriesFullName, 14),

                    // Agregar 15
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRow_Properties_OnStockQuantity_Label,
                        x => x.StockQuantity, 15),

                    // Agregar 16
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRow_Properties_InternalDepositStock_Label,
                        x => x.InternalDepositsStock, 16),

                    // Agregar 17
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_ProductionOrderRow_Properties_ExternalDepositStock_Label,
                        x => x.ExternalDepositsStock, 17),

                    // Agregar 18
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Default_Properties_Dimensions_Label,
                        x => x.PalletDimensions, 18),

                    // Agregar 19
                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Views_MainWindow_Menu_Items_Notes_Text,
                        x => x.AllNotesString, 19),

                    new DynaExportableField<Delivery, DeliveryModel>(
                        Resources.Entities_Default_Properties_Price_Label,
                        x => x.Price, 20)
                };
            }
        }
    }
}
