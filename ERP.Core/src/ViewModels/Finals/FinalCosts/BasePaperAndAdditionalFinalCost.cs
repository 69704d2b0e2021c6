/*
 * Prices the paper consumed by a production order row as the sum over its non-deleted corrugator
 * combination rows. For each row it finds every non-deleted row in the same corrugator run and
 * works out this row's percentage share of the run's combined width. It then turns the produced
 * meters into square meters, using either the full combined width or the trim left over from the
 * roll. _getCurrentPrice converts those square meters to kilograms for each paper layer, weights
 * flutes by take-up factors from _getFlutes, and prices each layer through _getSinglePaperPrice.
 * The flag set by the three-argument constructor chooses between the two length rules.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Helpers;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using System.Data.Entity;

namespace ERP.Core.ViewModels.Finals.FinalCosts
{
    public class BasePaperAndAdditionalFinalCost : BaseFinalCost
    {
        /// <summary>
        /// Chooses the length rule in Calculate. The two-argument constructor leaves it false, so
        /// instances built that way price the trim width.
        /// </summary>
        private bool IsPaperFinalCost { get; set; }
        public BasePaperAndAdditionalFinalCost(EstimateModel estimateModel, int productionOrderRowId) : base(estimateModel, productionOrderRowId)
        {
        }

        public BasePaperAndAdditionalFinalCost(EstimateModel estimateModel, int productionOrderRowId, bool isPaperFinalCost) : base(estimateModel, productionOrderRowId)
        {
            IsPaperFinalCost = isPaperFinalCost;
        }

        /// <summary>
        /// Returns zero when the row has no non-deleted combination rows. Quantity, customer and
        /// running total are not read, and every input comes from the database through DbContext.
        /// </summary>
        public override decimal Calculate(decimal quantity, int customerId, decimal currentTotalCost = default(decimal))
        {
            var productionOrderRowRoutingCombinationStatuses = DbContext.ProductionOrderRowRoutingCombinationStatus.Where(x =>
                x.ProductionOrderRowId == ProductionOrderRowId && !x.IsDeleted).ToList();

            var result = 0m;

            foreach (var productionOrderRowRoutingCombinationStatus in productionOrderRowRoutingCombinationStatuses) //Sum all same combination prices
            {
                // The run lookup matches only on DrCorrRunReference, so rows of other production
                // orders in the same run are included and widen the total that the share is taken
                // of.
                var sameCorrugatorRunStatus = DbContext.ProductionOrderRowRoutingCombinationStatus.Where(x =>
                    x.DrCorrRunReference == productionOrderRowRoutingCombinationStatus.DrCorrRunReference && !x.IsDeleted).ToList(); //All combinations for same Corrugator Run.

                var totalHeight = _getTotalHeight(sameCorrugatorRunStatus);

                // The value is this row's percentage of the run width. Example: this row has
                // SheetWidth 500 and 2 outs, which gives 1000, and another row in the run adds
                // 1000, so totalHeight is 2000 and the share is 100 × 1000 / 2000 = 50.
                var currentOrderTotalM2 = ((100 * (decimal)(productionOrderRowRoutingCombinationStatus.SheetWidth * productionOrderRowRoutingCombinationStatus.Outs)) / totalHeight); //Height = (Number of Outs x Sheet Width) / Roll with

                //Corrugator run total length = MetersProduced * (TotalHeight / 1000)
                //Corrugator run total wasted = (RollSize - TotalHeight / 1000)
                decimal productionLength;

                //If paper always add TotalHeight to productionLength = (MetersProduced * (TotalHeight / 1000))
                //Else calculate from start to end
                if (IsPaperFinalCost)
                {
                    // Full-width rule. With 300 meters produced and a totalHeight of 2000,
                    // productionLength is 300 × 2 = 600.
                    productionLength = productionOrderRowRoutingCombinationStatus.MetersProduced * (totalHeight / 1000);

                }
                else
                {
                    // Trim rule, based on the roll width that no combination in the run covers.
                    // Example: a RollSize of 2200 and a totalHeight of 2000 leave 200, so
                    // productionLength is 300 × 0.2 = 60.
                    var totalWasted = productionOrderRowRoutingCombinationStatus.RollSize - totalHeight;

                    productionLength = productionOrderRowRoutingCombinationStatus.MetersProduced * (totalWasted / 1000);
                }

                // Applies the percentage share. 600 / 100 × 50 gives 300 square meters under the
                // full-width rule, and 60 / 100 × 50 gives 30 under the trim rule.
                var correrugatorTotalMeter2 = (productionLength / 100) * currentOrderTotalM2;

                // Adding each row's layer prices makes the result the paper cost across all
                // combination rows of the order row.
                result += _getCurrentPrice(productionOrderRowRoutingCombinationStatus, correrugatorTotalMeter2, out var paperGrammagePrices);
            }

            return result;
        }

        /// <summary>
        /// Get order total height in a corrugator run to calculate percentage of Paper and Grammage
        /// </summary>
        /// <param name="sameCorrugatorRunStatus"></param>
        /// <returns></returns>
        private decimal _getTotalHeight(List<ProductionOrderRowRoutingCombinationStatus> sameCorrugatorRunStatus)
        {
            // Sums SheetWidth × Outs over every row passed in, the current row included. An empty
            // list gives zero.
            var totalHeight = 0m;

            foreach (var status in sameCorrugatorRunStatus)
            {
                totalHeight += (status.SheetWidth * status.Outs);
            }

            return totalHeight;
        }

        /// <summary>
        /// Calculate and get paper and grammage Final Cost
        /// </summary>
        /// <param name="productionOrderRowRoutingCombinationStatus"></param>
        /// <param name="currentOrderTotalM2"></param>
        /// <returns></returns>
        private decimal _getCurrentPrice(ProductionOrderRowRoutingCombinationStatus productionOrderRowRoutingCombinationStatus, decimal currentOrderTotalM2, out List<PaperGrammagePrice> paperGrammagePrices)
        {
            // Each of the seven layer slots is priced only when its paper id is set. An empty slot
            // adds nothing to the price or to the breakdown list, and a row with no layers prices
            // at zero.
            var currentPrice = 0m;

            // Flute definitions are loaded once per row and read by position: entries 0, 1 and 2
            // supply the take-up factors for Flute1, Flute2 and Flute3.
            var flutes = _getFlutes(productionOrderRowRoutingCombinationStatus);

            paperGrammagePrices = new List<PaperGrammagePrice>();

            //Outerliner
            if (productionOrderRowRoutingCombinationStatus.OuterlinerId.HasValue)
            {
                // First() throws when no paper type has this id, so every referenced layer must
                // exist in PaperTypes. Liner grammage is used as stored. For example, 300 square
                // meters at grammage 150 gives 300 × 0.15 = 45 kg.
                var grammage = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.OuterlinerId.Value).Select(x => x.ActualGrammage).First();

                var currentOrderTotalKg = currentOrderTotalM2 * (grammage / 1000);

                // The layer price is the paper type's final value multiplied by the kilograms. For
                // example, 45 kg at a final value of 0.5 gives 22.5.
                var outerlinerPrice = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.OuterlinerId.Value, currentOrderTotalKg);

                currentPrice += outerlinerPrice;

                paperGrammagePrices.Add(new PaperGrammagePrice(grammage, currentOrderTotalM2 , outerlinerPrice));
            }
            //Flute1
            if (productionOrderRowRoutingCombinationStatus.Flute1Id.HasValue)
            {
                // Flute paper is scaled by its take-up factor, and a null flute definition makes
                // the factor 0, so that layer costs nothing. Example: grammage 100 with a factor
                // of 1.4 gives 140, so 300 square meters become 42 kg.
                var grammage = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.Flute1Id.Value).Select(x => x.ActualGrammage).First() * (flutes[0]?.TakeUpFactor ?? 0);

                var currentOrderTotalKg = currentOrderTotalM2 * (grammage / 1000);

                var flute1Price = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.Flute1Id.Value, currentOrderTotalKg);

                currentPrice += flute1Price;

                paperGrammagePrices.Add(new PaperGrammagePrice(grammage, currentOrderTotalM2 , flute1Price));
            }
            //Flute2
            if (productionOrderRowRoutingCombinationStatus.Flute2Id.HasValue)
            {
                // Works the same way as Flute1 but takes its factor from the second flute
                // definition.
                var grammage = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.Flute2Id.Value).Select(x => x.ActualGrammage).First() * (flutes[1]?.TakeUpFactor ?? 0);

                var currentOrderTotalKg = currentOrderTotalM2 * (grammage / 1000);

                var flute2Price = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.Flute2Id.Value, currentOrderTotalKg);

                currentPrice += flute2Price;

                paperGrammagePrices.Add(new PaperGrammagePrice(grammage, currentOrderTotalM2, flute2Price));
            }
            //Flute3
            if (productionOrderRowRoutingCombinationStatus.Flute3Id.HasValue)
            {
                // Takes its factor from the third flute definition.
                var grammage = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.Flute3Id.Value).Select(x => x.ActualGrammage).First() * (flutes[2]?.TakeUpFactor ?? 0);

                var currentOrderTotalKg = currentOrderTotalM2 * (grammage / 1000);

                var flute3Price = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.Flute3Id.Value, currentOrderTotalKg);

                currentPrice += flute3Price;

                paperGrammagePrices.Add(new PaperGrammagePrice(grammage, currentOrderTotalM2 , flute3Price));
            }
            //Innerliner1
            if (productionOrderRowRoutingCombinationStatus.Innerliner1Id.HasValue)
            {
                // Innerliners, like the outerliner, use the stored grammage with no take-up
                // factor.
                var fix = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.Innerliner1Id.Value).Select(x => x.ActualGrammage).First();

                var currentOrderTotalKg = currentOrderTotalM2 * (fix / 1000);

                var innerliner1Price = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.Innerliner1Id.Value, currentOrderTotalKg);

                currentPrice += innerliner1Price;

                paperGrammagePrices.Add(new PaperGrammagePrice(fix, currentOrderTotalM2 , innerliner1Price));
            }
            //Innerliner2
            if (productionOrderRowRoutingCombinationStatus.Innerliner2Id.HasValue)
            {
                var fix = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.Innerliner2Id.Value).Select(x => x.ActualGrammage).First();

                var currentOrderTotalKg = currentOrderTotalM2 * (fix / 1000);

                var innerliner2Price = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.Innerliner2Id.Value, currentOrderTotalKg);

                currentPrice += innerliner2Price;

                paperGrammagePrices.Add(new PaperGrammagePrice(fix, currentOrderTotalM2 , innerliner2Price));
            }
            //Innerliner3
            if (productionOrderRowRoutingCombinationStatus.Innerliner3Id.HasValue)
            {
                var fix = (decimal)DbContext.PaperTypes.AsNoTracking().Where(x => x.Id == productionOrderRowRoutingCombinationStatus.Innerliner3Id.Value).Select(x => x.ActualGrammage).First();

                var currentOrderTotalKg = currentOrderTotalM2 * (fix / 1000);

                var innerliner3Price = _getSinglePaperPrice(productionOrderRowRoutingCombinationStatus.Innerliner3Id.Value, currentOrderTotalKg);

                currentPrice += innerliner3Price;

                paperGrammagePrices.Add(new PaperGrammagePrice(fix, currentOrderTotalM2 , innerliner3Price));
            }

            return currentPrice;
        }

        /// <summary>
        /// Get flutes by Quality for TakeUpFactor
        /// </summary>
        /// <param name="productionOrderRowRoutingCombinationStatus"></param>
        /// <returns></returns>
        private FluteDefinition[] _getFlutes(ProductionOrderRowRoutingCombinationStatus productionOrderRowRoutingCombinationStatus)
        {
            // Builds an in-memory Quality from the row's flute definition and layer ids so that
            // QualityModel can resolve the flute definitions for that combination.
            var quality = new Quality
            {
                FluteId = productionOrderRowRoutingCombinationStatus.FluteDefinitionId,
                OuterlinerId = productionOrderRowRoutingCombinationStatus.OuterlinerId,
                Flute1Id = productionOrderRowRoutingCombinationStatus.Flute1Id,
                Innerliner1Id = productionOrderRowRoutingCombinationStatus.Innerliner1Id,
                Flute2Id = productionOrderRowRoutingCombinationStatus.Flute2Id,
                Innerliner2Id = productionOrderRowRoutingCombinationStatus.Innerliner2Id,
                Flute3Id = productionOrderRowRoutingCombinationStatus.Flute3Id,
                Innerliner3Id = productionOrderRowRoutingCombinationStatus.Innerliner3Id
            };

            // The flute array is returned from inside the using block, and callers read it after
            // the QualityModel has been disposed.
            using (var qualityModel = new QualityModel(quality))
            {
                return qualityModel.Flutes;
            }
        }

        /// <summary>
        /// Get Paper grammage final cost
        /// </summary>
        /// <param name="paperTypeId"></param>
        /// <param name="totalKg"></param>
        /// <returns></returns>
        private decimal _getSinglePaperPrice(int paperTypeId, decimal totalKg)
        {
            // PaperTypeModel.GetFinalValue supplies the factor that multiplies the weight. Zero
            // kilograms, as with a zero take-up factor, gives a zero price.
            var paperModel = PaperTypeModel.GetFinalValue(paperTypeId);

            return paperModel * totalKg;
        }
    }

    /// <summary>
    /// Per-layer record of the grammage used, including any flute take-up factor, the area it was
    /// applied to and the resulting price. _getCurrentPrice adds one for each layer that is set.
    /// </summary>
    public class PaperGrammagePrice
    {
        public decimal Grammage { get; set; }

        public decimal TotalM2 { get; set; }

        public decimal Price { get; set; }

        public PaperGrammagePrice(decimal grammage, decimal totalM2, decimal price)
        {
            Grammage = grammage;
            TotalM2 = totalM2;
            Price = price;
        }
    }
}
