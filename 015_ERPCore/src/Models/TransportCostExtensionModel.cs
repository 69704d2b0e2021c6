using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class TransportCostExtensionModel : BaseModel<TransportCostExtension, IGenericTable<ITableField>>
    {
        public TransportCostExtensionModel() : base() { }
        public TransportCostExtensionModel(TransportCostExtension entity) : base(entity ?? new TransportCostExtension()) { }
        public TransportCostExtensionModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public TransportCostExtensionModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
