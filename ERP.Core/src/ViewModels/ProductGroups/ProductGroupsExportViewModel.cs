/*
 * Defines the columns offered when exporting product groups. Each column pairs a header text with
 * a function that reads a value from the wrapped entity, plus a position number from 0 to 4. Rows
 * are built by wrapping each ProductGroup in a ProductGroupModel, and the paginator given to the
 * constructor is passed to the base.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.ProductGroups
{
    public class ProductGroupsExportViewModel : DynaExportViewModel<ProductGroupModel, ProductGroup>
    {
        public ProductGroupsExportViewModel(Paginator<ProductGroup> paginator) : base(paginator)
        {
            // Loads the user's exportable field selection during construction, after the base
            // constructor has finished.
            LoadUserDynaExportableFields();
        }
        public override ProductGroupModel ModelBuilder(ProductGroup entity = null)
        {
            // A null entity is passed straight to the ProductGroupModel constructor.
            return new ProductGroupModel(entity);
        }

        public override void LoadExportableFields()
        {
            // The base fields are loaded first. The assignment to ExportableFields below then
            // replaces the whole collection rather than adding to it.
            base.LoadExportableFields();

            ObservableCollection<DynaExportableField<ProductGroup, ProductGroupModel>> exportableFields = new ObservableCollection<DynaExportableField<ProductGroup, ProductGroupModel>>()
            {
                new DynaExportableField<ProductGroup, ProductGroupModel>("Codice", x => x.Entity.Code, 0),
                new DynaExportableField<ProductGroup, ProductGroupModel>("Descrizione", x => x.Entity.Description, 1),
                new DynaExportableField<ProductGroup, ProductGroupModel>("Decimali", x => x.Entity.DecimalsNumber, 2),
                new DynaExportableField<ProductGroup, ProductGroupModel>("Codice Categoria Merceologica", x => x.Entity.ProductCategory.Code, 3),
                new DynaExportableField<ProductGroup, ProductGroupModel>("Descrizione Categoria Merceologica", x => x.Entity.ProductCategory.Description, 4)
            };

            ExportableFields = exportableFields;
        }
    }
}
