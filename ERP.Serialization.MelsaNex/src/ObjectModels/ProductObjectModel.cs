/*
 * Holds one product record: codes, three description lines, a main and an alternative measure
 * unit, optional numeric measurements, and references to status, VAT, quality, conai, group and
 * category object models.
 */
using ERP.Domain.Interfaces;

using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductObjectModel : IObjectModel
    {
        /// <summary>
        /// The initializer actually sets this to 0, matching the attribute; _id below has only the
        /// attribute and starts as null.
        /// </summary>
        [DefaultValue(0)]
        public int dynaassemblyid { get; set; } = 0;

        [DefaultValue(0)]
        public string _id { get; set; }

        public string code { get; set; }
        public string externalCode { get; set; }
        public string description1 { get; set; }
        public string description2 { get; set; }
        public string description3 { get; set; }

        public MeasureUnitObjectModel mainMeasureUnit { get; set; }
        
        public MeasureUnitObjectModel alternativeMeasureUnit { get; set; }
        /// <summary>
        /// These values are nullable, so a product with no value stays null instead of 0.
        /// </summary>
        public decimal? conaiWeight { get; set; }
        public decimal? dimension1 { get; set; }
        public decimal? dimension2 { get; set; }
        public decimal? dimension3 { get; set; }
        public int? grammage { get; set; }

        public ProductStatusObjectModel status { get; set; }
        public VatObjectModel vat { get; set; }
        public QualityObjectModel quality { get; set; }
        public ConaiObjectModel conai { get; set; }
        public ProductGroupObjectModel productGroup { get; set; }
        public ProductCategoryObjectModel productCategory { get; set; }
    }
}
