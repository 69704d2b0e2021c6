using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class BomRoutingMaterialModel : BaseModel<BomRoutingMaterial, IGenericTable<ITableField>>
    {
        public BomRoutingMaterialModel() : base() { }
        public BomRoutingMaterialModel(BomRoutingMaterial entity) : base(entity ?? new BomRoutingMaterial()) { }
        public BomRoutingMaterialModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public BomRoutingMaterialModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
