using ERP.Database;
using System.Linq;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// Sizes a BOM's sheet and rolls are cut into.
    /// </summary>
    public static class BomHelper
    {
        /// <summary>The sheet side a flap is slit from.</summary>
        public enum FlapPosition
        {
            None,
            Width,
            Length
        }

        /// <summary>
        /// Tells whether the BOM's sheet is larger than its piece, so a flap is slit off: the
        /// flap is the excess of the sheet over the piece on the width (else the length), cut once.
        /// </summary>
        public static bool HasFlap(Bom bom, out int cuts, out int size, out FlapPosition side)
        {
            cuts = 0;
            size = 0;
            side = FlapPosition.None;

            BomDetail detail = bom?.BomDetail;
            if (detail == null)
                return false;

            if (detail.PieceWidth > 0 && detail.SheetWidth > detail.PieceWidth)
            {
                size = detail.SheetWidth - detail.PieceWidth;
                side = FlapPosition.Width;
            }
            else if (detail.PieceLength > 0 && detail.SheetLength > detail.PieceLength)
            {
                size = detail.SheetLength - detail.PieceLength;
                side = FlapPosition.Length;
            }

            if (size > 0)
                cuts = 1;

            return size > 0;
        }

        /// <summary>
        /// Units a roll of the product's roll cut BOM gives: its roll size over the piece length,
        /// whole pieces only; 0 when the product has no roll cut BOM or no sizes.
        /// </summary>
        public static decimal GetRollCutUnitQuantity(ErpDatabaseContainer dbContext, int productId)
        {
            BomDetail detail = dbContext.Boms
                .Where(x => x.ProductId == productId && !x.IsDeleted && x.Type == (int)BomType.RollCut)
                .OrderByDescending(x => x.Id)
                .Select(x => x.BomDetail)
                .FirstOrDefault();

            if (detail == null || (detail.SalesRollSize ?? 0) <= 0 || detail.PieceLength <= 0)
                return 0;

            return detail.SalesRollSize.Value / detail.PieceLength;
        }
    }
}
