/*
 * Wraps an Appearance entity with Entity Framework persistence and FluentValidation rules. Reads
 * open a short-lived context on the selected connection string and return untracked entities. Save
 * and the context-taking Delete work on a caller-supplied context so they can share its unit of
 * work. Delete by id also accepts no context and then creates and disposes its own. Validate
 * installs the nested validator on first use before delegating to the base model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class AppearanceModel : BaseModel<Appearance, IGenericTable<ITableField>>
    {
        public AppearanceModel()
        {
            
        }

        public AppearanceModel(int appearanceId, ErpDatabaseContainer dbContext)
            :base(appearanceId, dbContext)
        {
        }

        public AppearanceModel(Appearance entity = null) : base(entity ?? new Appearance()) { }

        #region Table
        /// <summary>
        ///     Table of entity
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Loads the metadata row whose EntityName is "Appearance" on first access and caches it in
        /// _table for the life of this model; First throws if no such row exists.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the row outlives the context disposed below,
                        // so touching its navigation properties later does not try to query
                        // through it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        this._table = (from x in dbContext.Tables
                                 where x.EntityName == "Appearance"
                                 select x).First();
                    }
                }
                return _table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // Builds a fresh TableModel on every read; the as-cast passes null when Table is
                // not a concrete Table.
                return new TableModel(Table as Table);
            }
        }
        #endregion

        public override Appearance Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added; one already attached to this context is saved with
            // whatever state it has.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Appearances.Add(Entity);
            }

            // SaveChanges returns the number of state entries written, so success means exactly
            // one: a new or changed Appearance gives 1 and returns Entity, while an unchanged one
            // gives 0 and returns null.
            int returnVal = dbContext.SaveChanges();
            if (returnVal == 1)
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

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool internalDb = false;
            // With no context given, one is created on the selected connection string and disposed
            // after saving; a supplied context is left open for the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                internalDb = true;
            }

            // First throws when no Appearance has this id.
            var appearance = dbContext.Appearances.Where(x => x.Id == id).First();
            dbContext.Appearances.Remove(appearance);

            int returnVal = dbContext.SaveChanges();

            if (internalDb)
            {
                dbContext.Dispose();
            }


            if (returnVal == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override Appearance GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Appearance> queryable = dbContext.Appearances;
                // Each string is an Include path for eager loading, since the context is disposed
                // before callers could load related data.
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        queryable = queryable.Include(item);
                    }
                }
                // AsNoTracking returns a detached entity, and FirstOrDefault gives null for an
                // unknown id.
                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Appearance> GetEntities(Expression<Func<Appearance, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Appearance> queryable = dbContext.Appearances;
                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        queryable = queryable.Include(item);
                    }
                }
                // ToList runs the query before the context is disposed; deferred enumeration after
                // the using block would hit a disposed context.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable(); ;
            }
        }

        #region Validation

        public override bool Validate()
        {
            // The validator is created once and reused on later calls.
            if (Validator == null)
            {
                Validator = new AppearanceValidator();
            }
            return base.Validate();
        }

        public class AppearanceValidator : AbstractValidator<BaseModel<Appearance, IGenericTable<ITableField>>>
        {
            public AppearanceValidator()
            {
                // Rules target the model's Entity, with display names taken from App.Resources
                // keys: Code must be non-empty and at most 20 characters, Description non-empty
                // and at most 50.
                RuleFor(appearanceModel => appearanceModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                RuleFor(appearanceModel => appearanceModel.Entity.Description)
                    .NotEmpty()
                    .MaximumLength(50)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                
                RuleFor(appearanceModel => appearanceModel.Entity.IsDefault)
                    .NotNull()
                    .WithName(App.Resources.GetByKey("Entities.CustomerDestination.Properties.ShortDefaultDestination.Label"));
            }
        }   

        #endregion
    }
}
