/*
 * Handles PrototypeValidationRule rows, each linking a user and a Sequence number to a validation
 * workflow, using the same read, save and delete pattern as the workflow model.
 * CheckValidationProcess decides whether a user may validate a prototype now. It follows the
 * prototype to its workflow, loads the prototype's non-deleted logs and the workflow's non-deleted
 * rules ordered by Sequence, then walks the sequence groups, using up logs for finished groups
 * until it reaches the first unfinished one. Save and Delete here report success only when exactly
 * one row is written.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PrototypeValidationRuleModel : BaseModel<PrototypeValidationRule,IGenericTable<ITableField>>
    {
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
                        _table = dbContext.Tables.Where(x => x.EntityName == "PrototypeValidationRule").First();
                    }
                }
                return _table;
            }
        }
    
        public PrototypeValidationRuleModel()
        {}
    
        public PrototypeValidationRuleModel(int PrototypeValidationRuleId, ErpDatabaseContainer dbContext) : base(PrototypeValidationRuleId, dbContext)
        {
        }
    
        public PrototypeValidationRuleModel(PrototypeValidationRule entity = null) : base(entity ?? new PrototypeValidationRule())
        {
        }

        public static async Task<(bool success, string error)> CheckValidationProcess(ErpDatabaseContainer dbContext, int prototypeId, int userId)
        {
            // FirstOrDefaultAsync gives null when no prototype has this id, as well as when the
            // prototype has no workflow.
            var prototypeValiadtionId = await dbContext.Prototypes.Where(x => x.Id == prototypeId).Select(x => x.PrototypeValidationId).FirstOrDefaultAsync();
            // When the workflow id fails this check there is nothing to validate, so the user
            // passes.
            if(prototypeValiadtionId.IsNullOrZero())
                return (true, null);

            var prototypeValidationLogs = await dbContext.PrototypeValidationLogs.AsNoTracking().Where(x => x.PrototypeId == prototypeId && !x.IsDeleted).ToListAsync();
            var prototypeValidationRules = await dbContext.PrototypeValidationRules.AsNoTracking().Where(x => x.PrototypeValidationId == prototypeValiadtionId.Value && !x.IsDeleted).OrderBy(x => x.Sequence).ToListAsync();

            // A user with no rule in this workflow may never validate it.
            if(!prototypeValidationRules.Any(x => x.UserId == userId))
                return (false, Resources.Prototypes_ValidationProcess_Forbidden);
            // Equal counts mean the user has logged one validation for each of their rules. For
            // example, a user with rules at Sequence 1 and 3 and two logs is already done.
            if(prototypeValidationLogs.Count(x => x.UserId == userId) == prototypeValidationRules.Count(x => x.UserId == userId))
                return (false, Resources.Prototypes_ValidationProcess_AlreadyValidated);

            // Groups are visited in order of first appearance in the query result, which is sorted
            // by Sequence, so the groups are checked in sequence order.
            foreach (var sequencePrototypeValidationRules in prototypeValidationRules.GroupBy(x => x.Sequence))
            {
                // A group counts as finished when any one of its users has a log. Removing one
                // matching log stops that log from also finishing a later group, so a user listed
                // in two groups needs two logs.
                if(prototypeValidationLogs.Any(x => sequencePrototypeValidationRules.Select(y => y.UserId).Contains(x.UserId)))
                {
                    prototypeValidationLogs.Remove(prototypeValidationLogs.First(x => sequencePrototypeValidationRules.Select(y => y.UserId).Contains(x.UserId)));
                    continue;
                }

                // This is the first unfinished group. The user may validate only if they belong to
                // it; otherwise the error names the Sequence they must wait for. Example: groups 1
                // {A,B} and 2 {C} with a log by A: C passes, and B gets the error with n° 2.
                if(sequencePrototypeValidationRules.Select(y => y.UserId).Contains(userId))
                    return (true, null);

                return (false, $"{Resources.Prototypes_ValidationProcess_RespectSequence} (n° {sequencePrototypeValidationRules.Key})");
            }

            // Reached only when every group already has a matching log.
            return (false, Resources.Prototypes_ValidationProcess_Forbidden);
        }
    
        public override PrototypeValidationRule Save(ErpDatabaseContainer dbContext)
        {
            if(dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PrototypeValidationRules.Add(Entity);
            }
            int result = dbContext.SaveChanges();
            // Exactly one written row counts as success. A save that also writes related rows
            // returns null even though the changes were stored.
            if(result == 1)
            {
                return Entity;
            }
            return null;
        }
    
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }
    
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool createdContext = false;
            if(dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }
            // First throws when no rule has this id. No related rows are loaded, so the count
            // checked below is normally one.
            var toDeletePrototypeValidationRule = dbContext.PrototypeValidationRules.Where(x => x.Id == id).First();
            dbContext.PrototypeValidationRules.Remove(toDeletePrototypeValidationRule);
            int result = dbContext.SaveChanges();
            if(createdContext)
                dbContext.Dispose();
            if(result == 1)
                return true;
            return false;
        }
    
        public override PrototypeValidationRule GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PrototypeValidationRule> enumerableDbSet = dbContext.PrototypeValidationRules;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        enumerableDbSet = enumerableDbSet.Include(include);
                    }
                }
                return enumerableDbSet.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }
    
        public override IEnumerable<PrototypeValidationRule> GetEntities(System.Linq.Expressions.Expression<Func<PrototypeValidationRule, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PrototypeValidationRule> enumerableDbSet = dbContext.PrototypeValidationRules;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        enumerableDbSet = enumerableDbSet.Include(include);
                    }
                }
                return enumerableDbSet.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }
    
        public class PrototypeValidationRuleValidator : AbstractValidator<BaseModel<PrototypeValidationRule,IGenericTable<ITableField>>>
        {
            public PrototypeValidationRuleValidator()
            {
                // A rule must name a user; UserId 0 fails.
                RuleFor(PrototypeValidationRuleModel => PrototypeValidationRuleModel.Entity.UserId).NotEqual(0)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.User.Label"));
            }
        }
        
        public override bool Validate()
        {
            // Created only on the first call; a validator already assigned is kept.
            Validator = Validator ?? new PrototypeValidationRuleValidator();
            return base.Validate();
        }
    }
}
