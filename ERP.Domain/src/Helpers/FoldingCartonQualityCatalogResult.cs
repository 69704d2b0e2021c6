using System;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// A folding carton quality's price in a supplier's catalog: the price per kg, the price in
    /// the catalog's own unit and, when the quantity asked for is under the catalog's minimum,
    /// the minimum quantity and its price.
    /// </summary>
    public class FoldingCartonQualityCatalogResult
    {
        public int QualityCatalogId { get; set; }
        public int? QualitySupplierId { get; set; }
        public int MeasureUnitId { get; set; }
        public string MeasureUnitCode { get; set; }
        public decimal CurrentQuantity { get; set; }
        public decimal CurrentPrice { get; set; }
        public decimal CurrentPriceKg { get; set; }
        /// <summary>
        /// True when MinimumQuantity is set, as for the corrugated sheet result.
        /// </summary>
        public bool HasMinimum => MinimumQuantity.HasValue;
        public decimal? MinimumQuantity { get; set; }
        public decimal? MinimumPrice { get; set; }
    }
}
