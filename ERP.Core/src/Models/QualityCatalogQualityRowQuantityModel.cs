/*
 * Loads, saves and deletes QualityCatalogQualityRowQuantity rows through Entity Framework for the
 * shared base model. Each read opens its own short-lived context and returns detached results.
 * Save uses a context the caller passes in. Delete uses the caller's context or opens one of its
 * own when none is given. The table metadata row is fetched once per instance and cached, and
 * Validate attaches the matching validator before the base validation runs.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    //To identify the Model from the Controller
    public class QualityCatalogQualityRowQuantityModel : BaseModel<QualityCatalogQualityRowQuantity, IGenericTable<ITableField>>
    {
        #region Overrides of BaseModel<not specified>

        /// <summary>
        /// Caches the metadata row for this entity's table, so the database is queried at most once
        /// per model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws if no Tables row has this EntityName, so the metadata row must
                // exist.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext =
                      new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString))
                    {
                        // With lazy loading off, the cached row will not try to load related data
                        // through this context after it is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "QualityCatalogQualityRowQuantity").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on each access. If Table is not a Table instance, the
                // cast yields null.
                return new TableModel(Table as Table);
            }
        }
        #endregion

        #region Constructors

        public QualityCatalogQualityRowQuantityModel() : base() { }
        public QualityCatalogQualityRowQuantityModel(int qualityCatalogQualityRowQuantityId, ErpDatabaseContainer dbContext) : base(qualityCatalogQualityRowQuantityId, dbContext) { }

        public QualityCatalogQualityRowQuantityModel(int qualityCatalogQualityRowQuantityId, ErpDatabaseContainer dbContext, List<string> includes) : base(qualityCatalogQualityRowQuantityId, dbContext, includes) { }

        /// <summary>
        /// A null argument is replaced with a fresh entity, so Entity is never null after this
        /// constructor.
        /// </summary>
        public QualityCatalogQualityRowQuantityModel(QualityCatalogQualityRowQuantity entity = null) :
            base(entity ?? new QualityCatalogQualityRowQuantity())
        { }
        #endregion

        #region Get methods

        /// <summary>
        /// Applies each include path in order, then returns the matching row detached from any
        /// context, or null when no row has this id.
        /// </summary>
        public override QualityCatalogQualityRowQuantity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext =
              new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                IQueryable<QualityCatalogQualityRowQuantity> query = dbContext.QualityCatalogQualityRowQuantities;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }


                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<QualityCatalogQualityRowQuantity> GetEntities(System.Linq.Expressions.Expression<Func<QualityCatalogQualityRowQuantity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext =
              new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                .SelectedConnectionString))
            {
                IQueryable<QualityCatalogQualityRowQuantity> query = dbContext.QualityCatalogQualityRowQuantities;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed. Enumerating a deferred
                // query after the using block would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the entity to the database and returns it when exactly one row was written.
        /// </summary>
        /// <param name="dbContext"></param>
        public override QualityCatalogQualityRowQuantity Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                // Existing entities are not attached here. Their changes are written only if the
                // caller's context already tracks them.
                dbContext.QualityCatalogQualityRowQuantities.Add(Entity);
            }

            // SaveChanges counts every entry written by the whole context. The entity comes back
            // only when exactly one was written; with two pending changes, for example, the result
            // is 2 and null is returned.
            var successResult = dbContext.SaveChanges();
            return (successResult == 1) ? Entity : null;

        }

        #endregion

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's Id, using the caller's context.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether the context was created here, so only that context is disposed and a
            // caller's context stays open.
            var selfContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(
                  DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                selfContext = true;
            }

            // First throws when no row has this id, so an unknown id raises an exception instead
            // of returning false.
            QualityCatalogQualityRowQuantity dbEntity =
              dbContext.QualityCatalogQualityRowQuantities.Where(x => x.Id == id).First();

            dbContext.QualityCatalogQualityRowQuantities.Remove(dbEntity);

            var successResult = dbContext.SaveChanges();

            if (selfContext)
                dbContext.Dispose();

            // True only when exactly one entry was removed by this SaveChanges call.
            return (successResult == 1) ? true : false;
        }

        #region Validations

        public override bool Validate()
        {
            // The default validator is assigned only when none is set, so a validator supplied
            // earlier is kept.
            if (Validator == null)
                Validator = new QualityCatalogQualityRowQuantityValidator();

            return base.Validate();
        }
        #endregion
    }
}
