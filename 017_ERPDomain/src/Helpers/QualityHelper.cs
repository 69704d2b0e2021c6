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
        public static List<FluteDefinition> GetFlutes(Quality quality, ErpDatabaseContainer dbContext)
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
            return flutes;
        }

        private static Quality _getQuality(ErpDatabaseContainer dbContext, int qualityId) =>
            dbContext.Qualities.Include(x => x.FluteDefinition).AsNoTracking().FirstOrDefault(x => x.Id == qualityId);
    }
}
