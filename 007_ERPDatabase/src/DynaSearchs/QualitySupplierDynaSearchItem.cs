using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// Row of a search view, with the columns its callers use.
    /// </summary>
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
    }
}
