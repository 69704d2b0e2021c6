using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class CostModel : BaseModel<Cost, IGenericTable<ITableField>>
    {
        public CostModel() : base() { }
        public CostModel(Cost entity) : base(entity ?? new Cost()) { }
        public CostModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public CostModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
