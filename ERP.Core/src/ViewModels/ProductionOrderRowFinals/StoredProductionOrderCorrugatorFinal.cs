using ERP.Database;

namespace ERP.Core.ViewModels.ProductionOrderRowFinals
{
    /// <summary>
    /// Represents a stored final corrugator production order.
    /// </summary>
    /// <seealso cref="ERP.Database.GetStoredProductionOrderCorrugatorFinalsResult" />
    public class StoredProductionOrderCorrugatorFinal : GetStoredProductionOrderCorrugatorFinalsResult
    {
        /// <summary>
        /// Gets the final grammage.
        /// </summary>
        /// <value>
        /// The final grammage.
        /// </value>
        public int FinalGrammage => OuterlinerGrammage.GetValueOrDefault() + Flute1Grammage.GetValueOrDefault() + Innerliner1Grammage.GetValueOrDefault() + Flute2Grammage.GetValueOrDefault() + Innerliner2Grammage.GetValueOrDefault() + Flute3Grammage.GetValueOrDefault() + Innerliner3Grammage.GetValueOrDefault();
        /// <summary>
        /// Gets or sets a value indicating whether this instance is outer liner upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isOuterLinerUpgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is flute1 upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isFlute1Upgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is innerliner1 upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isInnerliner1Upgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is flute2 upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isFlute2Upgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is innerliner2 upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isInnerliner2Upgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is flute3 upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isFlute3Upgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is innerliner3 upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isInnerliner3Upgraded { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is grammage upgraded.
        /// </summary>
        /// <value>
        /// <c>null</c>, <c>true</c>, <c>false</c>.
        /// </value>
        public bool? isGrammageUpgraded { get; set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="StoredProductionOrderCorrugatorFinal"/> class.
        /// </summary>
        /// <param name="result">The result.</param>
        public StoredProductionOrderCorrugatorFinal(GetStoredProductionOrderCorrugatorFinalsResult result)
        {
            // Every column of the stored procedure result is copied across one by one, so a column
            // added to GetStoredProductionOrderCorrugatorFinalsResult stays at its default here
            // until a matching line is added.
            this.OrderNumber = result.OrderNumber;
            this.MachineCode = result.MachineCode;
            this.MachineName = result.MachineName;
            this.ProgramNumber = result.ProgramNumber;
            this.StartRun = result.StartRun;
            this.RunMeters = result.RunMeters;
            this.QualityCode = result.QualityCode;
            this.Outerliner = result.Outerliner;
            this.Flute1 = result.Flute1;
            this.Innerliner1 = result.Innerliner1;
            this.Flute2 = result.Flute2;
            this.Innerliner2 = result.Innerliner2;
            this.Flute3 = result.Flute3;
            this.Innerliner3 = result.Innerliner3;
            // Flute types and take-up factors are copied as they are; this class does not use them
            // to recompute grammage, kilograms or cost.
            this.Flute1Type = result.Flute1Type;
            this.Flute2Type = result.Flute2Type;
            this.Flute3Type = result.Flute3Type;
            this.Flute1TakeUpFactor = result.Flute1TakeUpFactor;
            this.Flute2TakeUpFactor = result.Flute2TakeUpFactor;
            this.Flute3TakeUpFactor = result.Flute3TakeUpFactor;
            // These seven layer grammages are the only inputs to FinalGrammage. A layer that is
            // null, such as an unused third flute, counts as zero in the sum.
            this.OuterlinerGrammage = result.OuterlinerGrammage;
            this.Flute1Grammage = result.Flute1Grammage;
            this.Innerliner1Grammage = result.Innerliner1Grammage;
            this.Flute2Grammage = result.Flute2Grammage;
            this.Innerliner2Grammage = result.Innerliner2Grammage;
            this.Flute3Grammage = result.Flute3Grammage;
            this.Innerliner3Grammage = result.Innerliner3Grammage;
            // Waste, net and gross square metres are taken from the stored result and are not
            // checked against each other.
            this.OrderWasteM2 = result.OrderWasteM2;
            this.OrderNetM2 = result.OrderNetM2;
            this.OrderGrossM2 = result.OrderGrossM2;
            // Net and gross kilograms are per layer, in the same seven-layer order as the
            // grammages.
            this.OuterlinerNetKg = result.OuterlinerNetKg;
            this.Flute1NetKg = result.Flute1NetKg;
            this.Innerliner1NetKg = result.Innerliner1NetKg;
            this.Flute2NetKg = result.Flute2NetKg;
            this.Innerliner2NetKg = result.Innerliner2NetKg;
            this.Flute3NetKg = result.Flute3NetKg;
            this.Innerliner3NetKg = result.Innerliner3NetKg;
            this.OuterlinerGrossKg = result.OuterlinerGrossKg;
            this.Flute1GrossKg = result.Flute1GrossKg;
            this.Innerliner1GrossKg = result.Innerliner1GrossKg;
            this.Flute2GrossKg = result.Flute2GrossKg;
            this.Innerliner2GrossKg = result.Innerliner2GrossKg;
            this.Flute3GrossKg = result.Flute3GrossKg;
            this.Innerliner3GrossKg = result.Innerliner3GrossKg;
            // Net and gross costs are per layer and stay nullable, so any totals over them need
            // their own handling of nulls.
            this.OuterlinerNetCost = result.OuterlinerNetCost;
            this.Flute1NetCost = result.Flute1NetCost;
            this.Innerliner1NetCost = result.Innerliner1NetCost;
            this.Flute2NetCost = result.Flute2NetCost;
            this.Innerliner2NetCost = result.Innerliner2NetCost;
            this.Flute3NetCost = result.Flute3NetCost;
            this.Innerliner3NetCost = result.Innerliner3NetCost;
            this.OuterlinerGrossCost = result.OuterlinerGrossCost;
            this.Flute1GrossCost = result.Flute1GrossCost;
            this.Innerliner1GrossCost = result.Innerliner1GrossCost;
            this.Flute2GrossCost = result.Flute2GrossCost;
            this.Innerliner2GrossCost = result.Innerliner2GrossCost;
            this.Flute3GrossCost = result.Flute3GrossCost;
            this.Innerliner3GrossCost = result.Innerliner3GrossCost;
            // Outs and sheet size are copied last and do not feed any derived value in this class.
            this.Outs = result.Outs;
            this.SheetWidth = result.SheetWidth;
            this.SheetLength = result.SheetLength;
        }
    }
}
