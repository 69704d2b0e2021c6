using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class EstimateStructureDetailModel : BaseModel<EstimateStructureDetail, IGenericTable<ITableField>>
    {
        public EstimateStructureDetailModel() : base() { }
        public EstimateStructureDetailModel(EstimateStructureDetail entity) : base(entity ?? new EstimateStructureDetail()) { }
        public EstimateStructureDetailModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public EstimateStructureDetailModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
