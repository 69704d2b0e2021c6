/*
 * Reads DatabaseOperation rows for the generic model base. Each read opens its own context on the
 * currently selected connection string and disposes it before returning. Optional include paths
 * are applied one by one so related entities are loaded eagerly, because lazy loading cannot run
 * once the context is gone. Results come back untracked, so no context sees edits made to them
 * unless they are attached again.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ConnectionStringsManager = ERP.Domain.DatabaseContextManager.ConnectionStringsManager;

namespace ERP.Core.Models
{
    public class DatabaseOperationModel : BaseModel<DatabaseOperation, IGenericTable<ITableField>>
    {
        public DatabaseOperationModel() : base()
        {
        }

        public DatabaseOperationModel(DatabaseOperation entity = null) : base(entity ?? new DatabaseOperation())
        {

        }

        public override DatabaseOperation Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override DatabaseOperation Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override DatabaseOperation Duplicate(DatabaseOperation entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the operation whose Id matches, or null when none does; a null include list
        /// means no related data is loaded.
        /// </summary>
        public override DatabaseOperation GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DatabaseOperation> databaseOperations = dbContext.DatabaseOperations;

                if (defaultIncludes is not null)
                    foreach (var item in defaultIncludes)
                    {
                        databaseOperations = databaseOperations.Include(item);
                    }

                return databaseOperations.Where(x => x.Id == id)
                             .AsNoTracking()
                             .FirstOrDefault();


            }
        }

        /// <summary>
        /// Filters by the caller's expression, which is translated into the query, and calls ToList
        /// while the context is still open so the returned sequence can be enumerated after
        /// disposal.
        /// </summary>
        public override IEnumerable<DatabaseOperation> GetEntities(Expression<Func<DatabaseOperation, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DatabaseOperation> databaseOperations = dbContext.DatabaseOperations;

                if (defaultIncludes is not null)
                    foreach (var item in defaultIncludes)
                    {
                        databaseOperations = databaseOperations.Include(item);
                    }

                return databaseOperations.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }

}
