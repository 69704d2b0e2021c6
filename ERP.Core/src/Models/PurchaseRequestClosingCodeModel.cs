/*
 * Wraps a PurchaseRequestClosingCode entity for create, read, update and delete against
 * ErpDatabaseContainer and checks it with a FluentValidation rule set. Lookups by id or predicate
 * open their own context from the selected connection string and hand back untracked entities.
 * Save needs a context from the caller, and Delete either borrows one or creates and disposes its
 * own. The Table metadata row is loaded on first access and then cached. Validate sets the nested
 * validator if none is present before handing over to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;

namespace ERP.Core.Models
{
    public class PurchaseRequestClosingCodeModel : BaseModel<PurchaseRequestClosingCode, IGenericTable<ITableField>>
    {
        #region Fields
        /// <summary>
        /// Holds the table metadata row after the first Table read; null before that.
        /// </summary>
        private IGenericTable<ITableField> _table;
        #endregion

        #region Properties
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The database is queried only on the first read; the cached row is returned
                // afterwards.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The context is disposed when this block ends, so lazy loading is
                        // disabled to keep the cached row from loading navigation properties
                        // through it.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has this entity name.
                        _table = dbContext.Tables.Where(x => x.EntityName == "PurchaseRequestClosingCode").First();
                    }
                }

                return _table;
            }
        }
        #endregion

        #region Constructors
        public PurchaseRequestClosingCodeModel() : base() { }

        public PurchaseRequestClosingCodeModel(int PurchaseRequestClosingCodeId, ErpDatabaseContainer dbContext) :
            base(PurchaseRequestClosingCodeId, dbContext) { }

        public PurchaseRequestClosingCodeModel(int PurchaseRequestClosingCodeId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) :
          base(PurchaseRequestClosingCodeId, dbContext, defaultIncludes) { }

        /// <summary>
        /// Passing null or nothing yields a new PurchaseRequestClosingCode, so Entity is always set
        /// after this constructor.
        /// </summary>
        public PurchaseRequestClosingCodeModel(PurchaseRequestClosingCode entity = default(PurchaseRequestClosingCode)) : base(entity ?? new PurchaseRequestClosingCode()) { }
        #endregion

        #region Methods
        #region CRUD
        /// <summary>
        /// Uses the caller's context without disposing it. A detached entity is added as new,
        /// otherwise the tracked changes are saved. Returns the entity only for exactly one
        /// affected row; 0 or more than one gives null.
        /// </summary>
        public override PurchaseRequestClosingCode Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.PurchaseRequestClosingCodes.Add(Entity);
            }

            var affectedRows = dbContext.SaveChanges();
            if (affectedRows == 1)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Forwards the entity's Id to the id overload with the same context.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Creates and later disposes a context only when none is passed. First throws when the id
        /// has no row. True only if SaveChanges affected exactly one row.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeDbContext = true;
            }

            PurchaseRequestClosingCode purchaseRequest = dbContext.PurchaseRequestClosingCodes.Where(x => x.Id == id).First();
            dbContext.PurchaseRequestClosingCodes.Remove(purchaseRequest);
            var affectedRows = dbContext.SaveChanges();
            if (disposeDbContext)
            {
                dbContext.Dispose();
            }

            if (affectedRows == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Include paths are added one by one before the id filter. The result is untracked and its
        /// context is disposed on return; null means no row has this id.
        /// </summary>
        public override PurchaseRequestClosingCode GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseRequestClosingCode> query = dbContext.PurchaseRequestClosingCodes;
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
        /// Includes are applied as in GetEntity, and the results come back untracked.
        /// </summary>
        public override IEnumerable<PurchaseRequestClosingCode> GetEntities(Expression<Func<PurchaseRequestClosingCode, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseRequestClosingCode> query = dbContext.PurchaseRequestClosingCodes;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList materializes the rows while the context is still open, since a deferred
                // query would run after disposal.
                return query.Where(predicate).AsNoTracking().ToList();
            }
        }
        #endregion

        #region Validation
        public override bool Validate()
        {
            // A validator set earlier is kept; one is created only when none exists. Unlike the
            // customer status model, no warning validator is set here.
            if (Validator == null)
            {
                Validator = new PurchaseRequestClosingCodeValidator();
            }

            return base.Validate();
        }

        #region Validator
        /// <summary>
        /// Code must be non-empty and at most 20 characters, Description non-empty and at most 40,
        /// and Type not null; message display names are looked up from resources.
        /// </summary>
        public class PurchaseRequestClosingCodeValidator : AbstractValidator<BaseModel<PurchaseRequestClosingCode, IGenericTable<ITableField>>>
        {
            public PurchaseRequestClosingCodeValidator()
            {
                //- Rules for Validations
                RuleFor(PurchaseRequestClosingCodeModel => PurchaseRequestClosingCodeModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
                RuleFor(PurchaseRequestClosingCodeModel => PurchaseRequestClosingCodeModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
                RuleFor(PurchaseRequestClosingCodeModel => PurchaseRequestClosingCodeModel.Entity.Type).NotNull().WithName(App.Resources.GetByKey("Default.Tooltips.IsActive.Text"));
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
