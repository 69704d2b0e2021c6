using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class TransportCostModel : BaseModel<TransportCost, IGenericTable<ITableField>>
    {
        public TransportCostModel() : base() { }
        public TransportCostModel(TransportCost entity) : base(entity ?? new TransportCost()) { }
        public TransportCostModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public TransportCostModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
