/*
 * Loads, validates, stages and deletes AlternativeStereoDefinition rows through Entity Framework,
 * on top of the shared BaseModel behaviour. Reads open a short-lived context of their own, apply
 * any requested includes and return untracked entities, so the results stay usable after that
 * context is disposed. Save only stages the entity on the caller's context and leaves the commit
 * to the caller. Delete commits at once, either on a given context or on one it creates and
 * disposes.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class AlternativeStereoDefinitionModel :
        BaseModel<AlternativeStereoDefinition, IGenericTable<ITableField>>
    {
        #region 1. Properties

        /// <summary>
        /// A new TableModel is built on every read; the `as` cast passes null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel =>
            new TableModel(Table as Table);

        #endregion 1. Properties

        #region 2. Constructors and destructors
        public AlternativeStereoDefinitionModel():
            base()
        {

        }

        public AlternativeStereoDefinitionModel(
            int alternativeStereoDefinitionId,
            ErpDatabaseContainer dbContext)
            : base(alternativeStereoDefinitionId, dbContext)
        {
        }

        public AlternativeStereoDefinitionModel(
            int alternativeStereoDefinitionId,
            ErpDatabaseContainer dbContext,
            List<string> includes)
            : base(alternativeStereoDefinitionId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument is replaced by a fresh AlternativeStereoDefinition, so the base always
        /// receives an entity.
        /// </summary>
        public AlternativeStereoDefinitionModel(AlternativeStereoDefinition entity = null)
            : base(entity ?? new AlternativeStereoDefinition())
        {
        }

        public override void InitializeModel()
        {
            base.InitializeModel();
        }


        public override AlternativeStereoDefinition GetEntity(
            int id,
            IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens its own context on the selected connection string and disposes it
            // before returning, so the result is never tracked by a caller's context.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AlternativeStereoDefinition> alternativeStereoDefinitions = dbContext.AlternativeStereoDefinitions;

                // Each include path is applied in turn; a null list leaves the query without eager
                // loading.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        alternativeStereoDefinitions = alternativeStereoDefinitions.Include(include);

                // FirstOrDefault yields null when no row has this Id.
                return alternativeStereoDefinitions
                    .Where(x => x.Id == id)
                    .AsNoTracking()
                    .FirstOrDefault();
            }
        }

        public override IEnumerable<AlternativeStereoDefinition> GetEntities(
            Expression<Func<AlternativeStereoDefinition, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AlternativeStereoDefinition> alternativeStereoDefinitions = dbContext.AlternativeStereoDefinitions;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        alternativeStereoDefinitions = alternativeStereoDefinitions.Include(include);

                // ToList runs the query while the context is still open; returning the bare query
                // would fail once the using block disposes the context.
                return alternativeStereoDefinitions
                   .Where(predicate)
                   .AsNoTracking()
                   .ToList()
                   .AsEnumerable();
            }
        }

        public override AlternativeStereoDefinition Duplicate(ErpDatabaseContainer dbContext)
        {
            return Duplicate(Entity.Id, dbContext);
        }

        public override AlternativeStereoDefinition Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // Without a context the call recurses with a temporary one, which is disposed after
            // the lookup returns.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // The result is an untracked load of the stored row with the same Id, or null when
            // there is none; nothing is inserted.
            AlternativeStereoDefinition alternativeStereoDefinition = dbContext.AlternativeStereoDefinitions
                .Where(x => x.Id == id)
                .AsNoTracking()
                .FirstOrDefault();

            return alternativeStereoDefinition;
        }

        public override AlternativeStereoDefinition Duplicate(AlternativeStereoDefinition entity, ErpDatabaseContainer dbContext = null)
        {
            return Duplicate(entity.Id, dbContext);
        }

        public override bool Validate()
        {
            if (Validator == null)
                Validator = new AlternativeStereoDefinitionValidator();

            return base.Validate();
        }

        public override AlternativeStereoDefinition Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added; one the context already tracks keeps its state. No
            // SaveChanges happens here, so the row is written only when the caller commits.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.AlternativeStereoDefinitions.Add(Entity);

            return Entity;
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method owns the context, so a context passed in by the caller
            // is not disposed here.
            bool disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws when no row has this Id.
            AlternativeStereoDefinition alternativeStereoDefinition = dbContext.AlternativeStereoDefinitions
                .Include(nameof(AlternativeStereoDefinition.StereoDefinition))
                .Include(nameof(AlternativeStereoDefinition.OtherStereoDefinition))
                .Where(x => x.Id == id)
                .First();

            dbContext.AlternativeStereoDefinitions.Remove(alternativeStereoDefinition);

            int affectedRowsCount = dbContext.SaveChanges();

            if (disposeContext)
                dbContext.Dispose();

            // True only when SaveChanges reports exactly one written entry.
            return affectedRowsCount == 1;
        }

        #endregion  2. Constructors and destructors
    }
}
