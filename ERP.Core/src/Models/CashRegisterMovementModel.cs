/*
 * Wraps one cash register movement entity and turns the user's separate inbound and outbound cash
 * and check amounts into the signed CashAmount and CheckAmount stored on it. Save persists the
 * entity, keeps a single IsLastMovement flag per trip, then recomputes the trip's transport cost
 * from the stored movements; Delete soft-deletes and recomputes the same cost. The read-only
 * lookup properties each open their own short-lived database context, so every read runs fresh
 * queries against the selected connection. Validation lazily installs
 * CashRegisterMovementValidator before deferring to the base class.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class CashRegisterMovementModel : BaseModel<CashRegisterMovement, IGenericTable<ITableField>>
    {
        #region Fields

        private string _username;
        /// <summary>
        /// User-entered amounts, held as non-negative values by the setters; Save applies the sign
        /// when copying them onto the entity.
        /// </summary>
        private decimal _inboundCash;
        private decimal _inboundCheck;
        private decimal _outboundCash;
        private decimal _outboundCheck;
        /// <summary>
        /// Cached table metadata, filled on the first read of Table.
        /// </summary>
        private IGenericTable<ITableField> _table;

        #endregion

        #region Properties

        public string UserName
        {
            get
            {
                // Prefers the authentication entity's personal-information text, falls back to the
                // user's Username, and returns an empty string when neither exists.
                var authentication = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (authentication == null)
                {
                    var user = SessionHandler.GetUser(Entity.UserId);
                    return user != null ? user.Username : "";
                }

                return new AuthenticationEntityModel(authentication).PersonalInformationsString;
            }
            set
            {
                _username = value;
                NotifyPropertyChanged(nameof(UserName));
            }
        }

        public string DefaultCurrency
        {
            get
            {
                // Uses the symbol when it is not blank, otherwise the code; no default currency
                // yields an empty string.
                var currency = CurrencyModel.GetDefaultCurrency();
                return currency != null ? (string.IsNullOrWhiteSpace(currency.Symbol) ? currency.Code : currency.Symbol) : string.Empty;
            }
        }

        public decimal InboundCash
        {
            get => _inboundCash;
            set
            {
                // Negative input is clamped to zero, so -5 becomes 0; the other three amount
                // setters behave the same way.
                if (value < 0m)
                    _inboundCash = 0m;
                else
                    _inboundCash = value;

                NotifyPropertyChanged(nameof(InboundCash));
            }
        }

        public decimal InboundCheck
        {
            get => _inboundCheck;
            set
            {
                if (value < 0m)
                    _inboundCheck = 0m;
                else
                    _inboundCheck = value;

                NotifyPropertyChanged(nameof(InboundCheck));
            }
        }

        public decimal OutboundCash
        {
            get => _outboundCash;
            set
            {
                if (value < 0m)
                    _outboundCash = 0m;
                else
                    _outboundCash = value;

                NotifyPropertyChanged(nameof(OutboundCash));
            }
        }

        public decimal OutboundCheck
        {
            get => _outboundCheck;
            set
            {
                if (value < 0m)
                    _outboundCheck = 0m;
                else
                    _outboundCheck = value;

                NotifyPropertyChanged(nameof(OutboundCheck));
            }
        }

        public string LinkedDocumentNumber
        {
            get
            {
                // Links are checked in a fixed order (product transaction, trip, garbage
                // collection) and the first non-zero id decides; a missing or deleted record there
                // returns null without trying the next link, while no link at all returns an empty
                // string.
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!Entity.ProductTransactionId.IsNullOrZero())
                    {
                        return databaseContext.ProductTransactions.Where(x => x.Id == Entity.ProductTransactionId && !x.IsDeleted)
                            .Select(x => x.DocumentNumber)
                            .FirstOrDefault();
                    }

                    if (!Entity.TripId.IsNullOrZero())
                    {
                        return databaseContext.Trips.Where(x => x.Id == Entity.TripId && !x.IsDeleted)
                            .Select(x => x.DocumentNumber)
                            .FirstOrDefault();
                    }

                    if (!Entity.GarbageCollectionId.IsNullOrZero())
                    {
                        return databaseContext.GarbageCollections.Where(x => x.Id == Entity.GarbageCollectionId && !x.IsDeleted)
                            .Select(x => x.DocumentNumber)
                            .FirstOrDefault();
                    }

                    return string.Empty;
                }
            }
        }

        public CashRegisterClosureModel LastCashRegisterClosureModel
        {
            get
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // ToList runs the query before the projection, because LINQ to Entities cannot
                    // translate the model constructor into SQL; the first element is the newest
                    // closure.
                    return databaseContext.CashRegisterClosures.Where(x => !x.IsDeleted && x.CashRegisterId == Entity.CashRegisterId)
                        .OrderByDescending(x => x.TimeStamp)
                        .ToList()
                        .Select(x => new CashRegisterClosureModel(x))
                        .FirstOrDefault();
                }
            }
        }

        public decimal CurrentCashRegisterCashAmount
        {
            get
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var movementsAfterLastClosure = new List<decimal>();
                    // Keeps only cash movements that no non-deleted closure at or after their
                    // timestamp covers; check amounts are not counted.
                    movementsAfterLastClosure = databaseContext.CashRegisterMovements
                        .Where(x => !x.IsDeleted && x.CashRegisterId == Entity.CashRegisterId)
                        .Where(x => !x.CashRegister.CashRegisterClosures.Any(y => !y.IsDeleted && y.TimeStamp >= x.TimeStamp))
                        .Select(x => x.CashAmount)
                        .ToList();
                    // Example: latest closure holds 100, and movements at 19:00 (+20) and 20:00
                    // (-5) come after it, so the balance is 115. With no closure the result is
                    // just the sum of all movements.
                    return LastCashRegisterClosureModel != null ? LastCashRegisterClosureModel.Entity.CashAmount + movementsAfterLastClosure.Sum(x => x) : movementsAfterLastClosure.Sum(x => x);
                }
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // First throws if no table row is named "CashRegisterMovement"; lazy loading is
                // off so the cached table never tries to load navigation properties through the
                // disposed context.
                if (_table == null)
                {
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        databaseContext.Configuration.LazyLoadingEnabled = false;

                        _table = databaseContext.Tables
                            .Where(x => x.EntityName == "CashRegisterMovement")
                            .First();
                    }
                }

                return _table;
            }
        }

        #endregion

        #region Constructors

        public CashRegisterMovementModel()
        {
        }

        public CashRegisterMovementModel(int CashRegisterMovementId, ErpDatabaseContainer dbContext) : base(CashRegisterMovementId, dbContext)
        {
        }

        public CashRegisterMovementModel(int CashRegisterMovementId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(CashRegisterMovementId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// A null entity is replaced with a new blank one, so Entity is never null after this
        /// constructor.
        /// </summary>
        public CashRegisterMovementModel(CashRegisterMovement entity = null) : base(entity ?? new CashRegisterMovement())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// A caller's context is reused so the cost update is saved there; otherwise a temporary
        /// context is opened and disposed.
        /// </summary>
        public void UpdateTripCost(ErpDatabaseContainer sourceDbContext = null, decimal amount = 0m)
        {
            if (sourceDbContext == null)
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    _updateTripCost(databaseContext, amount);
                }
            }
            else
            {
                _updateTripCost(sourceDbContext, amount);
            }
        }

        private void _updateTripCost(ErpDatabaseContainer sourceDbContext, decimal amount)
        {
            if (Entity.TripId.IsNullOrZero()) return;

            var trip = sourceDbContext.Trips.Where(x => x.Id == Entity.TripId.Value).FirstOrDefault();
            // The sum is a database query, so it sees only saved movements; this is why Save and
            // Delete call this after SaveChanges.
            var sum = sourceDbContext.CashRegisterMovements.Where(x => !x.IsDeleted && x.TripId == Entity.TripId.Value).ToList().Sum(x => x.CashAmount);

            if (trip != null)
            {
                // A non-zero amount overrides the sum, and the result is negated so outflows
                // become a positive cost: movements of -30 and -20 give 50, while a net +10 gives
                // -10, which is then clamped to 0.
                trip.TransportCost = (((decimal?)amount).IsNullOrZero() ? sum : amount) * -1;

                if (trip.TransportCost < 0m)
                {
                    trip.TransportCost = 0m;
                }

                sourceDbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Include paths are applied by name; AsNoTracking returns an entity not tied to the
        /// context disposed on exit, or null when the id does not exist.
        /// </summary>
        public override CashRegisterMovement GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = DatabaseContext.CashRegisterMovements.AsQueryable();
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

        public override IEnumerable<CashRegisterMovement> GetEntities(Expression<Func<CashRegisterMovement, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var DatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = DatabaseContext.CashRegisterMovements.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList materialises the results before the context is disposed.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override CashRegisterMovement Save(ErpDatabaseContainer dbContext)
        {
            // A non-zero outbound amount wins over the inbound one and is stored negative: inbound
            // 100 with outbound 40 stores -40. Check amounts follow the same rule below.
            if (((decimal?)OutboundCash).IsNullOrZero())
            {
                Entity.CashAmount = InboundCash;
            }
            else
            {
                if (OutboundCash > 0m)
                    Entity.CashAmount = OutboundCash * -1;
                else
                    Entity.CashAmount = OutboundCash;
            }

            if (((decimal?)OutboundCheck).IsNullOrZero())
            {
                Entity.CheckAmount = InboundCheck;
            }
            else
            {
                if (OutboundCheck > 0m)
                    Entity.CheckAmount = OutboundCheck * -1;
                else
                    Entity.CheckAmount = OutboundCheck;
            }

            // The new movement always becomes the trip's last movement; the previous latest
            // flagged movement up to today is cleared, and both changes go out in the same
            // SaveChanges.
            if (!Entity.TripId.IsNullOrZero())
            {
                var previousLastMovement = dbContext.CashRegisterMovements.Where(x => !x.IsDeleted && x.IsLastMovement && DbFunctions.TruncateTime(x.TimeStamp) <= DateTime.Today && x.TripId == Entity.TripId)
                    .OrderByDescending(x => x.TimeStamp).FirstOrDefault();

                if (previousLastMovement != null)
                {
                    Entity.IsLastMovement = true;
                    previousLastMovement.IsLastMovement = false;
                }
                else
                {
                    Entity.IsLastMovement = true;
                }
            }

            // A detached entity is new to this context and is added; an attached one is already
            // tracked, so its changes save without adding.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.CashRegisterMovements.Add(Entity);
            }

            var res = dbContext.SaveChanges();

            // Returns null when nothing was written; the trip cost is recomputed only after the
            // save, so the new amount is included in the sum.
            if (res > 0)
            {
                if (!Entity.TripId.IsNullOrZero())
                {
                    UpdateTripCost(dbContext, 0m);
                }

                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Soft delete: First throws when the id does not exist, and a context created here is
        /// disposed at the end. The trip cost update opens its own context and reads the
        /// already-saved deletion. Returns true only when exactly one row was written.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            var entity = dbContext.CashRegisterMovements.Where(x => x.Id == id).First();

            entity.IsDeleted = true;

            var res = dbContext.SaveChanges();

            if (!entity.TripId.IsNullOrZero())
            {
                new CashRegisterMovementModel(entity).UpdateTripCost();
            }

            if (disposeContext)
            {
                ((IDisposable)dbContext).Dispose();
            }

            if (res == 1)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and kept for later calls.
            if (Validator == null)
                Validator = new CashRegisterMovementValidator();
            return base.Validate();
        }

        #endregion
    }
}
