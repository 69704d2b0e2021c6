/*
 * Wraps a sheets catalog row format entity for editing, lookup and persistence. The Price,
 * Discount and NetPrice setters keep NetPrice equal to Price minus Discount and raise change
 * notifications, while AmountVa derives value added from NetPrice and the parent row's paper
 * costs. Table metadata and decimal counts are read through short-lived contexts opened from the
 * selected connection string, with the table and the parsed decimals cached per instance. Reads
 * return untracked entities; Save works on the caller's context and Delete on the caller's or its
 * own, each reporting success only when exactly one row changes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SheetsCatalogRowFormatModel : BaseModel<SheetsCatalogRowFormat, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Filled on the first Table read and kept for the life of this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Null until ParsedPriceDecimalsNumber first runs; afterwards that value is returned
        /// without querying again, even if the customer changes.
        /// </summary>
        private int? _parsedPriceDecimalsNumber;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off so the cached Table does not try to load
                        // navigation properties through this context after it is disposed; First
                        // throws if no table row has EntityName SheetsCatalogRowFormat.
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables
                            .Where(x => x.EntityName == "SheetsCatalogRowFormat")
                            .First();
                    }
                }

                return _table;
            }
        }

        public decimal RebateCost { get { return Entity.RebateCost; } set { Entity.RebateCost = value; NotifyPropertyChanged(); } }
        public decimal Price
        {
            get { return Entity.Price; }
            set
            {
                Entity.Price = value;
                // NetPrice is Price minus Discount, rounded to 7 places with midpoints away from
                // zero: Price 10.5 and Discount 0.25 give 10.25.
                Entity.NetPrice = decimal.Round(Entity.Price - Entity.Discount, 7, MidpointRounding.AwayFromZero);
                NotifyPropertyChanged(); NotifyPropertyChanged("NetPrice");
            }
        }
        public decimal Discount
        {
            get { return Entity.Discount; }
            set
            {
                Entity.Discount = value;
                Entity.NetPrice = decimal.Round(Entity.Price - Entity.Discount, 7, MidpointRounding.AwayFromZero);
                NotifyPropertyChanged(); NotifyPropertyChanged("NetPrice");
            }
        }
        public decimal NetPrice
        {
            get { return Entity.NetPrice; }
            set
            {
                Entity.NetPrice = value;
                // Setting NetPrice keeps Discount and rebuilds Price instead: with Discount 2, a
                // NetPrice of 12 makes Price 14. Only this setter notifies AmountVa.
                Entity.Price = decimal.Round(Entity.NetPrice + Entity.Discount, 7, MidpointRounding.AwayFromZero);
                NotifyPropertyChanged(); NotifyPropertyChanged("Price"); NotifyPropertyChanged("AmountVa");
            }
        }
        /// <summary>
        /// Value added: net price minus the row's paper cost and its other paper cost, each
        /// counted as zero when the row is not loaded. Net 12, paper 5, other 1 gives 6. Price and
        /// Discount setters change NetPrice without notifying this property.
        /// </summary>
        public decimal AmountVa => Entity.NetPrice - (Entity.SheetsCatalogRow?.PaperCost ?? decimal.Zero) - (Entity.SheetsCatalogRow?.OtherPaperCost ?? decimal.Zero);

        /// <summary>
        /// Queried on every read, without caching: the PriceDecimalsNumber of the first non-deleted
        /// product group whose material has the finished-good product type, or 0 when none exists.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int finishedGood = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;

                    return
                        dbContext.ProductGroups
                        .Where(x => !x.IsDeleted && x.Material.ProductTypeId == finishedGood)
                        .Select(x => x.PriceDecimalsNumber)
                        .FirstOrDefault();
                }
            }
        }

        public int ParsedPriceDecimalsNumber
        {
            get
            {
                if (!_parsedPriceDecimalsNumber.HasValue)
                {
                    using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        int finishedGood = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                        // priceDecimalsNumber receives the Id of the first non-deleted
                        // finished-good product group, or 0 when none matches, and goes to
                        // GetCurrencyDecimals as productGroupId.
                        int priceDecimalsNumber =
                            dbContext.ProductGroups
                            .Where(x => !x.IsDeleted && x.Material.ProductTypeId == finishedGood)
                            .Select(x => x.Id)
                            .FirstOrDefault();
                        // Needs Entity.SheetsCatalogRow and its SheetsCatalog loaded; an unknown
                        // customer, or one without a currency, yields currency Id 0.
                        int currencyId = dbContext.Customers.Where(x => x.Id == this.Entity.SheetsCatalogRow.SheetsCatalog.CustomerId).Select(x => x.CurrencyId).FirstOrDefault().GetValueOrDefault();

                        _parsedPriceDecimalsNumber = CurrencyModel.GetCurrencyDecimals(currencyId, productGroupId: priceDecimalsNumber, sourceDbContext: dbContext);
                    }
                }

                return _parsedPriceDecimalsNumber.Value;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read from the cached Table.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as ERP.Database.Table);

        public SheetsCatalogRowFormatModel() : base() { }

        public SheetsCatalogRowFormatModel(int sheetsCatalogRowFormatId, ERP.Database.ErpDatabaseContainer dbContext)
            : base(sheetsCatalogRowFormatId, dbContext) { }

        public SheetsCatalogRowFormatModel(int sheetsCatalogRowFormatId, ERP.Database.ErpDatabaseContainer dbContext, List<string> includes)
            : base(sheetsCatalogRowFormatId, dbContext, includes) { }

        /// <summary>
        /// A null argument gets a fresh, empty SheetsCatalogRowFormat, so Entity is set to an
        /// instance after this constructor.
        /// </summary>
        public SheetsCatalogRowFormatModel(ERP.Database.SheetsCatalogRowFormat entity = null)
            : base(entity ?? new ERP.Database.SheetsCatalogRowFormat())
        { }

        public override ERP.Database.SheetsCatalogRowFormat GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each path in defaultIncludes adds one Include; the untracked result is null when
                // no row has this id.
                IQueryable<ERP.Database.SheetsCatalogRowFormat> sheetsCatalogRowFormat = dbContext.SheetsCatalogRowFormats;
                if (defaultIncludes != null)
                {
                    foreach (string includeEntityName in defaultIncludes)
                    {
                        sheetsCatalogRowFormat = sheetsCatalogRowFormat.Include(includeEntityName);
                    }
                }

                return sheetsCatalogRowFormat.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <inheritdoc />
        public override IEnumerable<ERP.Database.SheetsCatalogRowFormat> GetEntities(System.Linq.Expressions.Expression<Func<ERP.Database.SheetsCatalogRowFormat, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ERP.Database.ErpDatabaseContainer dbContext = new ERP.Database.ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ERP.Database.SheetsCatalogRowFormat> sheetsCatalogRowFormat = dbContext.SheetsCatalogRowFormats;
                if (defaultIncludes != null)
                {
                    foreach (string includeEntityName in defaultIncludes)
                    {
                        sheetsCatalogRowFormat = sheetsCatalogRowFormat.Include(includeEntityName);
                    }
                }

                // ToList runs the query before the context is disposed at the end of the using
                // block; returning the query itself would defer it past disposal.
                return sheetsCatalogRowFormat.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <inheritdoc />
        public override ERP.Database.SheetsCatalogRowFormat Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added so SaveChanges inserts it; an entity already tracked by
            // this context is saved through its recorded changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SheetsCatalogRowFormats.Add(Entity);
            }

            int affectedRowsNumber = dbContext.SaveChanges();

            // The count covers every change pending in dbContext, so any other pending change
            // makes it differ from 1 and the method return null.
            if (affectedRowsNumber == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        /// <inheritdoc />
        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        /// <inheritdoc />
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method owns the context, so only a context it created is
            // disposed and a caller's stays open.
            bool dbContextCreated = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dbContextCreated = true;
            }

            // First throws when no row has this id.
            SheetsCatalogRowFormat sheetsCatalogRowFormat = dbContext.SheetsCatalogRowFormats.Where(x => x.Id == id).First();
            dbContext.SheetsCatalogRowFormats.Remove(sheetsCatalogRowFormat);

            int affectedRowsNumber = dbContext.SaveChanges();

            if (dbContextCreated)
            {
                dbContext.Dispose();
            }

            // True only when SaveChanges reports exactly one affected row.
            if (affectedRowsNumber == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <inheritdoc />
        public override bool Validate()
        {
            // The validator is created on the first call and reused afterwards.
            if (Validator == null) Validator = new SheetsCatalogRowFormatValidator();
            return base.Validate();
        }
    }
}
