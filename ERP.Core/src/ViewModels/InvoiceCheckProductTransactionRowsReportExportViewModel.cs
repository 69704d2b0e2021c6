/*
 * Defines the columns offered when exporting product transaction rows for an invoice check, each
 * pairing a localized header with a selector that reads one value from a
 * ProductTransactionRowModel. The view model is built from one of two sources: a paginator of
 * ProductTransactionRow entities, or a sequence of ready-made models. Both constructors pass their
 * source to the shared DynaExportViewModel base and then call LoadUserDynaExportableFields.
 * ModelBuilder wraps a single entity in a new model. LoadExportableFields supplies the full list
 * of 51 fields, some read from computed model properties and some read straight from the wrapped
 * entity through x.Entity.
 */
using System.Collections.Generic;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Binds the generic export base to ProductTransactionRowModel as the type the field selectors
    /// read and to ProductTransactionRow as the underlying entity. Any value meant for export must
    /// therefore be reachable from the model, either directly or through its Entity property.
    /// </summary>
    public class InvoiceCheckProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        /// <summary>
        /// Entity-based source. The paginator yields ProductTransactionRow entities rather than the
        /// model type the selectors expect, and ModelBuilder below is this class's conversion for a
        /// single entity. The second base argument is the same false as in the other constructor.
        /// </summary>
        public InvoiceCheckProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator, false)
        {
            // Runs only after the base constructor has completed, so anything the base set up from
            // the paginator already exists when this is called.
            LoadUserDynaExportableFields();
        }
        /// <summary>
        /// Model-based source. The caller supplies ProductTransactionRowModel objects that are
        /// already built. Because the parameter is an IEnumerable, it may be a deferred query
        /// rather than a materialized list.
        /// </summary>
        public InvoiceCheckProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query) : base(query, false)
        {
            // Same final step as the paginator constructor, so both entry points finish with an
            // identical field setup.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// The entity parameter defaults to null. Calling the method with no argument passes null
        /// straight to the model constructor, since nothing here checks it.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            // Each call creates a new model instance, so two calls for the same entity return two
            // distinct objects that both wrap it.
            return new ProductTransactionRowModel(entity);
        }

        /// <summary>
        /// Supplies the complete set of columns this export can offer. It replaces whatever default
        /// list the base class provides.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base runs first, and the assignment below then replaces ExportableFields
            // outright rather than adding to it. Any field the base put in that collection is
            // dropped unless it is listed again here.
            base.LoadExportableFields();
            // Each entry takes a resource label, a selector over the model, and an integer that
            // runs from 0 to 50 in the same order as the list, so a field appended at the end
            // would take 51. Selectors such as x.MainMeasureUnit.Code,
            // x.AlternativeMeasureUnit.Code and x.Entity.InvoiceMeasureUnit.Code dereference the
            // unit, so evaluating one for a row whose unit is null throws a
            // NullReferenceException. Warning columns 40 to 47 export the model's message strings
            // rather than flags, and discounts appear as separate row (34, 35) and header (36, 37)
            // pairs.
            ExportableFields = new System.Collections.ObjectModel.ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
            {
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductsReport_Properties_TransactionType_Label, x => x.TransactionDescription, 0),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 1),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 2),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 3),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.TransactionDocumentNumber, 4),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.ComboBoxes_TransactionTypeReferences_Items_SalesOrder, x => x.SalesOrderNumber, 5),                          
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductionOrderRow_Properties_CustomerReference_Label, x => x.OrderCustomerReferenceString, 6),                          
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, 7),                          
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Conai_Label, x => x.ConaiFullName, 8),            
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_ConaiWeight_Label, x => x.Entity.ConaiWeight, 9),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Status_Label, x => x.TransactionStatus, 10),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.PaymentMethodFullName, 11),            
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Deadline_Label, x => x.DeadLineFullName, 12),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, 13),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductionOrderRow_Properties_Product_Label, x => x.ProductCode, 14),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, 15),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_ProductDescription_Label, x => x.Entity.Description1, 16),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, 17),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, 18),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, 19),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 20),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2, 21),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3, 22),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 23),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_MainMeasureUnit_Label, x => x.MainMeasureUnit.Code, 24),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.Entity.MainQuantity, 25),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label, x => x.Entity.ValuePerUnit, 26),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductGroup_Properties_AlternativeMeasureUnit_Label, x => x.AlternativeMeasureUnit.Code, 27),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_AlternativeQuantity_Label, x => x.Entity.AlternativeQuantity, 28),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label, x => x.Entity.InvoiceMeasureUnit.Code, 29),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label, x => x.Entity.InvoiceQuantity, 30),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_InvoiceValuePerUnit_Label, x => x.Entity.InvoiceValuePerUnit, 31),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 32),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 33),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Discount1_Label, x => x.RowDiscount1, 34),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Discount2_Label, x => x.RowDiscount2, 35),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Header_Properties_Discount_Label, x => x.HeaderDiscount1, 36),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Header_Properties_Discount2_Label, x => x.HeaderDiscount2, 37),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.Entity.UdcNumber, 38),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.Amount, 39),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_ValuePerUnitWarning_Label, x => x.ValuePerUnitWarningMessage, 40),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_ConaiWeightWarning_Label, x => x.ConaiWeightWarningMessage, 41),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_ProductConaiWeightWarning_Label, x => x.ProductConaiWeightWarningMessage, 42),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_CustomerPaymentMethodWarning_Label, x => x.PaymentMethodWarningMessage, 43),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_PurchaseOrderRowInvoiceValuePerUnitWarning_Label, x => x.OrderValuePerUnitWarningMessage, 44),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_QuantityWarning_Label, x => x.QuantityWarningMessage, 45),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_CustomerDeadlineWarning_Label, x => x.DeadlineWarningMessage, 46),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransactionRow_Properties_CustomerSalesAgentWarning_Label, x => x.SalesAgentWarningMessage, 47),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.SalesAgentDescription, 48),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.TransportDateTime, 49),
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Commission_Label, x => x.SalesAgentCommissionPercentage, 50),
            };
        }
    }
}
