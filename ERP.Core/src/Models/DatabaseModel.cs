/*
 * Wraps an authentication-side Database record and reads such records from the Databases set of a
 * short-lived AuthenticationDatabaseContainer. GetEntity fetches one record by id and GetEntities
 * fetches records by a predicate. Both apply the given include paths first and return entities
 * detached from the context.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace ERP.Core.Models
{
    public class DatabaseModel : BaseModel<Database.Authentication.Database, IGenericTable<ITableField>>
    {
        public DatabaseModel()
        {
        }

        public DatabaseModel(Database.Authentication.Database entity = null) : base(entity ?? new Database.Authentication.Database())
        {
        }

        public override Database.Authentication.Database GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new AuthenticationDatabaseContainer())
            {
                // The set is cast to DbQuery so that each Include result, which is also a DbQuery,
                // can be assigned back to the same variable.
                var query = db.Databases as DbQuery<Database.Authentication.Database>;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // Returns null when no record has the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Database.Authentication.Database> GetEntities(System.Linq.Expressions.Expression<Func<Database.Authentication.Database, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new AuthenticationDatabaseContainer())
            {
                var query = db.Databases as DbQuery<Database.Authentication.Database>;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList materializes the results while the context is still open, before the
                // using block disposes it.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
