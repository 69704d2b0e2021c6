/*
 * Builds the column set for exporting product transaction rows in the charges report on top of the
 * generic DynaExportViewModel base. Rows arrive either as a paginator of ProductTransactionRow
 * entities or as a sequence of ProductTransactionRowModel objects, and ModelBuilder wraps a single
 * entity in a model. LoadExportableFields drops the base column list and replaces it with this
 * report's own. Each column pairs a localized resource label with a selector over the model and a
 * fixed position. The only state the class touches is the inherited ExportableFields collection,
 * and the constructors act only after the base constructor has finished.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using ERP.Core.Models;
    using ERP.Core.Properties;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain.Components.Paginator;

    /// <summary>
    /// Export of movement rows for the charges report, with a fixed set of 27 columns ordered 0 to
    /// 26.
    /// </summary>
    public class ChargesManagementProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Constructors

        /// <summary>
        /// This overload passes a Paginator&lt;ProductTransactionRow&gt; to the base as its source,
        /// so the rows are entities rather than models. Which rows are read, and when, is decided
        /// by the base. The columns and the saved-selection step are the same as in the query
        /// overload, so an export looks the same whichever source is used.
        /// </summary>
        public ChargesManagementProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator)
            : base(paginator)
        {
            // Both constructors load the user's saved field selection once the base has set up its
            // source, so it applies to the column list built in LoadExportableFields.
            this.LoadUserDynaExportableFields();
        }

        /// <summary>
        /// This overload takes rows that are already ProductTransactionRowModel instances and hands
        /// them to the base unchanged. The query is typed as IEnumerable, so this class does
        /// nothing to decide whether it is enumerated once or several times.
        /// </summary>
        public ChargesManagementProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query)
            : base(query)
        {
            // This call is kept identical to the one in the paginator constructor, so a saved
            // selection behaves the same for both sources. Dropping it from either constructor
            // would make that source export the full column list, with no saved selection applied.
            this.LoadUserDynaExportableFields();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Every exported row is wrapped in a ProductTransactionRowModel, so the field selectors
        /// can use both model properties and Entity columns.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            // A new model is made on every call, even for an entity that was wrapped before, so no
            // model is shared between rows. Because entity defaults to null, a call with no
            // argument passes null straight to the ProductTransactionRowModel constructor, and
            // what that yields depends on the model. Selectors such as x.Entity.MainQuantity then
            // read through that model's Entity.
            return new ProductTransactionRowModel(entity);
        }

        /// <summary>
        /// The base list is loaded first and then replaced entirely, so no column from the base set
        /// reaches this export.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base call runs first, so any setup it does besides filling ExportableFields
            // still takes place, and only its list is thrown away. The assignment that follows
            // creates a new ObservableCollection instead of clearing the old one, so a handler
            // subscribed to the previous instance sees none of these items. The selectors mix
            // model-level values, such as HolderCode, VatFullName and DiscountString, with raw
            // Entity columns, such as the quantities and unit values. The invoice unit is read
            // through Entity.InvoiceMeasureUnit, while the main and alternative units are read
            // from the model. For example, a column placed right after IssueDate would take
            // position 6, TransactionDocumentNumber through SeriesCode would shift to positions 7
            // to 27, and the export would then have 28 columns instead of 27.
            base.LoadExportableFields();

            // The third argument is the column position; it is unique and follows list order, so a
            // new column needs the next free number or a shift of the ones after it. Several
            // selectors go through MainMeasureUnit, AlternativeMeasureUnit or InvoiceMeasureUnit
            // to Code, so a row with no such unit depends on how the field handles a null in the
            // chain.
            this.ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
            {
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Order_Properties_DocumentNumber_Label,
                    x => x.SalesOrderRowDocumentRow,
                    0),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_TransactionType_Label,
                    x => x.TransactionDescription,
                    1),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductStock_Properties_HolderCode_Label,
                    x => x.HolderCode,
                    2),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductStock_Properties_HolderName_Label,
                    x => x.HolderName,
                    3),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                    x => x.DocumentDate,
                    4),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_IssueDate_Label,
                    x => x.IssueDate,
                    5),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label,
                    x => x.TransactionDocumentNumber,
                    6),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransactionRow_Properties_Vat_Label,
                    x => x.VatFullName,
                    7),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Default_Properties_Status_Label,
                    x => x.TransactionStatus,
                    8),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_ProductGroup_Label,
                    x => x.ProductGroupFullName,
                    9),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductValues_Properties_Product_Label,
                    x => x.ProductCode,
                    10),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Default_Properties_ExternalCode_Label,
                    x => x.ProductExternalCode,
                    11),
                
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Default_Properties_Description_Label,
                    x => x.Entity.Description1,
                    12),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_Description2_Label,
                    x => x.Entity.Description2,
                    13),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_Description3_Label,
                    x => x.Entity.Description3,
                    14),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_ProductCategory_Label,
                    x => x.ProductCategoryFullName,
                    15),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_MainMeasureUnit_Label,
                    x => x.MainMeasureUnit.Code,
                    16),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_MainQuantity_Label,
                    x => x.Entity.MainQuantity,
                    17),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label,
                    x => x.Entity.ValuePerUnit,
                    18),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_AlternativeMeasureUnit_Label,
                    x => x.AlternativeMeasureUnit.Code,
                    19),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_AlternativeQuantity_Label,
                    x => x.Entity.AlternativeQuantity,
                    20),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_InvoiceMeasureUnit_Label,
                    x => x.Entity.InvoiceMeasureUnit.Code,
                    21),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_InvoiceQuantity_Label,
                    x => x.Entity.InvoiceQuantity,
                    22),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_InvoiceValuePerUnit_Label,
                    x => x.Entity.InvoiceValuePerUnit,
                    23),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_SalesOrderRow_Properties_RowDiscounts_Label,
                    x => x.DiscountString,
                    24),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Header_Properties_Discount_Label,
                    x => x.TotalHeaderDiscount,
                    25),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Default_Properties_SeriesCode_Label,
                    x => x.SeriesCode,
                    26)
            };
        }

        #endregion Methods
    }
}
