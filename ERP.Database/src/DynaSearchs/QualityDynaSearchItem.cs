/*
 * Holds one board quality as a search result: plain auto-properties with no behaviour, where Id
 * overrides the base item's member. For each flute and liner layer it keeps nullable ids and
 * colour ids beside string codes, so a layer that is absent shows as null rather than 0.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    /// <summary>
    /// A board quality found by the search: its code, flute definition, and its flutes and liners with their colours.
    /// </summary>
    public class QualityDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public int? Flute1ColorId { get; set; }
        public string Code { get; set; }
        public string Flute1Code { get; set; }
        public int? Flute1Id { get; set; }
        public string Flute2Code { get; set; }
        public int? Flute2ColorId { get; set; }
        public int? Flute2Id { get; set; }
        public string Flute3Code { get; set; }
        public int? Flute3ColorId { get; set; }
        public int? Flute3Id { get; set; }
        public string FluteDefinitionCode { get; set; }
        public int? Innerliner1ColorId { get; set; }
        /// <summary>
        /// Innerliner1 has an id and a colour id here but no code property of its own;
        /// InnerlinerCode is declared separately below.
        /// </summary>
        public int? Innerliner1Id { get; set; }
        public string Innerliner2Code { get; set; }
        public int? Innerliner2ColorId { get; set; }
        public int? Innerliner2Id { get; set; }
        public string Innerliner3Code { get; set; }
        public int? Innerliner3ColorId { get; set; }
        public int? Innerliner3Id { get; set; }
        public string InnerlinerCode { get; set; }
        public int? InternalColorId { get; set; }
        public bool IsProductionQuality { get; set; }
        public bool IsRequestedQuality { get; set; }
        public string OuterlinerCode { get; set; }
        public int? OuterlinerColorId { get; set; }
        public int? OuterlinerId { get; set; }
        /// <summary>
        /// Ect and TotalGrammage are nullable decimals, so null means no value, which is distinct
        /// from zero.
        /// </summary>
        public decimal? Ect { get; set; }
        public int? FluteId { get; set; }
        public bool IsWaterproof { get; set; }
        public string ProductDescription { get; set; }
        public string QualityDescription { get; set; }
        public string QualitySuppliersDescription { get; set; }
        /// <summary>
        /// A plain int whose values are not defined in this class.
        /// </summary>
        public int QualityType { get; set; }
        /// <summary>
        /// Three independent flags, one for each stop light; nothing here ties them to one another
        /// or to the values above.
        /// </summary>
        public bool ShouldSeeEctStopLight { get; set; }
        public bool ShouldSeeGrammageStopLight { get; set; }
        public bool ShouldSeePriceStopLight { get; set; }
        public decimal? TotalGrammage { get; set; }
    }
}
