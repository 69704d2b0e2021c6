/*
 * Wraps a Company record for use in the model layer, adding an IsChecked flag and a Databases list
 * loaded from the authentication database. The entity lookups read from the Companies set of a
 * short-lived AuthenticationDatabaseContainer, apply any include paths, and return detached
 * results. Databases queries the link table on every read. It keeps its previous collection
 * instance when the set of linked ids has not changed.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using System.Collections.ObjectModel;
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Data.Entity.Migrations;
using System.Collections.Generic;

namespace ERP.Core.Models
{
    public class CompanyModel : BaseModel<Company, IGenericTable<ITableField>>
    {
        private bool _isChecked;
        /// <summary>
        /// Cache of the last list returned by Databases; it is replaced only when the linked
        /// database ids differ.
        /// </summary>
        private ObservableCollection<DatabaseModel> _databases;

        public bool IsChecked
        {
            get { return _isChecked; }

            set
            {
                _isChecked = value;
                NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        public ObservableCollection<DatabaseModel> Databases
        {
            // Each read opens its own context and runs the query, so it costs a database round
            // trip even when the cached list is returned.
            get
            {
                using (AuthenticationDatabaseContainer dbContext = new AuthenticationDatabaseContainer())
                {
                    // Only links whose database is not flagged isDeleted count. The query runs
                    // when the collection below enumerates it, which is still inside the using
                    // block, so the context is alive.
                    IEnumerable<Database.Authentication.Database> databases = dbContext.CompaniesDatabases.Where(x => x.CompanyId == Entity.Id && !x.Database.isDeleted).Select(y => y.Database).AsEnumerable();

                    ObservableCollection<DatabaseModel> databaseModels = new ObservableCollection<DatabaseModel>(databases.Select(database => new DatabaseModel(database)));
                   
                    if (_databases == null)
                    {
                        _databases = databaseModels;

                        return databaseModels;
                    }

                    List<int> currentIds = _databases.Select(x => x.Entity.Id).ToList();
                    List<int> newIds = databaseModels.Select(x => x.Entity.Id).ToList();

                    // Ids are compared after sorting, so order does not matter. For example,
                    // cached ids 3,1 and new ids 1,3 both become 1,3, so the cached collection
                    // with its existing DatabaseModel objects is returned and the freshly built
                    // models are discarded.
                    if (currentIds.OrderBy(x => x).SequenceEqual(newIds.OrderBy(y => y)))
                        return _databases;

                    // A different id set replaces the cache; no property notification is sent for
                    // Databases here.
                    _databases = databaseModels;

                    return databaseModels;
                }
            }
        }

        public CompanyModel()
        {
        }

        public CompanyModel(Company entity = null) : base(entity ?? new Company())
        {
        }

        public override Company GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new AuthenticationDatabaseContainer())
            {
                var query = db.Companies as DbQuery<Company>;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // AsNoTracking returns an entity that the disposed context no longer tracks.
                // FirstOrDefault yields null when no company has the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Company> GetEntities(System.Linq.Expressions.Expression<Func<Company, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new AuthenticationDatabaseContainer())
            {
                var query = db.Companies as DbQuery<Company>;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList runs the query before the context is disposed at the end of the using
                // block; a deferred query would instead fail when enumerated later.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
    }
}
