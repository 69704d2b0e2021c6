/*
 * Wraps one BagsMachineHeight entity for loading, saving, deleting and validating through Entity
 * Framework. Reads open their own short-lived context from the selected connection string and
 * return untracked entities. Save takes the caller's context, so the caller decides when it is
 * disposed. Delete uses the caller's context or opens one of its own. The Table metadata row is
 * fetched once and cached on the instance, and Validate installs BagsMachineHeightValidator on
 * first use before running the base validation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class BagsMachineHeightModel : BaseModel<BagsMachineHeight, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row; null until Table is first read, then reused for the life of this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the row outlives this using block, and
                        // navigation properties would otherwise try to load through a disposed
                        // context.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row carries this entity name, so the metadata
                        // row must exist before Table is read.
                        this._table = dbContext.Tables.Where(x => x.EntityName == nameof(BagsMachineHeight)).First();
                    }
                }

                return this._table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on each read; the as cast gives null when Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>
        /// A call with no arguments binds to this constructor rather than the optional-parameter
        /// one, so this class supplies no new entity here.
        /// </summary>
        public BagsMachineHeightModel()
        {
        }

        public BagsMachineHeightModel(int bagsMachineHeightId, ErpDatabaseContainer dbContext) : base(bagsMachineHeightId, dbContext)
        {
        }

        /// <summary>
        /// A null entity is replaced by a fresh BagsMachineHeight, so the base constructor always
        /// receives a non-null entity.
        /// </summary>
        public BagsMachineHeightModel(BagsMachineHeight entity = null) : base(entity ?? new BagsMachineHeight())
        {
        }

        public override BagsMachineHeight GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BagsMachineHeight> query = db.BagsMachineHeights;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // AsNoTracking returns an entity detached from the disposed context;
                // FirstOrDefault gives null when no row has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<BagsMachineHeight> GetEntities(Expression<Func<BagsMachineHeight, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BagsMachineHeight> query = db.BagsMachineHeights;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a deferred query would be
                // enumerated only after disposal.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override BagsMachineHeight Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added, so an entity this context already tracks is written
            // as an update, not inserted again.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.BagsMachineHeights.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Any row count other than 1 yields null, e.g. 0 when nothing changed or 2 when
            // another tracked entity was also written.
            if (result == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // True when this method opened the context itself and so must dispose it; a caller's
            // context is left open.
            bool emptyDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                emptyDbContext = true;
            }

            // First throws if no row has this id.
            BagsMachineHeight entityToDelete = dbContext.BagsMachineHeights.Where(x => x.Id == id).First();
            dbContext.BagsMachineHeights.Remove(entityToDelete);
            int result = dbContext.SaveChanges();

            if (emptyDbContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
                return true;

            return false;
        }

        public override BagsMachineHeight Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override BagsMachineHeight Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override BagsMachineHeight Duplicate(BagsMachineHeight entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Validates that this ERP.Core.Models.BagsMachineHeightModel's Save operation will not 
        /// throw a System.Data.Entity.Validation.DbEntityValidationException.
        /// </summary>
        /// <returns>False if Validate and Save operations will fail, true otherwise</returns>
        public override bool Validate()
        {
            // The validator is created once and reused on later calls.
            if (this.Validator == null)
                this.Validator = new BagsMachineHeightValidator();

            return base.Validate();
        }
    }
}
