/*
 * Exports subcontractor product transaction rows with a fixed set of twelve columns, taking the
 * rows either from a paginator over entities or from a sequence of models already built.
 * ModelBuilder wraps each entity in a ProductTransactionRowModel, and every column getter reads
 * from that model. The columns are document number, date, series, supplier, job, customer, three
 * descriptions, product group, and loaded and unloaded quantities. LoadExportableFields first runs
 * the base version and then installs this list as ExportableFields.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Properties;
using System.Collections.Generic;
using System.Linq.Dynamic.Core;
using ERP.Core.ViewModels.Base;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class SubcontractorProductTransactionRowsReportExportViewModel : DynaExportViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        #region Constructor

        /// <summary>
        /// Takes its rows from a paginator over ProductTransactionRow entities. The other
        /// constructor takes models that already exist.
        /// </summary>
        public SubcontractorProductTransactionRowsReportExportViewModel(Paginator<ProductTransactionRow> paginator) : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }

        public SubcontractorProductTransactionRowsReportExportViewModel(IEnumerable<ProductTransactionRowModel> query) : base(query, false)
        {
            LoadUserDynaExportableFields();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// A null entity, which is the default, is passed straight to the model constructor.
        /// </summary>
        public override ProductTransactionRowModel ModelBuilder(ProductTransactionRow entity = null)
        {
            return new ProductTransactionRowModel(entity);
        }

        #endregion Methods

        #region Overrided methods

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // Assigning ExportableFields at the end replaces any list the base call left there.
            var exportableFields = new ObservableCollection<DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>>();
            // exportableFields.Count is read before each Add, so the third argument runs 0, 1, 2
            // and so on up to 11 in the order the lines appear. Moving or inserting a line shifts
            // every value after it.
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductsReport_Properties_TransactionDocumentNumber_Label, x => x.DocumentNumber, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Date_Label, x => x.DocumentDate, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Default_Properties_Series_Label, x => x.Series.Description, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Supplier_Label, x => x.SubcontractorSupplierName, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductionOrderRow_Properties_JobFullName_Label, x => x.SubcontractorJobFullName, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductTransaction_Properties_Customer_Label, x => x.SubcontractorCustomerFullName, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Description_Label, x => x.Entity.Description1, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Description2_Label, x => x.Entity.Description2, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_Description3_Label, x => x.Entity.Description3, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_Product_Properties_ProductGroup_Label, x => x.ProductGroupDescription, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_LoadedQuantity_Label, x => x.LoadedQuantity, exportableFields.Count));
            exportableFields.Add(new DynaExportableField<ProductTransactionRow, ProductTransactionRowModel>(Resources.Entities_ProductStock_Properties_UnloadedQuantity_Label, x => x.UnloadedQuantity, exportableFields.Count));
            this.ExportableFields = exportableFields;
        }

        #endregion Overrided methods
    }
}
