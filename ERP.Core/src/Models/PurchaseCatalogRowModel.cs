/*
 * Wraps a purchase catalogue row and adds a column that looks up, in the database, the supplier's
 * reference for the catalogue's product.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a purchase catalogue row: the price per unit from a quantity up, with discounts.
    /// </summary>
    public partial class PurchaseCatalogRowModel : BaseModel<PurchaseCatalogRow, IGenericTable<ITableField>>
    {
        public PurchaseCatalogRowModel() : base() { }

        public PurchaseCatalogRowModel(PurchaseCatalogRow entity) : base(entity ?? new PurchaseCatalogRow()) { }

        public PurchaseCatalogRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public PurchaseCatalogRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The supplier's own reference of the catalogue's product.
        /// </summary>
        public string ProductSupplierReference
        {
            get
            {
                // Each read opens its own context on the selected connection string and disposes
                // it at the end, so every read of the value costs one or two queries.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The loaded catalogue is used when present; otherwise it is fetched by
                    // PurchaseCatalogId, and a missing catalogue gives an empty string.
                    var catalog = Entity.PurchaseCatalog ?? dbContext.PurchaseCatalogs.FirstOrDefault(x => x.Id == Entity.PurchaseCatalogId);
                    if (catalog == null)
                        return string.Empty;
                    // Deleted references are skipped; with no match the result is an empty string,
                    // never null.
                    return dbContext.ProductSupplierReferences
                        .Where(x => !x.IsDeleted && x.ProductId == catalog.ProductId && x.SupplierId == catalog.SupplierId)
                        .Select(x => x.Reference).FirstOrDefault() ?? string.Empty;
                }
            }
        }
    }
}
