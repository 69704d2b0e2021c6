/*
 * Wraps a QualityCatalogMinimumQuantity entity in the shared model base. It adds lookups for its
 * flute definition, its quality catalog and the catalog holder's name. Each lookup property opens
 * its own context and queries again on every access, so repeated reads cost repeated queries.
 * Reads use AsNoTracking and materialize before disposal. Save and Delete succeed only when
 * SaveChanges affects exactly one row. Validation attaches the FluentValidation rules below on the
 * first Validate call.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.SqlServer;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class QualityCatalogMinimumQuantityModel : BaseModel<QualityCatalogMinimumQuantity, IGenericTable<ITableField>>
    {
        #region TABLE

        /// <summary>
        /// Cached table metadata, null until the Table getter first runs and then kept for this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no Tables row has EntityName
                        // "QualityCatalogMinimumQuantity"; lazy loading is off so the cached table
                        // does not try to load related data through the disposed context.
                        _table = db.Tables.Where(x => x.EntityName == nameof(QualityCatalogMinimumQuantity)).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel is built on every access; the as-cast passes null when the
                // cached table is not a Table instance.
                return new TableModel(Table as Table);
            }
        }

        #endregion

        #region EXTERNAL PROPERTIES

        public FluteDefinition FluteDefinition
        {
            get
            {
                FluteDefinition fluteDefinition;
                // A null or zero FluteDefinitionId returns null without touching the database.
                if(!Entity.FluteDefinitionId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The definition comes back detached, and null when no row has the id.
                        fluteDefinition = dbContext.FluteDefinitions.Where(x => x.Id == Entity.FluteDefinitionId).AsNoTracking().FirstOrDefault();
                    }
                }
                else
                {
                    return null;
                }
                return fluteDefinition;
            }
        }
        public QualityCatalog QualityCatalog
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Supplier and Customer are eagerly loaded because the context is disposed on
                    // return, so HolderName can read their names afterwards; null results when
                    // QualityCatalogId matches no row.
                    var qualityCatalog = dbContext.QualityCatalogs
                        .Include("Supplier")
                        .Include("Customer")
                        .Where(x => x.Id == Entity.QualityCatalogId).FirstOrDefault();
                    return qualityCatalog;
                }
            }
        }

        public QualityCatalogModel QualityCatalogModel
        {
            get
            {
                // An already-loaded navigation property is used first; only when it is null does
                // the QualityCatalog getter run a query.
                if (Entity.QualityCatalog != null) return new QualityCatalogModel(Entity.QualityCatalog, false, false);
                else return new QualityCatalogModel(QualityCatalog, true, false);
            }
        }

        public string HolderName
        {
            get
            {
                // Each read of QualityCatalog runs a fresh query, so a supplier-held catalog costs
                // three queries here: the null check, SupplierId and Supplier.Name1.
                if(QualityCatalog != null)
                {
                    // A SupplierId that is null or 0 makes the customer the holder; for example,
                    // SupplierId 0 returns Customer.Name1.
                    if(!QualityCatalog.SupplierId.IsNullOrZero()) return QualityCatalog.Supplier.Name1;
                    else return QualityCatalog.Customer.Name1;
                }
                return string.Empty;
            }
        }

        #endregion

        #region CONSTRUCTORS

        public QualityCatalogMinimumQuantityModel() : base() { }
        public QualityCatalogMinimumQuantityModel(int QualityCatalogSupplierMinimumQuantityId, ErpDatabaseContainer dbContext) : base(QualityCatalogSupplierMinimumQuantityId, dbContext) { }
        public QualityCatalogMinimumQuantityModel(int QualityCatalogSupplierMinimumQuantityId, ErpDatabaseContainer dbContext, List<string> includes) : base(QualityCatalogSupplierMinimumQuantityId, dbContext, includes) { }
        /// <summary>
        /// A null entity is replaced by a new one, so the base always receives an entity; a call
        /// with no arguments picks the parameterless constructor above, not this one.
        /// </summary>
        public QualityCatalogMinimumQuantityModel(QualityCatalogMinimumQuantity entity = null) : base(entity != null ? entity : new QualityCatalogMinimumQuantity()) { }

        /// <summary>
        /// A null defaultIncludes means no eager loading; otherwise each string goes to Include as
        /// a navigation path, and the result is null when no row has the id.
        /// </summary>
        public override QualityCatalogMinimumQuantity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalogMinimumQuantity> query = dbContext.QualityCatalogMinimumQuantities;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                var entity = query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
                return entity;
            }
        }
        public override IEnumerable<QualityCatalogMinimumQuantity> GetEntities(Expression<Func<QualityCatalogMinimumQuantity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalogMinimumQuantity> query = dbContext.QualityCatalogMinimumQuantities;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                // ToList runs the query while the context is still open, so the caller gets a
                // filled list, empty when nothing matches.
                IEnumerable<QualityCatalogMinimumQuantity> entities = query.AsNoTracking().Where(predicate).ToList().AsEnumerable();
                return entities;
            }
        }

        #endregion

        #region CRUD

        public override QualityCatalogMinimumQuantity Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.QualityCatalogMinimumQuantities.Add(Entity);
            }

            // SaveChanges counts every row changed in the context, so other pending changes in the
            // caller's context push the count past 1 and give null even though everything was
            // saved; 0 changed rows also gives null.
            var numberRowsSave = dbContext.SaveChanges();
            if (numberRowsSave == 1)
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
        /// When no context is given, one is created here and disposed after saving; a
        /// caller-supplied context stays open for the caller.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var useNew = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useNew = true;
            }

            // First throws InvalidOperationException when no row has the id, so a missing row is
            // an exception, not false.
            var entity = dbContext.QualityCatalogMinimumQuantities.Where(x => x.Id == id).First();
            dbContext.QualityCatalogMinimumQuantities.Remove(entity);

            var numberRowsSave = dbContext.SaveChanges();

            if (useNew)
            {
                dbContext.Dispose();
            }

            if (numberRowsSave == 1)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region VALIDATIONS

        public override bool Validate()
        {
            // The validator is created on first use and reused by later calls on this instance.
            if(Validator == null) Validator = new QualityCatalogMinimumQuantityValidator();
            return base.Validate();
        }

        #endregion
    }

    /// <summary>
    /// FluteDefinitionId and QualityCatalogId must be present and non-zero, while MinLm and MinM2
    /// only need to be present, so 0 is accepted for both minimums.
    /// </summary>
    public class QualityCatalogMinimumQuantityValidator : AbstractValidator<BaseModel<QualityCatalogMinimumQuantity, IGenericTable<ITableField>>>
    {
        public QualityCatalogMinimumQuantityValidator()
        {
            RuleFor(qualityCatalogMinimumQuantityModel => qualityCatalogMinimumQuantityModel.Entity.FluteDefinitionId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(@"ComboBoxes.DepositTypes.Items.Quality"));

            RuleFor(qualityCatalogMinimumQuantityModel => qualityCatalogMinimumQuantityModel.Entity.QualityCatalogId)
                .NotNull()
                .NotEqual(0)
                .WithName(App.Resources.GetByKey(@"EntityTypes.QualityCatalog.Label"));

            RuleFor(qualityCatalogMinimumQuantityModel => qualityCatalogMinimumQuantityModel.Entity.MinLm)
                .NotNull()
                .WithName(App.Resources.GetByKey(@"Entities.QualityCatalog.Properties.MinLm.Label"));

            RuleFor(qualityCatalogMinimumQuantityModel => qualityCatalogMinimumQuantityModel.Entity.MinM2)
                .NotNull()
                .WithName(App.Resources.GetByKey(@"Entities.QualityCatalog.Properties.MinM2.Label"));
        }
    }
}
