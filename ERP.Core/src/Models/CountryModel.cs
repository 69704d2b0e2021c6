/*
 * Wraps a Country entity for editing, loading and persisting through Entity Framework. Reads open
 * their own short-lived context on the selected connection string and return untracked entities.
 * Save uses a caller's context, and Delete uses a caller's context or creates and disposes its
 * own. The table-metadata row for countries is fetched once and cached per instance, and
 * validation installs the country validator on first use before deferring to the base model.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class CountryModel : BaseModel<Country, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// On first read this opens its own context, takes the first Tables row whose EntityName is
        /// "Country" and caches it for this instance; First throws if no such row exists. With lazy
        /// loading off, navigation properties on the cached row are not fetched through the
        /// disposed context.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    db.Configuration.LazyLoadingEnabled = false;
                    _table = db.Tables.Where(x => x.EntityName == "Country").First();
                }
                return _table;
            }
        }
        /// <summary>
        /// A fresh TableModel is built on every read; the as cast passes null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        private bool _isChecked;
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }


        #region Constructors
        public CountryModel() : base() { }
        public CountryModel(int countryId, ErpDatabaseContainer dbContext) : base(countryId, dbContext) { }
        /// <summary>
        /// A null argument is replaced by a new Country, so Entity is never null after this
        /// constructor.
        /// </summary>
        public CountryModel(Country entity = null) : base(entity ?? new Country()) { }
        #endregion


        #region ORM
        public override Country GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Country> result = db.Countries;
                if (defaultIncludes is not null)
                {
                    foreach (var includePath in defaultIncludes)
                    {
                        result = result.Include(includePath);
                    }
                }

                // AsNoTracking returns a detached entity, so a later Save on another context sees
                // it as Detached and marks it Modified; returns null when no row has this id.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<Country> GetEntities(System.Linq.Expressions.Expression<Func<Country, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Country> result = db.Countries;
                if (defaultIncludes is not null)
                {
                    foreach (var includePath in defaultIncludes)
                    {
                        result = result.Include(includePath);
                    }
                }

                // ToList runs the query before the using block disposes the context, so callers
                // enumerate an in-memory list of detached entities.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        public override Country Save(ErpDatabaseContainer dbContext)
        {
            // A detached new entity is attached with Add and a detached existing one is marked
            // Modified; an entity already tracked by this context is saved through its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                {
                    dbContext.Countries.Add(Entity);
                }
                else
                {
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
                }
            }
            // SaveChanges returns the number of rows written. Entity is returned only when that
            // number is exactly 1, so a save that writes nothing, or that also writes related
            // rows, returns null.
            var result = dbContext.SaveChanges();
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        /// <summary>
        /// When dbContext is null, a context is created here and disposed after SaveChanges; a
        /// passed context is left open. First throws if no country has the id, and true is returned
        /// only when exactly one row was deleted.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var isNeedValidateChanges = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isNeedValidateChanges = true;
            }

            var entity = dbContext.Countries.Where(x => x.Id == id).First();
            dbContext.Countries.Remove(entity);
            var deleteCount = dbContext.SaveChanges();
            if (isNeedValidateChanges)
            {
                dbContext.Dispose();
            }
            if (deleteCount == 1)
            {
                return true;
            }
            return false;
        }
        #endregion


        #region Validation
        #region Variables

        #endregion
        #region Methods
        /// <summary>
        /// The country validator is installed only when no validator is set yet, so one assigned
        /// earlier is kept.
        /// </summary>
        public override bool Validate()
        {
            if (Validator is null)
            {
                Validator = new CountryValidator();
            }

            return base.Validate();
        }
        #endregion
        #endregion
    }
}
