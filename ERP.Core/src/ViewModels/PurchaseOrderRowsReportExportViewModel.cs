/*
 * Builds the column set for exporting purchase order rows, either from a raw entity query or from
 * a paginator. Each database row is wrapped in a PurchaseOrderRowModel by ModelBuilder.
 * LoadExportableFields pairs a localized header with a selector and a zero-based position for
 * every column. Some selectors read computed properties of the model, and others reach the raw
 * entity or its navigation properties through Entity. Both constructors finish the base setup
 * before loading the user's stored field choices, so that step always runs on a fully initialized
 * base.
 */
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Helpers;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The first type argument is the model that the selectors run against, and the second is the
    /// entity type the query or paginator yields, so every field below is typed against both.
    /// </summary>
    public class PurchaseOrderRowsReportExportViewModel : DynaExportViewModel<PurchaseOrderRowModel, Database.PurchaseOrderRow>
    {
        #region Constructors

        /// <summary>
        /// The query is handed to the base unchanged, with false as its second argument; the row
        /// wrapping and the field list come from the overrides in this class.
        /// </summary>
        public PurchaseOrderRowsReportExportViewModel(IQueryable<Database.PurchaseOrderRow> query) : base(query, false)
        {
            // C# runs the base constructor before this body, so the query is already stored in the
            // base when the user's saved export fields are loaded.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// This is the paginated entry point and mirrors the query constructor; only the source of
        /// rows differs, and the same flag and follow-up load apply.
        /// </summary>
        public PurchaseOrderRowsReportExportViewModel(Paginator<PurchaseOrderRow> paginator) : base(paginator, false)
        {
            // This is the same post-construction load as in the query constructor, so either entry
            // point ends in the same state.
            LoadUserDynaExportableFields();
        }

        #endregion Constructors

        /// <summary>
        /// The entity goes straight into the model constructor. A call with no argument passes
        /// null, so what comes back then depends on how PurchaseOrderRowModel handles a null
        /// entity.
        /// </summary>
        public override PurchaseOrderRowModel ModelBuilder(PurchaseOrderRow entity = null)
        {
            return new PurchaseOrderRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            // A fresh collection is built on every call and only assigned at the end, so calling
            // this again replaces the columns instead of appending duplicates.
            var exportFields = new ObservableCollection<DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>>();

            // Each field takes three things: the header text from the resource file, a selector on
            // the model, and a position. The positions run without gaps from 0 to 51 in the order
            // the columns are added.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.PurchaseOrderDocumentNumber, 0));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_RowNumber_Label, x => x.RowNumber, 1));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.PurchaseOrderDocumentDate, 2));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Supplier_Properties_Name1_Label, x => x.SupplierFullName, 3));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Deposit_Label, x => x.DepositName, 4));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_ProductFullName_Label, x => x.ReportProductCode, 5));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupDescription, 6));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryDescription, 7));

            // From here on, several selectors bypass the model's computed properties and read
            // stored columns straight off the wrapped entity through Entity.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1, 8));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 9));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 10));

            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 11));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2, 12));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3, 13));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 14));

            // Reference columns come from model properties, which choose the first matching
            // reference rather than a raw entity column.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.FirstProductCustomerReference, 15));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_PurchaseOrder_Properties_PurchaseRequestReference_Label, x => x.PurchaseRequestReferenceString, 16));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DeliveryDate_Label, x => x.Entity.DeliveryDate, 17));
            // These selectors follow navigation properties, for example from the entity to its
            // main measure unit and then to Code. How a missing unit is rendered depends on how
            // DynaExportableField evaluates the selector.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Product_Properties_MainMeasureUnit_Label, x => x.Entity.MainMeasureUnit.Code, 18));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.Entity.MainQuantity, 19));
            // The quantity columns come in pairs. The ordered amount is read from the entity,
            // while the delivered amount and the square-metre total are read from model
            // properties.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Widget_Properties_M2_Label, x => x.TotalMQ, 20));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductStock_Properties_ArrivedQuantity_Label, x => x.Delivered, 21));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductGroup_Properties_AlternativeMeasureUnit_Label, x => x.Entity.AlternativeMeasureUnit.Code, 22));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_AlternativeQuantity_Label, x => x.Entity.AlternativeQuantity, 23));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductStock_Properties_AlternativeArrivedQuantity_Label, x => x.AlternativeDelivered, 24));
            // The unit value is read from the stored entity column, and the alternative unit value
            // from a model property.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label, x => x.Entity.ValuePerUnit, 25));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_ShortAlternativeValuePerUnit_Label, x => x.AlternativeValuePerUnit, 26));

            // The first two discounts are the row's own stored percentages. The next two read
            // discounts from the model under the order-level names.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Discount1_Label, x => x.Entity.Discount1, 27));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Discount2_Label, x => x.Entity.Discount2, 28));
            // These two fields share the same Discounts header text. Only their positions, 29 and
            // 30, and their selectors tell them apart in the field list.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_Discounts_Label, x => x.PurchaseOrderDiscount1, 29));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_SalesOrderRow_Properties_Discounts_Label, x => x.PurchaseOrderDiscount2, 30));

            // The amount comes from a model property rather than from a stored column.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.Amount, 31));

            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_IsClosed_Label, x => x.Entity.IsClosed, 32));
            // These selectors go from the row to its linked production order and on to that
            // order's first customer delivery or customer. This puts sales-side data next to the
            // purchase data in the same export.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Order_Label, x => x.ProductionOrderRowModel.FullName, 33));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_DeliveryModes_Code_Label, x => x.FirstCustomerDelivery.DeliveryMode.Code, 34));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_DeliveryModes_Description_Label, x => x.FirstCustomerDelivery.DeliveryMode.Description, 35));
            // The customer code and name follow the chain entity, production order row, order,
            // customer. Each link along the way has to be present for the value to appear.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Customer_Properties_CustomerCode_Label, x => x.Entity.ProductionOrderRow.Order.Customer.Code, 36));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Customer_Properties_Name1_Label, x => x.Entity.ProductionOrderRow.Order.Customer.Name1, 37));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Requirement_Properties_FirstDeliveryShippingDate_Label, x => x.FirstCustomerDelivery.ShippingDate, 38));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_PurchaseOrderRow_Properties_HasBeenReminded_Label, x => x.HasBeenReminded, 39));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_CostCenter_CostCenter_Label, x => x.CostCenterFullName, 40));
            // The machine codes come from the bill of materials model reached through the row's
            // component product.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Boms_TabControls_Machines_Label, x => x.BomModelByBomComponentProduct.MachineCodes, 41));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Login_Username_Label, x => x.Username, 42));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransactionRow_Properties_DiscountAmount_Label, x => x.ExchangedDiscountAmount, 43));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_AlarmStocks_Properties_ProductSupplierReference_Label, x => x.FirstProductSupplierReference, 44));
            // The series description is reached through the parent purchase order, not through the
            // row itself.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_Default_Properties_Series_Label, x => x.Entity.PurchaseOrder.Series.Description, 45));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_PurchaseOrderRow_Properties_PurchaseReference_Label, x => x.Entity.PurchaseReference, 46));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_PurchaseOrderRow_Properties_PurchaseReferenceRow_Label, x => x.Entity.PurchaseReferenceRow, 47));
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_PurchaseOrderRow_Properties_PurchaseReferenceDate_Label, x => x.Entity.PurchaseReferenceDate, 48));
            // The two Add calls on this line build composite headers by concatenation. For
            // example, if the plant label reads "Plant" and the code label reads "Code", the
            // header becomes "Plant (Code)". The second call reuses the supplier name label for
            // the plant's Name1.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_PlantInbound_Label + " (" + Resources.Entities_Default_Properties_Code_Label + ")", x => x.Plant.Code, 49)); exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_ProductTransaction_Properties_PlantInbound_Label + " (" + Resources.Entities_Supplier_Properties_Name1_Label + ")", x => x.Plant.Name1, 50));
            // The last field takes position 51, which makes 52 columns in total.
            exportFields.Add(new DynaExportableField<PurchaseOrderRow, PurchaseOrderRowModel>(Resources.Entities_GroupType_Properties_Quality_Label, x => x.Quality.Description, 51));

            // The finished collection is assigned only once, after all 52 fields have been added,
            // so ExportableFields is never seen half-filled from inside this method.
            this.ExportableFields = exportFields;
        }
    }
}
