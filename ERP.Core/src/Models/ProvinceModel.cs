/*
 * Wraps a Province entity with the same data access pattern as the other entity models. The
 * metadata table row is loaded once and cached, reads go through short-lived untracked contexts,
 * and Save and Delete write through either a caller-supplied context or one opened here. IsChecked
 * is a UI selection flag that raises change notification and is not stored on the entity. Validate
 * assigns ProvinceValidator on the first call and then runs the base validation.
 */
using System;
using System.Data.Entity;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using FluentValidation;
using ERP.Core.Properties;

using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class ProvinceModel : BaseModel<Province, IGenericTable<ITableField>>
    {
        #region Backing Fields

        /// <summary>
        /// Cached result of the Table getter; it stays null until the first read and belongs to
        /// this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Selection state kept on the model only; it is never written to the database by Save.
        /// </summary>
        private bool _isChecked = false;

        #endregion

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table != null) return _table;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Lazy loading is off because the context is disposed right after the query,
                    // so later navigation reads on the cached row cannot reach it.
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // First throws InvalidOperationException when no table row has the entity name
                    // Province.
                    _table = dbContext.Tables.Where(x => x.EntityName == nameof(Province)).First();
                }

                return _table;
            }
        }

        #endregion

        #region Table Model

        /// <summary>
        /// A new TableModel is built on each access; the cast yields null if Table is not a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        
        #endregion

        #region Properties

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                // Raises the notification on every set, even when the value is unchanged, so bound
                // views refresh each time.
                NotifyPropertyChanged("IsChecked");
            }
        }

        #endregion

        #region Constructors

        public ProvinceModel()
        {

        }

        public ProvinceModel(int provinceId, ErpDatabaseContainer dbContext) : base(provinceId, dbContext)
        {
            
        }

        /// <summary>
        /// Passes the include paths on to the base constructor together with the id and context.
        /// </summary>
        public ProvinceModel(int provinceId, ErpDatabaseContainer dbContext, List<string> includes) : base(provinceId, dbContext, includes)
        {

        }

        /// <summary>
        /// A null argument becomes a new Province, so Entity is always set.
        /// </summary>
        public ProvinceModel(Province entity = null) : base(entity ?? new Province())
        {

        }

        #endregion

        #region Methods


        public override Province GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Province> includeProperties = dbContext.Provinces;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        includeProperties = includeProperties.Include(include);
                    }
                }

                // AsNoTracking returns a detached entity usable after the context is disposed;
                // FirstOrDefault gives null for an unknown id.
                var result = includeProperties.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();

                return result;
            }
        }

        public override IEnumerable<Province> GetEntities(System.Linq.Expressions.Expression<Func<Province, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Province> includeProperties = dbContext.Provinces;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        includeProperties = includeProperties.Include(include);
                    }
                }

                // ToList materialises the results before the using block disposes the context, so
                // the returned sequence needs no open connection.
                var result = includeProperties.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return result;
            }
        }

        public override Province Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added and so inserted; an entity tracked by this context has
            // its changes saved.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Provinces.Add(Entity);
            }

            var result = dbContext.SaveChanges();

            // Only a single written entry counts as success; 0 or more than 1 returns null after
            // SaveChanges has already run.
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

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeLocalDbContext = false;

            // This method disposes only a context it opened itself; one passed in by the caller
            // stays open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

                disposeLocalDbContext = true;
            }

            // First throws InvalidOperationException when no row has this id.
            var province = dbContext.Provinces.Where(x => x.Id == id).First();

            dbContext.Provinces.Remove(province);

            var result = dbContext.SaveChanges();

            if (disposeLocalDbContext)
            {
                dbContext.Dispose();
            }

            // True only when SaveChanges reports exactly one entry written.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        public override Province Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override Province Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override Province Duplicate(Province entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // The validator is created on the first call and reused afterwards.
                Validator = new ProvinceValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
