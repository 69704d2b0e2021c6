/*
 * Computes paper costs from dated price catalogs and loads, saves and deletes PaperTypeCatalog
 * records. CalulateCost and CalulateCostAsync walk a quality's paper layers in a fixed order,
 * price each layer through GetPaperTypeCost or GetPaperTypeCostAsync, and add the results up.
 * Those helpers turn sheet size, quantity and grammage into a weight in kilograms and ask
 * CheckCatalog or CheckCatalogAsync for the catalog price valid on the given dates.
 * CalculateOtherCosts stands apart and adds flute-based extras on top of a paper cost the caller
 * supplies. GetEntity, GetEntities, Table and GetLastExpirationDate open and dispose their own
 * context, whereas Save and the cost methods work on the caller's context, and Delete uses the
 * caller's when one is given.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    public class PaperTypeCatalogModel : BaseModel<PaperTypeCatalog, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Table metadata is filled on the first read of Table and reused for the life of this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Combo items are built on the first read and never refreshed, so this instance does not
        /// see paper types that are added or deleted later.
        /// </summary>
        private Dictionary<int, string> _paperTypeComboItems;

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Only the first read queries the database; later reads return the cached record.
                if (_table == null)
                {
                    using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed at the end of this
                        // block, so the returned record must not try to load related data through
                        // it afterwards.
                        ctx.Configuration.LazyLoadingEnabled = false;

                        // First throws if no table row has this entity name, so that row must
                        // exist before Table is read.
                        _table = ctx.Tables.
                            Where(x => x.EntityName == "PaperTypeCatalog").
                            First();
                    }
                }

                return _table;
            }
        }

        public int PriceDecimalsNumber
        {
            // Fixed at 7 in code and not read from stored data.
            get { return 7; }
        }

        public Dictionary<int, string> PaperTypeComboItems
        {
            get
            {
                // Once built, the same dictionary instance is returned on every later read.
                if (_paperTypeComboItems != null)
                {
                    return _paperTypeComboItems;
                }

                using (var paperType = new PaperTypeModel())
                {
                    // Keys are paper type ids and values join code and description with " - ", so
                    // code A1 with description B gives "A1 - B"; soft-deleted paper types are left
                    // out.
                    _paperTypeComboItems = paperType.
                        GetEntities(x => x.IsDeleted == false).
                        Select(x => new
                        {
                            Id = x.Id,
                            Description = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                }

                return _paperTypeComboItems;
            }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// With no arguments, C# picks this constructor over the one whose entity parameter is
        /// optional, so this path sets no dates.
        /// </summary>
        public PaperTypeCatalogModel() { }

        public PaperTypeCatalogModel(int paperTypeCatalogId, ErpDatabaseContainer dbContext)
                : base(paperTypeCatalogId, dbContext)
        {
            // Only a new entity gets default dates; an entity loaded from the database keeps its
            // stored dates.
            if (Entity.IsNew)
            {
                // Both dates start at the same moment. Because CheckCatalog compares dates without
                // time, a new catalog is valid for that single day until the dates are widened.
                Entity.EffectiveDate = DateTime.Now;
                Entity.ExpirationDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Passing null explicitly creates a fresh PaperTypeCatalog, which then gets its dates
        /// defaulted below.
        /// </summary>
        public PaperTypeCatalogModel(PaperTypeCatalog entity = null) : base(entity ?? new PaperTypeCatalog())
        {
            if (Entity.IsNew)
            {
                Entity.EffectiveDate = DateTime.Now;
                Entity.ExpirationDate = DateTime.Now;
            }
        }

        #endregion Constructors

        #region Static Methods

        /// <summary>
        /// Return the last expiration date of a PaperType
        /// </summary>
        /// <param name="paperTypeId"></param>
        /// <returns></returns>
        public static DateTime? GetLastExpirationDate(int paperTypeId)
        {
            // Opens its own context, so the result does not depend on any unsaved changes in a
            // context the caller holds.
            using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Only non-deleted rows of this paper type count, and sorting newest expiration
                // first makes the first value the latest one.
                var lastExpirationDate = ctx.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false && x.PaperTypeId == paperTypeId).
                    OrderByDescending(x => x.ExpirationDate).
                    Select(x => x.ExpirationDate).
                    FirstOrDefault();

                // With no matching rows, FirstOrDefault yields default(DateTime), which is mapped
                // to null; a stored value equal to DateTime.MinValue would also come back as null.
                if (lastExpirationDate != default(DateTime))
                {
                    return lastExpirationDate;
                }
            }

            return null;
        }

        /// <summary>
        /// Calculate the cost of all paperTypes of a quality
        /// </summary>
        /// <param name="qualityId">Quality to calculate.</param>
        /// <param name="quantity">Quantity, equals to meters</param>
        /// <param name="sheetWidth">Width of the sheet, in milimeters</param>
        /// <param name="sheetLength">Length of the sheet, in milimeters</param>
        /// <param name="costId">Used to select the type of catalog</param>
        /// <param name="dbContext">DB Context</param>
        /// <param name="effectiveDate">Posible effective date of the cost</param>
        /// <param name="expirationDate">Posible expiration date of the cost</param>
        /// <returns>Price in CLP</returns>
        public static decimal CalulateCost(int qualityId, decimal quantity, int sheetWidth, int sheetLength, int costId, ErpDatabaseContainer dbContext, DateTime? effectiveDate = null, DateTime? expirationDate = null, Action<PaperCostDetail> callback = null)
        {
            // Running total of all layer costs; stays 0 when the quality has no layer ids set.
            decimal cost = 0;

            // First throws when the quality id is unknown.
            var quality = dbContext.Qualities.First(x => x.Id == qualityId);
            // Flutes is read by position: entry 0 serves Flute1, entry 1 serves Flute2 and entry 2
            // serves Flute3, so it needs an entry for each flute id that is set, or the index
            // throws.
            var flutes = new QualityModel(quality).Flutes;

            // Layers are priced in the order outer liner, flute 1, inner liner 1, flute 2, inner
            // liner 2, flute 3, inner liner 3. A null id skips its layer, and the callback sees
            // the present layers in this same order.
            if (quality.OuterlinerId != null)
            {
                decimal weight;
                decimal price;
                // Liners pass no take-up factor, so the default of 1 applies and their weight is
                // the plain sheet weight.
                var paperCost = GetPaperTypeCost(quality.OuterlinerId.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate);
                cost += paperCost;
                _callCallback(callback, quality.OuterlinerId.Value, price, paperCost, weight);
            }

            if (quality.Flute1Id != null)
            {
                decimal weight;
                decimal price;
                // The flute's take-up factor scales the grammage: a factor of 1.4 makes this layer
                // weigh 1.4 times a liner made of the same paper type.
                var paperCost = GetPaperTypeCost(quality.Flute1Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate, flutes[0].TakeUpFactor);
                cost += paperCost;
                _callCallback(callback, quality.Flute1Id.Value, price, paperCost, weight);
            }

            if (quality.Innerliner1Id != null)
            {
                decimal weight;
                decimal price;
                var paperCost = GetPaperTypeCost(quality.Innerliner1Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate);
                cost += paperCost;
                _callCallback(callback, quality.Innerliner1Id.Value, price, paperCost, weight);
            }

            if (quality.Flute2Id != null)
            {
                decimal weight;
                decimal price;
                var paperCost = GetPaperTypeCost(quality.Flute2Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate, flutes[1].TakeUpFactor);
                cost += paperCost;
                _callCallback(callback, quality.Flute2Id.Value, price, paperCost, weight);
            }

            if (quality.Innerliner2Id != null)
            {
                decimal weight;
                decimal price;
                var paperCost = GetPaperTypeCost(quality.Innerliner2Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate);
                cost += paperCost;
                _callCallback(callback, quality.Innerliner2Id.Value, price, paperCost, weight);
            }

            if (quality.Flute3Id != null)
            {
                decimal weight;
                decimal price;
                var paperCost = GetPaperTypeCost(quality.Flute3Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate, flutes[2].TakeUpFactor);
                cost += paperCost;
                _callCallback(callback, quality.Flute3Id.Value, price, paperCost, weight);
            }

            if (quality.Innerliner3Id != null)
            {
                decimal weight;
                decimal price;
                var paperCost = GetPaperTypeCost(quality.Innerliner3Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, out price, out weight, effectiveDate, expirationDate);
                cost += paperCost;
                _callCallback(callback, quality.Innerliner3Id.Value, price, paperCost, weight);
            }

            // The returned value is the sum of the layer costs only; CalculateOtherCosts is not
            // applied here.
            return cost;
        }

        /// <summary>
        /// Does nothing when no callback was given, so each layer block can call it without
        /// checking.
        /// </summary>
        private static void _callCallback(Action<PaperCostDetail> callback, int paperTypeId, decimal catalogCost, decimal totalPaperCost, decimal weight)
        {
            if (callback != null)
            {
                // The detail carries the catalog price from CheckCatalog, the layer's total cost
                // and its weight in kilograms.
                var paperCostDetail = new PaperCostDetail(paperTypeId, catalogCost, totalPaperCost, weight);
                callback(paperCostDetail);
            }
        }

        /// <summary>
        /// Calculate the cost of all paperTypes of a quality
        /// </summary>
        /// <param name="qualityId">Quality to calculate.</param>
        /// <param name="quantity">Quantity, equals to meters</param>
        /// <param name="sheetWidth">Width of the sheet, in milimeters</param>
        /// <param name="sheetLength">Length of the sheet, in milimeters</param>
        /// <param name="costId">Used to select the type of catalog</param>
        /// <param name="dbContext">DB Context</param>
        /// <param name="effectiveDate">Posible effective date of the cost</param>
        /// <param name="expirationDate">Posible expiration date of the cost</param>
        /// <returns>Price in CLP</returns>
        public static async Task<decimal> CalulateCostAsync(int qualityId, decimal quantity, int sheetWidth, int sheetLength, int costId, ErpDatabaseContainer dbContext, DateTime? effectiveDate = null, DateTime? expirationDate = null)
        {
            // Runs the same layer walk as CalulateCost but awaits each query in turn on the shared
            // context and reports no per-layer detail.
            decimal cost = 0;

            // FirstAsync throws if no quality has this id.
            var quality = await dbContext.Qualities.Where(x => x.Id == qualityId).FirstAsync();
            var flutes = new QualityModel(quality).Flutes;

            if (quality.OuterlinerId != null)
            {
                var paperCost = await GetPaperTypeCostAsync(quality.OuterlinerId.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate);
                cost += paperCost;
            }

            if (quality.Flute1Id != null)
            {
                // As in the synchronous version, flutes[0] must exist whenever Flute1Id is set.
                var paperCost = await GetPaperTypeCostAsync(quality.Flute1Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate, flutes[0].TakeUpFactor);
                cost += paperCost;
            }

            if (quality.Innerliner1Id != null)
            {
                var paperCost = await GetPaperTypeCostAsync(quality.Innerliner1Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate);
                cost += paperCost;
            }

            if (quality.Flute2Id != null)
            {
                var paperCost = await GetPaperTypeCostAsync(quality.Flute2Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate, flutes[1].TakeUpFactor);
                cost += paperCost;
            }
            if (quality.Innerliner2Id != null)
            {
                var paperCost = await GetPaperTypeCostAsync(quality.Innerliner2Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate);
                cost += paperCost;
            }
            if (quality.Flute3Id != null)
            {
                var paperCost = await GetPaperTypeCostAsync(quality.Flute3Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate, flutes[2].TakeUpFactor);
                cost += paperCost;
            }
            if (quality.Innerliner3Id != null)
            {
                var paperCost = await GetPaperTypeCostAsync(quality.Innerliner3Id.Value, sheetWidth, sheetLength, quantity, costId, dbContext, effectiveDate, expirationDate);
                cost += paperCost;
            }

            return cost;
        }

        /// <summary>
        /// Calculate Paper costs to the Quality
        /// </summary>
        /// <param name="paperCost"></param>
        /// <param name="quantity"></param>
        /// <param name="fluteId"></param>
        /// <param name="m2Sheet"></param>
        /// <param name="dbContext"></param>
        /// <returns></returns>
        public static decimal CalculateOtherCosts(decimal paperCost, decimal quantity, int fluteId, decimal m2Sheet, ErpDatabaseContainer dbContext)
        {
            decimal otherCosts = 0;
            // Only the first non-deleted additional-cost row for the flute is used; with none, no
            // extras apply and zero is returned.
            var paperAdditional = dbContext.PaperAdditionalCosts.Where(x => x.FluteId == fluteId && !x.IsDeleted).FirstOrDefault();

            if (paperAdditional == null)
                return decimal.Zero;

            // Fixed extras are charged per square metre over all sheets: a quantity of 100 with
            // m2Sheet 2 gives 200 m2.
            decimal totalM2 = quantity * m2Sheet;

            if (paperAdditional.TubeCost != null)
            {
                // For example, a tube cost of 0.5 on 200 m2 adds 100.
                otherCosts += (totalM2 * paperAdditional.TubeCost.Value);
            }

            if (paperAdditional.TubePercent != null)
            {
                // Percent values are taken as percentages of paperCost: 10 on a paper cost of 36
                // adds 3.6.
                decimal tubePercent = ((paperCost * paperAdditional.TubePercent.Value) / 100);
                otherCosts += tubePercent;
            }

            // Each extra may carry both a per-m2 value and a percentage, and both are added when
            // set.
            if (paperAdditional.TrimCost != null)
            {
                otherCosts += (totalM2 * paperAdditional.TrimCost.Value);
            }

            if (paperAdditional.TrimPercent != null)
            {
                decimal trimPercent = ((paperCost * paperAdditional.TrimPercent.Value) / 100);
                otherCosts += trimPercent;
            }

            if (paperAdditional.StarchCost != null)
            {
                otherCosts += (totalM2 * paperAdditional.StarchCost.Value);
            }

            if (paperAdditional.StarchPercent != null)
            {
                decimal starchPercent = ((paperCost * paperAdditional.StarchPercent.Value) / 100);
                otherCosts += starchPercent;
            }

            // Components whose values are null add nothing, so a row with all of them null yields
            // 0.
            return otherCosts;
        }

        /// <summary>
        /// Return the cost of a PaperType
        /// </summary>
        /// <param name="paperTypeId">Type of paper</param>
        /// <param name="sheetWidth">Width of the sheet</param>
        /// <param name="sheetLength">Length</param>
        /// <param name="quantity">Quantity of sheets</param>
        /// <param name="costId">Id of selected cost (A, B, C, D)</param>
        /// <param name="dbContext">DB Context</param>
        /// <param name="effectiveDate">Posible effective date of the cost</param>
        /// <param name="expirationDate">Posible expiration date of the cost</param>
        /// <param name="takeUpFactor">Paper's take up factor</param>
        /// <returns>Price, in CLP</returns>
        private static decimal GetPaperTypeCost(int paperTypeId, int sheetWidth, int sheetLength, decimal quantity, int costId, ErpDatabaseContainer dbContext, out decimal price, out decimal weightKg, DateTime? effectiveDate = null, DateTime? expirationDate = null, decimal takeUpFactor = 1)
        {
            #region Calcular valores

            // First throws if the paper type is missing or soft-deleted. The grammage is scaled by
            // the take-up factor, so 150 with a factor of 1.5 becomes 225.
            decimal grammage = dbContext.PaperTypes.Where(x => x.Id == paperTypeId && x.IsDeleted == false).First().ActualGrammage * takeUpFactor;

            //OBTENER PRECIO
            price = CheckCatalog(costId, paperTypeId, dbContext, effectiveDate, expirationDate);

            //OBTENER PESO
            decimal m2BaseSheet = ((decimal)sheetWidth * (decimal)sheetLength) / 1000000;

            // The sheet area converts from square millimetres: 1000 × 2000 mm gives 2 m2. With a
            // quantity of 100 and a grammage of 225 g/m2, the weight is 100 × 2 × 0.225 = 45 kg.
            weightKg = (quantity * m2BaseSheet * (grammage / 1000));

            // Dividing the price by 1000 applies it per 1000 kg, so a price of 800 on 45 kg gives
            // 36. When no catalog matches, the price is 0, and the cost is then 0 rather than an
            // error.
            return weightKg * ((price / 1000)); //Costo total segun cantidad
            #endregion Calcular valores
        }

        /// <summary>
        /// Get the cost of the paper type based on the quantity and the cost type
        /// </summary>
        /// <param name="paperTypeId">Papper Type</param>
        /// <param name="sheetWidth">Width of the sheet</param>
        /// <param name="sheetLength">Length of the sheet</param>
        /// <param name="quantity">Quantity to produce</param>
        /// <param name="costId">Cost type</param>
        /// <param name="dbContext">Database</param>
        /// <returns>Cost in CLP</returns>
        private async static Task<decimal> GetPaperTypeCostAsync(int paperTypeId, int sheetWidth, int sheetLength, decimal quantity, int costId, ErpDatabaseContainer dbContext, DateTime? effectiveDate = null, DateTime? expirationDate = null, decimal takeUpFactor = 1)
        {
            #region Get PaperType

            // Only the grammage column is fetched; FirstAsync throws on a missing or deleted paper
            // type.
            var grammageBase = await dbContext.PaperTypes.Where(x => x.Id == paperTypeId && x.IsDeleted == false).Select(x => x.ActualGrammage).FirstAsync();
            decimal grammage = grammageBase * takeUpFactor;

            //Seleccionar precio segun tipo de costo seleccionado
            var price = await CheckCatalogAsync(costId, paperTypeId, dbContext, effectiveDate, expirationDate);

            //Calcular peso del total de la hoja
            decimal m2BaseSheet = ((decimal)sheetWidth * (decimal)sheetLength) / 1000000;
            // Same formula as GetPaperTypeCost, but the weight stays local and is not handed back
            // to the caller.
            decimal weightKg = (quantity * m2BaseSheet * (grammage / 1000));

            //Calcular costo segun el peso total (en kg)
            return weightKg * ((price / 1000));
            #endregion Get PaperType
        }

        /// <summary>
        /// Chequea el costo segun el tipo de catalogo (A,B,C,D) y su valor actual
        /// </summary>
        /// <param name="costId">Id de selección</param>
        /// <param name="paperTypeId">PaperType desde donde se tomara el catálogo</param>
        /// <param name="dbContext">BD Context</param>
        /// <param name="effectiveDate">Fecha de efectividad del catalogo</param>
        /// <param name="expirationDate">Fecha de expiracion del catálogo</param>
        /// <returns>Costo del catálogo, 0 si no encuentra ninguno que cumpla con las condiciones</returns>
        private static decimal CheckCatalog(int costId, int paperTypeId, ErpDatabaseContainer dbContext, DateTime? effectiveDate = null, DateTime? expirationDate = null)
        {
            // Stays 0 when costId matches none of the four cost ids.
            decimal result = 0;

            // Missing dates default to now, so by default the catalog must be valid today.
            if (effectiveDate == null)
            {
                effectiveDate = DateTime.Now;
            }

            if (expirationDate == null)
            {
                expirationDate = DateTime.Now;
            }

            // Each branch runs the same query but reads a different catalog column, multiplied by
            // CostRate.
            if (costId == CostModel.CostAId)
            {
                // A row matches when its effective date is on or before the requested effective
                // date and its expiration date is on or after the requested expiration date,
                // comparing dates only. With both dates defaulted to today, a catalog running from
                // day 1 to day 31 of a month matches on any of those days. No matching row, or a
                // null product, gives 0 through the ?? operator.
                result = dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogA * x.CostRate).FirstOrDefault() ?? 0;
            }
            else if (costId == CostModel.CostBId)
            {
                result = dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogB * x.CostRate).FirstOrDefault() ?? 0;
            }
            else if (costId == CostModel.CostCId)
            {
                result = dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogC * x.CostRate).FirstOrDefault() ?? 0;
            }
            else if (costId == CostModel.CostDId)
            {
                result = dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogD * x.CostRate).FirstOrDefault() ?? 0;
            }

            return result;
        }

        /// <summary>
        /// Chequea el costo segun el tipo de catalogo (A,B,C,D) y su valor actual
        /// </summary>
        /// <param name="costId">Id de selección</param>
        /// <param name="paperTypeId">PaperType desde donde se tomara el catálogo</param>
        /// <param name="dbContext">BD Context</param>
        /// <param name="effectiveDate">Fecha de efectividad del catalogo</param>
        /// <param name="expirationDate">Fecha de expiracion del catálogo</param>
        /// <returns>Costo del catálogo, 0 si no encuentra ninguno que cumpla con las condiciones</returns>
        private async static Task<decimal> CheckCatalogAsync(int costId, int paperTypeId, ErpDatabaseContainer dbContext, DateTime? effectiveDate = null, DateTime? expirationDate = null)
        {
            // Mirrors CheckCatalog with asynchronous queries: same date defaults, same matching
            // rule and the same 0 result when nothing matches.
            decimal result = 0;

            if (effectiveDate == null)
            {
                effectiveDate = DateTime.Now;
            }

            if (expirationDate == null)
            {
                expirationDate = DateTime.Now;
            }

            if (costId == CostModel.CostAId)
            {
                result = await dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogA * x.CostRate).FirstOrDefaultAsync() ?? 0;
            }
            else if (costId == CostModel.CostBId)
            {
                result = await dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogB * x.CostRate).FirstOrDefaultAsync() ?? 0;
            }
            else if (costId == CostModel.CostCId)
            {
                result = await dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogC * x.CostRate).FirstOrDefaultAsync() ?? 0;
            }
            else if (costId == CostModel.CostDId)
            {
                result = await dbContext.PaperTypeCatalogs.
                    Where(x => x.IsDeleted == false &&
                                x.PaperTypeId == paperTypeId &&
                                DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(effectiveDate) &&
                                DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(expirationDate)).
                    Select(x => x.CostCatalogD * x.CostRate).FirstOrDefaultAsync() ?? 0;
            }

            return result;
        }
        #endregion Static Methods

        #region Methods

        /// <summary>
        /// Opens its own context and reads without tracking, so the returned entity is detached
        /// from any context.
        /// </summary>
        public override PaperTypeCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperTypeCatalog> query = ctx.PaperTypeCatalogs;

                // Include paths are applied by name before filtering; a null list loads the entity
                // without related data.
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // Returns null when no row has this id; soft-deleted rows are not filtered out
                // here.
                return query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        public override IEnumerable<PaperTypeCatalog> GetEntities(Expression<Func<PaperTypeCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var ctx = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PaperTypeCatalog> query = ctx.PaperTypeCatalogs;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query while the context is still open; a query left unexecuted
                // would be run only after the using block had disposed the context. Soft-deleted
                // rows are returned unless the predicate excludes them.
                return query.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }

        public override PaperTypeCatalog Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added to the set, so SaveChanges inserts it; an entity already
            // tracked by this context is saved with its tracked changes.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.PaperTypeCatalogs.Add(Entity);

            int res = dbContext.SaveChanges();

            // Only a count of exactly one written row returns the entity; any other count,
            // including 0 when nothing changed, returns null.
            if (res == 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's id, so the row is looked up again in the given context
            // rather than removing this instance directly.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Records whether this method created the context, so it disposes only that one and
            // leaves a caller's context open.
            bool disposeContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws if no row has this id.
            var entity = dbContext.PaperTypeCatalogs.Where(x => x.Id == id).First();
            dbContext.PaperTypeCatalogs.Remove(entity);
            // This removes the row outright instead of setting IsDeleted.
            var result = dbContext.SaveChanges();

            if (disposeContext)
            {
                dbContext.Dispose();
            }

            // Returns true only when exactly one row was affected.
            if (result == 1)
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
            // The validator is created on the first validation and reused by later calls.
            if (Validator == null)
            {
                Validator = new PaperTypeCatalogValidator();
            }

            return base.Validate();
        }

        #endregion Methods
    }
}
