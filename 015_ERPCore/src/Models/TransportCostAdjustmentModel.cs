using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class TransportCostAdjustmentModel : BaseModel<TransportCostAdjustment, IGenericTable<ITableField>>
    {
        public TransportCostAdjustmentModel() : base() { }
        public TransportCostAdjustmentModel(TransportCostAdjustment entity) : base(entity ?? new TransportCostAdjustment()) { }
        public TransportCostAdjustmentModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public TransportCostAdjustmentModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
