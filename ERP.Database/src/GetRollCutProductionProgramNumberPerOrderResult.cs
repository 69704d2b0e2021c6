/*
 * Carries one row with a production date and quantity and derives IsProductionLate from that date
 * on each read.
 */
using ERP.Database.Views;
using System;

namespace ERP.Database
{
    public class GetRollCutProductionProgramNumberPerOrderResult : BaseViewItem
    {
        public int Id { get; set; }

        public int ProductId { get; set; }
        public int CustomerId { get; set; }
        public string FullName { get; set; }
        public string CustomerName1 { get; set; }
        public string ProductDescription1 { get; set; }
        public int? ProgramNumber { get; set; }
        public decimal Quantity { get; set; }
        public DateTime ProductionDate { get; set; }
        /// <summary>
        /// This is recomputed against the local clock on every get, and a date equal to now counts
        /// as late. Nothing here raises a change event for it as time passes.
        /// </summary>
        public bool IsProductionLate { get { return ProductionDate <= DateTime.Now; } }
    }
}
