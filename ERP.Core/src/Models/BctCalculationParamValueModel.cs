/*
 * Loads, saves, soft-deletes and validates BctCalculationParamValue records, each wrapped in a
 * BaseModel-derived model. Reads open and dispose their own context and return untracked entities.
 * Save and Delete use a caller's context, and Delete falls back to a context it creates and
 * disposes. The parent BctCalculationParamValidator wraps each non-deleted value in this model,
 * calls Validate and copies the Errors into its own result. Validate therefore installs this
 * file's validator, which requires a Value of up to 50 characters and a non-empty Multiplier.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using FluentValidation;
using ERP.Domain;
using ERP.Database;
using System.Resources;
using ERP.Core.Properties;
using System.Windows;

namespace ERP.Core.Models
{
    /// <summary>
    /// Represents the BctCalculationParamValueModel class.
    /// </summary>
    public class BctCalculationParamValueModel : BaseModel<BctCalculationParamValue, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, read from the database at most once per model instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Finds the Tables row named BctCalculationParamValue on first access and reuses it
        /// afterwards. A missing row makes First throw InvalidOperationException.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Keeps navigation properties from loading lazily through a context that
                        // is disposed as soon as the using block ends.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "BctCalculationParamValue").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is created on each read; a Table that is not an ERP.Database.Table is
        /// passed on as null.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as ERP.Database.Table);

        /// <summary>
        /// Constructor used in views in the form of new BctCalculationParamValueModel()
        /// </summary>
        public BctCalculationParamValueModel() { }

        public BctCalculationParamValueModel(int BctCalculationParamValueId, ErpDatabaseContainer dbContext) : base(BctCalculationParamValueId, dbContext) { }
        public BctCalculationParamValueModel(int BctCalculationParamValueId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(BctCalculationParamValueId, dbContext, defaultIncludes) { }

        /// <summary>
        /// Constructor, if the entity is null a new one is created.
        /// </summary>
        public BctCalculationParamValueModel(BctCalculationParamValue entity = null) : base(entity ?? new BctCalculationParamValue()) { }

        #region Functions
        /// <summary>
        /// Applies the include paths in order, then returns an untracked entity, or null when the
        /// id matches no row. Soft-deleted rows are not excluded.
        /// </summary>
        public override BctCalculationParamValue GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context must remain open to access lazy loaded properties.
                var bctCalculationParamValues = dbContext.BctCalculationParamValues
                                      as IQueryable<BctCalculationParamValue>;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        bctCalculationParamValues = bctCalculationParamValues.Include(defaultInclude);
                    }
                }

                return bctCalculationParamValues.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList materialises the results before the context is disposed, so enumerating the
        /// returned sequence never reaches the database.
        /// </summary>
        public override IEnumerable<BctCalculationParamValue> GetEntities(
            System.Linq.Expressions.Expression<Func<BctCalculationParamValue, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The context must remain open to access lazy loaded properties.
                var bctCalculationParamValues = dbContext.BctCalculationParamValues
                                      as IQueryable<BctCalculationParamValue>;

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        bctCalculationParamValues = bctCalculationParamValues.Include(defaultInclude);
                    }
                }

                return bctCalculationParamValues.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Success here means SaveChanges reported exactly one affected row. The parent model
        /// instead accepts any positive count, so here two or more rows written in one call, such
        /// as related entities added with this one, return null, and so does zero.
        /// </summary>
        public override BctCalculationParamValue Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.BctCalculationParamValues.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            if (result == 1)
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

        /// <summary>
        /// Soft-deletes by setting IsDeleted. A caller's context is left open; a context created
        /// here is disposed after the save. First throws when the id matches no row.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool localDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                localDbContext = true;
            }
            BctCalculationParamValue bctCalculationParamValue = dbContext.BctCalculationParamValues.Where(x => x.Id == id).First();
            bctCalculationParamValue.IsDeleted = true;
            // The count includes any other changes pending in a supplied context, so true means
            // exactly one row was affected overall.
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
        /// The value validator is created once and then reused; an already assigned Validator is
        /// kept.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new BctCalculationParamValueValidator();
            }

            return base.Validate();
        }
        #endregion
    }

    /// <summary>
    /// Represents the validator for the BctCalculationParamValueModel class.
    /// </summary>
    public class BctCalculationParamValueValidator : AbstractValidator<BaseModel<BctCalculationParamValue, IGenericTable<ITableField>>>
    {
        public BctCalculationParamValueValidator()
        {
            // Value must be non-blank and no longer than 50 characters.
            RuleFor(model => model.Entity.Value)
                .NotEmpty()
                .MaximumLength(50)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.Value.Label"));

            // FluentValidation's NotEmpty rejects null, blank strings and the type's default
            // value, so a numeric Multiplier of zero fails.
            RuleFor(model => model.Entity.Multiplier)
                .NotEmpty()
                .WithName(App.Resources.GetByKey("Entities.BctCalculationParamValue.Properties.Multiplier.Label"));
        }
    }
}
