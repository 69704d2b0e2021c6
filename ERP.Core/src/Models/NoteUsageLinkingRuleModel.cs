/*
 * Wraps a NoteUsageLinkingRule entity for the generic model base. It loads its table metadata on
 * first access and keeps the notification type in step with the ShouldNotify flag. Saving and
 * deleting go through an Entity Framework context that is either supplied by the caller or created
 * and disposed here. Reads return detached entities with the requested includes. Validate attaches
 * a FluentValidation validator that requires a linked entity name.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Domain.Components.NotificationAlert;

namespace ERP.Core.Models
{
    public class NoteUsageLinkingRuleModel : BaseModel<NoteUsageLinkingRule, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Cached per instance after the first read; First throws if no table row has this
                // entity name.
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;

                        _table = db.Tables.Where(x => x.EntityName == "NoteUsageLinkingRule").First();
                    }
                }

                return _table;
            }
        }

        public bool ShouldNotify
        {
            get => Entity.ShouldNotify;
            set
            {
                Entity.ShouldNotify = value;
                // Turning notification on assigns NotificationAlertManager's default type, and
                // turning it off resets the type to its default value, so the type always follows
                // the flag.
                if (Entity.ShouldNotify)
                {
                    Entity.NotificationType = NotificationAlertManager.GetDefault();
                }
                else
                {
                    Entity.NotificationType = default;
                }
                NotifyPropertyChanged(nameof(ShouldNotify));
            }
        }

        #region Constructors
        /// <summary>
        /// Default Constructor
        /// </summary>
        public NoteUsageLinkingRuleModel() : base()
        { }

        /// <summary>
        /// Create a NoteUsageLinkingRule model
        /// </summary>
        /// <param name="NoteUsageLinkingRuleId">id of the desired NoteUsageLinkingRule</param>
        /// <param name="dbContext">datacontext of database</param>
        public NoteUsageLinkingRuleModel(int NoteUsageLinkingRuleId, ErpDatabaseContainer dbContext) : base(NoteUsageLinkingRuleId, dbContext)
        { }

        /// <summary>
        /// Create a NoteUsageLinkingRule model
        /// </summary>
        /// <param name="entity">NoteUsageLinkingRule entity</param>
        public NoteUsageLinkingRuleModel(NoteUsageLinkingRule entity = null) : base(entity ?? new NoteUsageLinkingRule())
        { }
        #endregion

        #region Methods
        /// <summary>
        /// Save a NoteUsageLinkingRule
        /// </summary>
        /// <param name="dbContext">database container</param>
        /// <returns>the entity if the note usage linking rule is saved, otherwise null</returns>
        public override NoteUsageLinkingRule Save(ErpDatabaseContainer dbContext)
        {
            // New entities are added explicitly; an existing entity must already be tracked by
            // dbContext, or SaveChanges has nothing to write for it.
            if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.NoteUsageLinkingRules.Add(Entity);
            }

            int record = dbContext.SaveChanges();
            // Success means exactly one affected row, so a call that also writes related rows
            // returns null even though changes were saved.
            if (record == 1)
            {
                return Entity;
            }

            return default;
        }

        /// <summary>
        /// Delete an note usage linking from the database
        /// </summary>
        /// <param name="dbContext">datacontext of database</param>
        /// <returns>Boolean if the delete succed</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Delete a item from the database
        /// </summary>
        /// <param name="id">id of the desired note usage linking rule</param>
        /// <returns>Boolean if the delete succed</returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed here; a caller's context stays open for
            // further use.
            bool manageDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                manageDbContext = true;
            }

            // First throws when no rule has this id.
            NoteUsageLinkingRule noteUsageLinkingRule = dbContext.NoteUsageLinkingRules.Where(x => x.Id == id).First();

            dbContext.NoteUsageLinkingRules.Remove(noteUsageLinkingRule);

            int record = dbContext.SaveChanges();

            if (manageDbContext)
            {
                dbContext.Dispose();
            }

            // True only when exactly one row was removed.
            if (record == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Necessary for inheritance
        /// </summary>
        public override NoteUsageLinkingRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.NoteUsageLinkingRules.AsQueryable();
                // Each include path is applied in turn; AsNoTracking returns an entity detached
                // from the context, which is disposed on return, so only included paths are
                // loaded.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Necessary for inheritance
        /// </summary>
        public override IEnumerable<NoteUsageLinkingRule> GetEntities(Expression<Func<NoteUsageLinkingRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.NoteUsageLinkingRules.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed; deferred enumeration after
                // the using block would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion

        #region Validators
        /// <summary>
        /// Validation of the desired NoteUsageLinkingRule
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // The validator is created once per model and reused, then base.Validate runs it.
            if (Validator == null)
            {
                Validator = new NoteUsageLinkingRuleValidator();
            }

            return base.Validate();
        }

        #endregion Validators

        /// <summary>
        /// Note usage linking rule validator class
        /// </summary>
        public class NoteUsageLinkingRuleValidator : AbstractValidator<BaseModel<NoteUsageLinkingRule, IGenericTable<ITableField>>>
        {
            public NoteUsageLinkingRuleValidator()
            {
                // NotEmpty rejects null, empty or whitespace names; the display name shown in
                // messages is looked up from the resource keys given here.
                RuleFor(NoteUsageLinkingRuleModel => NoteUsageLinkingRuleModel.Entity.LinkedEntityName).NotEmpty().WithName(App.Resources.GetStringByKey(ERP.Domain.Constants.Resources.STR_ENTITY_BOMDETAIL, ERP.Domain.Constants.BomDetailConstants.PROPERTIES, ERP.Domain.Constants.BomDetailConstants.PROPERTY_SCORETYPE, ERP.Domain.Constants.ResourceConstants.LABEL));
            }
        }
    }
}
