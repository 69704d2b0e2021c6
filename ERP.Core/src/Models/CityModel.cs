using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model class for a city
    /// </summary>
    public class CityModel : BaseModel<City, IGenericTable<ITableField>>
    {
        #region Private properties

        private Database.IGenericTable<Database.ITableField> _table;
        private bool _isChecked;

        #endregion

        #region Public properties

        /// <summary>
        /// The table property of the entity
        /// </summary>
        public override Database.IGenericTable<Database.ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    // The table row is loaded once per model and cached; later reads never touch
                    // the database.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, no navigation property tries to load after the
                        // context below is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row is named "City", so that row must exist.
                        _table = dbContext.Tables.Where(x => x.EntityName == "City").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// The table model property of the entity
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>
        /// Define if city is selected
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Raising the change lets bound list checkboxes follow a selection made in code.
                _isChecked = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The full name of the city
        /// </summary>
        public string FullName
        {
            get
            {
                // When Province is set, its Region and that region's Country must be loaded too,
                // or the chained reads below throw.
                if (Entity.Province != null)
                {
                    string[] components = {
                        Entity.Name?.Trim() ,
                        Entity.Province.Name?.Trim() ,
                        Entity.Province.Region.Name?.Trim() ,
                        Entity.Province.Region.Country.Name?.Trim() };
                    // Null and empty parts are dropped after trimming, so " Town " in a province
                    // with an empty name gives "Town - Region - Country".
                    return string.Join(" - ", components.Where(component => component != null && component != ""));
                }
                else
                    return Entity.Name;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CityModel()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cityId">The id of the city</param>
        /// <param name="dbContext">The database context</param>
        public CityModel(int cityId, ErpDatabaseContainer dbContext) : base(cityId, dbContext)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cityId">The id of the city</param>
        /// <param name="dbContext">The database context</param>
        /// <param name="includes">The list of includes</param>
        public CityModel(int cityId, ErpDatabaseContainer dbContext, List<string> includes) : base(cityId, dbContext, includes)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="entity">The entity</param>
        public CityModel(City entity = null)
            : base(entity ?? new City())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// This method is responsible for saving the entity to the database
        /// </summary>
        /// <param name="dbContext">The database context</param>
        /// <returns>The dbEntity</returns>
        public override City Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached city is added as new; an attached one is saved with whatever changes
            // the context already tracks.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Cities.Add(Entity);
            }

            // This saves every pending change in the context, not only this city.
            var entitiesModified = dbContext.SaveChanges();
            
            // Any count other than exactly one row, including zero or extra rows saved together,
            // is reported as failure with null.
            if (entitiesModified == 1)
            {
                return Entity;
            }

            return null;
        }

        /// <summary>
        /// This method will delete the entity
        /// </summary>
        /// <param name="dbContext">The database context to use</param>
        /// <returns>True if delete was successful</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }
        
        /// <summary>
        /// This method will delete the specified entity
        /// </summary>
        /// <param name="id">The id of the entity to delete</param>
        /// <param name="dbContext">The database context</param>
        /// <returns>True if deleted successfully</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed here; a context passed in stays owned by the
            // caller.
            var dbContextCreated = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextCreated = true;
            }

            // First throws when no city has this id, so a missing id ends in an exception rather
            // than false.
            var entity = dbContext.Cities.Where(x => x.Id == id).First();

            dbContext.Cities.Remove(entity);
            var entitiesModified = dbContext.SaveChanges();

            if (dbContextCreated)
            {
                dbContext.Dispose();
            }

            // Deletion counts as successful only when exactly one row was removed.
            if (entitiesModified == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method will get the entity with the specified id
        /// </summary>
        /// <param name="id">The id of the entity to retrieve</param>
        /// <param name="defaultIncludes">The default includes to load with the entity</param>
        /// <returns>The entity</returns>
        public override City GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<City> collection = dbContext.Cities;

                // Each include is a navigation path string; with null, only the city itself is
                // loaded.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        collection = collection.Include(include);
                    }
                }

                // The result is untracked and detached from a disposed context, and is null when
                // the id does not exist.
                return collection.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// This method will retrieve the entities with the specified conditions
        /// </summary>
        /// <param name="predicate">The filter for the query</param>
        /// <param name="defaultIncludes">The default includes for the query</param>
        /// <returns>The matching entities</returns>
        public override IEnumerable<City> GetEntities(System.Linq.Expressions.Expression<Func<City, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<City> collection = dbContext.Cities;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        collection = collection.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; returning the bare query
                // would fail on first enumeration.
                return collection.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// overrides the default validation method
        /// </summary>
        /// <returns>True if the validation succeeded</returns>
        public override bool Validate()
        {
            // A validator set from outside is kept; only a missing one is replaced by the city
            // rules.
            if (Validator == null)
            {
                Validator = new CityValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
