/*
 * Flat record of paper costs for one production order row. It holds the sheet size and counts,
 * then trim figures. Next come seven paper layers, the outerliner and three flute and innerliner
 * pairs, each with the same id, kilograms, value per kilogram, cost and trim cost fields. Totals
 * and the starch, tube and additional costs close it. Nearly every figure is nullable, so a record
 * can leave whole layers empty.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class PaperCost
    {
        public int ProductionOrderRowId { get; set; }
        public int SheetWidth { get; set; }
        public int SheetLength { get; set; }
        public int SheetsProduced { get; set; }
        /// <summary>
        /// Besides the three sheet ints above, only MetersProduced is non-nullable. With lifted C#
        /// arithmetic, as in OuterlinerCost + Flute1Cost, any null operand makes the whole sum
        /// null, so totals over layers need GetValueOrDefault or ??.
        /// </summary>
        public Nullable<decimal> TotalM2Sheet { get; set; }
        public decimal MetersProduced { get; set; }
        public Nullable<decimal> TrimMillimeters { get; set; }
        public Nullable<decimal> TrimPercentage { get; set; }
        public Nullable<decimal> TrimM2 { get; set; }
        /// <summary>
        /// This five-field block repeats for Flute1 through Innerliner3: an id plus Kg, ValuePerKg,
        /// Cost and TrimCost. Adding or renaming a layer means touching all five.
        /// </summary>
        public Nullable<int> OuterlinerId { get; set; }
        public Nullable<decimal> OuterlinerKg { get; set; }
        /// <summary>
        /// Spelled OuterLinerValuePerKg with a capital L, unlike the other Outerliner fields around
        /// it.
        /// </summary>
        public Nullable<decimal> OuterLinerValuePerKg { get; set; }
        public Nullable<decimal> OuterlinerCost { get; set; }
        public Nullable<decimal> OuterlinerTrimCost { get; set; }
        public Nullable<int> Flute1Id { get; set; }
        public Nullable<decimal> Flute1Kg { get; set; }
        public Nullable<decimal> Flute1ValuePerKg { get; set; }
        public Nullable<decimal> Flute1Cost { get; set; }
        public Nullable<decimal> Flute1TrimCost { get; set; }
        public Nullable<int> Innerliner1Id { get; set; }
        public Nullable<decimal> Innerliner1Kg { get; set; }
        public Nullable<decimal> Innerliner1ValuePerKg { get; set; }
        public Nullable<decimal> Innerliner1Cost { get; set; }
        public Nullable<decimal> Innerliner1TrimCost { get; set; }
        public Nullable<int> Flute2Id { get; set; }
        public Nullable<decimal> Flute2Kg { get; set; }
        public Nullable<decimal> Flute2ValuePerKg { get; set; }
        public Nullable<decimal> Flute2Cost { get; set; }
        public Nullable<decimal> Flute2TrimCost { get; set; }
        public Nullable<int> Innerliner2Id { get; set; }
        public Nullable<decimal> Innerliner2Kg { get; set; }
        public Nullable<decimal> Innerliner2ValuePerKg { get; set; }
        public Nullable<decimal> Innerliner2Cost { get; set; }
        public Nullable<decimal> Innerliner2TrimCost { get; set; }
        public Nullable<int> Flute3Id { get; set; }
        public Nullable<decimal> Flute3Kg { get; set; }
        public Nullable<decimal> Flute3ValuePerKg { get; set; }
        public Nullable<decimal> Flute3Cost { get; set; }
        public Nullable<decimal> Flute3TrimCost { get; set; }
        public Nullable<int> Innerliner3Id { get; set; }
        public Nullable<decimal> Innerliner3Kg { get; set; }
        public Nullable<decimal> Innerliner3ValuePerKg { get; set; }
        public Nullable<decimal> Innerliner3Cost { get; set; }
        public Nullable<decimal> Innerliner3TrimCost { get; set; }
        public Nullable<decimal> TotalPaperCost { get; set; }
        public Nullable<decimal> TotalTrimCost { get; set; }
        public Nullable<decimal> StarchCost { get; set; }
        public Nullable<decimal> TubeCost { get; set; }
        public Nullable<decimal> TotalAdditionalCost { get; set; }
    }
}
