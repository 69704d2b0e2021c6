/*
 * Wraps a waste quantity entity with its own data access for loading one or many entities, saving,
 * deleting and validating. Each read opens and disposes its own context and returns untracked
 * entities. Save uses the caller's context, while Delete uses the caller's context or a temporary
 * one. The table metadata is looked up once and cached, and setting Quantity runs an optional
 * callback before raising the change notification.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class WasteQuantityModel : BaseModel<WasteQuantity, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// The table.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the table.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached table row never tries to load related
                        // data through this context, which is disposed when the using block ends.
                        // First throws if no table row has this entity name.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "WasteQuantity").First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new wrapper is built on each read. The as cast passes null when the cached
                // table is not a Table.
                return new TableModel(Table as Table);
            }
        }

        public Action QuantityCallBack { get; set; }

        public decimal Quantity
        {
            get { return Entity.Quantity; }
            set
            {
                // The entity is updated before the callback runs, so the callback reads the new
                // value. The property change event follows both.
                Entity.Quantity = value;
                if (this.QuantityCallBack != null)
                {
                    this.QuantityCallBack();                    
                }
                NotifyPropertyChanged("Quantity");
            }
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="WasteQuantityModel"/> class.
        /// </summary>
        public WasteQuantityModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WasteQuantityModel"/> class.
        /// </summary>
        /// <param name="wasteQuantityId">
        /// The wasteQuantity identifier.
        /// </param>
        /// <param name="dbContext">
        /// The database context.
        /// </param>
        public WasteQuantityModel(int wasteQuantityId, ErpDatabaseContainer dbContext)
            : base(wasteQuantityId, dbContext)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="WasteQuantityModel"/> class.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        public WasteQuantityModel(WasteQuantity entity = null)
            : base(entity ?? new WasteQuantity())
        {
        }

        /// <inheritdoc />
        public override WasteQuantity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WasteQuantity> queryable = dbContext.WasteQuantities;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        // Each include is a navigation path added to the query, so related data is
                        // loaded before the context is disposed.
                        queryable = queryable.Include(include);
                    }
                }
                WasteQuantity query = queryable
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();

                return query;
            }
        }

        /// <inheritdoc />
        public override IEnumerable<WasteQuantity> GetEntities(Expression<Func<WasteQuantity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<WasteQuantity> queryable = dbContext.WasteQuantities;
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        queryable = queryable.Include(include);
                    }
                }

                IEnumerable<WasteQuantity> query =
                    queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
                return query;
            }
        }

        /// <inheritdoc />
        public override WasteQuantity Save(ErpDatabaseContainer dbContext)
        {
            // An entity not yet tracked by the given context is added as new. A tracked one is
            // saved with its recorded changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.WasteQuantities.Add(Entity);
            }
            int save = dbContext.SaveChanges();
            // SaveChanges counts every entry written in the context, so this returns the entity
            // only when exactly one was written. Any other pending change saved at the same time
            // changes the count and yields null.
            if (save == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        /// <inheritdoc />
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <inheritdoc />
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool isNew = false;
            // Without a caller's context, a temporary one is created and flagged so it is disposed
            // after saving. A caller's context is left open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isNew = true;
            }
            // First throws when no row has the id, so deleting a missing row raises an exception
            // rather than returning false.
            WasteQuantity wasteQuantity = dbContext.WasteQuantities.Where(x => x.Id == id).First();
            dbContext.WasteQuantities.Remove(wasteQuantity);
            int save = dbContext.SaveChanges();
            if (isNew)
            {
                dbContext.Dispose();
            }

            if (save == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc />
        public override bool Validate()
        {
            // The validator is created on the first validation and reused afterwards.
            if (Validator == null)
            {
                Validator = new WasteQuantityValidator();
            }
            return base.Validate();
        }
    }
}
