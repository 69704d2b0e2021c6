/*
 * Defines which purchase catalog row columns can be exported. Rows come either from a paginator or
 * from a sequence of models already built, and both constructors pass a false flag to the base
 * class and then call LoadUserDynaExportableFields. ModelBuilder wraps an entity in a
 * PurchaseCatalogRowModel. LoadExportableFields runs the base loading, then replaces
 * ExportableFields with nine fields at positions 0 to 8.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq.Expressions;

using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.PurchaseCatalogRows
{
    internal class PurchaseCatalogRowsExportViewModel : DynaExportViewModel<PurchaseCatalogRowModel, PurchaseCatalogRow>
    {
        #region Constructors

        public PurchaseCatalogRowsExportViewModel(Paginator<PurchaseCatalogRow> paginator) : base(paginator, false) { LoadUserDynaExportableFields(); }
        /// <summary>
        /// This overload exports models the caller has already built, instead of reading entities
        /// through a paginator.
        /// </summary>
        public PurchaseCatalogRowsExportViewModel(IEnumerable<PurchaseCatalogRowModel> query) : base(query, false) { LoadUserDynaExportableFields(); }

        #endregion

        #region Methods

        /// <summary>
        /// The entity argument defaults to null, so a model can be requested without one.
        /// </summary>
        public override PurchaseCatalogRowModel ModelBuilder(PurchaseCatalogRow entity = null) { return new PurchaseCatalogRowModel(entity); }

        public override void LoadExportableFields()
        {
            base.LoadExportableFields();
            // Supplier, dates, product code and description, and subcontractor work are read
            // through the parent PurchaseCatalog navigation, with no null checks in the lambdas.
            // Quantity and ValuePerUnit come from the row itself, and ProductSupplierReference
            // comes from the model. A new field would take position 9.
            ObservableCollection<DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>> exportableFields = new ObservableCollection<DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>>
            {
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_Default_Properties_Supplier_Label, x => x.Entity.PurchaseCatalog.Supplier.Name1, 0),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_SalesCatalog_Properties_EffectiveDate_Label, x => x.Entity.PurchaseCatalog.EffectiveDate, 1),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_SalesCatalog_Properties_ExpirationDate_Label, x => x.Entity.PurchaseCatalog.ExpirationDate, 2),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_Default_Properties_Code_Label, x => x.Entity.PurchaseCatalog.Product.Code, 3),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_Default_Properties_Description_Label, x => x.Entity.PurchaseCatalog.Product.Description1, 4),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.EntityTypes_ProductSupplierReference_Label, x => x.ProductSupplierReference, 5),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_PurchaseCatalog_Properties_Quantity_Label, x => x.Entity.Quantity, 6),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_ProductTransaction_Properties_ValuePerUnit_Label, x => x.Entity.ValuePerUnit, 7),
                new DynaExportableField<PurchaseCatalogRow, PurchaseCatalogRowModel>(Resources.Entities_TransactionType_Properties_TransactionTypeSubcontractorTreatment_Label, x => x.Entity.PurchaseCatalog.SubcontractorWork.Description, 8)
            };
            // This replaces any ExportableFields value set by the base call above.
            ExportableFields = exportableFields;
        }

        #endregion
    }
}
