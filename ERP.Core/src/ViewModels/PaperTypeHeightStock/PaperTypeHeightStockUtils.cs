/*
 * Works out how many kilograms of each paper type a product or quality needs, and how much roll
 * stock of that paper type is on hand at each roll height. It can also reduce such a list to one
 * stock-status number. GetPaperTypeHeightStockItems resolves a Quality and maps each liner and
 * flute paper type to a take-up factor. For each entry it gets the weight from
 * _getSheetTotalWeight and the stock from _stockByPaperType, passing both helpers the one database
 * context opened for the call. GetStockRange then reads the resulting items.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.PaperTypeHeightStock
{
    public static class PaperTypeHeightStockUtils
    {
        /// <summary>
        /// A nonzero productId takes precedence over qualityId. sheetWidth and sheetLength are only
        /// used when the weight worked out from the BOM comes to zero, or when no product is given.
        /// </summary>
        public static async Task<List<PaperTypeHeightStockMainItem>> GetPaperTypeHeightStockItems(int productId, int qualityId, decimal quantity, CancellationToken _currentCancellationToken, int sheetWidth = 0, int sheetLength = 0)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Keys are paper type ids. Values are take-up factors: 1 for liners, and the
                // matching flute definition's factor for flutes. If one paper type fills several
                // slots, it is kept once with the first slot's factor, so its weight is not added
                // per slot.
                Dictionary<int, decimal> paperTypeInfos = new Dictionary<int, decimal>();
                List<PaperTypeHeightStockMainItem> toReturn = new List<PaperTypeHeightStockMainItem>();

                Quality quality = null;
                // With a product, the quality comes from the first non-deleted BOM's production
                // quality; otherwise it is looked up by qualityId. If no quality is found, the
                // method returns an empty list.
                if (!((int?)productId).IsNullOrZero())
                {
                    quality = await dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == productId).Select(x => x.BomDetail.ProductionQuality).FirstOrDefaultAsync();
                }
                else
                {
                    quality = await dbContext.Qualities.Where(x => x.Id == qualityId).FirstOrDefaultAsync();
                }

                if (quality != null)
                {
                    using (QualityModel qualityModel = new QualityModel(quality))
                    {
                        // flutes[0], flutes[1] and flutes[2] are read for Flute1Id, Flute2Id and
                        // Flute3Id respectively.
                        FluteDefinition[] flutes = qualityModel.Flutes;

                        if (!quality.OuterlinerId.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.OuterlinerId.Value))
                            {
                                paperTypeInfos.Add(quality.OuterlinerId.Value, 1);
                            }
                        }
                        if (!quality.Flute1Id.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.Flute1Id.Value))
                            {
                                paperTypeInfos.Add(quality.Flute1Id.Value, flutes[0].TakeUpFactor);
                            }
                        }
                        if (!quality.Innerliner1Id.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.Innerliner1Id.Value))
                            {
                                paperTypeInfos.Add(quality.Innerliner1Id.Value, 1);
                            }
                        }
                        if (!quality.Flute2Id.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.Flute2Id.Value))
                            {
                                paperTypeInfos.Add(quality.Flute2Id.Value, flutes[1].TakeUpFactor);
                            }
                        }
                        if (!quality.Innerliner2Id.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.Innerliner2Id.Value))
                            {
                                paperTypeInfos.Add(quality.Innerliner2Id.Value, 1);
                            }
                        }
                        if (!quality.Flute3Id.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.Flute3Id.Value))
                            {
                                paperTypeInfos.Add(quality.Flute3Id.Value, flutes[2].TakeUpFactor);
                            }
                        }
                        if (!quality.Innerliner3Id.IsNullOrZero())
                        {
                            if (!paperTypeInfos.ContainsKey(quality.Innerliner3Id.Value))
                            {
                                paperTypeInfos.Add(quality.Innerliner3Id.Value, 1);
                            }
                        }
                    }

                    foreach (var paperTypeInfo in paperTypeInfos)
                    {
                        string paperTypeCode = dbContext.PaperTypes.Where(x => x.Id == paperTypeInfo.Key).Select(x => x.Code).FirstOrDefault();
                        decimal quantityNeeded = quantity;
                        decimal sheetsNeeded_KG = default;

                        // Uses the same BOM lookup as the quality step. The gross sheet quantity
                        // replaces the requested quantity, and the weight uses the BOM's own sheet
                        // dimensions.
                        if (!((int?)productId).IsNullOrZero())
                        {
                            int bomId = await dbContext.Boms.Where(x => !x.IsDeleted && x.ProductId == productId).Select(x => x.Id).FirstOrDefaultAsync();
                            using (BomModel bomModel = new BomModel(bomId, dbContext, new List<string>() { "BomComponents", "BomComponents.BomRouting", "BomDetail.ProductionQuality" }))
                            {
                                quantityNeeded = RequirementModel.GetGrossSheetQuantity(bomModel, quantity);
                                sheetsNeeded_KG = await _getSheetTotalWeight(paperTypeInfo.Key, bomModel.BomDetail.SheetWidth, bomModel.BomDetail.SheetLength, quantityNeeded, dbContext, paperTypeInfo.Value);
                            }
                        }

                        // A zero weight is recomputed with the caller's sheet dimensions and
                        // quantityNeeded. That quantity may already be the gross BOM quantity, for
                        // example when the BOM's dimensions are zero.
                        if (((decimal?)sheetsNeeded_KG).IsNullOrZero())
                        {
                            sheetsNeeded_KG = await _getSheetTotalWeight(paperTypeInfo.Key, sheetWidth, sheetLength, quantityNeeded, dbContext, paperTypeInfo.Value);
                        }

                        var stockDictionary = await _stockByPaperType(paperTypeInfo.Key, dbContext);

                        // Items that have stock are merged by paper type code, so a second paper
                        // type id with the same code adds its weight to the existing item. Items
                        // without stock are always appended as a new item with an empty height
                        // dictionary.
                        if (stockDictionary != null && stockDictionary.Any())
                        {
                            if (toReturn.Any(x => x.PaperTypeCode == paperTypeCode))
                            {
                                toReturn.Where(x => x.PaperTypeCode == paperTypeCode).First().SheetsNeeded_KG += sheetsNeeded_KG;
                            }
                            else
                            {
                                toReturn.Add(new PaperTypeHeightStockMainItem(paperTypeCode, sheetsNeeded_KG, stockDictionary));
                            }
                        }
                        else
                        {
                            toReturn.Add(new PaperTypeHeightStockMainItem(paperTypeCode, sheetsNeeded_KG, new Dictionary<decimal, decimal?>()));
                        }
                    }
                }

                return toReturn;
            }
        }

        /// <summary>
        /// Maps roll height (the product's Dimension1) to the current stock summed over every
        /// distinct roll product linked to the paper type. Returns an empty dictionary when no
        /// links exist.
        /// </summary>
        private static async Task<Dictionary<decimal, decimal?>> _stockByPaperType(int paperTypeId, ErpDatabaseContainer dbContext)
        {
            var paperRolls = dbContext.PaperTypeProductRanges.Where(x => !x.IsDeleted && x.PaperTypeId == paperTypeId).Select(x => x.ProductId).ToList();
            if (paperRolls.Any())
            {
                Dictionary<decimal, decimal?> toReturn = new Dictionary<decimal, decimal?>();
                foreach (int paperRollId in paperRolls.Distinct())
                {
                    // A missing or deleted product gives the default 0, so its stock is grouped
                    // under height 0.
                    decimal height = dbContext.Products.Where(x => !x.IsDeleted && x.Id == paperRollId).Select(x => x.Dimension1.Value).FirstOrDefault();
                    decimal? P_Amount = await ProductTransactionHelpers.GetProductCurrentStockAsync(dbContext, paperRollId, DateTime.Now);


                    // A height is added only when its first roll has positive stock; later rolls
                    // of that height are added whatever their sign, with null counted as 0.
                    // Example: stocks 5 then -2 at height 1400 give 3. Stocks 0 then 4 give 4,
                    // because the first roll is skipped and the second creates the entry.
                    if (!toReturn.ContainsKey(height))
                    {
                        if (P_Amount != null && P_Amount > 0)
                        {
                            toReturn.Add(height, P_Amount);
                        }
                    }
                    else
                    {
                        toReturn[height] += P_Amount ?? 0;
                    }
                }

                return toReturn;
            }
            else
            {
                return new Dictionary<decimal, decimal?>();
            }
        }
        /// <summary>
        /// Weight in kg = quantity × area in m² × effective grammage / 1000, with width × length
        /// divided by 1,000,000 for the area. Example: grammage 150 with take-up 1.4 gives 210; a
        /// 1000 × 2000 sheet gives 2 m²; 100 sheets give 100 × 2 × 0.21 = 42 kg. A missing or
        /// deleted paper type gives grammage 0 and so weight 0.
        /// </summary>
        private static async Task<decimal> _getSheetTotalWeight(int paperTypeId, int sheetWidth, int sheetLength, decimal quantity, ErpDatabaseContainer dbContext, decimal takeUpFactor = 1)
        {
            decimal gramaj = (decimal)(dbContext.PaperTypes.Where(x => x.Id == paperTypeId && x.IsDeleted == false).FirstOrDefault()?.ActualGrammage ?? 0) * takeUpFactor;
            decimal meterSquare = (decimal)sheetWidth * (decimal)sheetLength / 1000000;
            decimal requiredSheetTotal_KG = quantity * meterSquare * (gramaj / 1000);

            return requiredSheetTotal_KG;
        }

        /// <summary>
        /// Returns 2 when every item has at least one height and all heights have positive stock.
        /// Returns 0 when no item has any height. Returns 1 otherwise.
        /// </summary>
        public static async Task<int> GetStockRange(List<PaperTypeHeightStockMainItem> paperTypeHeightStocks)
        {
            List<PaperTypeHeightStockStatusEnum> statusEnums = new List<PaperTypeHeightStockStatusEnum>();

            foreach (var paperTypeHeightStock in paperTypeHeightStocks)
            {
                if (paperTypeHeightStock.Heights.Any())
                {
                    // Missing is added alongside Full, so any null or non-positive height stops
                    // the all-Full check from passing.
                    if (paperTypeHeightStock.Heights.Any(x => x.Value <= 0 || x.Value == null))
                    {
                        statusEnums.Add(PaperTypeHeightStockStatusEnum.Missing);
                    }

                    statusEnums.Add(PaperTypeHeightStockStatusEnum.Full);
                }
                else
                {
                    statusEnums.Add(PaperTypeHeightStockStatusEnum.None);
                }
            }

            // An empty input list passes All, so it yields 2.
            if (statusEnums.All(x => x == PaperTypeHeightStockStatusEnum.Full))
            {
                return 2;
            }

            if (statusEnums.All(x => x == PaperTypeHeightStockStatusEnum.None))
            {
                return 0;
            }

            // Past the first two checks the list contains Missing or None, so this branch returns
            // 1.
            if (statusEnums.Any(x => x == PaperTypeHeightStockStatusEnum.Missing || x == PaperTypeHeightStockStatusEnum.None))
            {
                return 1;
            }

            return 0;
        }
    }
}
