/*
 * Wraps a single quality catalog row and adds lookups for its quality, supplier quality, measure
 * unit and owning catalog, along with read, save and delete operations and validation. Most lookup
 * properties open a short-lived context on the selected connection string on every read, so
 * repeated reads repeat their queries. Save and Delete work on a caller-supplied context, and
 * Delete creates and disposes its own when none is given. Validate attaches the validator declared
 * below on first use and then hands off to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using ConnectionStringsManager = ERP.Domain.DatabaseContextManager.ConnectionStringsManager;

namespace ERP.Core.Models
{
    public class QualityCatalogQualityRowModel : BaseModel<QualityCatalogQualityRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata for this entity, filled on the first read of Table and then kept
        /// for the life of the model.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off so the cached table never tries to load
                        // navigations through the context that is disposed right after this, and
                        // First throws when no table has this entity name.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName.Equals("QualityCatalogQualityRow")).First();
                    }

                return _table;
            }
        }

        /// <summary>
        /// Builds a fresh wrapper on each read; the as cast yields null if Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        private MeasureUnit _measureUnit;

        /// <summary>
        /// Queries again on every read while MeasureUnitId is set, storing the result in the
        /// backing field.
        /// </summary>
        public MeasureUnit MeasureUnit
        {
            get
            {
                if (((int?)Entity.MeasureUnitId).IsNullOrZero() is false)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                      _measureUnit = dbContext.MeasureUnits.Where(x => x.Id == Entity.MeasureUnitId).FirstOrDefault();   
                    }
                }

                return _measureUnit;
            }
        }

        public Quality Quality
        {
            get
            {
                if (((int?)Entity.QualityId).IsNullOrZero() is false)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Supplier qualities are included eagerly because the context is disposed
                        // as soon as this returns; the result is null when the id is unset or no
                        // row matches.
                        return dbContext.Qualities.Include("QualitySuppliers").Where(x => x.Id == Entity.QualityId)
                            .AsNoTracking()
                            .FirstOrDefault();
                    }
                }

                return null;
            }
        }

        public string QualityCode
        {
            get
            {
                if (((int?)Entity.QualityId).IsNullOrZero() is false)
                {
                    return Quality.Code;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Looks up the supplier quality by QualitySupplierId and yields empty text when that id is
        /// null or zero or when no row matches; SupplierQualityDescription runs the same lookup as
        /// a separate query.
        /// </summary>
        public string SupplierQualityCode
        {
            get
            {
                if (Entity.QualitySupplierId.IsNullOrZero() is false)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var supplierQuality = dbContext.QualitySuppliers.Where(x => x.Id == Entity.QualitySupplierId).AsNoTracking().FirstOrDefault();
                        return supplierQuality?.Code ?? string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        public string SupplierQualityDescription
        {
            get
            {
                if (Entity.QualitySupplierId.IsNullOrZero() is false)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        var supplierQuality = dbContext.QualitySuppliers.Where(x => x.Id == Entity.QualitySupplierId).AsNoTracking().FirstOrDefault();
                        return supplierQuality?.Description ?? string.Empty;
                    }
                }

                return string.Empty;
            }
        }

        public QualityCatalog QualityCatalog
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // Supplier and Customer are included so HolderName can read their names after
                    // the context is disposed; each read of this property runs the query again.
                    return dbContext.QualityCatalogs.Include("Supplier").Include("Customer").Where(x => x.Id == Entity.QualityCatalogId).FirstOrDefault();
                }
            }
        }

        public QualityCatalogModel QualityCatalogModel
        {
            // Prefers the catalog already attached to the entity and queries only when it is
            // missing; the second argument is true exactly in that queried case.
            get => new QualityCatalogModel(Entity.QualityCatalog is not null ? Entity.QualityCatalog : QualityCatalog, Entity.QualityCatalog is null ? true : false);
        }

        public string HolderName
        {
            get
            {
                if (QualityCatalog is not null)
                {
                    // QualityCatalog is read up to three times here, each a separate query; the
                    // supplier's name is used when SupplierId is set, otherwise the customer's.
                    return QualityCatalog.SupplierId.IsNullOrZero() is false ? QualityCatalog.Supplier.Name1 :
                                                                               QualityCatalog.Customer.Name1;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// A null entity is replaced by a new empty row, so the model starts with a non-null
        /// Entity.
        /// </summary>
        public QualityCatalogQualityRowModel(QualityCatalogQualityRow entity = null) : base(entity ??
                new QualityCatalogQualityRow())
        {

        }

        public QualityCatalogQualityRowModel() : base()
        {
        }

        public QualityCatalogQualityRowModel(int qualityCatalogQualityRowId, ErpDatabaseContainer dbContext) : base(qualityCatalogQualityRowId, dbContext)
        {
        }

        public QualityCatalogQualityRowModel(int qualityCatalogQualityRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(
            qualityCatalogQualityRowId, dbContext, includes)
        {
        }

        /// <summary>
        /// Resolves the quality behind the row's supplier quality using the caller's context;
        /// returns 0 when QualitySupplierId is null or zero, or when no supplier quality has that
        /// id, because FirstOrDefault on an int projection gives 0.
        /// </summary>
        public int FindQualityId(ErpDatabaseContainer dbContext)
        {
            if (Entity.QualitySupplierId.IsNullOrZero())
                return 0;
            var qualityId = dbContext.QualitySuppliers.Where(x => x.Id == Entity.QualitySupplierId.Value).Select(x => x.QualityId).FirstOrDefault();

            if (((int?)qualityId).IsNullOrZero())
                return 0;
            return qualityId;
        }

        /// <summary>
        /// Applies each include path in order, then returns the matching row untracked, or null
        /// when no row has the id.
        /// </summary>
        public override QualityCatalogQualityRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalogQualityRow> qualityCatalogQualityRow = dbContext.QualityCatalogQualityRows;
                if (defaultIncludes is not null)
                    foreach (var item in defaultIncludes)
                    {
                        qualityCatalogQualityRow = qualityCatalogQualityRow.Include(item);
                    }

                return qualityCatalogQualityRow.Where(x => x.Id == id)
                            .AsNoTracking()
                            .FirstOrDefault();
            }
        }

        /// <summary>
        /// Materializes with ToList before the context is disposed, so callers can enumerate the
        /// untracked rows after it is gone.
        /// </summary>
        public override IEnumerable<QualityCatalogQualityRow> GetEntities(Expression<Func<QualityCatalogQualityRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<QualityCatalogQualityRow> qualityCatalogQualityRow = dbContext.QualityCatalogQualityRows;

                if (defaultIncludes is not null)
                    foreach (var item in defaultIncludes)
                    {
                        qualityCatalogQualityRow = qualityCatalogQualityRow.Include(item);
                    }

                return qualityCatalogQualityRow.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override QualityCatalogQualityRow Save(ErpDatabaseContainer dbContext)
        {

            // An entity this context already tracks keeps its current state and is not added a
            // second time.
            if (dbContext.Entry(Entity).State is System.Data.Entity.EntityState.Detached)
                dbContext.QualityCatalogQualityRows.Add(Entity);

            var savedRows = dbContext.SaveChanges();

            // Success means exactly one affected row: if SaveChanges writes this row plus one
            // other pending change, it reports 2 and null is returned.
            if (savedRows is 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool hasContext = false;
            // When no context is passed, one is created here and disposed after saving; a supplied
            // context is left open for the caller.
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                hasContext = true;
            }

            // First throws when no row has the id, so deleting a missing row raises an exception
            // instead of returning false.
            QualityCatalogQualityRow qualityCatalogQualityRow = dbContext.QualityCatalogQualityRows.Where(x => x.Id == id).First();
            dbContext.QualityCatalogQualityRows.Remove(qualityCatalogQualityRow);

            var savedRows = dbContext.SaveChanges();
            if (hasContext)
                dbContext.Dispose();

            if (savedRows is 1)
                return true;

            return false;

        }

        public override QualityCatalogQualityRow Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new System.NotImplementedException();
        }

        public override QualityCatalogQualityRow Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override QualityCatalogQualityRow Duplicate(QualityCatalogQualityRow entity, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards; the cast targets
            // its own base type, so it does not produce null.
            if (Validator is null)
            {
                this.Validator = new QualityCatalogQualityRowValidator() as AbstractValidator<BaseModel<QualityCatalogQualityRow, IGenericTable<ITableField>>>;
            }

            return base.Validate();
        }
    }


    /// <summary>
    /// Rules run against the model rather than the entity, so each rule targets a property of
    /// Entity; display names come from resource keys.
    /// </summary>
    public class QualityCatalogQualityRowValidator : AbstractValidator<BaseModel<QualityCatalogQualityRow, IGenericTable<ITableField>>>
    {
        public QualityCatalogQualityRowValidator()
        {
            this.RuleFor(qualityCatalogQualityRowModel => qualityCatalogQualityRowModel.Entity.QualityId)
              .NotNull()
              .NotEqual(0)
              .WithName(App.Resources.GetByKey("ComboBoxes.DepositTypes.Items.Quality"));

            // A null QualitySupplierId passes, since null is not equal to 0; only an explicit 0
            // fails.
            this.RuleFor(x => x.Entity.QualitySupplierId)
                .NotEqual(0)
                .WithName(App.Resources.GetByKey("EntityTypes.QualitySuppliers.Label"));

            // NotEmpty rejects a missing or zero price, and ScalePrecision(7, 17) allows at most 7
            // decimal places within 17 digits in all, so 1234567890.1234567 (10 + 7 digits) sits
            // at the limit.
            this.RuleFor(x => x.Entity.Price)
                .NotEmpty()
                .ScalePrecision(7, 17)
                .WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"));

            this.RuleFor(x => x.Entity.MeasureUnitId)
                .NotEmpty()
                .NotNull()
                .WithName(App.Resources.GetByKey("Entities.QualityCatalogRow.MeasureUnit.Label"));

        }
    }


}
