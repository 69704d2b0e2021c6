/*
 * Loads, saves, deletes and validates Commercial records through ErpDatabaseContainer, on top of
 * the generic BaseModel. Reads open their own short-lived context with the selected connection
 * string and return untracked entities, so a later Save has to attach them again. Save and Delete
 * run on a context the caller may pass, so several changes can share one context. Delete opens and
 * disposes its own context when none is given. The table metadata row is looked up by entity name
 * on first use and then cached in the instance.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;
using System.Linq.Expressions;
using System;
using System.Linq;

namespace ERP.Core.Models
{
    public class CommercialModel : BaseModel<Commercial, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, filled on the first read of Table; each model instance keeps its
        /// own copy.
        /// </summary>
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database. First() throws
                // InvalidOperationException when no table row has EntityName "Commercial".
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed at the end of this
                        // block, and the cached row outlives it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(Commercial)).First();
                    }
                }

                return _table;
            }
        }
        /// <summary>
        /// Builds a new TableModel on every access. The cast yields null when Table is not a
        /// concrete Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public CommercialModel()
        {
           
        }

        public CommercialModel(int commercialId, ErpDatabaseContainer dbContext) : base(commercialId, dbContext)
        {
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor above, so only an
        /// explicit null reaches the new Commercial() fallback.
        /// </summary>
        public CommercialModel(Commercial entity = null) : base(entity ?? new Commercial())
        {
        }

        /// <summary>
        /// A detached entity, such as one returned by GetEntity, is added and so marked as Added.
        /// An entity the context already tracks is saved through change tracking.
        /// </summary>
        public override Commercial Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Commercials.Add(Entity);
            }

            var saveResult = dbContext.SaveChanges();

            // Success means exactly one row written. A count of 0, e.g. when nothing changed,
            // returns null, and so does a count above 1.
            if (saveResult == 1)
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
        /// The context is disposed only when this method created it, so a caller's context stays
        /// open. First() throws when no commercial has this id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var shouldDispose = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDispose = true;
            }

            var commercial = dbContext.Commercials.Where(x => x.Id == id).First();
            dbContext.Commercials.Remove(commercial);

            var saveResult = dbContext.SaveChanges();

            if (shouldDispose)
            {
                dbContext.Dispose();
            }

            if (saveResult == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Include paths are applied one by one as strings. FirstOrDefault returns null when the id
        /// is not found.
        /// </summary>
        public override Commercial GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Commercial> commercials = dbContext.Commercials;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        commercials = commercials.Include(item);
                    }
                }
                return commercials.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query while the context is still open; a deferred query returned from
        /// here would be enumerated after disposal. The predicate is an expression, so it is
        /// translated into the database query.
        /// </summary>
        public override IEnumerable<Commercial> GetEntities(Expression<Func<Commercial, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Commercial> commercials = dbContext.Commercials;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        commercials = commercials.Include(item);
                    }
                }

                return commercials.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if (Validator == null)
            {
                Validator = new CommercialValidator();
            }

            return base.Validate();
        }

        public class CommercialValidator : AbstractValidator<BaseModel<Commercial, IGenericTable<ITableField>>>
        {
            public CommercialValidator()
            {
                // Code must be non-empty and at most 5 characters, Description at most 40.
                // WithName puts the localized labels into the messages.
                RuleFor(commercialModel => commercialModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(commercialModel => commercialModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            }
        }
    }
}
