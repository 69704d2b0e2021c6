/*
 * Wraps a Currency entity for the shared load, save, delete and validate flow of BaseModel, and
 * adds static helpers for the default currency, exchange-rate lookup, currency symbol, price
 * decimal places and price conversion. Each helper either opens its own ErpDatabaseContainer from
 * the selected connection string and disposes it, or works on a context the caller passes in and
 * keeps owning. The default currency is cached in a static field shared by the whole process,
 * while table metadata is cached per instance. Queries that hand entities back use AsNoTracking,
 * so those entities are detached from any context.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// The CurrencyModel instance.
    /// </summary>
    /// <seealso cref="BaseModel{ERP.Database.Currency}" />
    public class CurrencyModel : BaseModel<Currency, IGenericTable<ITableField>>
    {
        // FIELDS
        private static Currency _defaultCurrency;
        /// <summary>
        /// Filled lazily by the Table getter on first access and reused for the life of this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Gets the default currency.
        /// </summary>
        /// <value>The default currency.</value>
        public static Currency DefaultCurrency
        {
            get
            {
                // If no default currency exists the cached value stays null, so the query runs
                // again on every access until one is found; once cached, a later change of default
                // is not picked up.
                if (_defaultCurrency == null)
                    _defaultCurrency = GetDefaultCurrency();

                return _defaultCurrency;
            }
        }

        public static Currency GetDefaultCurrency()
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                return GetDefaultCurrency(dbContext);
        }

        public static Currency GetDefaultCurrency(ErpDatabaseContainer dbContext)
        {
            // With no ordering, if several non-deleted rows are flagged default, which one comes
            // back is left to the database.
            return dbContext.Currencies.Where(x => x.IsDefault && !x.IsDeleted).AsNoTracking().FirstOrDefault();
        }

        public static bool TryGetCurrencyExchangeRate(int currencyId, DateTime date, ErpDatabaseContainer dbContext, out decimal exchangeRateValue)
        {
            exchangeRateValue = 0;

            // A zero id fails at once, leaving the out value at 0.
            if (((int?)currencyId).IsNullOrZero())
                return false;

            // Requires a non-deleted default currency, read fresh from the given context rather
            // than from the static cache; the default currency always converts at rate 1.
            if (currencyId == GetDefaultCurrency(dbContext).Id)
            {
                exchangeRateValue = 1;
                return true;
            }

            // Takes the latest rate dated on or before the requested date; with rates on day 1 and
            // day 10 and a request for day 5, the day 1 rate is used.
            ExchangeRate exchangeRate = dbContext.ExchangeRates.Where(x => x.CurrencyId == currencyId && x.Date <= date && !x.IsDeleted).OrderByDescending(x => x.Date).FirstOrDefault();

            // No rate on or before the date gives false with the out value still 0.
            if (exchangeRate == null)
                return false;

            exchangeRateValue = exchangeRate.ExchangeRateValue;
            return true;
        }

        public static string GetCurrencySymbol(int currencyId)
        {
            // Yields null when the id is unknown or the currency is flagged deleted.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                return dbContext.Currencies.Where(x => x.Id == currencyId && !x.IsDeleted).Select(x => x.Symbol).FirstOrDefault();
        }

        /// <summary>
        /// A context is opened here only when none is supplied, and disposed after the lookup; a
        /// supplied context is left open for its caller.
        /// </summary>
        public static int GetCurrencyDecimals(int? currencyId = null, int? productId = null, int? productGroupId = null, ErpDatabaseContainer sourceDbContext = null)
        {
            if (sourceDbContext == null)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return _getCurrencyDecimals(currencyId, productId, productGroupId, dbContext);
            }
            else
                return _getCurrencyDecimals(currencyId, productId, productGroupId, sourceDbContext);
        }

        private static int _getCurrencyDecimals(int? currencyId, int? productId, int? productGroupId, ErpDatabaseContainer dbContext)
        {
            // Application setting used as the fallback when nothing more specific applies.
            var appConfigDecimalsNumber = AppSettings.GetValue<int>("ManufacturingInformations.DefaultPriceDecimalsNumber");

            // With no ids at all the setting wins; with only a currency id, the currency's own
            // value is used, falling back to the setting when it is null.
            if (currencyId.IsNullOrZero() && productId.IsNullOrZero() && productGroupId.IsNullOrZero())
                return appConfigDecimalsNumber;
            else if (!currencyId.IsNullOrZero() && productId.IsNullOrZero() && productGroupId.IsNullOrZero())
            {
                // An unknown currency id also yields null here, so it falls back to the setting
                // too.
                var currencyDecimals = dbContext.Currencies.Where(x => x.Id == currencyId).Select(x => x.PriceDecimalsNumber).FirstOrDefault();

                if (!currencyDecimals.HasValue)
                    return appConfigDecimalsNumber;
                else
                    return currencyDecimals.Value;
            }

            // From here a product or product group id is present; the group value starts at 0.
            var productGroupDecimals = 0;

            if (currencyId.IsNullOrZero())
            {
                // A product id takes precedence over a group id and resolves through the product's
                // group; an unknown id yields 0.
                if (productId.IsNullOrZero())
                    return dbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.PriceDecimalsNumber).FirstOrDefault();
                else
                    return dbContext.Products.Where(x => x.Id == productId).Select(x => x.ProductGroup.PriceDecimalsNumber).FirstOrDefault();
            }
            else
            {
                if (productId.IsNullOrZero())
                    productGroupDecimals = dbContext.ProductGroups.Where(x => x.Id == productGroupId).Select(x => x.PriceDecimalsNumber).FirstOrDefault();
                else
                    productGroupDecimals = dbContext.Products.Where(x => x.Id == productId).Select(x => x.ProductGroup.PriceDecimalsNumber).FirstOrDefault();
            }

            // Nullable, so a currency without its own value defers to the product group value.
            var currencyDecimalsNumber = dbContext.Currencies.Where(x => x.Id == currencyId).Select(x => x.PriceDecimalsNumber).FirstOrDefault();

            if (!currencyDecimalsNumber.HasValue)
                return productGroupDecimals;
            else
            {
                // The setting picks the larger of the two values, otherwise the smaller; with
                // currency 2 and group 4 that gives 4 or 2, and equal values give the same result
                // either way.
                if (AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseHigherPriceDecimalsNumbers"))
                {
                    if (currencyDecimalsNumber.Value <= productGroupDecimals)
                        return productGroupDecimals;
                    else
                        return currencyDecimalsNumber.Value;
                }
                else
                {
                    if (currencyDecimalsNumber.Value <= productGroupDecimals)
                        return currencyDecimalsNumber.Value;
                    else
                        return productGroupDecimals;
                }
            }
        }


        #region Table Info

        /// <summary>
        /// Gets the table metadata this entity represents.
        /// </summary>
        /// <value>The table.</value>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Lazy loading is turned off so only the table row itself is read; First throws if
                // no table row has the entity name Currency.
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "Currency").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            // Builds a new TableModel on each access; the cast yields null if Table is not an
            // ERP.Database.Table.
            get { return new TableModel(Table as ERP.Database.Table); }
        }

        #endregion

        // CONSTRUCTORS
        public CurrencyModel()
            : base()
        { }

        public CurrencyModel(int currencyId, ErpDatabaseContainer dbContext)
            : base(currencyId, dbContext)
        { }

        public CurrencyModel(int currencyId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(currencyId, dbContext, includes)
        { }

        /// <summary>
        /// A null argument is replaced by a fresh Currency, so Entity is never null after this
        /// constructor.
        /// </summary>
        public CurrencyModel(Currency entity = null)
            : base(entity ?? new Currency())
        { }


        #region OVERRIDES

        /// <summary>
        /// Returns the entity with the specified id from the database and optionally specify related entities to be included.
        /// </summary>
        /// <param name="id">The entity id.</param>
        /// <param name="defaultIncludes">The entities to include.</param>
        /// <returns>The first entity in the list of related entities.</returns>
        public override Currency GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call opens and disposes its own context; the entity is read detached, with the
            // requested navigation paths included first.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Currencies.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                var entity = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

                return entity;
            }
        }

        /// <summary>
        /// Returns a list of entities and optionally specifies related entities to be included.
        /// </summary>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="defaultIncludes">The entities to include.</param>
        /// <returns>A list of related entities.</returns>
        public override IEnumerable<Currency> GetEntities(System.Linq.Expressions.Expression<Func<Currency, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Currencies.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList materializes the results before the context is disposed, so enumerating
                // the returned sequence does not touch the database.
                var entities = query.Where(predicate).AsNoTracking().ToList().AsEnumerable();

                return entities;
            }
        }

        /// <summary>
        /// Saves the associated entity of this instance.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>
        /// The updated entity.
        /// </returns>
        public override Currency Save(ErpDatabaseContainer dbContext)
        {
            // New entities are added explicitly; an existing entity is only written if this
            // context already tracks it as changed.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.Currencies.Add(Entity);

            // Success means exactly one row was written; any other count, including extra pending
            // changes in the same context, gives null.
            if (dbContext.SaveChanges() == 1)
                return Entity;

            return null;
        }

        /// <summary>
        /// Deletes the associated entity of this instance.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <returns>
        /// Flag indicating whether the delete operation was successful.
        /// </returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes the entity.
        /// </summary>
        /// <param name="id">The entity's identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns>
        /// Flag indicating whether the delete operation was successful.
        /// </returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // True only when this method creates the context, so it disposes only the context it
            // opened and never one the caller passed in.
            var callerDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                callerDbContext = true;
            }

            // First throws when the id does not exist; the row is removed outright rather than
            // flagged as deleted.
            var entity = dbContext.Currencies.Where(x => x.Id == id).First();
            dbContext.Currencies.Remove(entity);

            var changes = dbContext.SaveChanges();

            if (callerDbContext)
                dbContext.Dispose();

            if (changes == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Converts a price from one currency to another.
        /// </summary>
        /// <param name="price">The price.</param>
        /// <param name="mainCurrencyId">The main currency's id.</param>
        /// <param name="alternativeCurrencyId">The alternative currency's id.</param>
        /// <param name="exchangeRateValue">The exchange rate value to use.</param>
        /// <returns>The price converted of zero, if an error ocurred.</returns>
        public static decimal ConvertPrice(decimal price, int mainCurrencyId, int alternativeCurrencyId, decimal? exchangeRateValue = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Both currencies are loaded with all their exchange rates; a missing id on either
                // side gives 0.
                var mainCurrency = dbContext.Currencies.Include("ExchangeRates").Where(x => x.Id == mainCurrencyId).AsNoTracking().FirstOrDefault();
                var alternativeCurrency = dbContext.Currencies.Include("ExchangeRates").Where(x => x.Id == alternativeCurrencyId).AsNoTracking().FirstOrDefault();

                if (mainCurrency == null || alternativeCurrency == null)
                    return 0;

                // Uses the main currency's most recent rate by date, with no date limit, or 0 when
                // it has none.
                var defaultCurrencyLastExchangeRate = mainCurrency.ExchangeRates.OrderByDescending(x => x.Date).Select(x => x.ExchangeRateValue).DefaultIfEmpty(0).FirstOrDefault();
                // A supplied non-zero rate overrides the alternative currency's most recent stored
                // rate.
                var selectedCurrencyExchangeRateValue = !exchangeRateValue.IsNullOrZero() ? exchangeRateValue.Value : alternativeCurrency.ExchangeRates.OrderByDescending(x => x.Date).Select(x => x.ExchangeRateValue).DefaultIfEmpty(0).FirstOrDefault();

                // Guards the division below; a main currency without rates converts everything to
                // 0.
                if (defaultCurrencyLastExchangeRate == 0)
                    return 0;

                // The price is divided by the main rate and multiplied by the target rate; a price
                // of 100 with a main rate of 2 and a target rate of 5 gives 100 / 2 * 5 = 250.
                return (price / defaultCurrencyLastExchangeRate) * selectedCurrencyExchangeRateValue;
            }
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>Flag indicating the validity of this model.</returns>
        public override bool Validate()
        {
            // Assigns the currency validator on first use before deferring to the base validation.
            if (Validator == null)
                Validator = new CurrencyValidator();

            return base.Validate();
        }

        #endregion
    }
}
