/*
 * Loads, saves and deletes SystemStatus records, and exposes binding helpers for a view. Each read
 * opens its own context from the selected connection string and returns untracked entities. Save
 * and Delete take a caller's context so they can share its unit of work. Validate attaches
 * SystemStatusValidator on first use, and GetDefaultId finds the status flagged as default.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
    public class SystemStatusModel : BaseModel<SystemStatus, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for the Table property, filled on first read and kept for the model's lifetime.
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
                        // Lazy loading is turned off because the context is disposed before the
                        // cached table is used.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has the entity name SystemStatus.
                        _table = dbContext.Tables.Where(x => x.EntityName == "SystemStatus").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Each read builds a new TableModel from the cached table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Database.Table);

        /// <summary>
        /// This property and the next one are complements, so exactly one of the two is Visible for
        /// any IsAvailable value.
        /// </summary>
        public Visibility IsAvailableCheckedVisibility
        {
            get
            {
                if (Entity.IsAvailable == false)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public Visibility IsAvailableUncheckedVisibility
        {
            get
            {
                if (Entity.IsAvailable == false)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public SystemStatusModel() { }

        public SystemStatusModel(int systemStatusId, ErpDatabaseContainer dbContext) : base(systemStatusId, dbContext) { }

        public SystemStatusModel(SystemStatus entity = null) : base(entity ?? new SystemStatus()) { }

        public override SystemStatus GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SystemStatus> entities = dbContext.SystemStatus;

                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                    {
                        entities = entities.Include(inc);
                    }
                }

                // AsNoTracking returns a detached entity, and the result is null when no row has
                // the id.
                var entity = entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

                return entity;
            }
        }

        public override IEnumerable<SystemStatus> GetEntities(System.Linq.Expressions.Expression<Func<SystemStatus, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SystemStatus> entities = dbContext.SystemStatus;

                if (defaultIncludes != null)
                {
                    foreach (var inc in defaultIncludes)
                    {
                        entities = entities.Include(inc);
                    }
                }

                // ToList runs the query before the context is disposed. A deferred query
                // enumerated after return would fail.
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override SystemStatus Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added, so saving it inserts a row. An entity already tracked by
            // this context is saved with its pending changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SystemStatus.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Only exactly one affected row counts as success. Zero rows yields null.
            if (result == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, a temporary one is created and disposed after saving. A
        /// caller's context is left open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool needDispose = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                needDispose = true;
            }

            // First throws if the id does not exist. The row is removed outright rather than
            // flagged IsDeleted.
            SystemStatus entity = dbContext.SystemStatus.Where(x => x.Id == id).First();
            dbContext.SystemStatus.Remove(entity);
            int result = dbContext.SaveChanges();

            if (needDispose)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static int? GetDefaultId()
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only non-deleted rows flagged IsDefault qualify. With several such rows, the
                // query applies no ordering.
                BaseEntity defaultEntity = dbContext.SystemStatus.Where(x => x.IsDefault == true && !x.IsDeleted).FirstOrDefault();
                int? defaultEntityId = (defaultEntity == null) ? default(int?) : defaultEntity.Id;
                return defaultEntityId;
            }
        }

        public override bool Validate()
        {
            // A validator assigned beforehand is kept, and the default is created only when none
            // is set.
            if (Validator == null)
            {
                Validator = new SystemStatusValidator();
            }

            return base.Validate();
        }
    }
}
