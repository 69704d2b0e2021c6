using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class DistanceTransportCostModel : BaseModel<DistanceTransportCost, IGenericTable<ITableField>>
    {
        public DistanceTransportCostModel() : base() { }
        public DistanceTransportCostModel(DistanceTransportCost entity) : base(entity ?? new DistanceTransportCost()) { }
        public DistanceTransportCostModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public DistanceTransportCostModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
