/*
 * Sets up the export of product transaction rows for the fiscal register report, from either a
 * paginated query or an in-memory sequence of models. Both constructors call
 * LoadUserDynaExportableFields right after the base setup. LoadExportableFields supplies a fixed
 * set of eight columns. ModelBuilder wraps each entity in a ProductTransactionRowModel so the
 * column selectors can read model properties.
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

    public class FiscalRegisterProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Constructors

        /// <summary>
        /// The paginator is used when rows are still fetched from the database page by page.
        /// </summary>
        public FiscalRegisterProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator)
            : base(paginator)
        {
            this.LoadUserDynaExportableFields();
        }

        /// <summary>
        /// This overload is used when the rows are already built as models.
        /// </summary>
        public FiscalRegisterProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query)
            : base(query)
        {
            this.LoadUserDynaExportableFields();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// A call with no argument produces a model that wraps null.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            return new ProductTransactionRowModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base method runs first for its side effects, but anything it placed in
            // ExportableFields is replaced by the assignment below.
            base.LoadExportableFields();

            // The third argument numbers the columns 0 to 7 in the order listed. The document
            // number comes first and the unloaded quantity comes last.
            this.ExportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>
            {
                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label,
                    x => x.TransactionDocumentNumber,
                    0),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductTransaction_Properties_DocumentDate_Label,
                    x => x.DocumentDate,
                    1),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductsReport_Properties_TransactionType_Label,
                    x => x.TransactionDescription,
                    2),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductStock_Properties_Holder_Label,
                    x => x.Owner,
                    3),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Default_Properties_Deposit_Label,
                    x => x.ProductTransactionDeposit.Description,
                    4),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_Product_Properties_Code_Label,
                    x => x.Product.Code,
                    5),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductStock_Properties_LoadedQuantity_Label,
                    x => x.LoadedQuantity,
                    6),

                new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(
                    Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label,
                    x => x.UnloadedQuantity,
                    7)
            };
        }

        #endregion Methods
    }
}
