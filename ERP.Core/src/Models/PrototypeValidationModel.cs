/*
 * Reads, saves, deletes and validates PrototypeValidation rows, which are validation workflows
 * whose rules are PrototypeValidationRule rows. The table metadata is looked up once per instance
 * and then cached. Save and Delete work in a context the caller passes in, and Delete can also
 * open and close one of its own. GetEntity and GetEntities open a short-lived context each and
 * return untracked entities, loading any include paths the caller asks for. Validate attaches the
 * nested FluentValidation validator the first time it runs and then hands off to the base model.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PrototypeValidationModel : BaseModel<PrototypeValidation,IGenericTable<ITableField>>
    {
        /// <summary>
        /// Per-instance cache; stays null until the Table getter first runs, and the database is
        /// not queried again after that.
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
                        // First throws if no table row has EntityName "PrototypeValidation". Lazy
                        // loading is switched off so the cached object does not try to load
                        // navigation properties once the context is disposed.
                        _table = dbContext.Tables.Where(x => x.EntityName == "PrototypeValidation").First();
                    }
                }
                return _table;
            }
        }
    
        public PrototypeValidationModel()
        {}
    
        public PrototypeValidationModel(int PrototypeValidationId, ErpDatabaseContainer dbContext) : base(PrototypeValidationId, dbContext)
        {
        }
    
        public PrototypeValidationModel(int PrototypeValidationId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(PrototypeValidationId, dbContext, defaultIncludes)
        {
        }
    
        /// <summary>
        /// A null argument becomes a new empty entity, so Entity is never null after this
        /// constructor.
        /// </summary>
        public PrototypeValidationModel(PrototypeValidation entity = null) : base(entity ?? new PrototypeValidation())
        {
        }

        /// <summary>
        /// Inserts when the context does not track the entity and otherwise saves its changes. Any
        /// positive count is success, related rows written in the same save included.
        /// </summary>
        public override PrototypeValidation Save(ErpDatabaseContainer dbContext)
        {
            // Detached means this context does not track the entity, so Add marks it for insert. A
            // tracked entity keeps its state and only its pending changes are written.
            if(dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PrototypeValidations.Add(Entity);
            }
            int result = dbContext.SaveChanges();
            if(result > 0)
            {
                return Entity;
            }
            return null;
        }
    
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Goes through the id overload, which reloads the row by Id in the given context
            // rather than removing this instance's object.
            return Delete(this.Entity.Id, dbContext);
        }
    
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records ownership: only a context created here is disposed, and a context the caller
            // passed in stays open.
            bool createdContext = false;
            if(dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdContext = true;
            }
            // The rules are loaded together with the workflow so the context knows about them at
            // removal. SaveChanges then counts those rows too, so any positive count means the
            // delete went through.
            var toDeletePrototypeValidation = dbContext.PrototypeValidations.Where(x => x.Id == id).Include("PrototypeValidationRules").First();
            dbContext.PrototypeValidations.Remove(toDeletePrototypeValidation);
            int result = dbContext.SaveChanges();
            if(createdContext)
                dbContext.Dispose();
            if(result > 0)
                return true;
            return false;
        }
    
        public override PrototypeValidation GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Typed as IQueryable so each Include path can be chained onto the previous query
                // in turn.
                IQueryable<PrototypeValidation> enumerableDbSet = dbContext.PrototypeValidations;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        enumerableDbSet = enumerableDbSet.Include(include);
                    }
                }
                // The context is disposed when the using block ends, so the result is returned
                // untracked. FirstOrDefault gives null for an unknown id.
                return enumerableDbSet.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }
    
        public override IEnumerable<PrototypeValidation> GetEntities(System.Linq.Expressions.Expression<Func<PrototypeValidation, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PrototypeValidation> enumerableDbSet = dbContext.PrototypeValidations;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        enumerableDbSet = enumerableDbSet.Include(include);
                    }
                }
                // ToList runs the query before the context is disposed; enumerating a deferred
                // query after that would fail. The predicate is an expression, so it is translated
                // into the SQL filter.
                return enumerableDbSet.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }
    
        /// <summary>
        /// Targets the base model type so it can be assigned to the inherited Validator. Code must
        /// be non-empty and at most 5 characters, and Description at most 40; display names come
        /// from resource keys.
        /// </summary>
        public class PrototypeValidationValidator : AbstractValidator<BaseModel<PrototypeValidation,IGenericTable<ITableField>>>
        {
            public PrototypeValidationValidator()
            {
                RuleFor(PrototypeValidationModel => PrototypeValidationModel.Entity.Code).NotEmpty().MaximumLength(5)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(PrototypeValidationModel => PrototypeValidationModel.Entity.Description).NotEmpty().MaximumLength(40)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            }
        }
        
        public override bool Validate()
        {
            // Created only on the first call; a validator already assigned is kept.
            Validator = Validator ?? new PrototypeValidationValidator();
            return base.Validate();
        }
    }
}
