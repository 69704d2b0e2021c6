/*
 * Wraps a SalesOrderRowPrice entity for persistence and validation through ErpDatabaseContainer.
 * It also exposes display values: the name of the user behind the price, a time-display setting,
 * and the number of price decimals taken from the order row's currency and product. Reads use
 * short-lived contexts and return untracked entities. Save uses the caller's context. Delete marks
 * the row IsDeleted instead of removing it, and it disposes a context only when it created that
 * context itself.
 */
namespace ERP.Core.Models
{
    #region usings

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    using Database;
    using Database.Authentication;
    using Domain;
    using Domain.Components;
    using Domain.Helpers;
    using ERP.Core.Properties;

    using FluentValidation;

    using System.Data.Entity;
    using System.Windows;
    using System.Windows.Controls;

    using PdfSharp.Pdf;

    #endregion usings

    public class SalesOrderRowPriceModel : BaseModel<SalesOrderRowPrice, IGenericTable<ITableField>>
    {
        #region properties

        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Tries the authentication entity for UserId first. If there is none, it falls back to the
        /// user record's Username, and to an empty string when that user is also missing.
        /// </summary>
        public string UserName
        {
            get
            {
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(this.Entity.UserId);
                if (authenticationEntity == null)
                {
                    var user = SessionHandler.GetUser(this.Entity.UserId);
                    return user == null ? "" : user.Username;
                }
                return new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
            }
        }

        /// <summary>
        /// Reads the application setting on every access; nothing is cached here.
        /// </summary>
        public bool ShowTime
        {
            get
            {
                return AppSettings.GetValue<bool>("Advanced.Orders.ShouldUpdatePriceHistoryByTime");
            }
        }

        /// <summary>
        /// Opens a context on each read and passes it as sourceDbContext, so the currency lookup
        /// can reuse it.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var salesOrderRow = dbContext.SalesOrderRows.Where(x => x.Id == this.Entity.SalesOrderRowId).FirstOrDefault();

                    // If the sales order row is missing, this falls back to the default currency's
                    // Id and product 0. A row with a null CurrencyId also takes the default
                    // currency.
                    return CurrencyModel.GetCurrencyDecimals(salesOrderRow?.CurrencyId ?? CurrencyModel.GetDefaultCurrency().Id, salesOrderRow?.ProductId ?? 0, sourceDbContext: dbContext);
                }
            }
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (this._table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        // First throws if no Tables row is named "SalesOrderRowPrice". Lazy
                        // loading is off because the context is disposed before the cached row is
                        // used.
                        this._table = dbContext.Tables.Where(x => x.EntityName == "SalesOrderRowPrice").First();
                    }
                }

                return this._table;
            }
        }

        #endregion properties

        #region constructors

        public SalesOrderRowPriceModel() : base() { }

        public SalesOrderRowPriceModel(int SalesOrderRowPriceId, ErpDatabaseContainer dbContext) : base(SalesOrderRowPriceId, dbContext) { }

        public SalesOrderRowPriceModel(int SalesOrderRowPriceId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(SalesOrderRowPriceId, dbContext, defaultIncludes) { }

        /// <summary>
        /// A null argument becomes a new SalesOrderRowPrice, so Entity is set.
        /// </summary>
        public SalesOrderRowPriceModel(SalesOrderRowPrice entity = null) : base(entity ?? new SalesOrderRowPrice()) { }

        #endregion constructors

        #region methods

        public override SalesOrderRowPrice GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.SalesOrderRowPrices.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        result = result.Include(include);
                }

                // Null when the id is not found. The entity is untracked, so it can be used after
                // the context is disposed.
                var first = result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

                return first;
            }
        }

        public override IEnumerable<SalesOrderRowPrice> GetEntities(Expression<Func<SalesOrderRowPrice, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = dbContext.SalesOrderRowPrices.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                        result = result.Include(include);
                }

                // ToList runs the query before the context is disposed.
                var first = result.Where(predicate).AsNoTracking().ToList();

                return first;
            }
        }

        public override SalesOrderRowPrice Save(ErpDatabaseContainer dbContext)
        {
            // Entities this context does not track, such as those returned by GetEntity, are Added
            // and inserted as new rows.
            if (dbContext.Entry(this.Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SalesOrderRowPrices.Add(this.Entity);
            }

            int numberSaved = dbContext.SaveChanges();

            // Any count other than 1 returns null, for example 0 when nothing changed, even though
            // the changes were already saved.
            if (numberSaved == 1)
                return this.Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Whether the context was created here decides if it is disposed afterwards.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var shouldDisposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDisposeContext = true;
            }

            // First throws when no row has this id.
            var entity = dbContext.SalesOrderRowPrices.Where(x => x.Id == id).First();
            // A soft delete: the row stays in the table with IsDeleted set, and SaveChanges
            // returns 1 when only this flag changed.
            entity.IsDeleted = true;

            var numberSaved = dbContext.SaveChanges();

            if (shouldDisposeContext)
                dbContext.Dispose();

            if (numberSaved == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is created once and then reused.
            if (this.Validator == null)
                this.Validator = new SalesOrderRowPriceValidator();

            return base.Validate();
        }

        #endregion methods
    }
}
