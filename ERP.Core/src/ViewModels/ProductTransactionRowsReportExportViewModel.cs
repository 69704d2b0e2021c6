/*
 * Defines the export columns for a report of product transaction rows: product classification and
 * descriptions, dimensions, source document, holder and invoice data, quantities in a main and an
 * alternative unit, stock values and per-unit figures. Rows arrive either through a paginator of
 * ProductTransactionRow entities or as a ready sequence of ProductTransactionRowModel objects.
 * Both constructors pass their source to the base class and then call
 * LoadUserDynaExportableFields. ModelBuilder wraps one entity in the model type that every column
 * selector reads. LoadExportableFields first runs the base version, then asks CustomizedCode which
 * configuration is active, picks one of four column lists and assigns it to ExportableFields.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using ERP.Core.Components;
    using ERP.Core.Models;
    using ERP.Core.ViewModels.Base;
    using ERP.Database;
    using ERP.Domain.Components;
    using ERP.Domain.Components.Paginator;

    /// <summary>
    /// Closes the generic export base over two types. ProductTransactionRowModel is the type each
    /// column lambda receives as x, and ProductTransactionRow is the stored entity type carried by
    /// the paginator and by ModelBuilder's parameter. Most selectors read model properties such as
    /// ProductCode or Balance. A few reach through x.Entity to the wrapped entity: Grammage in all
    /// four lists and PreExpensePerUnit in the Papelera list. A change to either type can therefore
    /// break columns. The class declares no fields of its own; everything it configures is stored
    /// through the base class's ExportableFields.
    /// </summary>
    public class ProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Builders

        /// <summary>
        /// Entry point for paged data. The paginator is typed on ProductTransactionRow entities,
        /// while every column selector reads a ProductTransactionRowModel; ModelBuilder is the
        /// member in this class that maps the first to the second. The second argument to the base
        /// constructor is the literal false here and in the other constructor as well, so both
        /// paths configure the base class the same way on that point.
        /// </summary>
        public ProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator, false)
        {
            // Runs only after the base constructor has finished, so whatever the base constructor
            // sets up from the paginator is already in place when this call is made. The same call
            // closes the other constructor. A constructor added later would need it too, or
            // objects built through that path would skip this step.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// Entry point for rows that are already models. The sequence holds
        /// ProductTransactionRowModel objects, so its items match the column selectors' parameter
        /// type as they are. The sequence is handed to the base constructor unchanged; this
        /// constructor does not copy or enumerate it, and it does not check for null.
        /// </summary>
        public ProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query) : base(query, false)
        {
            // Mirrors the call in the paginator constructor so that both construction paths finish
            // in the same state. If one path made this call and the other did not, the same report
            // could export differently depending on whether it was opened with a paginator or with
            // a sequence.
            LoadUserDynaExportableFields();
        }

        #endregion Builders

        #region DynaExportView Methods

        /// <summary>
        /// Maps one entity to the row model read by every column selector in LoadExportableFields.
        /// The optional parameter defaults to null, and the argument is forwarded as it is, null
        /// included, with no check or lookup in this method. What the model makes of a null entity
        /// is decided inside the ProductTransactionRowModel constructor. Selectors that read
        /// x.Entity, such as the Grammage column, depend on the entity passed here.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            // A new model is created on every call and nothing is cached. Two calls with the same
            // entity therefore return two distinct objects over it, and building models for a page
            // of 50 entities creates 50 models.
            return new ProductTransactionRowModel(entity);
        }

        /// <summary>
        /// Builds the full set of columns offered for this report's export. In each
        /// DynaExportableField, the first argument is a label read from the resource class, so
        /// headers follow the resources rather than the property names. The lambda selects that
        /// column's value from a row model. The third argument is the column's position, and each
        /// of the four lists numbers its columns from 0 upward without gaps. Which list is used is
        /// decided on every call by CustomizedCode, so calling the method again rebuilds the list
        /// from scratch.
        /// </summary>
        public override void LoadExportableFields()
        {
            // Runs the base version before any branch is chosen. Each of the four branches below
            // assigns a new collection to ExportableFields, so any collection the base method left
            // there is replaced, while anything else it sets up remains. The previous collection
            // object is not cleared or modified here, and code that kept a reference to it still
            // holds the earlier columns.
            base.LoadExportableFields();
            // The configurations are tested in a fixed order: FENLELIO, then Papelera, then
            // Elrorio, and the general list otherwise. If more than one check returned true, the
            // first match would decide the columns, so reordering these tests can change the
            // export for such a setup. Each branch builds a complete list of its own. A column
            // added for every configuration has to be added to all four lists.
            if (CustomizedCode.IsFENLELIO())
            {
                // FENLELIO list: 35 columns numbered 0 to 34 without gaps. It has no measure-unit
                // description columns and no load or unload value totals. In their place it offers
                // LoadValuePerUnit at 30 and ExpensePerUnit at 31, ahead of the per-unit balances.
                // The third argument is the column's position in this list alone. Inserting a
                // column in the middle means renumbering every column after it, so the sequence
                // stays continuous.
                ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
                {
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, 0),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, 1),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ProductCode, 2),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, 3),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.ProductDescription1, 4),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 5),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 6),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.ProductWidth, 7),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.ProductLength, 8),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.ProductHeight, 9),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 10),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.TransactionDescription, 11),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.TransactionDocumentNumber, 12),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 13),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_OrderNumber_Label, x => x.ProductionOrderNumber, 14),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, 15),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 16),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 17),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 18),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 19),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InitialBalance, 20),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalLoadedQuantity, 21),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalUnloadedQuantity, 22),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.Balance, 23),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock2_Label, x => x.AlternativeInitialBalance, 24),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity2_Label, x => x.TotalLoadedAlternativeQuantity, 25),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity2_Label, x => x.TotalUnloadedAlternativeQuantity, 26),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock2_Label, x => x.AlternativeBalance, 27),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_IEValue_Label, x => x.StartingStockValueExistence, 28),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_FEValue_Label, x => x.CurrentStockValueExistence, 29),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRows_LoadValuePerUnit_Label, x => x.LoadValuePerUnit, 30),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactions_ProductTransactionExpenseField_Label, x => x.ExpensePerUnit, 31),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_BalancePerUnit_Label, x => x.BalancePerUnit, 32),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_AlternativeBalancePerUnit_Label, x => x.AlternativeBalancePerUnit, 33),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label, x => x.PaperTypeCode, 34),
                };
            }
            else if (CustomizedCode.IsPapelera())
            {
                // Papelera list: 39 columns numbered 0 to 38. It matches the general list up to
                // 36. It then adds ExpensePerUnit at 37 and PreExpensePerUnit at 38.
                // PreExpensePerUnit is read straight from the entity rather than from a model
                // property. The same property often sits at a different number here than in the
                // FENLELIO list. For example, AlternativeInitialBalance is 25 here and 24 there,
                // because the main measure-unit column at 24 shifts everything after it. Numbers
                // are therefore not comparable across configurations.
                ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
                {
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, 0),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, 1),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ProductCode, 2),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, 3),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.ProductDescription1, 4),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 5),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 6),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.ProductWidth, 7),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.ProductLength, 8),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.ProductHeight, 9),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 10),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.TransactionDescription, 11),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.TransactionDocumentNumber, 12),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 13),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_OrderNumber_Label, x => x.ProductionOrderNumber, 14),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, 15),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 16),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 17),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 18),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 19),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InitialBalance, 20),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalLoadedQuantity, 21),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalUnloadedQuantity, 22),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.Balance, 23),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ShortMainMeasureUnit_Label, x => x.MainMeasureUnit.Description, 24),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock2_Label, x => x.AlternativeInitialBalance, 25),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity2_Label, x => x.TotalLoadedAlternativeQuantity, 26),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity2_Label, x => x.TotalUnloadedAlternativeQuantity, 27),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock2_Label, x => x.AlternativeBalance, 28),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ShortAlternativeMeasureUnit_Label, x => x.AlternativeMeasureUnit.Description, 29),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_IEValue_Label, x => x.StartingStockValueExistence, 30),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_LoadValues_Label, x => x.LoadValue, 31),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_UnloadValues_Label, x => x.UnloadValue, 32),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_FEValue_Label, x => x.CurrentStockValueExistence, 33),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_BalancePerUnit_Label, x => x.BalancePerUnit, 34),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_AlternativeBalancePerUnit_Label, x => x.AlternativeBalancePerUnit, 35),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label, x => x.PaperTypeCode, 36),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactions_ProductTransactionExpenseField_Label, x => x.ExpensePerUnit, 37),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_PreExpensePerUnit_Label, x => x.Entity.PreExpensePerUnit, 38)
                };
            }
            else if (CustomizedCode.IsElrorio())
            {
                // Elrorio list: 39 columns numbered 0 to 38. Columns 34 to 37 give initial, load,
                // unload and final price per unit in place of the general list's BalancePerUnit
                // and AlternativeBalancePerUnit pair. BalancePerUnit is still exported, but at 37
                // under the final-balance-per-unit label. No alternative per-unit balance is
                // offered. PaperTypeCode moves to 38 as a result.
                ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
                {
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, 0),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, 1),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ProductCode, 2),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, 3),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.ProductDescription1, 4),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 5),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 6),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.ProductWidth, 7),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.ProductLength, 8),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.ProductHeight, 9),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 10),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.TransactionDescription, 11),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.TransactionDocumentNumber, 12),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 13),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_OrderNumber_Label, x => x.ProductionOrderNumber, 14),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, 15),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 16),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 17),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 18),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 19),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InitialBalance, 20),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalLoadedQuantity, 21),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalUnloadedQuantity, 22),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.Balance, 23),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ShortMainMeasureUnit_Label, x => x.MainMeasureUnit.Description, 24),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock2_Label, x => x.AlternativeInitialBalance, 25),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity2_Label, x => x.TotalLoadedAlternativeQuantity, 26),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity2_Label, x => x.TotalUnloadedAlternativeQuantity, 27),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock2_Label, x => x.AlternativeBalance, 28),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ShortAlternativeMeasureUnit_Label, x => x.AlternativeMeasureUnit.Description, 29),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_IEValue_Label, x => x.StartingStockValueExistence, 30),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_LoadValues_Label, x => x.LoadValue, 31),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_UnloadValues_Label, x => x.UnloadValue, 32),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_FEValue_Label, x => x.CurrentStockValueExistence, 33),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_InitialBalancePerUnit_Label, x => x.InitialPricePerUnit, 34),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_LoadBalancePerUnit_Label, x => x.LoadPricePerUnit, 35),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_UnloadBalancePerUnit_Label, x => x.UnloadPricePerUnit, 36),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_FinalBalancePerUnit_Label, x => x.BalancePerUnit, 37),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label, x => x.PaperTypeCode, 38)
                };
            }
            else
            {
                // General list, used when none of the three checks above returns true: 37 columns
                // numbered 0 to 36. It places a short measure-unit description after each quantity
                // block: the main unit at 24, right after Balance, and the alternative unit at 29,
                // right after AlternativeBalance. The value columns run
                // StartingStockValueExistence at 30, LoadValue at 31, UnloadValue at 32 and
                // CurrentStockValueExistence at 33. BalancePerUnit at 34 and
                // AlternativeBalancePerUnit at 35 follow, and PaperTypeCode closes the list at 36.
                // A column appended here would take number 37.
                ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
                {
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductCategory_Label, x => x.ProductCategoryFullName, 0),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupFullName, 1),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Product_Label, x => x.ProductCode, 2),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.ProductExternalCode, 3),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_ProductDescription_Label, x => x.ProductDescription1, 4),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description2_Label, x => x.ProductDescription2, 5),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Description3_Label, x => x.ProductDescription3, 6),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension_Label, x => x.ProductWidth, 7),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension2_Label, x => x.ProductLength, 8),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Dimension3_Label, x => x.ProductHeight, 9),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Product_Properties_Grammage_Label, x => x.Entity.Grammage, 10),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_Description_Label, x => x.TransactionDescription, 11),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.TransactionDocumentNumber, 12),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.DocumentDate, 13),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_OrderNumber_Label, x => x.ProductionOrderNumber, 14),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRow_Properties_Vat_Label, x => x.VatFullName, 15),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderCode_Label, x => x.HolderCode, 16),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_HolderName_Label, x => x.HolderName, 17),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceNumber_Label, x => x.InvoiceNumber, 18),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_InvoiceDate_Label, x => x.InvoiceDate, 19),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock_Label, x => x.InitialBalance, 20),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.TotalLoadedQuantity, 21),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.TotalUnloadedQuantity, 22),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock_Label, x => x.Balance, 23),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ShortMainMeasureUnit_Label, x => x.MainMeasureUnit.Description, 24),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_InitialStock2_Label, x => x.AlternativeInitialBalance, 25),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_LoadedQuantity2_Label, x => x.TotalLoadedAlternativeQuantity, 26),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_UnloadedQuantity2_Label, x => x.TotalUnloadedAlternativeQuantity, 27),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_FinalStock2_Label, x => x.AlternativeBalance, 28),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductStock_Properties_ShortAlternativeMeasureUnit_Label, x => x.AlternativeMeasureUnit.Description, 29),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_IEValue_Label, x => x.StartingStockValueExistence, 30),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_LoadValues_Label, x => x.LoadValue, 31),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_UnloadValues_Label, x => x.UnloadValue, 32),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_ProductTransactionRowsReport_Properties_FEValue_Label, x => x.CurrentStockValueExistence, 33),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_BalancePerUnit_Label, x => x.BalancePerUnit, 34),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_Default_Properties_AlternativeBalancePerUnit_Label, x => x.AlternativeBalancePerUnit, 35),
                    new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Core.Properties.Resources.Entities_PaperTypeCatalog_Properties_PaperType_Label, x => x.PaperTypeCode, 36)
                };
            }
        }

        #endregion DynaExportView Methods
    }
}
