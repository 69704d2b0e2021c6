/*
 * Holds one board quality row as auto-properties: flute and liner codes, colour ids, ECT, type
 * flags, grammage, costs and descriptions. It also holds a collection of the quality's suppliers,
 * which the constructor starts empty.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A board quality in the list: flutes and liners, colours, ECT, flags, production costs and suppliers.
    /// </summary>
    public class QualityItem : BaseViewItem
    {
        public QualityItem()
        {
            // Starting with an empty supplier collection spares callers a null check; the public
            // setter can still replace it.
            QualitySupplierItems = new ObservableCollection<QualitySupplierItem>();
        }

        public override int Id { get; set; }
        public string DisposeCode { get; set; }
        public decimal? Ect { get; set; }
        public string Flute1Code { get; set; }
        public string Flute2Code { get; set; }
        public string Flute3Code { get; set; }
        public string FluteCode { get; set; }
        public int? FluteId { get; set; }
        public string FluteTypeExport { get; set; }
        public int? FluteTypeId { get; set; }
        public string Innerliner1Code { get; set; }
        public int? Innerliner1ColorId { get; set; }
        public string Innerliner2Code { get; set; }
        public string Innerliner3Code { get; set; }
        /// <summary>
        /// IsProductionQuality and IsRequestedQuality are separate flags, so a quality may have
        /// both, either or neither set.
        /// </summary>
        public bool IsProductionQuality { get; set; }
        public bool IsRequestedQuality { get; set; }
        public bool IsWaterproof { get; set; }
        public string OuterlinerCode { get; set; }
        public int? OuterlinerColorId { get; set; }
        public string ProductDescription { get; set; }
        /// <summary>
        /// ProductionCost is a decimal while ProductionCost1000 is text set on its own, so changing
        /// one does not update the other.
        /// </summary>
        public decimal ProductionCost { get; set; }
        public string ProductionCost1000 { get; set; }
        public string ProductionQualityFullName { get; set; }
        public string QualityCode { get; set; }
        public string QualityDescription { get; set; }
        public virtual ObservableCollection<QualitySupplierItem> QualitySupplierItems { get; set; }
        public int QualityType { get; set; }
        public decimal TotalGrammage { get; set; }
        public string TranslatedColorName { get; set; }
    }
}
