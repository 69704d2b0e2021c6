/*
 * Loads, saves, soft-deletes and validates BctCalculationParam records through Entity Framework,
 * with one entity wrapped in a model built on the shared BaseModel. Reads open their own
 * short-lived context and return untracked results. Save and Delete work on a context the caller
 * passes in, and Delete creates and disposes its own context when none is given. The Table
 * metadata row is fetched once per instance and cached. Validation is set up lazily in Validate:
 * the validator checks the description, then validates each non-deleted child value through
 * BctCalculationParamValueModel and adds the child's errors under its position number.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;
using ERP.Domain;
using ERP.Database;
using System.Resources;
using System.Windows;

namespace ERP.Core.Models
{
    /// <summary>
    /// Represents the BctCalculationParamModel class.
    /// </summary>
    public class BctCalculationParamModel : BaseModel<BctCalculationParam, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row for this entity, filled on the first read of Table and kept for the
        /// life of the model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Looks up the Tables row whose EntityName is BctCalculationParam once, in a context of
        /// its own. First throws InvalidOperationException if no such row exists. Later reads
        /// return the cached row without touching the database.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // With lazy loading off, the cached row's navigation properties stay
                        // unloaded instead of trying to load through this context after the using
                        // block has disposed it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "BctCalculationParam").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every access; the as cast passes null when Table is not an
        /// ERP.Database.Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

        /// <summary>
        /// Constructor used in views in the form of new BctCalculationParamModel()
        /// </summary>
        public BctCalculationParamModel() { }

        public BctCalculationParamModel(int BctCalculationParamId, ErpDatabaseContainer dbContext) : base(BctCalculationParamId, dbContext) { }
        public BctCalculationParamModel(int BctCalculationParamId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(BctCalculationParamId, dbContext, defaultIncludes) { }

        /// <summary>
        /// Constructor, if the entity is null a new one is created.
        /// </summary>
        public BctCalculationParamModel(BctCalculationParam entity = null) : base(entity ?? new BctCalculationParam()) { }

        #region Functions
        /// <summary>
        /// Fetches one record by id in a fresh context and applies each include path in the order
        /// given. AsNoTracking returns an entity no context tracks, and FirstOrDefault gives null
        /// when no row has this id. IsDeleted is not filtered, so soft-deleted rows are returned as
        /// well.
        /// </summary>
        public override BctCalculationParam GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context must remain open to access lazy loaded properties.
                var bctCalculationParams = dbContext.BctCalculationParams
                                      as IQueryable<BctCalculationParam>;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        bctCalculationParams = bctCalculationParams.Include(defaultInclude);
                    }
                }

                return bctCalculationParams.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Uses the same query shape as GetEntity but filters with the caller's predicate. ToList
        /// runs the query while the context is still open, because a deferred query enumerated
        /// after the using block would reach a disposed context.
        /// </summary>
        public override IEnumerable<BctCalculationParam> GetEntities(
            System.Linq.Expressions.Expression<Func<BctCalculationParam, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context must remain open to access lazy loaded properties.
                var bctCalculationParams = dbContext.BctCalculationParams
                                      as IQueryable<BctCalculationParam>;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        bctCalculationParams = bctCalculationParams.Include(defaultInclude);
                    }
                }

                return bctCalculationParams.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// The caller owns dbContext, and any other changes it already tracks are written by the
        /// same SaveChanges and counted in result. An entity that is already tracked is not
        /// re-added and its pending edits are saved as they stand; if nothing was written, result
        /// is 0 and null is returned.
        /// </summary>
        public override BctCalculationParam Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added. Child values attached to it are saved in the same
            // call, so any positive count means the save succeeded.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.BctCalculationParams.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            if (result > 0)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Soft-deletes the row matching this model's Entity.Id, using the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Marks the row IsDeleted rather than removing it. A supplied context stays open and
        /// belongs to the caller; only a context created here is disposed. First throws
        /// InvalidOperationException when no row has this id.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool localDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localDbContext = true;
            }
            BctCalculationParam bctCalculationParam = dbContext.BctCalculationParams.Where(x => x.Id == id).First();
            bctCalculationParam.IsDeleted = true;
            // Changes already pending in a supplied context are written and counted too, so true
            // requires exactly one affected row in total.
            int result = dbContext.SaveChanges();

            if (localDbContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the param validator only on the first call and keeps any validator already
        /// assigned, then hands off to the base validation.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new BctCalculationParamValidator();
            }

            return base.Validate();
        }
        #endregion
    }

    /// <summary>
    /// Represents the validator for the BctCalculationParamModel class.
    /// </summary>
    public class BctCalculationParamValidator : AbstractValidator<BaseModel<BctCalculationParam, IGenericTable<ITableField>>>
    {
        public BctCalculationParamValidator()
        {
            // Description must be non-blank and at most 100 characters. The display name used in
            // messages comes from the resource key.
            RuleFor(model => model.Entity.Description)
                .NotEmpty()
                .MaximumLength(100)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));

            // Validates every live child value with its own model and validator, so a parameter
            // with a bad child fails as a whole.
            RuleFor(bctCalculationParamModel => bctCalculationParamModel.Entity.BctCalculationParamValues)
                .Custom((bctCalculationParamValues, context) =>
                {
                    // Deleted values are skipped. Select is lazy, so each wrapping model is built
                    // only as the loop reaches it. A null collection would make Where throw
                    // ArgumentNullException.
                    var bctCalculationParamValueModels = bctCalculationParamValues.Where(x => !x.IsDeleted).ToList().Select(x => new BctCalculationParamValueModel(x));

                    // The position counts only non-deleted values and starts at 1. With values A
                    // valid, B deleted and C invalid, C's errors follow the failure "2: ".
                    int i = 1;

                    foreach (var bctCalculationParamValueModel in bctCalculationParamValueModels)
                    {
                        bool bctCodesModelIsValid = bctCalculationParamValueModel.Validate();

                        if (!bctCodesModelIsValid)
                        {
                            // The marker failure is added first so that the child's messages after
                            // it read as belonging to that position. A null message is added as an
                            // empty string.
                            context.AddFailure($"{i}: ");
                            foreach (var errorModel in bctCalculationParamValueModel.Errors)
                            {
                                context.AddFailure(errorModel.ErrorMessage ?? "");
                            }
                        }

                        // Each wrapper is disposed after its errors are copied, whether or not it
                        // was valid.
                        bctCalculationParamValueModel.Dispose();
                        i++;
                    }
                    bctCalculationParamValueModels = null;
                });
        }
    }
}
