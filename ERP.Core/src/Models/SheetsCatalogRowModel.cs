/*
 * Wraps one SheetsCatalogRow entity for editing and saving. Setting a price field keeps Price,
 * Discount and NetPrice in step, and setting a cost field raises change notifications for the
 * values derived from it. Setting QualityId recomputes costs through SheetsCatalogRowHelper. Each
 * lookup property opens its own short-lived ErpDatabaseContainer on the selected connection
 * string. Table, Quality and ParsedPriceDecimalsNumber keep their first result in private fields,
 * while the other lookups query again on every read. The persistence overrides use the context
 * passed in, or create one and dispose it themselves, and Validate installs its validator on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using ERP.Core.Helpers;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Binds the catalog row entity to the generic table description of the SheetsCatalogRow
    /// entity, which BaseModel exposes through Table.
    /// </summary>
    public class SheetsCatalogRowModel : BaseModel<SheetsCatalogRow, IGenericTable<ITableField>>
    {
        #region Private Fields *****************************************************************

        /// <summary>
        /// Filled on the first read of Table and never reset, so every later read returns the same
        /// table object.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Filled lazily by the Quality getter; the QualityId setter clears it so that the next
        /// read loads the newly chosen quality.
        /// </summary>
        private Quality _quality;
        /// <summary>
        /// Nullable so that "not computed yet" can be told apart from a real result of 0 decimals.
        /// </summary>
        private int? _parsedPriceDecimalsNumber;

        #endregion

        #region Public Properties **************************************************************

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the table is used after this context
                        // is disposed, where lazy navigation loads could not run.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException when no table row has EntityName
                        // equal to the entity's type name.
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(SheetsCatalogRow)).First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read; the as cast passes null when Table is not a
        /// Database.Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Database.Table);

        public Quality Quality
        {
            get
            {
                // A QualityId of 0 means no quality, so the getter returns null without a query. A
                // quality that is not found stays null, so the query runs again on the next read.
                if (_quality == null
                    && !((int?)Entity.QualityId).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _quality = dbContext.Qualities.Where(x => x.Id == Entity.QualityId).FirstOrDefault();
                    }
                }

                return _quality;
            }
        }

        public string QualityCode => Quality?.Code;
        public string QualityDescription => Quality?.Description;
        /// <summary>
        /// Returns the quality code only when it contains "x" in any letter case, otherwise null.
        /// It returns an empty string when there is no QualityId. For example, code "BC-X" is
        /// returned and code "BC" gives null. Each read queries the database and does not use
        /// _quality.
        /// </summary>
        public string CommercialQualityCode
        {
            get
            {
                if (!((int?)Entity.QualityId).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Qualities.Where(x => x.Id == Entity.QualityId
                                                           && x.Code.ToLower().Contains("x")).FirstOrDefault()?.Code;
                    }
                }

                return string.Empty;

            }
        }

        /// <summary>
        /// Queries the quality afresh instead of using _quality and wraps it in a QualityModel to
        /// get FullName. Returns an empty string when there is no QualityId or no matching row.
        /// </summary>
        public string QualityFullName
        {
            get
            {
                if (!((int?)Entity.QualityId).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var quality = dbContext.Qualities.Where(x => x.Id == Entity.QualityId).FirstOrDefault();

                        if (quality != null)
                        {
                            var qualityModel = new QualityModel(quality);
                            return qualityModel.FullName;
                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// A new SheetsCatalogModel is built on every read from the entity's SheetsCatalog
        /// navigation.
        /// </summary>
        public SheetsCatalogModel SheetsCatalogModel
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return new SheetsCatalogModel(Entity.SheetsCatalog);
                }
            }
        }

        /// <summary>
        /// Reads PriceDecimalsNumber from the first product group that is not deleted and whose
        /// material has the finished-good product type. There is no ordering, and it gives 0 when
        /// no group matches. It is not cached.
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int finishedGood = ProductGroupProductTypes.FinishedGood;

                    int priceDecimalsNumber = databaseContext.ProductGroups.Where(x => x.IsDeleted == false && x.Material.ProductTypeId == finishedGood).Select(x => x.PriceDecimalsNumber).FirstOrDefault();

                    return priceDecimalsNumber;
                }
            }
        }

        /// <summary>
        /// Computed once and then served from _parsedPriceDecimalsNumber. It finds the
        /// finished-good product group id and the CurrencyId of the catalog's customer, held here
        /// in customerId. GetValueOrDefault turns a missing customer or currency into 0. Both ids
        /// go to CurrencyModel.GetCurrencyDecimals together with the open context.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                if (!_parsedPriceDecimalsNumber.HasValue)
                {
                    using(var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var finishedGood = ProductGroupProductTypes.FinishedGood;

                        int productGroupId = databaseContext.ProductGroups.Where(x => x.IsDeleted == false && x.Material.ProductTypeId == finishedGood).Select(x => x.Id).FirstOrDefault();
                        int customerId = databaseContext.Customers.Where(x => x.Id == Entity.SheetsCatalog.CustomerId).Select(x => x.CurrencyId).FirstOrDefault().GetValueOrDefault();

                        _parsedPriceDecimalsNumber = CurrencyModel.GetCurrencyDecimals(currencyId: customerId, productGroupId: productGroupId, sourceDbContext: databaseContext);
                    }
                }

                return _parsedPriceDecimalsNumber.Value;
            }
        }

        /// <summary>
        /// Same finished-good product group lookup as PriceDecimalsNumber, but reads that group's
        /// DecimalsNumber column, again on every access.
        /// </summary>
        public int DecimalsNumber
        {
            get
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int finishedGood = ProductGroupProductTypes.FinishedGood;

                    var decimalsNumber = databaseContext.ProductGroups.Where(x => x.IsDeleted == false && x.Material.ProductTypeId == finishedGood).Select(x => x.DecimalsNumber).FirstOrDefault();
                    return decimalsNumber;
                }
            }
        }

        public decimal RebateCost
        {
            get { return Entity.RebateCost; }
            set
            {
                Entity.RebateCost = value;
                NotifyPropertyChanged(nameof(RebateCost));
            }
        }

        /// <summary>
        /// Setting Price recomputes NetPrice as Price minus Discount, rounded to 7 decimals with
        /// midpoint away from zero. For example, Price 10.50 with Discount 1.25 stores NetPrice
        /// 9.25.
        /// </summary>
        public decimal Price
        {
            get { return Entity.Price; }
            set
            {
                Entity.Price = value;
                Entity.NetPrice = decimal.Round((Entity.Price - Entity.Discount), 7, System.MidpointRounding.AwayFromZero);
                NotifyPropertyChanged(nameof(Price));
                NotifyPropertyChanged(nameof(NetPrice));
            }
        }

        /// <summary>
        /// Setting Discount recomputes NetPrice in the same way as the Price setter, so Price stays
        /// fixed and NetPrice absorbs the change.
        /// </summary>
        public decimal Discount
        {
            get { return Entity.Discount; }
            set
            {
                Entity.Discount = value;
                Entity.NetPrice = decimal.Round((Entity.Price - Entity.Discount), 7, System.MidpointRounding.AwayFromZero);
                NotifyPropertyChanged(nameof(Discount));
                NotifyPropertyChanged(nameof(NetPrice));
            }
        }

        /// <summary>
        /// The inverse of the Price setter: Discount stays fixed and Price becomes NetPrice plus
        /// Discount. For example, NetPrice 9.25 with Discount 1.25 stores Price 10.50. AmountVa is
        /// notified because it subtracts costs from NetPrice.
        /// </summary>
        public decimal NetPrice
        {
            get { return Entity.NetPrice; }
            set
            {
                Entity.NetPrice = value;
                Entity.Price = decimal.Round((Entity.NetPrice  + Entity.Discount), 7, System.MidpointRounding.AwayFromZero);

                NotifyPropertyChanged(nameof(NetPrice));
                NotifyPropertyChanged(nameof(Price));
                NotifyPropertyChanged(nameof(AmountVa));
            }
        }

        /// <summary>
        /// TotalPaperCost = PaperCost + OtherPaperCost
        /// </summary>
        public decimal TotalPaperCost => PaperCost + OtherPaperCost;

        /// <summary>
        /// TotalPaperCost is notified as well, because it adds this value to OtherPaperCost.
        /// </summary>
        public decimal PaperCost
        {
            get { return Entity.PaperCost; }
            set
            {
                Entity.PaperCost = value;

                NotifyPropertyChanged(nameof(PaperCost));
                NotifyPropertyChanged(nameof(TotalPaperCost));
            }
        }

        public decimal OtherPaperCost
        {
            get { return Entity.OtherPaperCost; }
            set
            {
                Entity.OtherPaperCost = value;

                NotifyPropertyChanged(nameof(OtherPaperCost));
                NotifyPropertyChanged(nameof(TotalPaperCost));
            }
        }

        public decimal AmountVa
        {
            // Computed from the entity fields as NetPrice - PaperCost - OtherPaperCost, that is
            // NetPrice minus TotalPaperCost. For example, 9.25 - 4.00 - 0.50 gives 4.75.
            get { return Entity.NetPrice - Entity.PaperCost - Entity.OtherPaperCost; }
        }

        /// <summary>
        /// Delegates to QualityHelper with the cached Quality, which is null when QualityId is 0.
        /// </summary>
        public decimal Grammage
        {
            get
            {
                return QualityHelper.GetGrammage(Quality);
            }
        }

        public decimal? Ect
        {
            get
            {
                return QualityHelper.GetEct(Quality);
            }
        }

        /// <summary>
        /// Lists the paper codes of the row's quality only when Quality.FluteId is set. The order
        /// is outerliner, flute 1, innerliner 1, flute 2, innerliner 2, flute 3, innerliner 3, then
        /// the flute definition code. Each code is followed by two spaces. For example, codes "K"
        /// and "T" give "K  T  " followed by a newline.
        /// </summary>
        public string ConcatPaperCodeProductionQuality
        {
            get
            {
                var qualityCodeStringBuilder1 = new StringBuilder();
                var qualityCodeStringBuilder2 = new StringBuilder();

                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (Quality.FluteId != null)
                    {
                        // Each lookup in this block uses First, so a referenced id with no
                        // matching row throws InvalidOperationException.
                        var fluteDefinition = dbContext.FluteDefinitions.Where(x => x.Id == this.Quality.FluteId).AsNoTracking().First();

                        if (Quality.OuterlinerId != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.OuterlinerId).AsNoTracking().First();
                            // Padding to the code's own length plus 2 appends exactly two spaces,
                            // whatever the length of the code.
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }
                        if (Quality.Flute1Id != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.Flute1Id).AsNoTracking().First();
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }
                        if (Quality.Innerliner1Id != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.Innerliner1Id).AsNoTracking().First();
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }
                        if (Quality.Flute2Id != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.Flute2Id).AsNoTracking().First();
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }
                        if (Quality.Innerliner2Id != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.Innerliner2Id).AsNoTracking().First();
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }
                        if (Quality.Flute3Id != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.Flute3Id).AsNoTracking().First();
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }
                        if (Quality.Innerliner3Id != null)
                        {
                            var paperCode = dbContext.PaperTypes.Where(x => x.Id == Quality.Innerliner3Id).AsNoTracking().First();
                            qualityCodeStringBuilder1.Append(paperCode.Code.PadRight(paperCode.Code.Length + 2));
                        }

                        // Reads the FluteDefinition navigation on the cached Quality and appends
                        // its code only when that navigation is not null.
                        if (Quality.FluteDefinition != null)
                        {
                            qualityCodeStringBuilder1.Append(Quality.FluteDefinition.Code.PadRight(Quality.FluteDefinition.Code.Length + 2));
                        }
                    }

                    var productionQualityCode = new StringBuilder();
                    // AppendLine adds Environment.NewLine after the joined codes, so the returned
                    // text always ends with a line break, even when it holds no codes.
                    productionQualityCode.AppendLine(qualityCodeStringBuilder1.ToString());

                    return productionQualityCode.ToString();
                }
            }
        }

        /// <summary>
        /// Stores the id. A nonzero id clears the cached quality, loads the quality if it is not
        /// deleted (null otherwise) and calls SheetsCatalogRowHelper.CalculateCosts. That call
        /// receives the entity, plus the catalog's CustomerId and CostId read through
        /// SheetsCatalogModel. Setting 0 skips the reload and the cost calculation but still raises
        /// every notification below.
        /// </summary>
        public int QualityId
        {
            get { return Entity.QualityId; }
            set
            {
                Entity.QualityId = value;

                if (!((int?)value).IsNullOrZero())
                {
                    _quality = null;

                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {

                        var quality = databaseContext.Qualities.Where(x => x.IsDeleted == false
                                                                &&
                                                                x.Id == value).FirstOrDefault();

                        SheetsCatalogRowHelper.CalculateCosts(databaseContext, quality, Entity, SheetsCatalogModel.Entity.CustomerId, this.SheetsCatalogModel.Entity.CostId);
                    }
                }

                NotifyPropertyChanged(nameof(QualityId));
                // These notifications follow because CalculateCosts receives Entity and can change
                // the values behind these properties.
                NotifyPropertyChanged(nameof(PaperCost));
                NotifyPropertyChanged(nameof(OtherPaperCost));
                NotifyPropertyChanged(nameof(Price));
                NotifyPropertyChanged(nameof(AmountVa));
            }
        }

        /// <summary>
        /// Can be set only from code in the same assembly.
        /// </summary>
        public bool IsInternal { get; internal set; }

        /// <summary>
        /// Drops soft-deleted formats and builds a new list on every read, so adding to the
        /// returned list does not change the entity.
        /// </summary>
        public List<SheetsCatalogRowFormat> SheetsCatalogRowFormats => Entity.SheetsCatalogRowFormats.Where(x => x.IsDeleted == false).ToList();

        /// <summary>
        /// Wraps each non-deleted format in its own model; a new set of model objects is built on
        /// every read.
        /// </summary>
        public List<SheetsCatalogRowFormatModel> SheetsCatalogRowFormatModels => SheetsCatalogRowFormats.Select(x => new SheetsCatalogRowFormatModel(x)).ToList();

        #endregion

        #region Constructors *******************************************************************

        public SheetsCatalogRowModel() : base()
        { 
        
        }

        public SheetsCatalogRowModel(int sheetsCatalogRowId, ErpDatabaseContainer dbContext) : base(sheetsCatalogRowId, dbContext)
        { }

        public SheetsCatalogRowModel(int sheetsCatalogRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(sheetsCatalogRowId, dbContext, includes)
        { }
        
        /// <summary>
        /// A null argument is replaced by a new SheetsCatalogRow, so this constructor never leaves
        /// the model without an entity.
        /// </summary>
        public SheetsCatalogRowModel(SheetsCatalogRow entity = null) : base(entity ?? (new SheetsCatalogRow()))
        { }

        #endregion

        #region Public Methods *****************************************************************

        /// <summary>
        /// Applies each include path by name and then loads the row without change tracking. The
        /// returned entity is detached once the context is disposed, and the result is null when no
        /// row has the id.
        /// </summary>
        public override SheetsCatalogRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SheetsCatalogRow> objectSet = dbContext.SheetsCatalogRows;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        objectSet = objectSet.Include(include);
                    }
                }

                return objectSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<SheetsCatalogRow> GetEntities(System.Linq.Expressions.Expression<Func<SheetsCatalogRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SheetsCatalogRow> objectSet = dbContext.SheetsCatalogRows;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        objectSet = objectSet.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed, so the caller can
                // enumerate the result afterwards.
                return objectSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// A detached entity is added as a new row. An entity the given context already tracks is
        /// saved with whatever changes the context holds.
        /// </summary>
        public override SheetsCatalogRow Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.SheetsCatalogRows.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (result > 0)
            {
                // Returns the saved entity, with any key the database assigned. A zero count,
                // meaning nothing was written, gives null instead.
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Loads the row with its formats, removes each format and then the row, and writes
        /// everything in one SaveChanges call. First throws when the id does not exist. The context
        /// is disposed only when this method created it.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool mustDisposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                mustDisposeDbContext = true;
            }

            var sheetsCatalogRow = dbContext.SheetsCatalogRows.Include("SheetsCatalogRowFormats")
                .Where(x => x.Id == id).First();

            foreach (var sheetsCatalogRowFormatLocal in sheetsCatalogRow.SheetsCatalogRowFormats)
            {
                dbContext.SheetsCatalogRowFormats.Remove(sheetsCatalogRowFormatLocal);
            }

            dbContext.SheetsCatalogRows.Remove(sheetsCatalogRow);

            var result = dbContext.SaveChanges();

            if (mustDisposeDbContext)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (result > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public override SheetsCatalogRow Duplicate(ErpDatabaseContainer dbContext)
        {
            return Duplicate(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// Loads the row and its formats without tracking and resets every Id to 0. Saving the
        /// returned graph through Add therefore inserts new rows rather than updating the source
        /// rows. Nothing is saved here.
        /// </summary>
        public override SheetsCatalogRow Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            bool mustDisposeDbContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                mustDisposeDbContext = true;
            }

            var sheetsCatalogRow = dbContext.SheetsCatalogRows.Include(x => x.SheetsCatalogRowFormats)
                .AsNoTracking()
                .Where(x => x.Id == id).FirstOrDefault();

            sheetsCatalogRow.Id = 0;
            foreach (var sheetsCatalogRowFormat in sheetsCatalogRow.SheetsCatalogRowFormats)
            {
                sheetsCatalogRowFormat.Id = 0;
            }

            if (mustDisposeDbContext)
            {
                dbContext.Dispose();
            }

            return sheetsCatalogRow;
        }

        /// <summary>
        /// Only entity.Id is used, so the copy is reloaded from the database, and unsaved edits on
        /// the passed entity are not carried over.
        /// </summary>
        public override SheetsCatalogRow Duplicate(SheetsCatalogRow entity, ErpDatabaseContainer dbContext = null)
        {
            return Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Creates a SheetsCatalogRowValidator only when none is set yet, so a validator assigned
        /// earlier is kept. The check itself is done by the base Validate.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
            {
                Validator = new SheetsCatalogRowValidator();
            }

            return base.Validate();
        }

        #endregion
    }
}
