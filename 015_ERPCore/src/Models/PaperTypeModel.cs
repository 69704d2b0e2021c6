using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class PaperTypeModel : BaseModel<PaperType, IGenericTable<ITableField>>
    {
        public PaperTypeModel() : base() { }
        public PaperTypeModel(PaperType entity) : base(entity ?? new PaperType()) { }
        public PaperTypeModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public PaperTypeModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
