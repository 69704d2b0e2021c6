using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class BomComponentModel : BaseModel<BomComponent, IGenericTable<ITableField>>
    {
        public BomComponentModel() : base() { }
        public BomComponentModel(BomComponent entity) : base(entity ?? new BomComponent()) { }
        public BomComponentModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public BomComponentModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
