namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    using Database;
    using Domain;

    using FluentValidation;

    /// <summary>The alternative tool model.</summary>
    public class AlternativeToolModel : BaseModel<AlternativeTool, IGenericTable<ITableField>>
    {
        /// <summary>Gets the table model.</summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>Initializes a new instance of the <see cref="AlternativeToolModel" /> class.</summary>
        public AlternativeToolModel()
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AlternativeToolModel" /> class.</summary>
        /// <param name="alternativeToolId">The alternative tool id.</param>
        /// <param name="dbContext">The database context.</param>
        public AlternativeToolModel(int alternativeToolId, ErpDatabaseContainer dbContext)
            : base(alternativeToolId, dbContext)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AlternativeToolModel" /> class.</summary>
        /// <param name="alternativeToolId">The alternative tool id.</param>
        /// <param name="dbContext">The database context.</param>
        /// <param name="includes">The includes.</param>
        public AlternativeToolModel(int alternativeToolId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(alternativeToolId, dbContext, includes)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AlternativeToolModel" /> class.</summary>
        /// <param name="entity">The existing database entity (default: null).</param>
        public AlternativeToolModel(AlternativeTool entity = null)
            : base(entity ?? new AlternativeTool())
        {
        }

        /// <summary>Initializes the model.</summary>
        public override void InitializeModel()
        {
            base.InitializeModel();
        }

        /// <summary>Gets the entity from the database.</summary>
        /// <param name="id">The entity id.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>The <see cref="AlternativeTool" />.</returns>
        public override AlternativeTool GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // The context is created and disposed here, so the returned entity is detached and any
            // navigation property must be listed in defaultIncludes to be loaded.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var defaultQuery = dbContext.AlternativeTools as IQueryable<AlternativeTool>;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        // Include names are strings, so a misspelled path fails only when the
                        // query runs.
                        defaultQuery = defaultQuery.Include(defaultInclude);
                    }
                }

                // Returns null when no row has this id. AsNoTracking means edits to the result are
                // not tracked by any context.
                return defaultQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>Gets the entities.</summary>
        /// <param name="predicate">The predicate.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns>The <see cref="IEnumerable{AlternativeTool}" />.</returns>
        public override IEnumerable<AlternativeTool> GetEntities(Expression<Func<AlternativeTool, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            // Same pattern as GetEntity: a private, short-lived context and detached results.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var defaultQuery = dbContext.AlternativeTools as IQueryable<AlternativeTool>;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        defaultQuery = defaultQuery.Include(defaultInclude);
                    }
                }

                // ToList runs the query before the context is disposed; returning the deferred
                // query would fail once it is enumerated later.
                return defaultQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>Duplicates this instance.</summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>The <see cref="AlternativeTool" />.</returns>
        public override AlternativeTool Duplicate(ErpDatabaseContainer dbContext)
        {
            // Uses the stored Id, so an unsaved entity with Id 0 usually yields null.
            return this.Duplicate(this.Entity.Id, dbContext);
        }

        /// <summary>Duplicates this instance.</summary>
        /// <param name="id">The identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns>The <see cref="AlternativeTool" />.</returns>
        public override AlternativeTool Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            if (dbContext == null)
            {
                // A temporary context is created only when the caller gives none, and is disposed
                // once the recursive call returns.
                using (var newContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return this.Duplicate(id, newContext);
                }
            }

            // The "duplicate" is an untracked copy of the stored row, keeping its Id; it is null
            // if the id is unknown. If it is added to a context, it is inserted with that Id
            // unless the caller resets it.
            var duplicatedModel = dbContext.AlternativeTools.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            return duplicatedModel;
        }

        /// <summary>Duplicates this instance.</summary>
        /// <param name="entity">The alternative tool.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns>The <see cref="AlternativeTool" />.</returns>
        public override AlternativeTool Duplicate(AlternativeTool entity, ErpDatabaseContainer dbContext = null)
        {
            return this.Duplicate(entity.Id, dbContext);
        }

        /// <summary>Validates this instance.</summary>
        /// <returns><c>true</c> if valid, <c>false</c> otherwise.</returns>
        public override bool Validate()
        {
            // The validator is created lazily, so a validator assigned earlier is kept.
            if (this.Validator == null)
            {
                this.Validator = new AlternativeToolValidator();
            }

            return base.Validate();
        }

        /// <summary>Saves the entity in dbContext. (Without saving the changes in the database)</summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>The <see cref="AlternativeTool" />.</returns>
        public override AlternativeTool Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added. An entity already tracked by this context keeps its
            // state, so calling Save twice does not add it twice. The caller must call
            // SaveChanges.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.AlternativeTools.Add(this.Entity);
            }

            return this.Entity;
        }

        /// <summary>Deletes the entity from the database.</summary>
        /// <param name="id">The entity identification.</param>
        /// <param name="dbContext">The dbContext provided. [default:null] if to provide an external (current) dbContext</param>
        /// <returns>A bool indicating whether the database has been modified.</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var flag = false;
            if (dbContext == null)
            {
                // flag records that this method owns the context and must dispose of it.
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                flag = true;
            }

            // First throws when the id does not exist, and in that case the context created here
            // is not disposed. Tool and OtherTool are loaded along with the row.
            var alternativeTool = dbContext.AlternativeTools.Include("Tool").Include("OtherTool").Where(x => x.Id == id).First();

            dbContext.AlternativeTools.Remove(alternativeTool);

            // This commits immediately, including any other changes pending on a context the
            // caller passed in.
            var affectedRows = dbContext.SaveChanges();

            if (flag)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was affected; any other count, including extra
            // changes saved from a shared context, returns false even though the delete happened.
            if (affectedRows == 1)
            {
                return true;
            }

            return false;
        }
    }
}
