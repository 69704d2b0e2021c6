using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a user's session in a company database, with the "company - database" it was
    /// found in (the users' session lists gather them from every database).
    /// </summary>
    public class SessionModel : BaseModel<Session, IGenericTable<ITableField>>
    {
        public SessionModel() : base() { }

        public SessionModel(Session entity) : base(entity ?? new Session()) { }

        public SessionModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public SessionModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The company and database the session is in, as "company - database".
        /// </summary>
        public string DatabaseKey { get; set; }
    }
}
