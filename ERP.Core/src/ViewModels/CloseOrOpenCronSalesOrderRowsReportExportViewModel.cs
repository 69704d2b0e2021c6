/*
 * Sets up the export of sales order rows. Each constructor passes either a paginator or a ready
 * sequence of row models to the DynaExportViewModel base, with false as its second argument, and
 * then calls LoadUserDynaExportableFields. ModelBuilder wraps an entity in a SalesOrderRowModel.
 * LoadExportableFields declares the columns, each with a localized resource label and an accessor.
 */
using System.Collections.Generic;
using ERP.Database.Views;
using ERP.Domain;
using System.Linq.Expressions;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class CloseOrOpenCronSalesOrderRowsReportExportViewModel : DynaExportViewModel<SalesOrderRowModel, SalesOrderRow>
    {
        #region Constructors
        public CloseOrOpenCronSalesOrderRowsReportExportViewModel(Paginator<SalesOrderRow> paginator)
        : base(paginator, false)
        {
            LoadUserDynaExportableFields();
        }
        public CloseOrOpenCronSalesOrderRowsReportExportViewModel(IEnumerable<SalesOrderRowModel> query)
            : base(query, false)
        {
            LoadUserDynaExportableFields();
        }
        #endregion
        public override SalesOrderRowModel ModelBuilder(SalesOrderRow entity = null)
        {
            return new SalesOrderRowModel(entity);
        }
        public override void LoadExportableFields()
        {
            // The base call runs first; the assignment below then puts a freshly built collection
            // in ExportableFields instead of adding to whatever it already held.
            base.LoadExportableFields();
            ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>> exports = new ObservableCollection<DynaExportableField<SalesOrderRow, SalesOrderRowModel>>();
            exports.Add(new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentNumber_Label, x => x.FullName, 0));
            exports.Add(new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_ProductTransaction_Properties_DocumentDate_Label, x => x.OrderDocumentDate, 1));
            exports.Add(new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Bom_Properties_CustomerFullName_Label, x => x.CustomerFullName, 3));
            exports.Add(new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Product_Properties_Product_Label, x => x.ProductFullName, 4));
            // Unlike the other columns, the closed flag is read from the wrapped entity through
            // Entity rather than from a model property.
            exports.Add(new DynaExportableField<SalesOrderRow, SalesOrderRowModel>(Resources.Entities_Default_Properties_IsClosed_Label, x => x.Entity.IsClosed, 5));
            ExportableFields = exports;
        }
    }
}
