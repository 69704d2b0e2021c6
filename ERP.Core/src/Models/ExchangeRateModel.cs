using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    /// <summary>
    /// The ModelBase of the ExchangeRate entity.
    /// </summary>
    /// <seealso cref="ERP.Domain.BaseModel{ERP.Database.ExchangeRate}" />
    public class ExchangeRateModel : BaseModel<ExchangeRate, IGenericTable<ITableField>>
    {
        // FIELDS
        private Currency _defaultCurrency;

        /// <summary>
        /// Gets the default currency.
        /// </summary>
        /// <value>
        /// The default currency.
        /// </value>
        public Currency DefaultCurrency
        {
            get
            {
                // When the rate's own currency is the default one it is returned directly, with no
                // database call and nothing cached.
                if (Entity.Currency.IsDefault)
                    return Entity.Currency;

                // The cached value is reused for the life of this instance, so a default currency
                // changed later is not seen here.
                if (_defaultCurrency != null)
                    return _defaultCurrency;

                // A short-lived context is opened just for this lookup, and the currency it
                // returns is detached once the context is disposed.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    _defaultCurrency = dbContext.Currencies.Where(x => x.IsDefault && !x.IsDeleted).FirstOrDefault();

                return _defaultCurrency;
            }
        }

        /// <summary>
        /// Gets or sets the exchange rate.
        /// </summary>
        /// <value>
        /// The exchange rate.
        /// </value>
        public decimal ExchangeRateValue
        {
            get { return Entity.ExchangeRateValue; }
            set
            {
                Entity.ExchangeRateValue = value;

                // Both properties are raised because the reversed value is derived from this one.
                NotifyPropertyChanged(nameof(AlternativeExchangeRateValue));
                NotifyPropertyChanged(nameof(ExchangeRateValue));
            }
        }

        /// <summary>
        /// Gets or sets the exchange rate, reversed.
        /// </summary>
        /// <value>
        /// The exchange rate, reversed.
        /// </value>
        public decimal AlternativeExchangeRateValue
        {
            // This throws DivideByZeroException while the rate is zero, for example on a new
            // entity. The result is rounded to 15 decimals, so a rate of 3 reads back as
            // 0.333333333333333.
            get { return Math.Round(1 / Entity.ExchangeRateValue, 15); }
            set
            {
                // A zero value throws here. Going through ExchangeRateValue stores the reciprocal
                // and raises the same notifications, and the round trip can lose precision:
                // entering 3 stores 0.333333333333333, which reads back as 3.000000000000003.
                ExchangeRateValue = Math.Round(1 / value, 15);

                NotifyPropertyChanged(nameof(AlternativeExchangeRateValue));
                NotifyPropertyChanged(nameof(ExchangeRateValue));
            }
        }

        /// <summary>
        /// Create a new <see cref="ExchangeRateModel"/>.
        /// </summary>
        public ExchangeRateModel()
            : base()
        { }

        /// <summary>
        /// Create a new <see cref="ExchangeRateModel"/> with the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public ExchangeRateModel(ExchangeRate entity = null)
            : base(entity ?? new ExchangeRate())
        { }


        #region OVERRIDES

        /// <summary>
        /// Returns the entity with the specified id from the database and optionally specify related entities to be included.
        /// </summary>
        /// <param name="id">The entity id.</param>
        /// <param name="defaultIncludes">The entities to include.</param>
        /// <returns>
        /// The first entity in the list of related entities.
        /// </returns>
        public override ExchangeRate GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each read opens and disposes its own context, so the entity comes back untracked and
            // its navigation properties can only be used when they were included.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ExchangeRates.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // Returns null when no row has this id.
                var entity = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

                return entity;
            }
        }

        /// <summary>
        /// Returns a list of entities and optionally specifies related entities to be included.
        /// </summary>
        /// <param name="predicate">A function to test each element for a condition.</param>
        /// <param name="defaultIncludes">The entities to include.</param>
        /// <returns>
        /// A list of related entities.
        /// </returns>
        public override IEnumerable<ExchangeRate> GetEntities(System.Linq.Expressions.Expression<Func<ExchangeRate, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ExchangeRates.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // ToList runs the query before the context is disposed, so the caller gets a
                // materialized list.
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
        public override ExchangeRate Save(ErpDatabaseContainer dbContext)
        {
            // A new entity is added whether the context tracks it as Added or not yet at all.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Added || Entity.IsNew)
                dbContext.ExchangeRates.Add(Entity);

            // Success means exactly one row changed. When related rows are written in the same
            // call the count is higher and null is returned even though the data was saved.
            if (dbContext.SaveChanges() == 1)
            {
                return Entity;
            }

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
            // The entity is deleted by id in whichever context is given, not by the instance held
            // by this model.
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
            var callerDbContext = false;

            // The method disposes only a context it created itself; a context passed in by the
            // caller stays open.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                callerDbContext = true;
            }

            // First throws InvalidOperationException when the id does not exist. The row is
            // removed physically, with no IsDeleted flag set.
            var entity = dbContext.ExchangeRates.Where(x => x.Id == id).First();
            dbContext.ExchangeRates.Remove(entity);

            var changes = dbContext.SaveChanges();

            // If SaveChanges throws, the method exits before this line, so a context created here
            // is not disposed.
            if (callerDbContext)
                dbContext.Dispose();

            if (changes == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>
        /// Flag indicating the validity of the model.
        /// </returns>
        public override bool Validate()
        {
            // The validator is created lazily, so one assigned beforehand takes precedence.
            if (Validator == null)
                Validator = new ExchangeRateValidator();

            return base.Validate();
        }

        #endregion
    }


    public class ExchangeRateValidator : FluentValidation.AbstractValidator<BaseModel<ExchangeRate, IGenericTable<ITableField>>>
    {
        public ExchangeRateValidator()
        {
            // A currency is required; zero counts as unset.
            RuleFor(ExchangeRate => ExchangeRate.Entity.CurrencyId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Default.Properties.Currency.Label"));
            RuleFor(ExchangeRate => ExchangeRate.Entity.Date).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Date.Label"));
            // The rate must fit in at most 25 significant digits with at most 15 decimals, the
            // same scale used for the reversed rate. The false argument means trailing zeros are
            // counted toward the scale.
            RuleFor(ExchangeRate => ExchangeRate.Entity.ExchangeRateValue).NotNull().ScalePrecision(15, 25, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.ExchangeRate.Label"));
        }
    }
}
