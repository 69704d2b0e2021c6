/*
 * Flat cost summary for one production order row: order and production dates, document and row
 * numbers, produced quantity and nullable cost figures. Its trim, starch and tube fields share
 * names with PaperCost, and its fix, variable and amortization fields share names with
 * RoutingsCost.
 */
using ERP.Database.Views;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace ERP.Database.Finals
{
    public class ProductionCost
    {
        public int ProductionOrderRowId { get; set; }
        public bool IsLocked { get; set; }
        public DateTime OrderDate { get; set; }
        public Nullable<decimal> ProducedQuantity { get; set; }
        public Nullable<decimal> RawMaterialCost { get; set; }
        public DateTime ProductionDate { get; set; }
        public string DocumentNumber { get; set; }
        public int RowNumber { get; set; }
        /// <summary>
        /// This is a nullable decimal, not the PaperCost entity type of the same namespace.
        /// </summary>
        public Nullable<decimal> PaperCost { get; set; }
        public Nullable<decimal> PaperAdditionalCost { get; set; }
        public Nullable<decimal> TotalTrimCost { get; set; }
        public Nullable<decimal> StarchCost { get; set; }
        public Nullable<decimal> TubeCost { get; set; }
        public Nullable<decimal> FixCost { get; set; }
        public Nullable<decimal> VariableCost { get; set; }
        public Nullable<decimal> AmortizationCost { get; set; }
        public Nullable<decimal> TotalRoutingsCost { get; set; }
    }
}
