/*
 * Plain data holder for a paper type's catalog cost, with its code, grammage and the validity
 * window it applies to.
 */
using System;

namespace ERP.Domain.Helpers.CatalogHelpers
{
    public class PaperTypeCatalogResult
    {
        public int PaperTypeId { get; set; }
        public string PaperTypeCode { get; set; }
        public decimal PaperTypeGrammage { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public decimal CostCatalog { get; set; }
    }
}
