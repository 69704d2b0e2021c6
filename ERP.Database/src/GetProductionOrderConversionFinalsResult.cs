/*
 * Carries one row of production order conversion results: date parts and sequence, machine and
 * order identifiers, setup and run timings split into gross, direct break, indirect break and net,
 * quantities, sheet size, output, product and pallet data, and a block of cost figures. Every
 * member is a plain auto-property with no logic, so the code that fills the row sets each value
 * and nothing checks one figure against another.
 */
using System;

namespace ERP.Database
{
    public class GetProductionOrderConversionFinalsResult
    {
        #region Properties

        /// <summary>
        /// The date is held as three separate integers with no link to StartSetup, StartRun or
        /// EndRun, so keeping them consistent is up to whoever fills the row.
        /// </summary>
        public int Year { get; set; }
        public int Month { get; set; }
        public int Day { get; set; }
        public int Sequence { get; set; }
        public string MachineCode { get; set; }
        public string MachineName { get; set; }
        public string OrderNumber { get; set; }
        public DateTime StartSetup { get; set; }
        /// <summary>
        /// None of the four setup duration figures is derived from the others here, so changing one
        /// leaves the net value as it was.
        /// </summary>
        public decimal GrossSetupDuration { get; set; }
        public decimal SetupBreakDirect { get; set; }
        public decimal SetupBreakIndirect { get; set; }
        public decimal NetSetupDuration { get; set; }
        public decimal GrossRunDuration { get; set; }
        public decimal RunBreakDirect { get; set; }
        public decimal RunBreakIndirect { get; set; }
        public decimal NetRunDuration { get; set; }
        public int WasteBeforeQuantity { get; set; }
        public int GrossQuantity { get; set; }
        public int WasteQuantity { get; set; }
        public int NetQuantity { get; set; }
        public int Length { get; set; }
        public int Width { get; set; }
        public decimal Output { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public int QuantityPerPallet { get; set; }
        public bool IsLastReal { get; set; }
        public DateTime StartRun { get; set; }
        public DateTime EndRun { get; set; }
        public string PalletTypeCode { get; set; }
        public decimal M2Unit { get; set; }

        /// <summary>
        /// Cost figures are nullable so a missing cost stays distinct from zero, and any sum over
        /// them must choose how to treat null.
        /// </summary>
        public decimal? SetupVariableCost { get; set; }
        public decimal? SetupFixCost { get; set; }
        public decimal? SetupAmortizationCost { get; set; }

        public decimal? SetupBreakIndirectVariableCost { get; set; }
        public decimal? SetupBreakIndirectFixCost { get; set; }
        public decimal? SetupBreakIndirectAmortizationCost { get; set; }

        public decimal? SetupBreakDirectVariableCost { get; set; }
        public decimal? SetupBreakDirectFixCost { get; set; }
        public decimal? SetupBreakDirectAmortizationCost { get; set; }

        public decimal? RunVariableCost { get; set; }
        public decimal? RunFixCost { set; get; }
        public decimal? RunAmortizationCost { get; set; }

        public decimal? RunBreakIndirectVariableCost { get; set; }
        public decimal? RunBreakIndirectFixCost { get; set; }
        public decimal? RunBreakIndirectAmortizationCost { get; set; }

        public decimal? RunBreakDirectVariableCost { get; set; }
        public decimal? RunBreakDirectFixCost { get; set; }
        public decimal? RunBreakDirectAmortizationCost { get; set; }

        public decimal? PalletCost { get; set; }

        #endregion
    }
}
