using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class IterFieldModel : BaseModel<IterField, IGenericTable<ITableField>>
    {
        public IterFieldModel() : base() { }
        public IterFieldModel(IterField entity) : base(entity ?? new IterField()) { }
        public IterFieldModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public IterFieldModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
