/*
 * Wraps a cash register entity so it can be loaded, saved, soft-deleted and validated, and works
 * out the register's current cash balance. Reads open a short-lived context on the selected
 * connection string and return untracked entities. Save and Delete work inside a context the
 * caller can pass in, so the caller decides what else is committed with them. The balance is the
 * newest undeleted closure plus the movements recorded after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Data.Entity;
using FluentValidation;
using static ERP.Domain.DatabaseContextManager;

namespace ERP.Core.Models
{
    public class CashRegisterModel : BaseModel<CashRegister, IGenericTable<ITableField>>
    {
        private bool _isSelected;

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value stays
        /// the same.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table is looked up once and cached for the life of this instance; First
                // throws if no table row has the entity name CashRegister.
                if (_table == null)
                {
                    using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    // Related data of the cached table is then never loaded through this context
                    // after the block disposes it.
                    dbContext.Configuration.LazyLoadingEnabled = false; // Disable lazy loading

                    _table = dbContext.Tables.Where(x => x.EntityName == "CashRegister").First();
                }
                return _table;
            }
        }

        public CashRegisterClosureModel LastCashRegisterClosureModel
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                // Every matching closure is fetched newest first and wrapped, and only the first
                // is kept. The result is null when the register has no undeleted closure, and each
                // read runs a fresh query.
                return dbContext.CashRegisterClosures.Where(x => !x.IsDeleted && x.CashRegisterId == Entity.Id).OrderByDescending(x => x.TimeStamp).ToList().Select(x =>
                {
                    return new CashRegisterClosureModel(x);
                }).FirstOrDefault();
            }
        }

        public decimal CurrentCashRegisterCashAmount
        {
            get
            {
                using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                List<decimal> lastestRegisterMovements = new List<decimal>();

                // A movement is dropped if any undeleted closure of this register is stamped at or
                // after it, so a movement at exactly closure time belongs to the closed period.
                lastestRegisterMovements = dbContext
                    .CashRegisterMovements
                    .Where(x => !x.IsDeleted)
                    .Where(x => x.CashRegisterId == Entity.Id)
                    .Where(x => !x.CashRegister.CashRegisterClosures.Any(y => !y.IsDeleted && y.TimeStamp >= x.TimeStamp))
                    .Select(x => x.CashAmount)
                    .ToList();

                // Example: a closure at 10:00 holding 100 and movements of 50 at 09:00, 20 at
                // 11:00 and -5 at 12:00 give 100 + 20 - 5 = 115. With no closure the balance is
                // the sum of all undeleted movements, or 0 when there are none.
                return LastCashRegisterClosureModel != null ? LastCashRegisterClosureModel.Entity.CashAmount + lastestRegisterMovements.Sum(x => x) : lastestRegisterMovements.Sum(x => x);
            }
        }

        public string DefaultCurrency
        {
            get
            {
                // The symbol is preferred, and the code is used when the symbol is blank; the
                // result is an empty string when there is no default currency.
                Currency defaultCurrency = CurrencyModel.GetDefaultCurrency();

                if (defaultCurrency != null)
                {
                    if (!String.IsNullOrWhiteSpace(defaultCurrency.Symbol))
                    {
                        return defaultCurrency.Symbol;
                    }
                    else
                    {
                        return defaultCurrency.Code;
                    }
                }
                return String.Empty;
            }
        }

        public CashRegisterModel() : base()
        {
        }

        public CashRegisterModel(int CashRegisterId, ErpDatabaseContainer dbContext) : base(CashRegisterId, dbContext)
        {
        }

        public CashRegisterModel(int CashRegisterId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(CashRegisterId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null argument becomes a new CashRegister, so Entity is set after this constructor.
        /// </summary>
        public CashRegisterModel(CashRegister entity = null) : base(entity ?? new CashRegister())
        {

        }

        /// <summary>
        /// Include paths are applied by name before filtering. The result is null when no register
        /// has the id, and it is detached from the context disposed at the end of the block.
        /// </summary>
        public override CashRegister GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbQuery = dbContext.CashRegisters.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (string defaultInclude in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(defaultInclude);
                    }
                }
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<CashRegister> GetEntities(Expression<Func<CashRegister, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbQuery = dbContext.CashRegisters.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (string defaultInclude in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(defaultInclude);
                    }
                }
                // ToList runs the query while the context is still open, so callers can enumerate
                // the result after disposal.
                return dbQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Adds a new entity, whether or not the context already marks it Added, then saves every
        /// pending change in the context.
        /// </summary>
        public override CashRegister Save(ErpDatabaseContainer dbContext)
        {
            // An entity that is neither new nor Added is not attached here; its edits persist only
            // if the passed context already tracks it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
            {
                dbContext.CashRegisters.Add(Entity);
            }

            int changes = dbContext.SaveChanges();

            // Only exactly one affected row counts as success. Zero (nothing pending) or more
            // (other pending changes in the context) returns null even though the save went
            // through.
            if (changes == 1)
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
        /// Soft delete: the row stays and IsDeleted is set. A context created here is disposed
        /// here, while a supplied one stays open and any other pending changes in it are saved too.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool shouldDispose = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDispose = true;
            }

            // First throws when no register has this id, and already deleted registers are still
            // found.
            CashRegister cashRegisterInRepository = dbContext.CashRegisters.Where(x => x.Id == id).First();

            cashRegisterInRepository.IsDeleted = true;

            int changes = dbContext.SaveChanges();

            if (shouldDispose)
            {
                dbContext.Dispose();
            }

            if (changes == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards.
            if (Validator == null)
            {
                Validator = new CashRegisterValidator();
            }

            return base.Validate();
        }
    }

    public class CashRegisterValidator : AbstractValidator<BaseModel<CashRegister, IGenericTable<ITableField>>>
    {
        public CashRegisterValidator()
        {
            // Description and Code must be non-empty and at most 20 characters; the resource
            // labels name the fields in error messages.
            RuleFor(CashRegisterModel => CashRegisterModel.Entity.Description).NotNull().NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            RuleFor(CashRegisterModel => CashRegisterModel.Entity.Code).NotNull().NotEmpty().MaximumLength(20).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
        }
    }
}
