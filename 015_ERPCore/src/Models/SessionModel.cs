using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class SessionModel : BaseModel<Session, IGenericTable<ITableField>>
    {
        public SessionModel() : base() { }
        public SessionModel(Session entity) : base(entity ?? new Session()) { }
        public SessionModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public SessionModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }
    }
}
