/*
 * Wraps an IncidentHiddenCost entity in the shared model base. It loads the generic table metadata
 * once per instance and reads entities through a short-lived context each time. Writes and deletes
 * go through a context the caller passes in, or one created locally. Reads use AsNoTracking and
 * materialize before the context is disposed, so returned entities are detached from any context.
 * Save and Delete report success only when SaveChanges affects exactly one row, and validation
 * attaches the rules below on the first Validate call.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class IncidentHiddenCostModel : BaseModel<IncidentHiddenCost, IGenericTable<ITableField>>
    {
        #region TABLE

        /// <summary>
        /// Cached table metadata, null until the Table getter first runs and then kept for the life
        /// of this model instance.
        /// </summary>
        private IGenericTable<ITableField> _table = null;
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if(_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, navigation properties on the cached table stay
                        // unloaded instead of reaching back into the context disposed at the end
                        // of this block.
                        db.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no Tables row has EntityName
                        // "IncidentHiddenCost", so the getter fails rather than returning null.
                        _table = db.Tables.Where(x => x.EntityName == nameof(IncidentHiddenCost)).First();
                    }
                }
                return _table;
            }
        }

        #endregion

        #region CONSTRUCTORS

        public IncidentHiddenCostModel()
        {

        }
        public IncidentHiddenCostModel(int incidentHiddenCostId, ErpDatabaseContainer dbContext) : base(incidentHiddenCostId, dbContext) { }
        public IncidentHiddenCostModel(int incidentHiddenCostId, ErpDatabaseContainer dbContext, List<string> includes) : base(incidentHiddenCostId, dbContext, includes) { }
        public IncidentHiddenCostModel(IncidentHiddenCost entity) : base(entity) { }

        /// <summary>
        /// A null defaultIncludes means no eager loading; otherwise each string is passed to
        /// Include as a navigation path, and the result is null when no row has the id.
        /// </summary>
        public override IncidentHiddenCost GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<IncidentHiddenCost> query = dbContext.IncidentHiddenCosts;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                var entity = query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
                return entity;
            }
        }

        public override IEnumerable<IncidentHiddenCost> GetEntities(Expression<Func<IncidentHiddenCost, bool>> predicate, IEnumerable<string> defaultIncludes)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<IncidentHiddenCost> query = dbContext.IncidentHiddenCosts;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        query = query.Include(defaultInclude);
                    }
                }

                // ToList runs the query before the context is disposed, so the caller gets a
                // filled list (empty when nothing matches) rather than a deferred query on a dead
                // context.
                IEnumerable<IncidentHiddenCost> entities = query.AsNoTracking().Where(predicate).ToList().AsEnumerable();
                return entities;
            }
        }

        #endregion

        public override bool Validate()
        {
            // The validator is created on first use and reused for later calls on this instance.
            if (Validator == null) { Validator = new IncidentHiddenCostValidator(); }
            return base.Validate();
        }

        public override IncidentHiddenCost Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if(dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
            {
                dbContext.IncidentHiddenCosts.Add(Entity);
            }

            // SaveChanges counts every row changed in the context, so with other pending changes
            // in the caller's context the count exceeds 1 and null is returned even though all
            // changes were written; a count of 0 also gives null.
            var numberRowsSave = dbContext.SaveChanges();
            if (numberRowsSave == 1)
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
        /// When no context is given, one is created here and disposed after saving; a
        /// caller-supplied context is left open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var useNew = false;
            if(dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useNew = true;
            }

            // First throws InvalidOperationException when no row has the id, so a missing id
            // surfaces as an exception, not as false.
            var entity = dbContext.IncidentHiddenCosts.Where(x => x.Id == id).First();
            dbContext.IncidentHiddenCosts.Remove(entity);

            var numberRowsSave = dbContext.SaveChanges();

            if(useNew)
            {
                dbContext.Dispose();
            }

            if (numberRowsSave == 1)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Rules reach through the model's Entity. Description must be non-empty and at most 100
    /// characters, and Cost must not be its default, so a cost of 0 fails NotEmpty; display names
    /// come from resource keys.
    /// </summary>
    public class IncidentHiddenCostValidator : AbstractValidator<BaseModel<IncidentHiddenCost, IGenericTable<ITableField>>>
    {
        public IncidentHiddenCostValidator()
        {
            RuleFor(IncidentHiddenCostModel => IncidentHiddenCostModel.Entity.Description)
                .NotEmpty()
                .NotNull()
                .MaximumLength(100)
                .WithName(App.Resources.GetByKey(@"Entities.Default.Properties.Description.Label"));

            RuleFor(IncidentHiddenCostModel => IncidentHiddenCostModel.Entity.Cost)
                .NotEmpty()
                .NotNull()
                .WithName(App.Resources.GetByKey(@"ComboBoxes.EstimateStructureDetailTypes.Items.Cost"));
        }
    }
}
