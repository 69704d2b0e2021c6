/*
 * Loads, saves, deletes and validates supplier statistical group records through Entity Framework
 * contexts opened from the selected connection string. GetEntity and GetEntities open a context,
 * run an untracked query and dispose the context before returning, so their results are detached
 * objects. Save and Delete write through a context that the caller owns, while Delete creates and
 * disposes one itself when none is supplied. The nested validator only checks that Code and
 * Description are present and within their lengths, with no database queries.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Properties;
using Infralution.Localization.Wpf;

namespace ERP.Core.Models
{
    public class SuppliersStatisticalGroupModel : BaseModel<SuppliersStatisticalGroup, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Filled on the first Table read and reused by this instance, so a metadata change after
        /// that point is not seen.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no metadata row has the entity name
                        // "SuppliersStatisticalGroup"; lazy loading is disabled because this
                        // context is disposed right after the query.
                        _table = dbContext.Tables.Where(x => x.EntityName == "SuppliersStatisticalGroup").First();
                    }
                }
                return _table;
            }
        }
        /// <summary>
        /// Builds a fresh TableModel every time; it receives null when the cached table is not a
        /// Table.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        #region Constructors

        public SuppliersStatisticalGroupModel() : base() { }

        public SuppliersStatisticalGroupModel(int suppliersStatisticalGroupId, ErpDatabaseContainer dbContext) : base(suppliersStatisticalGroupId, dbContext) { }

        public SuppliersStatisticalGroupModel(SuppliersStatisticalGroup entity = null) : 
            base(entity != null ? entity : new SuppliersStatisticalGroup()) { }

        #endregion

        #region Methods

        public override SuppliersStatisticalGroup Save(ErpDatabaseContainer dbContext)
        {
            // An entity not attached to this context is added, so an object read through GetEntity
            // is written as a new row.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SuppliersStatisticalGroups.Add(Entity);
            }
            var result = dbContext.SaveChanges();
            // Returns the entity only when SaveChanges reports exactly one written entry; any
            // other count returns null.
            if (result == 1) { return Entity; }
            else { return null; }
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool mustDispose = false;
            // A context is opened here only when none is supplied, and mustDispose makes sure only
            // that one is disposed.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                mustDispose = true;
            }
            // First throws when the id does not exist.
            var entity = dbContext.SuppliersStatisticalGroups.Where(x => x.Id == id).First();
            dbContext.SuppliersStatisticalGroups.Remove(entity);
            var result = dbContext.SaveChanges();
            if (mustDispose) { dbContext.Dispose(); }
            if (result == 1) { return true; }
            else { return false; }
        }

        public override SuppliersStatisticalGroup GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SuppliersStatisticalGroup> entityData = dbContext.SuppliersStatisticalGroups;
                if (defaultIncludes != null)
                {
                    foreach (var propertyName in defaultIncludes)
                    {
                        entityData = entityData.Include(propertyName);
                    }
                }
                // FirstOrDefault yields null for an unknown id; AsNoTracking means the returned
                // object is not attached to any context.
                return entityData.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<SuppliersStatisticalGroup> GetEntities(System.Linq.Expressions.Expression<Func<SuppliersStatisticalGroup, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SuppliersStatisticalGroup> entityData = dbContext.SuppliersStatisticalGroups;
                if (defaultIncludes != null)
                {
                    foreach (var propertyName in defaultIncludes)
                    {
                        entityData = entityData.Include(propertyName);
                    }
                }
                // The results are read into a list before the context closes, because a deferred
                // query would run against a disposed context.
                return entityData.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }

        public override bool Validate()
        {
            // The validator is built once per model and kept for later calls.
            if (Validator == null)
                Validator = new SuppliersStatisticalGroupValidator();
            return base.Validate();
        }

        #endregion

        #region Validators

        public class SuppliersStatisticalGroupValidator : AbstractValidator<BaseModel<SuppliersStatisticalGroup, IGenericTable<ITableField>>>
        {
            public SuppliersStatisticalGroupValidator()
            {
                // Code must be present and at most 5 characters, so "ABCDE" passes and "ABCDEF"
                // fails.
                RuleFor(suppliersStatisticalGroupModel => suppliersStatisticalGroupModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(5)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                // Description must be present and at most 40 characters.
                RuleFor(suppliersStatisticalGroupModel => suppliersStatisticalGroupModel.Entity.Description)
                    .NotEmpty()
                    .MaximumLength(40)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            }
        }

        #endregion
    }
}
