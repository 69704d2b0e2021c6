/*
 * Exports the invoice-check product transaction rows to a file through the shared export base
 * classes. The constructor passes the item collection to the base, removes the page limit and
 * restores the user's saved export choices. LoadExportableFields builds the full list of 62
 * columns. Each column pairs a localized header from the resources with a selector that reads one
 * property of an InvoiceCheckPTRItem, and carries an ordinal that fixes its position. The finished
 * list is then published through ExportableFields in a single assignment.
 */
using ERP.Core.ViewModels.Base;
using System.Collections.ObjectModel;
using System.Data.Common;

namespace ERP.Core.ViewModels
{
    #region Export management
    /// <summary>
    /// Defines export management classes for this view model
    /// </summary>
    /// <remarks>
    /// Inherit from BaseViewExportableField to set exportable fields and from BaseViewExportViewModel
    /// to set specific export properties
    /// </remarks>
    public class InvoiceCheckProductTransactionRowsDynaReportExportViewModel : BaseViewExportViewModel<InvoiceCheckPTRItem>
    {
        /// <summary>
        /// Receives the same observable collection the report shows, so the export reads the rows
        /// as they currently stand rather than a copy made here. The base constructor runs before
        /// the page limit and the user preferences are set.
        /// </summary>
        public InvoiceCheckProductTransactionRowsDynaReportExportViewModel(ObservableCollection<InvoiceCheckPTRItem> itemsCollection) : base(itemsCollection)
        {
            // Set table page limit to 0 not to have limits
            this.PageLimit = 0;
            // Load last user export preferences
            this.LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Declares every column the export can offer, in the order it offers them. To add, remove
        /// or reorder a column, change the matching line below; the running ordinal then renumbers
        /// every column after that point.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first. The list built below is then assigned to
            // ExportableFields at the end, so the base call is not where this report's columns
            // come from.
            base.LoadExportableFields();

            // Columns are collected in a local list and handed over only once complete, so
            // ExportableFields never holds a partly built set.
            ObservableCollection<BaseViewExportableField<InvoiceCheckPTRItem>> Fields = new ObservableCollection<BaseViewExportableField<InvoiceCheckPTRItem>>();
            // The ordinal is post-incremented in each call, so the first column gets 0, the second
            // 1, and the last (series) gets 61. The position of a line in this method is therefore
            // its ordinal.
            int ord = 0;
            // The first block describes the document: transaction type, holder code and name, then
            // document date and number.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductsReport_Properties_TransactionType_Label, x => x.TransactionTypeDescription, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName1, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.DocumentNumber, ord++));
            // The sales order number reuses a combo-box item text as its header, and the sales
            // order date follows it under the order date label.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.ComboBoxes_TransactionTypeReferences_Items_SalesOrder, x => x.SalesOrderNumber, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductStock_Properties_OrderDate_Label, x => x.SalesOrderDate, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductionOrderRow_Properties_CustomerReference_Label, x => x.OrderCustomerReferenceString, ord++));
            // VAT, packaging-fee (Conai) name and weight, parsed status, payment method and
            // deadline are exported as display strings or values already prepared on the item.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_Conai_Label, x => x.ConaiFullName, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_ConaiWeight_Label, x => x.ConaiWeight, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Status_Label, x => x.ParsedTransactionStatus, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.PaymentMethodFullName, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Deadline_Label, x => x.DeadlineFullName, ord++));
            // Product identity columns follow: group, code, external code and the three
            // descriptions, then category.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductionOrderRow_Properties_Product_Label, x => x.ProductCode, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.Description1, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.Description2, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.Description3, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, ord++));
            // The three generic dimensions are followed by sheet width, sheet length and grammage,
            // all read straight from the item.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.Dimension1, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.Dimension2, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.Dimension3, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_BomDetail_Properties_SheetWidth_Label, x => x.SheetWidth, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_BomDetail_Properties_SheetLength_Label, x => x.SheetLength, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_Grammage_Label, x => x.Grammage, ord++));
            // The main measure unit description comes before its square-metre and quantity
            // columns.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Product_Properties_MainMeasureUnit_Label, x => x.MainMeasureUnitDescription, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Widget_Properties_M2_Label, x => x.M2, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_MainQuantity_Label, x => x.MainQuantity, ord++));
            // Quantities come in three unit pairs, each with its unit description first: main
            // (ahead of this value per unit), alternative, and invoice (followed by the invoice
            // value per unit).
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label, x => x.ValuePerUnit, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductGroup_Properties_AlternativeMeasureUnit_Label, x => x.AltMeasureUnitDescription, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_AlternativeQuantity_Label, x => x.AlternativeQuantity, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label, x => x.InvoiceMeasureUnitDescription, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label, x => x.InvoiceQuantity, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_InvoiceValuePerUnit_Label, x => x.InvoiceValuePerUnit, ord++));
            // The catalog price uses a header specific to this report rather than a shared entity
            // label.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.InvoiceCheckProductTransactionRowsDynaReport_CatalogPrice_Label, x => x.CatalogPrice, ord++));
            // Invoice number and date identify the invoice the row was billed on.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, ord++));
            // RowDiscount1 and RowDiscount2 are the row-level discounts. The next two columns
            // export Discount1 and Discount2 under the header discount labels, which keeps the two
            // levels apart in the file.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Discount1_Label, x => x.RowDiscount1, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Discount2_Label, x => x.RowDiscount2, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Header_Properties_Discount_Label, x => x.Discount1, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Header_Properties_Discount2_Label, x => x.Discount2, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_UdcNumber_Label, x => x.UdcNumber, ord++));
            // The NetAmount property is exported under the generic amount header.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_Amount_Label, x => x.NetAmount, ord++));
            // The agent columns do not sit together. Transport date/time falls between the first
            // sales agent and that agent's commission, and the second agent and commission follow
            // it.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.SalesAgent, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransaction_Properties_TransportDate_Label, x => x.TransportDateTime, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Commission_Label, x => x.SalesAgentCommission, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Customer_Properties_SalesAgent2_Label, x => x.SalesAgent2, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Commission2_Label, x => x.SalesAgentCommission2, ord++));
            // Nine warning columns follow, for value per unit, row Conai weight, product Conai
            // weight, payment method, order value per unit, quantity, deadline, sales agent and
            // catalog price. Each exports the message text the item holds for that check.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_ValuePerUnitWarning_Label, x => x.ValuePerUnitWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_ConaiWeightWarning_Label, x => x.ConaiWeightWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_ProductConaiWeightWarning_Label, x => x.ProductConaiWeightWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_CustomerPaymentMethodWarning_Label, x => x.PaymentMethodWarningMessage, ord++));
            // This column reads OrderValuePerUnitWarningMessage. Its header comes from the
            // purchase order row invoice value per unit warning resource.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_PurchaseOrderRowInvoiceValuePerUnitWarning_Label, x => x.OrderValuePerUnitWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_QuantityWarning_Label, x => x.QuantityWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_CustomerDeadlineWarning_Label, x => x.DeadlineWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_CustomerSalesAgentWarning_Label, x => x.SalesAgentWarningMessage, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_ProductTransactionRow_Properties_CatalogPriceWarningMessage_Label, x => x.CatalogPriceWarningMessage, ord++));
            // Production quality code and description come after the warnings.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_BomDetail_Properties_ProductionQualityCode_Label, x => x.QualityCode, ord++));
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_BomDetail_Properties_ProductionQualityDescription_Label, x => x.QualityDescription, ord++));
            // The series description is the last column added, with ordinal 61. A column appended
            // after it would take 62.
            Fields.Add(new BaseViewExportableField<InvoiceCheckPTRItem>(Properties.Resources.Entities_Default_Properties_Series_Label, x => x.SeriesDescription, ord++));

            // Publishes the complete list in one step. It replaces whatever ExportableFields
            // referenced before, including anything the base call above may have set.
            this.ExportableFields = Fields;
        }
    }
    #endregion
}
