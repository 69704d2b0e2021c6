/*
 * Reads AuthenticationTable records from the authentication database on behalf of the generic
 * model base. Each read opens its own AuthenticationDatabaseContainer and adds the caller's
 * Include paths, if any. It then returns entities read with AsNoTracking, so that context does not
 * track them once it is disposed. GetEntity returns null when no row has the id, and GetEntities
 * returns an empty sequence when nothing matches.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;

namespace ERP.Core.Models
{
    public class AuthenticationTableModel :
        BaseModel<AuthenticationTable, IGenericTable<ITableField>>
    {
        #region Constructors

        /// <summary>
        /// IMPORTANT: Constructor used for the Controls
        /// </summary>
        public AuthenticationTableModel()
        {
        }

        /// <summary>
        /// A null argument is replaced by a new AuthenticationTable, so the base always receives an
        /// entity instance.
        /// </summary>
        public AuthenticationTableModel(AuthenticationTable entity = null) : base(entity ??
            new AuthenticationTable())
        {
        }

        #endregion

        #region Properties

        #endregion

        #region Methods

        #region Get

        public override AuthenticationTable GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<AuthenticationTable> query = dbContext.AuthenticationTables;
                // Each name is applied as a string Include path, which loads that navigation
                // property eagerly in the same query.
                if (defaultIncludes != null)
                    foreach (var navigationProperty in defaultIncludes)
                        query = query.Include(navigationProperty);

                // FirstOrDefault yields null rather than throwing when the id is absent.
                return query
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }


        public override IEnumerable<AuthenticationTable> GetEntities(
            Expression<System.Func<AuthenticationTable, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new AuthenticationDatabaseContainer())
            {
                IQueryable<AuthenticationTable> query = dbContext.AuthenticationTables;
                if (defaultIncludes != null)
                    foreach (var navigationProperty in defaultIncludes)
                        query = query.Include(navigationProperty);

                // ToList runs the query while the context is still open, because a deferred query
                // would only execute after the using block has disposed it.
                return query
                    .Where(predicate)
                    .AsNoTracking()
                    .ToList()
                    .AsEnumerable<AuthenticationTable>();
            }
        }

        #endregion

        #endregion
    }
}
