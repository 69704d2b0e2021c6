/*
 * Holds a quality paired with one supplier's own code and description for it; both ids are plain
 * ints, so every row carries a quality and a supplier.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class QualitySupplierDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public string QualityCode { get; set; }
        public string QualityDescription { get; set; }
        public string SupplierQualityCode { get; set; }
        public string SupplierQualityDescription { get; set; }

        /// <summary>
        /// The quality's kind (QualityType).
        /// </summary>
        public int QualityType { get; set; }
        public int QualityId { get; set; }
        public int SupplierId { get; set; }
    }
}
