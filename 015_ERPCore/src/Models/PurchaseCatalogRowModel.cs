using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PurchaseCatalogRowModel : BaseModel<PurchaseCatalogRow, IGenericTable<ITableField>>
    {
        public PurchaseCatalogRowModel() : base() { }
        public PurchaseCatalogRowModel(PurchaseCatalogRow entity) : base(entity ?? new PurchaseCatalogRow()) { }
        public PurchaseCatalogRowModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public PurchaseCatalogRowModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
