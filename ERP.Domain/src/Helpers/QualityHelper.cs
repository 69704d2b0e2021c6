using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// The corrugated quality a product is made of, with the sheet it is cut from, and the single
    /// flutes of a quality's flute combination.
    /// </summary>
    public static class QualityHelper
    {
        /// <summary>
        /// A sheet product names its quality and its sheet size (dimension 1 by dimension 2, in
        /// millimetres); any other product takes them from its latest bill of materials. Null when
        /// neither gives a quality.
        /// </summary>
        public static GetQualityAndDimensionsFromProductResult GetQualityAndDimensionsFromProduct(ErpDatabaseContainer dbContext, int productId)
        {
            var product = dbContext.Products.AsNoTracking().FirstOrDefault(x => x.Id == productId);
            if (product == null)
                return null;

            if (product.QualityId.HasValue)
            {
                var quality = _getQuality(dbContext, product.QualityId.Value);
                if (quality == null)
                    return null;
                decimal width = product.Dimension1 ?? 0, length = product.Dimension2 ?? 0;
                return new GetQualityAndDimensionsFromProductResult
                {
                    Quality = quality,
                    SheetWidth = width,
                    SheetLength = length,
                    M2Sheet = width * length / 1000000m
                };
            }

            var bomDetail = dbContext.Boms.AsNoTracking()
                .Where(x => x.ProductId == productId && !x.IsDeleted && x.BomDetail != null)
                .OrderByDescending(x => x.VersionNumber)
                .Select(x => x.BomDetail)
                .FirstOrDefault();
            if (bomDetail == null)
                return null;
            var bomQuality = _getQuality(dbContext, bomDetail.ProductionQualityId);
            if (bomQuality == null)
                return null;
            return new GetQualityAndDimensionsFromProductResult
            {
                Quality = bomQuality,
                SheetWidth = bomDetail.SheetWidth,
                SheetLength = bomDetail.SheetLength,
                M2Sheet = bomDetail.M2Sheet
            };
        }

        public static Quality GetQualityFromProduct(ErpDatabaseContainer dbContext, int productId) =>
            GetQualityAndDimensionsFromProduct(dbContext, productId)?.Quality;

        /// <summary>
        /// The single-flute definitions of the quality's flute combination, in the order of its
        /// flute layers ("BC" gives B, then C); an entry is null where no definition of that flute
        /// exists.
        /// </summary>
        public static FluteDefinition[] GetFlutes(Quality quality, ErpDatabaseContainer dbContext)
        {
            var fluteDefinition = quality.FluteDefinition
                ?? dbContext.FluteDefinitions.AsNoTracking().FirstOrDefault(x => x.Id == quality.FluteDefinitionId);
            var flutes = new List<FluteDefinition>();
            foreach (char flute in fluteDefinition?.Flute ?? string.Empty)
            {
                if (char.IsWhiteSpace(flute))
                    continue;
                string code = flute.ToString();
                flutes.Add(dbContext.FluteDefinitions.AsNoTracking().FirstOrDefault(x => x.Flute == code && !x.IsDeleted));
            }
            return flutes.ToArray();
        }

        /// <summary>
        /// Calls the action for each paper of the quality, outer liner to last inner liner
        /// (outer liner, flute 1, inner liner 1, flute 2...), with the paper, the quality's flute
        /// definition for a fluting paper (null for a liner), its grammage in the board (a
        /// fluting paper's grammage times the flute's take-up factor, unless withoutTakeUp) and its
        /// compression strength counted the same way. Layers without a paper are skipped; the
        /// end action runs once after the last paper.
        /// </summary>
        public static void IterateQualityPapers(Quality quality, Action<PaperType, FluteDefinition, decimal, decimal?> onPaper,
            Action onEnd = null, bool withoutTakeUp = false)
        {
            if (quality != null)
            {
                foreach (var (paperType, isFluting) in _layers(quality))
                {
                    if (paperType == null)
                        continue;
                    var fluteDefinition = isFluting ? quality.FluteDefinition : null;
                    decimal factor = isFluting && !withoutTakeUp && fluteDefinition != null && fluteDefinition.TakeUpFactor > 0
                        ? fluteDefinition.TakeUpFactor
                        : 1m;
                    onPaper(paperType, fluteDefinition, paperType.Grammage * factor, paperType.Sct * factor);
                }
            }
            onEnd?.Invoke();
        }

        /// <summary>
        /// The number of papers the quality is made of.
        /// </summary>
        public static int GetPapersCount(Quality quality)
        {
            if (quality == null)
                return 0;
            return new[] { quality.OuterlinerId, quality.Flute1Id, quality.Innerliner1Id, quality.Flute2Id, quality.Innerliner2Id, quality.Flute3Id, quality.Innerliner3Id }
                .Count(x => x.HasValue && x.Value != 0);
        }

        /// <summary>
        /// The board's grammage: the sum of its papers' grammages, the fluting ones times the take-up
        /// factor; the quality's stored grammage where its papers give none.
        /// </summary>
        public static decimal GetGrammage(Quality quality)
        {
            decimal total = 0;
            IterateQualityPapers(quality, (paperType, fluteDefinition, grammage, sct) => total += grammage);
            return total > 0 ? total : quality?.Grammage ?? 0;
        }

        /// <summary>
        /// The edge crush strength the papers give: the sum of their compression strengths (SCT),
        /// the fluting ones times the take-up factor. Where no paper has one, the quality's stored
        /// value if any; null otherwise.
        /// </summary>
        public static decimal? GetEct(Quality quality)
        {
            decimal total = 0;
            IterateQualityPapers(quality, (paperType, fluteDefinition, grammage, sct) => total += sct ?? 0);
            if (total > 0)
                return total;
            return quality?.Ect;
        }

        /// <summary>
        /// The papers of a quality with their flute definition (for fluting papers) and grammage
        /// in the board, outer liner first; empty when the quality is not found.
        /// </summary>
        public static List<(PaperType paperType, FluteDefinition fluteDefinition, decimal grammage)> GetPaperTypes(int qualityId, ErpDatabaseContainer dbContext)
        {
            var result = new List<(PaperType, FluteDefinition, decimal)>();
            var quality = dbContext.Qualities
                .Include(x => x.FluteDefinition).Include(x => x.Outerliner)
                .Include(x => x.Flute1).Include(x => x.Innerliner1)
                .Include(x => x.Flute2).Include(x => x.Innerliner2)
                .Include(x => x.Flute3).Include(x => x.Innerliner3)
                .AsNoTracking().FirstOrDefault(x => x.Id == qualityId);
            IterateQualityPapers(quality, (paperType, fluteDefinition, grammage, sct) => result.Add((paperType, fluteDefinition, grammage)));
            return result;
        }

        /// <summary>
        /// The scores (creases) of a product, as score type and distance, in their order: those of
        /// its sheet details, else those of its latest bill of materials.
        /// </summary>
        public static List<(int scoreId, int value)> GetProductScores(ErpDatabaseContainer dbContext, int? productId)
        {
            if (!productId.HasValue)
                return new List<(int, int)>();
            var sheetScores = dbContext.ProductSheetDetailsScoreTypes.AsNoTracking()
                .Where(x => x.ProductSheetDetail.ProductId == productId && !x.IsDeleted && !x.ProductSheetDetail.IsDeleted)
                .OrderBy(x => x.Sequence)
                .Select(x => new { x.ScoreTypeId, x.Value })
                .ToList();
            if (sheetScores.Any())
                return sheetScores.Select(x => (x.ScoreTypeId, x.Value)).ToList();
            var bomId = dbContext.Boms.AsNoTracking()
                .Where(x => x.ProductId == productId && !x.IsDeleted)
                .OrderByDescending(x => x.VersionNumber)
                .Select(x => (int?)x.Id)
                .FirstOrDefault();
            if (!bomId.HasValue)
                return new List<(int, int)>();
            return dbContext.BomsScoreTypes.AsNoTracking()
                .Where(x => x.BomId == bomId && !x.IsDeleted && x.ScoreTypeId != null)
                .OrderBy(x => x.Sequence)
                .Select(x => new { x.ScoreTypeId, x.Value })
                .ToList()
                .Select(x => (x.ScoreTypeId.Value, x.Value))
                .ToList();
        }

        /// <summary>
        /// The distances of the product's scores joined by "-" ("100-300-100"), as a sheet's stock
        /// sheet is matched on them; empty when it has none.
        /// </summary>
        public static string GetProductScoresString(ErpDatabaseContainer dbContext, int? productId) =>
            string.Join("-", GetProductScores(dbContext, productId).Select(x => x.value));

        /// <summary>
        /// The box compression strength the BOM must reach to hold the boxes stacked on it: the
        /// weight of the boxes above the bottom one (content weight times stacked boxes less one)
        /// times every safety multiplier of its BCT parameters. It is stored on the BOM detail and
        /// returned; null (and the detail left alone) while weight, stack or parameters are
        /// missing. The stack comes from the detail, else from the prototype's layers per pallet.
        /// </summary>
        public static decimal? GetCalculatedBCTFromParams(ErpDatabaseContainer dbContext, Bom bom, Prototype prototype)
        {
            var bomDetail = bom?.BomDetail;
            if (bomDetail == null)
                return null;
            int stacks = bomDetail.BctStacksPerPallet ?? prototype?.LayersPerPallet ?? 0;
            var valueIds = bom.BomDetailBctValues.Where(x => !x.IsDeleted).Select(x => x.BctCalculationParamValueId).ToList();
            if (bomDetail.ContentWeightKg <= 0 || stacks < 2 || !valueIds.Any())
                return null;
            var multipliers = bom.BomDetailBctValues
                .Where(x => !x.IsDeleted && x.BctCalculationParamValue != null)
                .Select(x => x.BctCalculationParamValue.Multiplier)
                .ToList();
            if (multipliers.Count < valueIds.Count)
                multipliers = dbContext.BctCalculationParamValues.AsNoTracking()
                    .Where(x => valueIds.Contains(x.Id))
                    .Select(x => x.Multiplier)
                    .ToList();
            decimal bct = bomDetail.ContentWeightKg * (stacks - 1);
            foreach (var multiplier in multipliers)
                bct *= multiplier;
            bomDetail.Bct = Math.Round(bct, 2);
            return bomDetail.Bct;
        }

        private static IEnumerable<(PaperType paperType, bool isFluting)> _layers(Quality quality)
        {
            yield return (quality.Outerliner, false);
            yield return (quality.Flute1, true);
            yield return (quality.Innerliner1, false);
            yield return (quality.Flute2, true);
            yield return (quality.Innerliner2, false);
            yield return (quality.Flute3, true);
            yield return (quality.Innerliner3, false);
        }

        private static Quality _getQuality(ErpDatabaseContainer dbContext, int qualityId) =>
            dbContext.Qualities.Include(x => x.FluteDefinition).AsNoTracking().FirstOrDefault(x => x.Id == qualityId);
    }
}
