/*
 * Wraps a FluteRecipeRow entity with its data access, each read opening and disposing its own
 * ErpDatabaseContainer on the selected connection string. Lookups return detached entities, and
 * the table metadata is cached for the instance's lifetime. Save works on a context the caller
 * supplies, while Delete can use the caller's context or open and dispose its own. Validate
 * attaches a FluteRecipeRowValidator on first use and then defers to the base check.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using TomsToolbox.Essentials;

namespace ERP.Core.Models
{
    public class FluteRecipeRowModel : BaseModel<FluteRecipeRow, IGenericTable<ITableField>>
    {
        #region ProductDescription  
        public string ProductDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A missing product or ProductId yields an empty string; every read of this
                    // property queries the database again.
                    var desc = dbContext.Products.Find(this.Entity.ProductId);
                    return desc?.Code ?? "";
                }
            }
        }


        #endregion
        #region Table  
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loaded once per instance; First throws if no Tables row has EntityName
                // "FluteRecipeRow".
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached table will not try to load navigation
                        // properties after this context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(FluteRecipeRow)).First();
                    }

                }
                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on every read.
        /// </summary>
        public TableModel TableModel { get { return new TableModel(Table as Table); } }
        #endregion  

        #region Constructors  
        public FluteRecipeRowModel()
        {
        }

        /// <summary>
        /// A null argument becomes a new FluteRecipeRow, so Entity is never null from this
        /// constructor.
        /// </summary>
        public FluteRecipeRowModel(FluteRecipeRow entity = null) : base(entity ?? new FluteRecipeRow())
        {

        }
        #endregion

        #region GetEntity  
        public override FluteRecipeRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteRecipeRow> query = dbContext.FluteRecipeRows;
                if (defaultIncludes != null)
                    foreach (var propertyName in defaultIncludes)
                        query = query.Include(propertyName);
                // Returns null when no row has the id; the result is untracked.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        #endregion
        #region  GetEntities  
        public override IEnumerable<FluteRecipeRow> GetEntities(Expression<Func<FluteRecipeRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<FluteRecipeRow> query = dbContext.FluteRecipeRows;
                if (defaultIncludes != null)
                    foreach (var propertyName in defaultIncludes)
                        query = query.Include(propertyName);
                // ToList runs the query before the context is disposed, so callers can enumerate
                // the result afterwards.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        #endregion
        #region Save   

        public override FluteRecipeRow Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and added, while a tracked one is just saved
            // with its changes.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.FluteRecipeRows.Add(this.Entity);
            int val = dbContext.SaveChanges();

            // Only exactly one affected row counts as success, so a save that also writes a
            // related row returns null.
            return val == 1 ? this.Entity : null;
        }

        #endregion
        #region Delete  
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);

        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks that this method created the context and so must dispose it.
            bool disposed = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposed = true;
            }
            // First throws if no row has the id.
            var entity = dbContext.FluteRecipeRows.Where(x => x.Id == id).First();
            dbContext.FluteRecipeRows.Remove(entity);
            var result = dbContext.SaveChanges();
            if (disposed)
                dbContext.Dispose();
            // True only when exactly one row was removed.
            return result == 1 ? true : false;

        }
        #endregion
        #region Validate  
        public override bool Validate()
        {
            if (this.Validator == null)
                this.Validator = new FluteRecipeRowValidator();

            return base.Validate();
        }
        #endregion
    }
}
