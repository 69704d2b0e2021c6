/*
 * Carries one stored corrugator result row for a production order: order and program identifiers,
 * period and machine, combination and order sheet, trim, waste and duration figures, board quality
 * and up to seven paper layers (an outerliner and three flute and innerliner pairs) with their
 * types, take-up factors, prices and grammages, plus per-layer net, gross, trim and waste weights
 * and costs. Per-layer weights and costs are nullable, and for each of those eight groups a
 * get-only Total property adds the seven layers on every read, treating null as zero. No other
 * member has logic.
 */
namespace ERP.Database
{
    public class GetStoredProductionOrderCorrugatorFinalsResult
    {
        #region Properties

        public string OrderNumber { get; set; }
        public string ProgramNumber { get; set; }

        /// <summary>
        /// There is no Day member here, and Year and Month are not tied to StartRun by any code in
        /// this class.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
        public System.DateTime StartRun { get; set; }
        public string MachineCode { get; set; }
        public string MachineName { get; set; }

        /// <summary>
        /// Sheet and roll figures are stored as given; SheetWidth is decimal while SheetLength and
        /// the other sizes are whole numbers.
        /// </summary>
        public int Outs { get; set; }
        public decimal SheetWidth { get; set; }
        public int SheetLength { get; set; }
        public int RunMeters { get; set; }
        public int RollHeight { get; set; }
        public int CombinationHeight { get; set; }
        public int CombinationTrim { get; set; }
        public int OrderNetSheets { get; set; }
        public int OrderSheetsWaste { get; set; }
        /// <summary>
        /// Combination-level figures sit beside order-level ones, and nothing here apportions the
        /// combination trim or waste to the order.
        /// </summary>
        public decimal CombinationTrimM2 { get; set; }
        public decimal CombinationWasteM2 { get; set; }
        /// <summary>
        /// CombinationRunDuration is a whole number while OrderRunDuration is decimal, so mixing
        /// them in arithmetic converts the int to decimal.
        /// </summary>
        public int CombinationRunDuration { get; set; }
        public decimal OrderRunDuration { get; set; }

        public string QualityCode { get; set; }

        /// <summary>
        /// Layer codes are plain strings that may be null or empty for an unused layer, and the
        /// totals below never read these codes.
        /// </summary>
        public string Outerliner { get; set; }
        public string Flute1 { get; set; }
        public string Innerliner1 { get; set; }
        public string Flute2 { get; set; }
        public string Innerliner2 { get; set; }
        public string Flute3 { get; set; }
        public string Innerliner3 { get; set; }

        public string Flute1Type { get; set; }
        public string Flute2Type { get; set; }
        public string Flute3Type { get; set; }

        /// <summary>
        /// Take-up factors, prices per square metre and grammages are nullable per layer and feed
        /// no computed member in this class.
        /// </summary>
        public decimal? Flute1TakeUpFactor { get; set; }
        public decimal? Flute2TakeUpFactor { get; set; }
        public decimal? Flute3TakeUpFactor { get; set; }

        /// <summary>
        /// Order-level cost figures are non-nullable and default to zero, unlike the per-layer
        /// costs.
        /// </summary>
        public decimal OrderTubeCost { get; set; }
        public decimal OrderStarchCost { get; set; }
        public decimal OrderVariableCost { get; set; }
        public decimal OrderFixCost { get; set; }
        public decimal OrderAmortizationCost { get; set; }

        public decimal? OuterlinerPriceM2 { get; set; }
        public int? OuterlinerGrammage { get; set; }
        public decimal? Flute1PriceM2 { get; set; }
        public int? Flute1Grammage { get; set; }
        public decimal? Innerliner1PriceM2 { get; set; }
        public int? Innerliner1Grammage { get; set; }
        public decimal? Flute2PriceM2 { get; set; }
        public int? Flute2Grammage { get; set; }
        public decimal? Innerliner2PriceM2 { get; set; }
        public int? Innerliner2Grammage { get; set; }
        public decimal? Flute3PriceM2 { get; set; }
        public int? Flute3Grammage { get; set; }
        public decimal? Innerliner3PriceM2 { get; set; }
        public int? Innerliner3Grammage { get; set; }
        public bool IsLastReal { get; set; }
        /// <summary>
        /// Order square-metre figures are stored independently, and nothing checks that gross
        /// equals net plus trim plus waste.
        /// </summary>
        public decimal OrderTrimM2 { get; set; }
        public decimal OrderWasteM2 { get; set; }
        public decimal OrderNetM2 { get; set; }
        public decimal OrderGrossM2 { get; set; }

        public decimal? OuterlinerNetKg { get; set; }
        public decimal? Flute1NetKg { get; set; }
        public decimal? Innerliner1NetKg { get; set; }
        public decimal? Flute2NetKg { get; set; }
        public decimal? Innerliner2NetKg { get; set; }
        public decimal? Flute3NetKg { get; set; }
        public decimal? Innerliner3NetKg { get; set; }
        /// <summary>
        /// Adds the seven layer values with GetValueOrDefault, so a null layer counts as zero; for
        /// example OuterlinerNetKg 120.5, Flute1NetKg 80, Innerliner1NetKg 100 and the rest null
        /// give 300.5. The sum is recomputed on every read and has no setter, and a row whose
        /// layers are all null reads 0, the same as a real zero.
        /// </summary>
        public decimal TotalNetKg { get => OuterlinerNetKg.GetValueOrDefault() + Flute1NetKg.GetValueOrDefault() + Innerliner1NetKg.GetValueOrDefault() + Flute2NetKg.GetValueOrDefault() + Innerliner2NetKg.GetValueOrDefault() + Flute3NetKg.GetValueOrDefault() + Innerliner3NetKg.GetValueOrDefault(); }

        public decimal? OuterlinerGrossKg { get; set; }
        public decimal? Flute1GrossKg { get; set; }
        public decimal? Innerliner1GrossKg { get; set; }
        public decimal? Flute2GrossKg { get; set; }
        public decimal? Innerliner2GrossKg { get; set; }
        public decimal? Flute3GrossKg { get; set; }
        public decimal? Innerliner3GrossKg { get; set; }
        /// <summary>
        /// Built the same way as TotalNetKg over the gross weights, so a value set on any layer
        /// shows up in the total at the next read.
        /// </summary>
        public decimal TotalGrossKg { get => OuterlinerGrossKg.GetValueOrDefault() + Flute1GrossKg.GetValueOrDefault() + Innerliner1GrossKg.GetValueOrDefault() + Flute2GrossKg.GetValueOrDefault() + Innerliner2GrossKg.GetValueOrDefault() + Flute3GrossKg.GetValueOrDefault() + Innerliner3GrossKg.GetValueOrDefault(); }

        public decimal? OuterlinerTrimKg { get; set; }
        public decimal? Flute1TrimKg { get; set; }
        public decimal? Innerliner1TrimKg { get; set; }
        public decimal? Flute2TrimKg { get; set; }
        public decimal? Innerliner2TrimKg { get; set; }
        public decimal? Flute3TrimKg { get; set; }
        public decimal? Innerliner3TrimKg { get; set; }
        /// <summary>
        /// Sums the seven trim weights the same way, with each null layer counted as zero.
        /// </summary>
        public decimal TotalTrimKg { get => OuterlinerTrimKg.GetValueOrDefault() + Flute1TrimKg.GetValueOrDefault() + Innerliner1TrimKg.GetValueOrDefault() + Flute2TrimKg.GetValueOrDefault() + Innerliner2TrimKg.GetValueOrDefault() + Flute3TrimKg.GetValueOrDefault() + Innerliner3TrimKg.GetValueOrDefault(); }

        public decimal? OuterlinerWasteKg { get; set; }
        public decimal? Flute1WasteKg { get; set; }
        public decimal? Innerliner1WasteKg { get; set; }
        public decimal? Flute2WasteKg { get; set; }
        public decimal? Innerliner2WasteKg { get; set; }
        public decimal? Flute3WasteKg { get; set; }
        public decimal? Innerliner3WasteKg { get; set; }
        /// <summary>
        /// Sums the seven waste weights; decimal addition throws OverflowException rather than
        /// wrapping if the sum leaves the decimal range.
        /// </summary>
        public decimal TotalWasteKg { get => OuterlinerWasteKg.GetValueOrDefault() + Flute1WasteKg.GetValueOrDefault() + Innerliner1WasteKg.GetValueOrDefault() + Flute2WasteKg.GetValueOrDefault() + Innerliner2WasteKg.GetValueOrDefault() + Flute3WasteKg.GetValueOrDefault() + Innerliner3WasteKg.GetValueOrDefault(); }

        public decimal? OuterlinerNetCost { get; set; }
        public decimal? Flute1NetCost { get; set; }
        public decimal? Innerliner1NetCost { get; set; }
        public decimal? Flute2NetCost { get; set; }
        public decimal? Innerliner2NetCost { get; set; }
        public decimal? Flute3NetCost { get; set; }
        public decimal? Innerliner3NetCost { get; set; }
        /// <summary>
        /// Adds the seven net costs with null as zero; for example OuterlinerNetCost 12.40 and
        /// Flute1NetCost 7.60 with the rest null give 20.00.
        /// </summary>
        public decimal TotalNetCost { get => OuterlinerNetCost.GetValueOrDefault() + Flute1NetCost.GetValueOrDefault() + Innerliner1NetCost.GetValueOrDefault() + Flute2NetCost.GetValueOrDefault() + Innerliner2NetCost.GetValueOrDefault() + Flute3NetCost.GetValueOrDefault() + Innerliner3NetCost.GetValueOrDefault(); }

        public decimal? OuterlinerGrossCost { get; set; }
        public decimal? Flute1GrossCost { get; set; }
        public decimal? Innerliner1GrossCost { get; set; }
        public decimal? Flute2GrossCost { get; set; }
        public decimal? Innerliner2GrossCost { get; set; }
        public decimal? Flute3GrossCost { get; set; }
        public decimal? Innerliner3GrossCost { get; set; }
        /// <summary>
        /// Gross cost total, built like the others from the seven layers, and never null.
        /// </summary>
        public decimal TotalGrossCost { get => OuterlinerGrossCost.GetValueOrDefault() + Flute1GrossCost.GetValueOrDefault() + Innerliner1GrossCost.GetValueOrDefault() + Flute2GrossCost.GetValueOrDefault() + Innerliner2GrossCost.GetValueOrDefault() + Flute3GrossCost.GetValueOrDefault() + Innerliner3GrossCost.GetValueOrDefault(); }

        public decimal? OuterlinerTrimCost { get; set; }
        public decimal? Flute1TrimCost { get; set; }
        public decimal? Innerliner1TrimCost { get; set; }
        public decimal? Flute2TrimCost { get; set; }
        public decimal? Innerliner2TrimCost { get; set; }
        public decimal? Flute3TrimCost { get; set; }
        public decimal? Innerliner3TrimCost { get; set; }
        /// <summary>
        /// Trim cost total over the seven layers; it reads only the per-layer trim costs, not
        /// OrderTrimM2 or any price.
        /// </summary>
        public decimal TotalTrimCost { get => OuterlinerTrimCost.GetValueOrDefault() + Flute1TrimCost.GetValueOrDefault() + Innerliner1TrimCost.GetValueOrDefault() + Flute2TrimCost.GetValueOrDefault() + Innerliner2TrimCost.GetValueOrDefault() + Flute3TrimCost.GetValueOrDefault() + Innerliner3TrimCost.GetValueOrDefault(); }

        public decimal? OuterlinerWasteCost { get; set; }
        public decimal? Flute1WasteCost { get; set; }
        public decimal? Innerliner1WasteCost { get; set; }
        public decimal? Flute2WasteCost { get; set; }
        public decimal? Innerliner2WasteCost { get; set; }
        public decimal? Flute3WasteCost { get; set; }
        public decimal? Innerliner3WasteCost { get; set; }
        /// <summary>
        /// Waste cost total over the seven layers; like every total here it is derived, so it
        /// cannot be assigned directly.
        /// </summary>
        public decimal TotalWasteCost { get => OuterlinerWasteCost.GetValueOrDefault() + Flute1WasteCost.GetValueOrDefault() + Innerliner1WasteCost.GetValueOrDefault() + Flute2WasteCost.GetValueOrDefault() + Innerliner2WasteCost.GetValueOrDefault() + Flute3WasteCost.GetValueOrDefault() + Innerliner3WasteCost.GetValueOrDefault(); }

        #endregion
    }
}
