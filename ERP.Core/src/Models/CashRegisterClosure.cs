/*
 * Wraps a cash register closure record for reading, saving, soft deletion and validation, and
 * shows the closing user and the default currency. Each read opens its own short-lived database
 * context and returns detached entities. Writes use the context the caller passes in, except
 * Delete by id, which opens its own context when none is given. The table metadata is fetched once
 * per instance and cached, and the validator is created on the first call to Validate.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class CashRegisterClosureModel : BaseModel<CashRegisterClosure, IGenericTable<ITableField>>
    {
        private string _username;

        public string UserName
        {
            get
            {
                // The authentication record is checked first; only when it is missing does the
                // lookup fall back to the plain user account, and the result is an empty string
                // when neither exists.
                AuthenticationEntity entity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (entity == null)
                {
                    User user = SessionHandler.GetUser(Entity.UserId);
                    if (user != null) return user.Username;
                    return "";
                }
                // When an authentication record exists, its formatted personal details are shown
                // rather than the login name.
                AuthenticationEntityModel tmp = new AuthenticationEntityModel(entity);
                return tmp.PersonalInformationsString;
            }
        }

        public string DefaultCurrency
        {
            get
            {
                var currency = CurrencyModel.GetDefaultCurrency();
                // A symbol that is empty or only whitespace counts as absent, so the currency code
                // is shown instead; with no default currency at all the result is an empty string.
                if (currency != null)
                    return (!string.IsNullOrWhiteSpace(currency.Symbol))
                        ? currency.Symbol
                        : currency.Code;
                return string.Empty;
            }
        }

        /// <summary>
        /// Cached table metadata for this instance; it stays null until Table is first read.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The database is queried only on the first read, and later reads return the
                // cached object.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed before the table is
                        // used, so navigation properties could not load later.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no table row has this entity name, so that metadata
                        // row must exist before Table is read.
                        _table = dbContext.Tables.Where(x => x.EntityName == "CashRegisterClosure").First();
                    }
                }
                return _table;
            }
        }

        public CashRegisterClosureModel() : base()
        {
        }

        public CashRegisterClosureModel(int CashRegisterClosureId, ErpDatabaseContainer dbContext) : base(CashRegisterClosureId, dbContext)
        {
        }

        public CashRegisterClosureModel(int CashRegisterClosureId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(CashRegisterClosureId, dbContext, defaultIncludes)
        {
        }

        public CashRegisterClosureModel(CashRegisterClosure entity = null) : base(entity ?? new CashRegisterClosure())
        {
        }

        public override CashRegisterClosure GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CashRegisterClosure> items = dbContext.CashRegisterClosures;

                // Includes are added before the id filter, so the named related data is loaded in
                // the same query.
                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        items = items.Include(include);

                // AsNoTracking returns a detached entity, and FirstOrDefault gives null when no
                // row has this id; soft-deleted rows are not filtered out.
                return items.Where(x => x.Id == id)
                                .AsNoTracking()
                                .FirstOrDefault();
            }
        }

        public override IEnumerable<CashRegisterClosure> GetEntities(System.Linq.Expressions.Expression<System.Func<CashRegisterClosure, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<CashRegisterClosure> items = dbContext.CashRegisterClosures;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        items = items.Include(include);
                // ToList runs the query before the context is disposed, so the caller gets data it
                // can enumerate after this method returns.
                return items.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override CashRegisterClosure Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new System.NotImplementedException();
        }

        public override CashRegisterClosure Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override CashRegisterClosure Duplicate(CashRegisterClosure entity, ErpDatabaseContainer dbContext = null)
        {
            throw new System.NotImplementedException();
        }

        public override CashRegisterClosure Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added, so it is inserted as a new row; an entity this context
            // already tracks is saved in its current state.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.CashRegisterClosures.Add(Entity);
            }
            var res = dbContext.SaveChanges();
            // The entity is returned only when exactly one row was written, so a save that writes
            // zero rows, or also writes related rows, returns null.
            if (res == 1) return Entity;
            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var external = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                external = true;
            }
            // The row is marked deleted rather than removed, and First throws when no row has this
            // id.
            var entity = dbContext.CashRegisterClosures.Where(x => x.Id == id).First();
            entity.IsDeleted = true;

            var res = dbContext.SaveChanges();
            // The context is disposed only when this method created it; a context passed in stays
            // open for the caller.
            if (external)
                dbContext.Dispose();
            if (res == 1) return true;
            return false;
        }

        public override bool Validate()
        {
            // The validator is created only the first time, and the base class then runs it.
            if (Validator == null)
            {
                Validator = new CashRegisterClosureValidator();
            }

            return base.Validate();
        }
    }

    public class CashRegisterClosureValidator : FluentValidation.AbstractValidator<ERP.Domain.BaseModel<ERP.Database.CashRegisterClosure, ERP.Database.IGenericTable<ERP.Database.ITableField>>>
    {
        public CashRegisterClosureValidator()
        {
        }
    }
}
