/*
 * Defines the export view model for the inbound product transaction row report, which can be built
 * either from a paginator over ProductTransactionRow entities or from a sequence of report models
 * that already exists. ModelBuilder wraps one entity in an
 * InboundProductTransactionRowReportModel. LoadExportableFields sets up the 22 columns the export
 * offers, indexed 0 to 21. Both constructors pass false to the base constructor and then call
 * LoadUserDynaExportableFields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using static ERP.Core.Properties.Resources;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for exporting InboundProductTransactionRowsReport.
    /// </summary>
    public class InboundProductTransactionRowsReportExportViewModel : DynaExportViewModel<InboundProductTransactionRowReportModel, ProductTransactionRow>
    {
        /// <summary>
        /// Initializes a new instance from a paginator.
        /// </summary>
        /// <param name="paginator">Paginator.</param>
        public InboundProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator)
            : base(paginator, false)
        {
            // Runs only after the base constructor has finished with the paginator, so any base
            // state it depends on is already in place.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Initializes a new instance from a query.
        /// </summary>
        /// <param name="query">Query.</param>
        public InboundProductTransactionRowsReportExportViewModel(IEnumerable<InboundProductTransactionRowReportModel> query)
            : base(query, false)
        {
            // Same follow-up as the paginator constructor: the base constructor handles the query
            // first, then the user's field selection is loaded.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Builds entity report model.
        /// </summary>
        /// <param name="entity">Product transaction row.</param>
        public override InboundProductTransactionRowReportModel ModelBuilder(ProductTransactionRow entity = null)
            => new InboundProductTransactionRowReportModel(entity);

        /// <summary>
        /// Load exportable fields.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base method runs first. The assignment at the end of this method replaces
            // ExportableFields with the list built here, so anything the base call stored in that
            // property does not survive.
            base.LoadExportableFields();
            // A new collection is built and assigned in one step rather than added to the existing
            // property, so the column set is exactly the entries below.
            ObservableCollection<DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>> exportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>>();
            // Each field takes a localized header label, a selector over the report model and an
            // integer. The integers run from 0 to 21 in the same order as the Add calls. Supplier
            // name comes from the transaction header, reached through the row's Entity.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Default_Properties_Supplier_Label, x => x.Entity.ProductTransaction.Supplier.Name1, 0)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.Entity.ProductTransaction.DocumentNumber, 1)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Default_Properties_Date_Label, x => x.Entity.ProductTransaction.DocumentDate, 2));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransaction_Properties_IssueDate_Label, x => x.Entity.ProductTransaction.IssueDate, 3)); 
            // The purchase order column reads PurchaseOrderFullName from the report model itself
            // instead of a navigation path on the entity.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(ComboBoxes_TransactionTypeReferences_Items_PurchaseOrder, x => x.PurchaseOrderFullName, 4)); 
            // Deposit code and deposit description are two separate columns, both read from the
            // transaction's Deposit.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Pallet_Properties_DepositCode_Label, x => x.Entity.ProductTransaction.Deposit.Code, 5)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransaction_Properties_DepositFilter_Label, x => x.Entity.ProductTransaction.Deposit.Description, 6)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransaction_Properties_TransactionType_Label, x => x.Entity.ProductTransaction.TransactionType.Description, 7)); 
            // The product columns read Code and the three descriptions from the row's Product.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Product_Properties_Code_Label, x => x.Entity.Product.Code, 8)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Product_Properties_Description_Label, x => x.Entity.Product.Description1, 9)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Product_Properties_Description2_Label, x => x.Entity.Product.Description2, 10)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Product_Properties_Description3_Label, x => x.Entity.Product.Description3, 11)); 
            // The three dimensions and the grammage are read from the row itself, not from its
            // Product.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Default_Properties_Dimension_Label, x => x.Entity.Dimension1, 12)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Default_Properties_Dimension2_Label, x => x.Entity.Dimension2, 13)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Default_Properties_Dimension3_Label, x => x.Entity.Dimension3, 14)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 15)); 
            // Certification, like the purchase order, is a value computed on the report model.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Product_Properties_Certification_Label, x => x.CertificationFullName, 16)); 
            // MainQuantity and InvoiceQuantity are exported as two separate quantity columns.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_Default_Properties_Quantity_Label, x => x.Entity.MainQuantity, 17)); 
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransaction_Properties_InvoiceQuantity_Label, x => x.Entity.InvoiceQuantity, 18)); 
            // The header comes from the QuoteRow ConaiWeight label resource, while the value is
            // the report model's NetWeight.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_QuoteRow_Properties_ConaiWeight_Label, x => x.NetWeight, 19));
            // Unit invoice value is read from the entity.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransaction_Properties_InvoicePrice_Label, x => x.Entity.InvoiceValuePerUnit, 20)); 
            // Amount is taken from the report model, not from the entity.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, InboundProductTransactionRowReportModel>(Entities_ProductTransactionRow_Properties_Amount_Label, x => x.Amount, 21)); 
            // This publishes the finished list as ExportableFields, replacing whatever the
            // property held before.
            ExportableFields = exportableFields;
        }
    }
}
