/*
 * Defines the columns for exporting warehouse product transaction rows. Each exported column pairs
 * a localized resource label with a selector that reads one value from a
 * ProductTransactionRowModel, plus a position number. The view model can be fed either by a
 * paginator over ProductTransactionRow entities or by a sequence of models that already exist.
 * Both paths hand their source and false to the DynaExportViewModel base and then call
 * LoadUserDynaExportableFields. ModelBuilder turns one entity into the model the selectors read.
 * LoadExportableFields runs the base version first and then replaces the ExportableFields property
 * with the 51 columns listed here.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Properties = ERP.Core.Properties;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// The generic arguments set the model type every selector receives to
    /// ProductTransactionRowModel and the entity type to ProductTransactionRow.
    /// </summary>
    public class WarehouseProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// The base constructor runs before this body, so LoadUserDynaExportableFields is called
        /// only after the base has received the paginator and the false flag.
        /// </summary>
        public WarehouseProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Takes existing models instead of a paginator; the body makes the same single call, so
        /// both constructors differ only in the source handed to the base.
        /// </summary>
        public WarehouseProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Wraps one entity in a new model on each call, with no caching; calling it with no
        /// argument passes null straight to the ProductTransactionRowModel constructor.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            return new ProductTransactionRowModel(entity);
        }


        /// <summary>
        /// Builds the whole column list from scratch on every call rather than adding to an
        /// existing one.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base work runs first; the assignment at the end of this method then replaces the
            // ExportableFields value, so any collection held there before that assignment is
            // dropped from the property.
            base.LoadExportableFields();

            // The local shares its name with the property, which is why the final assignment needs
            // "this." to reach the property instead of the local.
            var ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>();

            // Each column takes a resource label, a selector over the model and a position;
            // positions run from 0 to 50 in the same order as the Add calls, one per column.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductsReport_Properties_TransactionType_Label, x => x.TransactionDescription, 0));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 1));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 2));

            // Document date, issue date and invoice date (position 33) are read from the parent
            // ProductTransaction through the entity rather than from model properties.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductsReport_Properties_TransactionDate_Label, x => x.Entity.ProductTransaction.DocumentDate, 3));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_IssueDate_Label, x => x.Entity.ProductTransaction.IssueDate, 4));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Order_Properties_DocumentNumber_Label, x => x.TransactionDocumentNumber, 5));

            // Selectors in this group mix model properties such as ProductionOrderNumber with a
            // raw entity field, SupplierLot; both read from the same row.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransactionRow_Properties_OrderNumber_Label, x => x.ProductionOrderNumber, 6));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductStock_Properties_OrderDate_Label, x => x.OrderDateReference, 7));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransactionRow_Properties_SupplierLot_Label, x => x.Entity.SupplierLot, 8));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_OrderNumberReference_Label, x => x.OrderNumberReference, 9));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, 10));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Status_Label, x => x.TransactionStatus, 11));

            // Product columns start here: group and category come from model properties, while the
            // three descriptions come straight from the entity's Description1 to Description3.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, 12));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Code_Label, x => x.ProductCode, 13));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, 14));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Default_Properties_Description_Label, x => x.Entity.Description1, 15));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 16));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 17));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, 18));
            // The three dimension labels map in order to width, length and height at positions 19
            // to 21.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.ProductWidth, 19));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.ProductLength, 20));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.ProductHeight, 21));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 22));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label, x => x.PaperTypeCode, 23));

            // Each measure unit column reads the Code of a related unit entity, going through
            // MainMeasureUnit, AlternativeMeasureUnit or InvoiceMeasureUnit to reach it.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_MainMeasureUnit_Label, x => x.Entity.MainMeasureUnit.Code, 24));
            // Main quantity and value per unit are read directly from the entity row, with no
            // model property in between.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.Entity.MainQuantity, 25));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label, x => x.Entity.ValuePerUnit, 26));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_AlternativeMeasureUnit_Label, x => x.Entity.AlternativeMeasureUnit.Code, 27));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_AlternativeQuantity_Label, x => x.Entity.AlternativeQuantity, 28));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label, x => x.Entity.InvoiceMeasureUnit.Code, 29));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label, x => x.Entity.InvoiceQuantity, 30));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceValuePerUnit_Label, x => x.Entity.InvoiceValuePerUnit, 31));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 32));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceDate_Label, x => x.Entity.ProductTransaction.InvoiceDate, 33));
            // Positions 34 and 35 use the same RowDiscounts label, so the two row discount columns
            // carry identical label text and differ only by selector and position.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_SalesOrderRow_Properties_RowDiscounts_Label, x => x.RowDiscount1, 34));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_SalesOrderRow_Properties_RowDiscounts_Label, x => x.RowDiscount2, 35));

            // Unlike the two row discounts above, the header discounts each have their own label,
            // read from HeaderDiscount1 and HeaderDiscount2 on the model.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Header_Properties_Discount_Label, x =>x.HeaderDiscount1, 36));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Header_Properties_Discount2_Label, x => x.HeaderDiscount2, 37));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.Entity.UdcNumber, 38));
            // TotalExpense is a model property, while UdcNumber at position 38 is read from the
            // entity.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransactions_ProductTransactionExpense_Label, x => x.TotalExpense, 39));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.Amount, 40));
            // This selector walks four links, ProductionOrderRow, Order, Customer and then Name1,
            // to reach its value.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_SalesOrder_Properties_CustomerProductionOrder_Label, x => x.ProductionOrderRow.Order.Customer.Name1, 41));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_CostCenter_CostCenter_Label, x => x.CostCenterFullName, 42));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Certification_Label, x => x.CertificationCodeDescription, 43));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Product_Properties_Declaration_Label, x => x.DeclarationFullName, 44));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_AlarmStocks_Properties_ProductSupplierReference_Label, x => x.FirstProductSupplierReference, 45));
            // Positions 46 and 47 pair the M2Quantity and KGQuantity labels with the model's
            // MQQuantity and KGQuantity.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Rebate_Properties_M2Quantity_Label, x => x.MQQuantity, 46));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Rebate_Properties_KGQuantity_Label, x => x.KGQuantity, 47));

            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Entities_Order_Properties_ProductCustomerReference_Label, x => x.ProductCustomerReference, 48));
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.Boms_TabControls_FinishedGood_Conai_Label, x => x.ConaiFullName, 49));
            // ConaiWeight is the last column, at position 50, which makes 51 columns in all.
            ExportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Properties.Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_ConaiWeight, x => x.Entity.ConaiWeight, 50));
        
            // Publishing the finished collection in one assignment means the property never holds
            // a partly filled list while the Add calls run.
            this.ExportableFields = ExportableFields;
        }
    }
}
