/*
 * Wraps an AttachmentTypeLinkingRule entity for the base model: reading by id or predicate,
 * saving, deleting and validating. The read methods each open and dispose their own context and
 * return untracked entities. Save works in the caller's context, and Delete uses either the
 * caller's context or a short-lived one of its own. The table metadata for this entity is looked
 * up on first access and cached per instance.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class AttachmentTypeLinkingRuleModel : BaseModel<AttachmentTypeLinkingRule, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the cached table metadata; it stays null until the Table getter first runs.
        /// </summary>
        private IGenericTable<ITableField> _table = null;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs once per instance. First throws if no Tables row has EntityName
                // "AttachmentTypeLinkingRule".
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached row's navigation properties stay
                        // unloaded instead of trying to load through a context that is disposed
                        // when the using block ends.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "AttachmentTypeLinkingRule").First();
                    }
                }
                return _table;
            }
        }

        public AttachmentTypeLinkingRuleModel() : base()
        { }

        public AttachmentTypeLinkingRuleModel(int AttachmentTypeLinkingRuleId, ErpDatabaseContainer dbContext)
            : base(AttachmentTypeLinkingRuleId, dbContext)
        { }

        /// <summary>
        /// A null argument is replaced by a fresh entity, so the base always receives one.
        /// </summary>
        public AttachmentTypeLinkingRuleModel(AttachmentTypeLinkingRule entity = null)
        : base(entity ?? new AttachmentTypeLinkingRule())
        { }


        #region Abstract methods

        public override AttachmentTypeLinkingRule Save(ErpDatabaseContainer dbContext)
        {
            // The entity is treated as new if the context already marks it Added, or if the
            // context does not track it and its Id is still 0. For example, a detached entity with
            // Id 7 is not added, so SaveChanges does not write it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached && Entity.Id == 0))
                dbContext.AttachmentTypeLinkingRules.Add(Entity);

            int rowsAffected = dbContext.SaveChanges();

            // Success means exactly one row was written. If the context held other pending
            // changes, the count is above 1 and null is returned even though the save went
            // through.
            if (rowsAffected == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the current entity's Id through the overload below.
            return Delete(Entity.Id,dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool newDbContext = false;
            // When no context is passed, one is created here and disposed after saving. A caller's
            // context is left open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newDbContext = true;
            }
            // First throws if no row has this id. Loading the row attaches it, so Remove can mark
            // it Deleted.
            var entityToModify = dbContext.AttachmentTypeLinkingRules.Where(x => x.Id == id).First();
            dbContext.AttachmentTypeLinkingRules.Remove(entityToModify);
            int rowsAffected = dbContext.SaveChanges();

            if (newDbContext)
                dbContext.Dispose();

            if (rowsAffected == 1)
                return true;
            return false;
        }

        public override AttachmentTypeLinkingRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AttachmentTypeLinkingRule> query = dbContext.AttachmentTypeLinkingRules;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                // Each name in defaultIncludes is eager-loaded, and AsNoTracking keeps the result
                // detached. FirstOrDefault yields null for an unknown id.
                var result = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
                return result;
            }
        }

        public override IEnumerable<AttachmentTypeLinkingRule> GetEntities(System.Linq.Expressions.Expression<Func<AttachmentTypeLinkingRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<AttachmentTypeLinkingRule> query = dbContext.AttachmentTypeLinkingRules;
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                // ToList runs the query while the context is still open; a deferred query would
                // fail once the using block disposes it.
                var result = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
                return result;
            }
        }

        public override AttachmentTypeLinkingRule Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override AttachmentTypeLinkingRule Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override AttachmentTypeLinkingRule Duplicate(AttachmentTypeLinkingRule entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept on the base, so later calls reuse it.
            if (base.Validator == null)
                base.Validator = new AttachmentTypeLinkingRuleValidator();
            return base.Validate();
        }

        #endregion

        public class AttachmentTypeLinkingRuleValidator : AbstractValidator<BaseModel<AttachmentTypeLinkingRule, IGenericTable<ITableField>>>
        {
            public AttachmentTypeLinkingRuleValidator()
            {
                // LinkedEntityName must not be null or empty.
                RuleFor(AttachmentTypeLinkingRuleModel => AttachmentTypeLinkingRuleModel.Entity.LinkedEntityName).
                        NotEmpty().
                        WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.ScoreType.Label"));
            }
        }
    }
}
