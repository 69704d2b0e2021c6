using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class EstimateModel : BaseModel<Estimate, IGenericTable<ITableField>>
    {
        public EstimateModel() : base() { }
        public EstimateModel(Estimate entity) : base(entity ?? new Estimate()) { }
        public EstimateModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public EstimateModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
